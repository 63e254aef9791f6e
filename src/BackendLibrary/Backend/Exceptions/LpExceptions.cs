/*
 * Declares the exception types used for failures in file handling, image creation, task runs,
 * engine and backend startup, unknown types and unhandled errors. Every class here derives
 * directly from Exception, adds no fields, and offers the same three constructors: empty, message,
 * and message with inner exception. They share no common base beyond Exception, so a catch clause
 * for one type never handles another. Any detail, such as a file name or task, has to travel in
 * the message or the inner exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
	/// <summary>
	/// Holds no path or lock owner; the message is the only place to say which file was locked.
	/// </summary>
	public class LpFileLockedException : Exception
	{
		public LpFileLockedException() { }

		public LpFileLockedException(string message) : base(message) { }

		public LpFileLockedException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpCantSaveFileException : Exception
	{
		public LpCantSaveFileException() { }

		public LpCantSaveFileException(string message) : base(message) { }

		public LpCantSaveFileException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpCantDeleteFileException : Exception
	{
		public LpCantDeleteFileException() { }

		public LpCantDeleteFileException(string message) : base(message) { }

		public LpCantDeleteFileException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpCantCreateImageException : Exception
	{
		public LpCantCreateImageException() { }

		public LpCantCreateImageException(string message) : base(message) { }

		public LpCantCreateImageException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpCantLoadFileException : Exception
	{
		public LpCantLoadFileException() { }

		public LpCantLoadFileException(string message) : base(message) { }

		public LpCantLoadFileException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// Has the same shape as LpOptionalTaskFailedException, so handlers tell the two apart only by
	/// catching the specific type.
	/// </summary>
	public class LpNecessaryTaskFailedException : Exception
	{
		public LpNecessaryTaskFailedException() { }

		public LpNecessaryTaskFailedException(string message) : base(message) { }

		public LpNecessaryTaskFailedException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpOptionalTaskFailedException : Exception
	{
		public LpOptionalTaskFailedException() { }

		public LpOptionalTaskFailedException(string message) : base(message) { }

		public LpOptionalTaskFailedException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// Carries no engine state; pass the startup failure as the inner exception to keep its stack
	/// trace.
	/// </summary>
	public class LpCantStartEngineException : Exception
	{
		public LpCantStartEngineException() { }

		public LpCantStartEngineException(string message) : base(message) { }

		public LpCantStartEngineException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpCantStartLpBackendException : Exception
	{
		public LpCantStartLpBackendException() { }

		public LpCantStartLpBackendException(string message) : base(message) { }

		public LpCantStartLpBackendException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// LpUnhandledExceptionHandler creates this from the reported exception text and the event-args
	/// text joined with a newline, then logs it.
	/// </summary>
	public class LpUnhandledException : Exception
	{
		public LpUnhandledException() { }

		public LpUnhandledException(string message) : base(message) { }

		public LpUnhandledException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpUnknownTypeException : Exception
	{
		public LpUnknownTypeException() { }

		public LpUnknownTypeException(string message) : base(message) { }

		public LpUnknownTypeException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// Keeps no copy of the rejected bytes; only the message and inner exception describe what was
	/// wrong.
	/// </summary>
	public class LpWrongBytesForImageException : Exception
	{
		public LpWrongBytesForImageException() { }

		public LpWrongBytesForImageException(string message) : base(message) { }

		public LpWrongBytesForImageException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class LpTaskInitialisationException : Exception
	{
		public LpTaskInitialisationException() { }

		public LpTaskInitialisationException(string message) : base(message) { }

		public LpTaskInitialisationException(string message, Exception innerException) : base(message, innerException) { }
	}
}
