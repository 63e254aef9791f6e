/*
 * Signals that a client id was empty; it adds nothing to Exception beyond the three standard
 * constructors.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpEmptyClientIdException : Exception
    {
        public LpEmptyClientIdException() { }

        public LpEmptyClientIdException(string message) : base(message) { }

        public LpEmptyClientIdException(string message, Exception innerException) : base(message, innerException) { }
    }
}
