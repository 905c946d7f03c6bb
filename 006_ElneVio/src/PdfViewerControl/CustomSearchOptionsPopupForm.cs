/*
 * A borderless, top-most popup with case-sensitive and whole-words check boxes, exposed as bool
 * properties the search field reads on each find. It hides itself when deactivated, so clicking
 * elsewhere closes it but keeps its check states. Its border is drawn with a pen built lazily from
 * the colour passed in at construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
	internal class CustomSearchOptionsPopupForm : Form
	{
		private Color borderColor;

		private Pen borderPen;

		private IContainer components;

		private CheckBox cbIsCaseSensitive;

		private CheckBox cbWholeWordOnly;

		public CustomSearchOptionsPopupForm(Color borderColor)
		{
			InitializeComponent();
			this.borderColor = borderColor;
		}

		private void CustomSearchOptionsPopupForm_Deactivate(object sender, EventArgs e)
		{
			// Hide rather than Close keeps the form and its check states alive for the next Show.
			Hide();
		}

		private void CustomSearchOptionsPopupForm_Paint(object sender, PaintEventArgs e)
		{
		    if (borderPen == null)
		    {
		        borderPen = new Pen(borderColor, 1f);
		    }

		    // The one-pixel inset keeps the outline inside the client area.
		    e.Graphics.DrawRectangle(borderPen, 0, 0, base.Width - 1, base.Height - 1);
		}

		private void CustomSearchOptionsPopupForm_Shown(object sender, EventArgs e)
		{
			// Shown fires only on the first display, so the labels are localised once and keep the
			// designer text until then.
			cbIsCaseSensitive.Text = LayoutHelper.UiTexts["CASE_SENSITIVE"];
			cbWholeWordOnly.Text = LayoutHelper.UiTexts["WHOLE_WORDS_ONLY"];
		}

		public bool IsCaseSensitive
		{
			get
			{
				return cbIsCaseSensitive.Checked;
			}
			set
			{
				cbIsCaseSensitive.Checked = value;
			}
		}

		public bool WholeWordsOnly
		{
			get
			{
				return cbWholeWordOnly.Checked;
			}
			set
			{
				cbWholeWordOnly.Checked = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing && borderPen != null)
			{
				borderPen.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			cbIsCaseSensitive = new CheckBox();
			cbWholeWordOnly = new CheckBox();
			base.SuspendLayout();
			cbIsCaseSensitive.AutoSize = true;
			cbIsCaseSensitive.Location = new Point(12, 5);
			cbIsCaseSensitive.Name = "cbIsCaseSensitive";
			cbIsCaseSensitive.Size = new Size(140, 24);
			cbIsCaseSensitive.TabIndex = 0;
			cbIsCaseSensitive.Text = "Case Sensitive";
			cbIsCaseSensitive.UseVisualStyleBackColor = true;
			cbWholeWordOnly.AutoSize = true;
			cbWholeWordOnly.Location = new Point(12, 31);
			cbWholeWordOnly.Name = "cbWholeWordOnly";
			cbWholeWordOnly.Size = new Size(158, 24);
			cbWholeWordOnly.TabIndex = 1;
			cbWholeWordOnly.Text = "Whole words only";
			cbWholeWordOnly.UseVisualStyleBackColor = true;
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			BackColor = Color.White;
			base.ClientSize = new Size(131, 58);
			base.ControlBox = false;
			base.Controls.Add(cbWholeWordOnly);
			base.Controls.Add(cbIsCaseSensitive);
			base.FormBorderStyle = FormBorderStyle.None;
			Name = "CustomSearchOptionsPopupForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			Text = "CustomSearchOptionsPopupForm";
			base.TopMost = true;
			base.Deactivate += new EventHandler(CustomSearchOptionsPopupForm_Deactivate);
			base.Shown += new EventHandler(CustomSearchOptionsPopupForm_Shown);
			Paint += new PaintEventHandler(CustomSearchOptionsPopupForm_Paint);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
