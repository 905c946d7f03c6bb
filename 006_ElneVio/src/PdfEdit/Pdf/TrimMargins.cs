using PdfEdit.Drawing;

namespace PdfEdit.Pdf
{
	/// <summary>
	/// Specifies the amount by which the printing location will be 
	/// adjusted along the edges of the page.
	/// </summary>
	public sealed class TrimMargins
	{
		private XUnit m_Left;
		private XUnit m_Right;
		private XUnit m_Top;
		private XUnit m_Bottom;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TrimMargins"/> class.
		/// </summary>
		public TrimMargins()
		{}
		
		/// <summary>
		/// Specifies the value for all trim margins.
		/// </summary>
		public XUnit All
		{
			set
			{
				m_Left = value;
				m_Right = value;
				m_Top = value;
				m_Bottom = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a left trim at the beginning of page.
		/// </summary>
		public XUnit Left
		{
			get { return m_Left; }
			set { m_Left = value; }
		}
		
		/// <summary>
		/// Gets or sets a right trim at the end of the page.
		/// </summary>
		public XUnit Right
		{
			get { return m_Right; }
			set { m_Right = value; }
		}
		
		/// <summary>
		/// Gets or sets a top trim at the top of the page.
		/// </summary>
		public XUnit Top
		{
			get { return m_Top; }
			set { m_Top = value; }
		}
		
		/// <summary>
		/// Gets or sets a bottom trim at the bottom of the page.
		/// </summary>
		public XUnit Bottom
		{
			get { return m_Bottom; }
			set { m_Bottom = value; }
		}
		
		/// <summary>
		/// Gets a bool value indicating if it is needed to trim margins.
		/// </summary>
		public bool AreSet
		{
			get
			{
				return !(Left.Value == 0 && Right.Value == 0 && 
				Top.Value == 0 && Bottom.Value == 0);
			}
		}
	}
}
