using System;

namespace ElneVio
{
	/// <summary>
	/// This class represents PDF Destination.
	/// </summary>
	public class PdfDestination
	{
        private IntPtr m_pHandle;
        private string m_DestName;
        private int m_PageNumber;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfDestination"/> class.
		/// </summary>
		public PdfDestination()
		{
		}

		/// <summary>
		/// Gets or sets pointer to the PDF destination structure.
		/// </summary>
		public IntPtr Handle 
		{
			get { return m_pHandle; }
			set { m_pHandle = value; }
		}

		/// <summary>
		/// Gets or sets the name of a destination.
		/// </summary>
		public string Name 
		{
			get { return m_DestName; }
			set { m_DestName = value; }
		}

		/// <summary>
		/// Gets or sets the page number this destination points to.
		/// </summary>
		public int PageNumber 
		{
			get { return m_PageNumber; }
			set { m_PageNumber = value; }
		}
	}
}
