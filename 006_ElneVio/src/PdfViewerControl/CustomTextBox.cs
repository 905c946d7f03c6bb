/*
 * Wraps a borderless text box in a user control that paints its own one-pixel border and tracks
 * the last committed text. Text is committed on Enter or on losing focus, and only a change from
 * the committed text raises PropertyChanged for "Value" and then ValueChanged. Escape restores the
 * committed text. Setting Value programmatically updates both texts without raising events. Height
 * is kept in step with the height captured at construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
	internal class CustomTextBox : UserControl, INotifyPropertyChanged
	{
		public CustomTextBox()
		{
			InitializeComponent();
			// Read after InitializeComponent, so it holds the height set there, which is 28 unless
			// scaling changed it.
			originalHeight = base.Height;
			tbValue.LostFocus += new EventHandler(tbValue_LostFocus);
			tbValue.PreviewKeyDown += new PreviewKeyDownEventHandler(tbValue_PreviewKeyDown);
			tbValue.BackColor = BackColor;
			tbValue.Location = new System.Drawing.Point(tbValue.Location.X, LayoutHelper.GetTopOffset(tbValue, base.Height));
		}

		[Category("Appearance")]
		public System.Drawing.Color BorderColor
		{
			get { return borderColor; }
			// Dropping the cached pen makes the next paint create one in the new color.
			set { borderColor = value; if (borderPen != null) { borderPen.Dispose(); borderPen = null; } }
		}

		public TextBox TextBox
		{
			get { return tbValue; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler eventHandler = this.PropertyChanged;
			if (eventHandler != null)
			{
				eventHandler.Invoke(this, e);
			}
		}
		protected void NotifyPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		protected void OnValueChanged(System.EventArgs e)
		{
			EventHandler eventHandler = this.ValueChanged;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		public event EventHandler ValueChanged;

		void tbValue_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
		}
		void tbValue_LostFocus(object sender, EventArgs e)
		{
			this.CommitValue();
		}
		void CommitValue()
		{
			// Comparing with the committed text means repeated Enter or focus loss without edits
			// raises nothing; it starts as "", so an empty box commits nothing.
			if (!tbValue.Text.Equals(committedValue))
			{
				committedValue = tbValue.Text;
				NotifyPropertyChanged("Value");
				this.OnValueChanged(EventArgs.Empty);
			}
		}

		public string Value
		{
			get { return tbValue.Text; }
			set
			{
				tbValue.Text = value;
				// Also setting the committed text keeps this assignment silent and makes Escape
				// return to it.
				committedValue = value;
			}
		}

		void CustomTextBox_Paint(object sender, PaintEventArgs e)
		{
			if (borderPen == null)
			{
				borderPen = new Pen(BorderColor);
			}
			// Width - 1 and Height - 1 keep the outline's right and bottom edges inside the
			// control.
			e.Graphics.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
		}

		void tbValue_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				this.CommitValue();
				e.Handled = true;
			}
			if (e.KeyChar == '\x001b')
			{
				// Reverting does not raise any change events.
				tbValue.Text = committedValue;
				e.Handled = true;
			}
		}

		public int OriginalHeight
		{
			get { return originalHeight; }
			set { originalHeight = value; }
		}
		void CustomTextBox_SizeChanged(object sender, EventArgs e)
		{
			LayoutHelper.SyncHeight(this, originalHeight);
		}
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing && (borderPen != null))
			{
				borderPen.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			tbValue = new TextBox();
			SuspendLayout();
			tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbValue.BackColor = SystemColors.Window;
			tbValue.BorderStyle = BorderStyle.None;
			tbValue.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(238)));
			tbValue.Location = new System.Drawing.Point(2, 6);
			tbValue.Name = "tbValue";
			tbValue.Size = new System.Drawing.Size(104, 20);
			tbValue.TabIndex = 0;
			tbValue.TextAlign = HorizontalAlignment.Center;
			tbValue.KeyPress += new KeyPressEventHandler(tbValue_KeyPress);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			BackColor = System.Drawing.Color.White;
			Controls.Add(tbValue);
			Name = "CustomTextBox";
			Size = new System.Drawing.Size(108, 28);
			SizeChanged += new EventHandler(CustomTextBox_SizeChanged);
			Paint += new PaintEventHandler(CustomTextBox_Paint);
			ResumeLayout(false);
			PerformLayout();
		}

		IContainer components;
		TextBox tbValue;
		Pen borderPen;
		string committedValue = "";
		System.Drawing.Color borderColor;
		int originalHeight;
	}
}
