/*
 * A fixed-border window showing a single label, whose text callers read and replace through
 * GetMessage and SetMessage. The label exists only after the constructor has run
 * InitializeComponent.
 */
using PdfEdit;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

[DesignTimeVisible(false)]
internal sealed class NotFoundDialog : Form
{
    private System.ComponentModel.IContainer components;
    private Label lblPageLabel;

    public NotFoundDialog()
    {
        InitializeComponent();
    }

    public string GetMessage()
    {
        return lblPageLabel.Text;
    }

    public void SetMessage(string text)
    {
        this.lblPageLabel.Text = text;
    }

    public string Message
    {
        get { return GetMessage(); }
        set { SetMessage(value); }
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
        this.lblPageLabel = new Label();
        this.SuspendLayout();
        //
        // lblPageLabel
        //
        this.lblPageLabel.AutoSize = true;
        this.lblPageLabel.Font = new Font(ResourceStrings.Lookup(-1509029128), 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
        this.lblPageLabel.Location = new Point(54, 29);
        this.lblPageLabel.Name = ResourceStrings.Lookup(-1509029516);
        this.lblPageLabel.Size = new Size(136, 24);
        this.lblPageLabel.TabIndex = 0;
        this.lblPageLabel.Text = ResourceStrings.Lookup(-1509029101);
        //
        // NotFoundDialog
        //
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(250, 87);
        this.Controls.Add(this.lblPageLabel);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = ResourceStrings.Lookup(-1509029111);
        this.ShowIcon = false;
        this.StartPosition = FormStartPosition.Manual;
        this.Text = ResourceStrings.Lookup(-1509029088);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
