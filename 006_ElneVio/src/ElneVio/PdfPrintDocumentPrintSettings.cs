using System.Drawing.Printing;

namespace ElneVio
{
	/// <summary>
	/// PdfPrintDocumentPrintSettings
	/// </summary>
	public class PdfPrintDocumentPrintSettings
	{
		private string myPrinterJobName;
		private PdfWatermark myWatermark;
		private PrinterSettings myPrinterSettings;

		/// <summary>
		/// Constructor. Create the PrintSettings object to pass into the Print() method
		/// </summary>
		public PdfPrintDocumentPrintSettings()
		{
			this.PrinterJobName = string.Empty;
			this.Watermark = null;
			this.PrinterSettings = null;
		}

		/// <summary>
		/// Get or set the printer document name.
		/// </summary>
		public string PrinterJobName
		{
			get
			{
				return myPrinterJobName;
			}
			set
			{
				myPrinterJobName = value;
			}
		}
		
		/// <summary>
		/// Get or set a Watermark 
		/// </summary>
		public PdfWatermark Watermark
		{
			get
			{
				return myWatermark;
			}
			set
			{
				myWatermark = value;
			}
		}
		
		/// <summary>
		/// Get or set a PrinterSettings
		/// </summary>
		public System.Drawing.Printing.PrinterSettings PrinterSettings
		{
			get
			{
				return myPrinterSettings;
			}
			set
			{
				myPrinterSettings = value;
			}
		}

	}

}
