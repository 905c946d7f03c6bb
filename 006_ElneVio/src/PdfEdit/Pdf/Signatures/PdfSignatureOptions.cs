using PdfEdit.Drawing;

namespace PdfEdit.Pdf.Signatures
{
	/// <summary>
	/// Signature creation options.
	/// </summary>
	public class PdfSignatureOptions
	{
		private ISignatureAppearanceHandler m_AppearanceHandler = null;
		private string m_Name = null;
		private string m_ContactInfo = null;
		private string m_Location = null;
		private string m_Reason = null;
		private XRect m_Rectangle = new XRect();
		private int m_PageNumber = 1;
		private bool m_Visible = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureOptions"/> class.
		/// </summary>
		public PdfSignatureOptions()
		{}

		/// <summary>
		/// Gets or sets a signature appearance handler.
		/// If a signature is visible, it has an appearance. 
		/// Appearance defines the way the signature looks like when the document is open. 
		/// Signature appearance may include scanned copy of your handwritten signature, 
		/// company logo, etc. 
		/// If you don't want to generate the appearance yourself, you can use 
		/// PdfSignatureBasicAppearanceHandler class that will generate a simple appearance.
		/// </summary>
		public ISignatureAppearanceHandler AppearanceHandler
		{
			get { return m_AppearanceHandler; }
			set { m_AppearanceHandler = value; }
		}

		/// <summary>
		/// Gets or sets the name of a signature creator. This property sets the signature Name dictionary 
		/// key. If the property is not set, this dictionary key is not added to the 
		/// signature.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// Gets or sets the contact information of the signer.
		/// This property sets the signature ContactInfo dictionary key. If the 
		/// property is not set, this dictionary key is not added to the signature.
		/// </summary>
		public string ContactInfo
		{
			get { return m_ContactInfo; }
			set { m_ContactInfo = value; }
		}

		/// <summary>
		/// Gets or sets the description of a physical location where the 
		/// document was signed. This property sets the signature Location 
		/// dictionary key. If the property is not set, this dictionary key 
		/// is not added to the signature.
		/// </summary>
		public string Location
		{
			get { return m_Location; }
			set { m_Location = value; }
		}

		/// <summary>
		/// Gets or sets the description of a reason why the document was signed.
		/// Reason could be: Author signed, Reviewed, Approved, etc. This property sets the 
		/// signature Reason dictionary key. If the property is not set, this 
		/// dictionary key is not added to the signature.
		/// </summary>
		public string Reason
		{
			get { return m_Reason; }
			set { m_Reason = value; }
		}

		/// <summary>
		/// Gets or sets the signature rectangle. Page coordinates are used; 
		/// PDF page bounds represent a rectangle that starts at 0,0 and has 
		/// size equal to the size of the page as defined in PDF file. 
		/// Page size is specified in points; point is an old typography unit, 
		/// where it is equal to 1/72th of an inch. This RectangleF 
		/// member defines where signature appearance will be placed on the signed page on the document.
		/// </summary>
		public XRect Rectangle
		{
			get { return m_Rectangle; }
			set { m_Rectangle = value; }
		}

		/// <summary>
		/// Gets or sets the number of the signed page. 1 is the first page, 
		/// 2 is the second page, etc. This number defines where signature 
		/// appearance will be placed on the document.
		/// </summary>
		public int PageNumber
		{
			get { return m_PageNumber; }
			set { m_PageNumber = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the signature is visible when 
		/// the document is open.
		/// </summary>
		public bool IsVisible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}
	}
}
