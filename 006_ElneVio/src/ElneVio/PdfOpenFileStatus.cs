namespace ElneVio
{
	/// <summary>
	/// Returns a status of open file operation.
	/// </summary>
	public class PdfOpenFileStatus
	{
		private string m_Status;
		private PdfOpenFileStatus.PdfOpenFileResult m_Result;

		/// <summary>
		/// Returns a result of open file operation.
		/// </summary>
		public enum PdfOpenFileResult
		{
			/// <summary>
			/// Operation is successful.
			/// </summary>
			OK = 1,           

			/// <summary>
			/// PDF file is encrypted, a valid password is required to open the document.
			/// </summary>
			PasswordRequired,

			/// <summary>
			/// Invalid password is provided.
			/// </summary>
			InvalidPassword,

			/// <summary>
			/// It is not a valid PDF file.
			/// </summary>
			InvalidPDFFile,

			/// <summary>
			/// File doesn't exist.
			/// </summary>
			FileDoesntExist,

			/// <summary>
			/// Operation was cancelled by user.
			/// </summary>
			Cancelled,

			/// <summary>
			/// An error occurred during open file operation.
			/// A possible reason for this could be a missing license.
			/// </summary>
			Error
		};

		/// <summary>
		///  Initializes a new instance of the <see cref="PdfOpenFileStatus"/> class.
		/// </summary>
		public PdfOpenFileStatus (PdfOpenFileStatus.PdfOpenFileResult result,  string status)
		{
			Status = status;
			Result = result;
		}

		/// <summary>
		///  Gets or sets informative status of open file operation.
		/// </summary>
		public string Status 
		{
			get {return m_Status;}
			set {m_Status = value;}
		}

		/// <summary>
		///  Gets or sets a result of open file operation.
		/// </summary>
		public PdfOpenFileStatus.PdfOpenFileResult Result 
		{
			get {return m_Result;}
			set {m_Result = value;}
		}


	}
}
