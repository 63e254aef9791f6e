/*
 * Keeps the unexpected Response in a public field for handlers to inspect; only the two
 * constructors taking a Response set it, and the message-only ones leave it null.
 */
using BackendLibrary.Backend.Network.Responses;

using System;

namespace BackendLibrary.Backend.Exceptions
{
	public class LpUnexpectedResponseException : Exception
	{
		public Response Response;

		public LpUnexpectedResponseException(Response response) : base()
		{
			Response = response;
		}

		public LpUnexpectedResponseException(Response response, string message) : base(message)
		{
			Response = response;
		}

		public LpUnexpectedResponseException(string message) : base(message)
		{ }

		public LpUnexpectedResponseException(string message, Exception innerException) : base(message, innerException)  
		{ }
	}
}
