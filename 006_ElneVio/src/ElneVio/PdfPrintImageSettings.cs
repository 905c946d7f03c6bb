namespace ElneVio
{
	/// <summary>
	/// This is the image settings object (Print Options)
	/// </summary>
	public class PdfPrintImageSettings
	{
		private int myFromPage;
		private int myToPage;
		private int myZoomFactor;
		private float myResolutionX;
		private float myResolutionY;
		private PdfPrint.ColorType myColorType;
		private long myQuality;
		private PdfPrint.ImageType myImageType;
		private PdfPrint.ColorBitsType myColorBits;
		private bool myCheckPdfFile;

		/// <summary>
		/// Constructor, Creates the PdfPrintImageSettings (Print Options) to pass in to the Print() method.
		/// </summary>
		public PdfPrintImageSettings()
		{
			this.FromPage = 1;
			this.ToPage = 1;
			this.ZoomFactor = 5;
			this.ResolutionX = 96;
			this.ResolutionY = 96;
			this.ColorType = PdfPrint.ColorType.Original;
			this.Quality = 80;
			this.ImageType = PdfPrint.ImageType.FindFromFileName;
			this.ColorBits = PdfPrint.ColorBitsType.Bit32;
			this.CheckPdfFile = true;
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
		/// Get or set the horizontal image resolution
		/// </summary>
		public float ResolutionX
		{
			get
			{
				return myResolutionX;
			}
			set
			{
				myResolutionX = value;
			}
		}

		/// <summary>
		/// Get or set the vertical image resolution
		/// </summary>
		public float ResolutionY
		{
			get
			{
				return myResolutionY;
			}
			set
			{
				myResolutionY = value;
			}
		}
		
		/// <summary>
		/// Get or set the image color type
		/// </summary>
		public PdfPrint.ColorType ColorType
		{
			get
			{
				return myColorType;
			}
			set
			{
				myColorType = value;
			}
		}

		/// <summary>
		/// Get or set the image quality
		/// </summary>
		public long Quality
		{
			get
			{
				return myQuality;
			}
			set
			{
				myQuality = value;
			}
		}

		/// <summary>
		/// Get or set ImageType for image output
		/// </summary>
		public PdfPrint.ImageType ImageType
		{
			get
			{
				return myImageType;
			}
			set
			{
				myImageType = value;
			}
		}
		
		/// <summary>
		/// Get or set Image Color Bits for image output
		/// </summary>
		public PdfPrint.ColorBitsType ColorBits
		{
			get
			{
				return myColorBits;
			}
			set
			{
				myColorBits = value;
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

	}
}
