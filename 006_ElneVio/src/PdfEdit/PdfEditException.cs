using System;

namespace PdfEdit
{
	/// <summary>
	/// This exception represents all the general errors that occur inside PDF Editor.
	/// </summary>
	public class PdfEditException : Exception
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEditException"/> class.
		/// </summary>
		public PdfEditException() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEditException"/> class
		/// with a specified error message.
		/// </summary>
		public PdfEditException(string message) : base(message) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEditException"/> class
		/// with a specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		public PdfEditException(string message, Exception innerException) : base(message, innerException) {}
	}
}
