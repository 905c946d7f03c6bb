/*
 * The document information window: file name, the document's properties, its permissions and
 * attachments in a two-column list, and Close. Empty while no document is open.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
    internal class DocumentInfoForm : Form
    {
        private readonly ListView lvInfo = new ListView();

        public DocumentInfoForm(TWPDFViewer viewer)
        {
            Text = LayoutHelper.UiTexts["DOCUMENT_INFORMATION"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 380);
            lvInfo.SetBounds(10, 10, 440, 320);
            lvInfo.View = View.Details;
            lvInfo.FullRowSelect = true;
            lvInfo.HeaderStyle = ColumnHeaderStyle.None;
            lvInfo.Columns.Add("", 180);
            lvInfo.Columns.Add("", 250);
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            close.SetBounds(375, 342, 75, 26);
            Controls.AddRange(new Control[] { lvInfo, close });
            CancelButton = close;
            if (viewer != null && viewer.HasDocument)
            {
                Add("File", viewer.FilePath);
                Add(viewer.DocumentProperties);
                Add(viewer.PermissionProperties);
                foreach (string attachment in viewer.Attachments ?? new List<string>())
                    Add("Attachment", attachment);
            }
        }

        private void Add(Dictionary<string, string> values)
        {
            if (values == null) return;
            foreach (KeyValuePair<string, string> pair in values)
                Add(pair.Key, pair.Value);
        }

        private void Add(string name, string value)
        {
            lvInfo.Items.Add(new ListViewItem(new[] { name, value ?? "" }));
        }
    }
}
