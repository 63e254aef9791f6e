/*
 * Marks that the network is turned off; a plain Exception subclass with the three standard
 * constructors.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
	public class LpNetworkTurnedOffException : Exception 
	{
		public LpNetworkTurnedOffException() { }

		public LpNetworkTurnedOffException(string message) : base(message) { }

		public LpNetworkTurnedOffException(string message, Exception innerException) : base(message, innerException) { }
	}
}
