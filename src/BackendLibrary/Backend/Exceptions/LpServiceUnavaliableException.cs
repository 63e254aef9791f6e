/*
 * Marks the service as unavailable; like its siblings it holds no state beyond the message and
 * inner exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpServiceUnavaliableException : Exception
    {
        public LpServiceUnavaliableException() { }

        public LpServiceUnavaliableException(string message) : base(message) { }

        public LpServiceUnavaliableException(string message, Exception innerException) : base(message, innerException) { }
    }
}
