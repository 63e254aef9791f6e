/*
 * Signals an empty request; it only forwards an optional message and inner exception to the base
 * Exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpEmptyRequestException : Exception
    {
        public LpEmptyRequestException() { }

        public LpEmptyRequestException(string message) : base(message) { }

        public LpEmptyRequestException(string message, Exception innerException) : base(message, innerException) { }
    }
}
