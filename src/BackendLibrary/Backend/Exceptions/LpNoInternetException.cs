/*
 * Marks the lack of internet access; it adds no fields to Exception and only forwards its
 * constructors.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
	public class LpNoInternetException : Exception
	{
		public LpNoInternetException() { }

		public LpNoInternetException(string message) : base(message) { }

		public LpNoInternetException(string message, Exception innerException) : base(message, innerException) { }
    }
}
