/*
 * Marks a missing response; its constructors only forward the optional message and inner
 * exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpNoResponseException : Exception
	{
        public LpNoResponseException() { }

		public LpNoResponseException(string message) : base(message) { }

		public LpNoResponseException(string message, Exception innerException) : base(message, innerException) { }
	}
}
