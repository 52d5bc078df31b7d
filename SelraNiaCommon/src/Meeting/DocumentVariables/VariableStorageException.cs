using System;

namespace SelraNia.Common.Meeting.DocumentVariables
{
	/// <summary>
	/// Represents errors that occur while trying to read or write document varriables.
	/// </summary>
	public class VariableStorageException : ApplicationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VariableStorageException"/> class with a specified error message and reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="inner">The inner exception that is the cause of this exception. If the <paramref name="inner"/> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public VariableStorageException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableStorageException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public VariableStorageException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableStorageException"/> class.
		/// </summary>
		public VariableStorageException()
		{
		}
	}
}
