namespace ElneVio
{
	/// <summary>
	/// This is the image settings object (Print Options)
	/// </summary>
	public class PdfPrintImageSettingsBmp
	{
		private int myFromPage;
		private int myToPage;
		private int myZoomFactor;
		private bool myCheckPdfFile;
		private int myDpiX;
		private int myDpiY;

		/// <summary>
		/// Constructor, Creates the PdfPrintImageSettingsBmp (Print Options) to pass in to the Print() method.
		/// </summary>
		public PdfPrintImageSettingsBmp()
		{
			this.FromPage = 1;
			this.ToPage = 1;
			this.ZoomFactor = 5;
			this.CheckPdfFile = true;
			this.DpiX = 96;
			this.DpiY = 96;
		}

		/// <summary>
		/// Get or set the value for the start page for the print method call
		/// </summary>
		public int FromPage
		{
			get
			{
				return myFromPage;
			}
			set
			{
				myFromPage = value;
			}
		}

		/// <summary>
		/// Get or set the value for the end page for the print method call
		/// </summary>
		public int ToPage
		{
			get
			{
				return myToPage;
			}
			set
			{
				myToPage = value;
			}
		}

		/// <summary>
		/// Get or set value of the zoom factor on the image
		/// </summary>
		public int ZoomFactor
		{
			get
			{
				return myZoomFactor;
			}
			set
			{
				myZoomFactor = value;
			}
		}

		/// <summary>
		/// Get or set setting to check if PDF file is valid PDF before processing it
		/// </summary>
		public bool CheckPdfFile
		{
			get
			{
				return myCheckPdfFile;
			}
			set
			{
				myCheckPdfFile = value;
			}
		}
		
		/// <summary>
		/// Horizontal resolution
		/// </summary>
		public int DpiX
		{
			get
			{
				return myDpiX;
			}
			set
			{
				myDpiX = value;
			}
		}
		
		/// <summary>
		/// Vertical resolution
		/// </summary>
		public int DpiY
		{
			get
			{
				return myDpiY;
			}
			set
			{
				myDpiY = value;
			}
		}
	}
}
