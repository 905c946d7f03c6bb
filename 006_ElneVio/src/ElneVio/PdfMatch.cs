using System.Drawing;

namespace ElneVio 
{
	/// <summary>
	/// Found match in PDF file.
	/// </summary>
	public class PdfMatch
	{
		private PointF m_Location;
		private string m_Text;
		private int m_Page;	

		internal PdfMatch(PointF location, string text, int page) 
		{
			SetLocation(location);
			SetText(text);
			SetPage(page);
		}

		/// <summary>
		/// Gets a location of this match on a PDF page.
		/// </summary>
		public PointF Location 
		{
			get { return m_Location; }
		}

		private void SetLocation(PointF value) 
		{
			m_Location = value;
		}

		/// <summary>
		/// Gets the exact text of the match.
		/// </summary>
		public string Text 
		{
			get { return m_Text; }
		}

		private void SetText(string value) 
		{
			m_Text = value;
		}

		/// <summary>
		/// Gets the page number of the match.
		/// </summary>
		public int Page 
		{
			get { return m_Page; }
		}

		private void SetPage(int value) 
		{
			m_Page = value;
		}
	}
}
