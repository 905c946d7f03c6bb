namespace ElneVio
{
	/// <summary>
	/// Represents document permissions.
	/// </summary>
	public class DocumentPermissions
	{
		private bool m_Print = false;
		private bool m_Modify = false;
		private bool m_Annotations = false;
		private bool m_AssembleDocument = false;
		private bool m_ExtractContent = false;
		private bool m_ExtractContentAccessibility = false;
		private bool m_FormFill = false;
		private bool m_FullQualityPrint = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentPermissions"/> class.
		/// </summary>
		public DocumentPermissions() {}
	
		/// <summary>
		/// Gets or sets a value indicating whether printing of the document is allowed.
		/// </summary>
		public bool Print
		{
			get { return m_Print; }
			set { m_Print = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether modifying the document is allowed.
		/// </summary>
		public bool Modify
		{
			get { return m_Modify; }
			set { m_Modify = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether adding or modifying text
		/// annotations or filling in interactive form fields is allowed.
		/// </summary>
		public bool Annotations
		{
			get { return m_Annotations; }
			set { m_Annotations = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether inserting, rotating, or 
		/// deleting pages, as well as creating bookmarks or thumbnail images, 
		/// is allowed.
		/// </summary>
		public bool AssembleDocument
		{
			get { return m_AssembleDocument; }
			set { m_AssembleDocument = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether extraction of text and 
		/// graphics (including images) is allowed.
		/// </summary>
		public bool ExtractContent
		{
			get { return m_ExtractContent; }
			set { m_ExtractContent = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether text extraction for 
		/// accessibility is allowed. Accessibility means being able to have the 
		/// document read to a blind person via voice output device.
		/// </summary>
		public bool ExtractContentAccessibility
		{
			get { return m_ExtractContentAccessibility; }
			set { m_ExtractContentAccessibility = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether filling in of existing 
		/// interactive form fields (including signature fields) is allowed, 
		/// even if the Annotations permission is not set.
		/// </summary>
		public bool FormFill
		{
			get { return m_FormFill; }
			set { m_FormFill = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether full print quality is allowed.
		/// If this permission flag is not turned on, but the Print flag 
		/// is set to true, printing will be at a reduced resolution.
		/// </summary>
		public bool FullQualityPrint
		{
			get { return m_FullQualityPrint; }
			set { m_FullQualityPrint = value; }
		}

	}
}
