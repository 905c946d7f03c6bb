/*
 * Asks for the password of a protected document: a masked box, OK and Cancel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
    internal class PDFPasswordForm : Form
    {
        private readonly TextBox tbPassword = new TextBox();

        public PDFPasswordForm()
        {
            Text = LayoutHelper.UiTexts["PASSWORD_REQUIRED"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 80);
            tbPassword.SetBounds(10, 12, 280, 22);
            tbPassword.UseSystemPasswordChar = true;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(130, 44, 75, 26);
            cancel.SetBounds(215, 44, 75, 26);
            Controls.AddRange(new Control[] { tbPassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Password
        {
            get { return tbPassword.Text; }
        }
    }
}
