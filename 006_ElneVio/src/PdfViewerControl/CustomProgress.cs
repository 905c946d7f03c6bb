/*
 * The toolbar's progress dialog for searching, selecting all text and printing: a caption, a bar,
 * "current / total" and Cancel. The toolbar shows it with ShowDialog on a worker thread while the
 * UI thread sets its values and ends it, so every change is marshalled onto the dialog's own
 * thread (Mono ends the process otherwise). Visible is true from Shown until it is ended;
 * Cancel or closing ends it, which the toolbar takes as cancelling. It ends through DialogResult,
 * so that ShowDialog enables the forms it disabled again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
    internal class CustomProgress : Form
    {
        private readonly Label lblCaption = new Label();
        private readonly Label lblCount = new Label();
        private readonly ProgressBar progressBar = new ProgressBar();
        private readonly Button btnCancel = new Button();
        private volatile bool shown;
        private string caption = "";
        private int current;
        private int total;

        public CustomProgress()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            ClientSize = new Size(320, 96);
            lblCaption.SetBounds(10, 8, 300, 18);
            progressBar.SetBounds(10, 30, 300, 18);
            lblCount.SetBounds(10, 56, 150, 18);
            btnCancel.SetBounds(230, 62, 80, 26);
            btnCancel.Text = "Cancel";
            btnCancel.Click += (s, e) => HideDialog();
            Controls.AddRange(new Control[] { lblCaption, progressBar, lblCount, btnCancel });
            Shown += (s, e) => { ApplyValues(); shown = true; };
            FormClosing += (s, e) => shown = false;
        }

        public Color BarColor
        {
            set { RunOnDialogThread(() => progressBar.ForeColor = value); }
        }

        public string Caption
        {
            set { caption = value ?? ""; RunOnDialogThread(ApplyValues); }
        }

        public int Current
        {
            get { return current; }
            set { current = Math.Max(0, total > 0 ? Math.Min(value, total) : value); RunOnDialogThread(ApplyValues); }
        }

        public int Total
        {
            get { return total; }
            set { total = Math.Max(0, value); if (current > total) current = total; RunOnDialogThread(ApplyValues); }
        }

        public new bool Visible
        {
            get { return shown; }
        }

        /// <summary>
        /// Ends the dialog's ShowDialog.
        /// </summary>
        public void EndDialog()
        {
            HideDialog();
        }

        public new DialogResult ShowDialog()
        {
            try
            {
                return base.ShowDialog();
            }
            finally
            {
                shown = false;
                DestroyHandle();
            }
        }

        private void HideDialog()
        {
            shown = false;
            RunOnDialogThread(() => DialogResult = DialogResult.Cancel);
        }

        private void ApplyValues()
        {
            Text = caption;
            lblCaption.Text = caption;
            progressBar.Maximum = Math.Max(1, total);
            progressBar.Value = Math.Min(current, progressBar.Maximum);
            lblCount.Text = current + " / " + total;
        }

        private void RunOnDialogThread(Action action)
        {
            if (!IsHandleCreated)
            {
                return;
            }
            try
            {
                if (InvokeRequired) Invoke(action); else action();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
