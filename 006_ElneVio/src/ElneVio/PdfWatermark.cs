/*
 * Holds the settings for a watermark drawn on each page: either an image or a text string with its
 * font and colour, placed at X and Y, rotated, and drawn at an opacity level. The constructor
 * fills in defaults, so a new instance has no image and empty text, and IsSet reports false until
 * one of them is given. PrintWatermark is kept separately from IsSet, so a watermark can have
 * content and still be switched off.
 */
using System.Drawing;

namespace ElneVio
{
	/// <summary>
	/// An object which contains all settings required to draw watermark on each page of a document while printing or conversion.
	/// </summary>
	public class PdfWatermark
	{
		#region Variables

		/// <summary>
		/// When non-null, this alone makes IsSet report true, whatever the text.
		/// </summary>
		private Image mImage;

		/// <summary>
		/// Read against the page size when mUseRelativeCoordinates is true, as the property comment
		/// describes.
		/// </summary>
		private float mX;
		private float mY;
		private bool mUseRelativeCoordinates;
		private bool mUseRelativeTextSize;
		private bool mUseRelativeImageSize;

		private float mRotationAngle;

		private Font mTextFont;
		private string mText;
		private Color mTextColor;

		/// <summary>
		/// Starts true, so a watermark with content is drawn unless it is turned off explicitly.
		/// </summary>
		private bool mPrintWatermark = true;

		/// <summary>
		/// Kept within 0 to 100 by the Opacity setter; starts fully opaque.
		/// </summary>
		private float mOpacity = 100;

		#endregion

		#region Constructors

		public PdfWatermark()
		{
			X = 0;
			Y = 0;
			RotationAngle = 0;
			Text = string.Empty;
			// Relative coordinates are the default, so X and Y are read against the page size
			// unless the caller switches this off.
			UseRelativeCoordinates = true;
			UseRelativeImageSize = false;
			UseRelativeTextSize = false;
			// Each instance creates its own Font; the text stays empty, so nothing is drawn until
			// Text or Image is set.
			TextFont = new Font(FontFamily.GenericSansSerif, 12);
			TextColor = Color.Black;
		}

		#endregion

		#region Readonly Properties

		/// <summary>
		/// Specifies whether any watermark is specified or not.
		/// </summary>
		public bool IsSet
		{
			get
			{
				// Null and empty text both count as unset, while a whitespace-only string counts
				// as set.
				return Image != null || !string.IsNullOrEmpty(Text);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Sets or gets opacity level from 0.0 to 100.0
		/// </summary>
		public float Opacity
		{
			get
			{
				return mOpacity;
			}
			set
			{
				// Out-of-range values are clamped: 150 stores 100 and -5 stores 0, while 42.5
				// passes the last check and is stored unchanged. A NaN fails all three comparisons
				// and leaves the previous value in place.
				if (value > 100)
				{
					mOpacity = 100;
				}

				if (value < 0)
				{
					mOpacity = 0;
				}

				if (value >= 0 && value <= 100)
				{
					mOpacity = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets image to be drawn as watermark.
		/// </summary>
		public Image Image
		{
			get
			{
				return mImage;
			}
			set
			{
				mImage = value;
			}
		}

		/// <summary>
		/// X-axis coordinate where to draw image or text as watermark.
		/// </summary>
		public float X
		{
			get
			{
				return mX;
			}
			set
			{
				mX = value;
			}
		}

		/// <summary>
		/// Y-axis coordinate where to draw image or text as watermark.
		/// </summary>
		public float Y
		{
			get
			{
				return mY;
			}
			set
			{
				mY = value;
			}
		}

		/// <summary>
		/// If specified, coordinate will be taken as relative to the size of document page and lie between 0 to 100.
		/// </summary>
		public bool UseRelativeCoordinates
		{
			get
		    {
		        return mUseRelativeCoordinates;
		    }
			set
			{
				mUseRelativeCoordinates = value;
			}
		}

		/// <summary>
		/// If specified, given text size will vary with document size.
		/// </summary>
		public bool UseRelativeTextSize
		{
			get
			{
				return mUseRelativeTextSize;
			}
			set
			{
				mUseRelativeTextSize = value;
			}
		}

		/// <summary>
		/// If specified, given image size will vary with document size.
		/// </summary>
		public bool UseRelativeImageSize
		{
			get
			{
				return mUseRelativeImageSize;
			}
			set
			{
				mUseRelativeImageSize = value;
			}
		}

		/// <summary>
		/// Angle in degrees at which to draw text as watermark.
		/// </summary>
		public float RotationAngle
		{
			get
			{
				return mRotationAngle;
			}
			set
			{
				mRotationAngle = value;
			}
		}

		/// <summary>
		/// Font to use while drawing text as watermark.
		/// </summary>
		public Font TextFont
		{
			get
			{
				return mTextFont;
			}
			set
			{
				mTextFont = value;
			}
		}

		/// <summary>
		/// Text to draw as watermark.
		/// </summary>
		public string Text
		{
			get
			{
				return mText;
			}
			set
			{
				mText = value;
			}
		}

		/// <summary>
		/// Text color to use while drawing text as watermark.
		/// </summary>
		public Color TextColor
		{
			get
			{
				return mTextColor;
			}
			set
			{
				mTextColor = value;
			}
		}

		/// <summary>
		/// If specified, watermark will be drawn.
		/// </summary>
		public bool PrintWatermark
		{
			get
			{
				return mPrintWatermark;
			}
			set
			{
				mPrintWatermark = value;
			}
		}

		#endregion
	}
}
