/*
 * A thin vertical line: a 1 by 24 panel anchored on all sides stretches with the control, and its
 * colour follows the control's BackColor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
	internal class CustomSeparator : UserControl
	{
		private IContainer components;

		private Panel panel1;

		public CustomSeparator()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			panel1 = new Panel();
			base.SuspendLayout();
			panel1.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
			panel1.Location = new Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new Size(1, 24);
			panel1.TabIndex = 0;
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			Controls.Add(panel1);
			Name = "CustomSeparator";
			base.Size = new Size(1, 24);
			base.ResumeLayout(false);
		}
	}
}
