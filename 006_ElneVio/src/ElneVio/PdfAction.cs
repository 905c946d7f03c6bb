using System;

namespace ElneVio
{
	/// <summary>
	/// This class represents PDF Action.
	/// </summary>
	public class PdfAction
	{
		private IntPtr m_pHandle;
		private string m_ActionUrl;
		private PdfDestination m_pDest;
		private PdfAction.ActionType m_Type;

		/// <summary>
		/// Types of actions.
		/// </summary>
		public enum ActionType : ulong
		{
			/// <summary>
			/// Action is unsupported by PDF Editor library.
			/// </summary>
			Unsupported = 0,

			/// <summary>
			/// Go to a destination in the current document.
			/// </summary>
			CurrentDoc = 1,

			/// <summary>
			/// Go to a destination in an external PDF document.
			/// </summary>
			ExternalDoc = 2,

			/// <summary>
			/// Open a web page.
			/// </summary>
			Uri = 3,

			/// <summary>
			/// Launch an external application.
			/// </summary>
			Application = 4
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfAction"/> class.
		/// </summary>
		public PdfAction()
		{
		}

		/// <summary>
		/// Gets or sets pointer to the internal PDF action structure.
		/// </summary>
		public IntPtr Handle
		{
			get { return m_pHandle; }
			set { m_pHandle = value; }
		}

		/// <summary>
		/// Gets or sets URL of the action.
		/// </summary>
		public string ActionURL
		{
			get { return m_ActionUrl; }
			set { m_ActionUrl = value; }
		}

		/// <summary>
		/// Gets or sets destination for the action.
		/// </summary>
		public PdfDestination Destination
		{
			get { return m_pDest; }
			set { m_pDest = value; }
		}

		/// <summary>
		/// Gets or sets type of the action.
		/// </summary>
		public PdfAction.ActionType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}
	}
}
