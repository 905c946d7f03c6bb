using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ElneVio 
{
	/// <summary>
	/// List of all found matches over a range of PDF pages.
	/// </summary>
	public class PdfMatches
	{
		private int m_StartPage;
		private int m_EndPage;
		private IList<PdfMatch> m_Items;
				
		internal PdfMatches(int startPage, int endPage, IList<PdfMatch> items) 
		{
			if (items == null)
				throw new ArgumentNullException("items");

			SetStartPage(startPage);
			SetEndPage(endPage);
			SetItems(new ReadOnlyCollection<PdfMatch>(items));
		}

		/// <summary>
		/// Gets the first page of the searched range.
		/// </summary>
		public int StartPage 
		{
			get { return m_StartPage; }
		}

		private void SetStartPage(int value) 
		{
			m_StartPage = value;
		}

		/// <summary>
		/// Gets the last page of the searched range.
		/// </summary>
		public int EndPage 
		{
			get { return m_EndPage; }
		}
		private void SetEndPage(int value) 
		{
			m_EndPage = value;
		}

		/// <summary>
		/// Gets the collection of matches.
		/// </summary>
		public IList<PdfMatch> Items
		{
			get { return m_Items; }
		}

		private void SetItems(IList<PdfMatch> value) 
		{
			m_Items = value;
		}
	}
}
