using System.Drawing;
using System.Windows.Forms;

namespace LansaBex
{
    class HiddenForm : Form
    {
        protected override void SetVisibleCore(bool value)
        {
            if (!this.IsHandleCreated)
            {
                this.CreateHandle();
                value = false;
            }
            base.SetVisibleCore(value);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HiddenForm));
            this.SuspendLayout();
            // 
            // HiddenForm
            // 
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(120, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HiddenForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
