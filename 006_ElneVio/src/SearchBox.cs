/*
 * Builds a bordered search strip with a text box, previous, next and options buttons, and a search
 * button that trades places with a clear button. Typing shows the clear button only while there is
 * text and enables previous and next. Enter clicks next and Escape clicks clear. Previous and next
 * hand the text and two values read from the options popup to the parent PdfViewerToolbar's
 * FindPrevious or FindNext, and do nothing without that parent. The toolbar and popup are both set
 * in the Load handler, so searching and the options button depend on Load having run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

[DesignTimeVisible(false)]
internal sealed class SearchBox : UserControl
{
    public SearchBox()
    {
        this.InitializeComponent();
        // Captures the height InitializeComponent left, which SearchBox_SizeChanged later passes
        // to LayoutHelper.bvs.
        this.savedHeight = this.Height;
        // Both start disabled, which also triggers their EnabledChanged handlers and shows the
        // disabled images, until the TextChanged handler sees text.
        this.previousButton.Enabled = false;
        this.nextButton.Enabled = false;
        // The text box has no border, so giving it the control's white background makes it blend
        // in.
        this.searchTextBox.BackColor = this.BackColor;
        // Replaces the designed Y of 6 with a value LayoutHelper.bvr derives from the text box and
        // the control height.
        this.searchTextBox.Location = new Point(this.searchTextBox.Location.X, LayoutHelper.bvr(this.searchTextBox, this.Height));
    }

    // 公共属性
    [System.ComponentModel.Category("Appearance")]
    public Color BorderColor
    {
        get => this.borderColor;
        set
        {
            this.borderColor = value;
            // The pen is dropped so that SearchBox_Paint recreates it with the new color. The
            // popup and separators take BorderColor only once, in Load, so later changes do not
            // reach them.
            this.borderPen?.Dispose();
            this.borderPen = null;
            this.Invalidate();
        }
    }

    // 私有成员变量
    private Color borderColor;
    /// <summary>
    /// Size passed to LayoutHelper.bvs whenever the search, previous, next or options button is
    /// resized.
    /// </summary>
    private int buttonSize = 16;
    private Pen borderPen;
    private PdfViewerToolbar toolbar;
    private SuggestionPopup popup;
    private int savedHeight;
    private System.ComponentModel.IContainer components;
    private TextBox searchTextBox;
    private DropButton searchButton;
    private DropButton previousButton;
    private DropButton nextButton;
    private DropButton optionsButton;
    private Separator separator;
    private DropButton clearButton;

    // 方法
    public void FocusSearch()
    {
        this.searchTextBox.Focus();
    }

    private void SearchBox_Paint(object sender, PaintEventArgs e)
    {
        if (this.borderPen == null)
        {
            this.borderPen = new Pen(this.BorderColor);
        }

        // GDI+ draws a rectangle one pixel wider and taller than given, so the outline for 280x29
        // runs from (0,0) to (279,28) and stays inside the control.
        e.Graphics.DrawRectangle(this.borderPen, 0, 0, this.Width - 1, this.Height - 1);
    }

    private void SearchButton_MouseEnter(object sender, EventArgs e)
    {
        this.searchButton.BackgroundImage = ButtonImages.eoj() as Image;
    }

    private void SearchButton_MouseLeave(object sender, EventArgs e)
    {
        // While the button has focus it keeps the hover image set by its Enter handler, and its
        // Leave handler restores the normal one.
        if (!this.searchButton.Focused)
        {
            this.searchButton.BackgroundImage = ButtonImages.eog() as Image;
        }
    }

    private void PreviousButton_MouseEnter(object sender, EventArgs e)
    {
        this.previousButton.BackgroundImage = ButtonImages.enp() as Image;
    }

    private void PreviousButton_MouseLeave(object sender, EventArgs e)
    {
        if (!this.previousButton.Focused)
        {
            this.previousButton.BackgroundImage = ButtonImages.enm() as Image;
        }
    }

    private void NextButton_MouseEnter(object sender, EventArgs e)
    {
        this.nextButton.BackgroundImage = ButtonImages.emv() as Image;
    }

    private void OptionsButton_MouseEnter(object sender, EventArgs e)
    {
        this.optionsButton.BackgroundImage = ButtonImages.enl() as Image;
    }

    private void OptionsButton_MouseLeave(object sender, EventArgs e)
    {
        if (!this.optionsButton.Focused)
        {
            this.optionsButton.BackgroundImage = ButtonImages.eni() as Image;
        }
    }

    private void ClearButton_MouseEnter(object sender, EventArgs e)
    {
        this.clearButton.BackgroundImage = ButtonImages.elq() as Image;
    }

    private void ClearButton_MouseLeave(object sender, EventArgs e)
    {
        if (!this.clearButton.Focused)
        {
            this.clearButton.BackgroundImage = ButtonImages.eln() as Image;
        }
    }

    private void ClearButton_EnabledChanged(object sender, EventArgs e)
    {
        // Enabled changes choose between the disabled and normal images, replacing any hover
        // image.
        if (!this.clearButton.Enabled)
        {
            this.clearButton.BackgroundImage = ButtonImages.elo() as Image;
            return;
        }

        this.clearButton.BackgroundImage = ButtonImages.eln() as Image;
    }

    private void PreviousButton_EnabledChanged(object sender, EventArgs e)
    {
        if (!this.previousButton.Enabled)
        {
            this.previousButton.BackgroundImage = ButtonImages.enn() as Image;
            return;
        }

        this.previousButton.BackgroundImage = ButtonImages.enm() as Image;
    }

    private void NextButton_EnabledChanged(object sender, EventArgs e)
    {
        if (!this.nextButton.Enabled)
        {
            this.nextButton.BackgroundImage = ButtonImages.emt() as Image;
            return;
        }

        this.nextButton.BackgroundImage = ButtonImages.ems() as Image;
    }

    private void OptionsButton_EnabledChanged(object sender, EventArgs e)
    {
        if (!this.optionsButton.Enabled)
        {
            this.optionsButton.BackgroundImage = ButtonImages.enj() as Image;
            return;
        }

        this.optionsButton.BackgroundImage = ButtonImages.eni() as Image;
    }

    private void ClearButton_Click(object sender, EventArgs e)
    {
        this.searchTextBox.Text = string.Empty;
    }

    private void SearchButton_Enter(object sender, EventArgs e)
    {
        this.searchButton.BackgroundImage = ButtonImages.eoj() as Image;
        this.searchButton.Refresh();
    }

    private void SearchButton_Leave(object sender, EventArgs e)
    {
        this.searchButton.BackgroundImage = ButtonImages.eog() as Image;
        this.searchButton.Refresh();
    }

    private void ClearButton_Enter(object sender, EventArgs e)
    {
        this.clearButton.BackgroundImage = ButtonImages.elq() as Image;
        this.clearButton.Refresh();
    }

    private void ClearButton_Leave(object sender, EventArgs e)
    {
        this.clearButton.BackgroundImage = ButtonImages.eln() as Image;
        this.clearButton.Refresh();
    }

    private void PreviousButton_Enter(object sender, EventArgs e)
    {
        this.previousButton.BackgroundImage = ButtonImages.enp() as Image;
        this.previousButton.Refresh();
    }

    private void PreviousButton_Leave(object sender, EventArgs e)
    {
        this.previousButton.BackgroundImage = ButtonImages.enm() as Image;
        this.previousButton.Refresh();
    }

    private void NextButton_Enter(object sender, EventArgs e)
    {
        this.nextButton.BackgroundImage = ButtonImages.emv() as Image;
        this.nextButton.Refresh();
    }

    private void NextButton_Leave(object sender, EventArgs e)
    {
        this.nextButton.BackgroundImage = ButtonImages.ems() as Image;
        this.nextButton.Refresh();
    }

    private void OptionsButton_Enter(object sender, EventArgs e)
    {
        this.optionsButton.BackgroundImage = ButtonImages.enl() as Image;
        this.optionsButton.Refresh();
    }

    private void OptionsButton_Leave(object sender, EventArgs e)
    {
        this.optionsButton.BackgroundImage = ButtonImages.eni() as Image;
        this.optionsButton.Refresh();
    }

    private void SearchButton_Click(object sender, EventArgs e)
    {
        this.searchTextBox.Focus();
    }

    public void TriggerClearButton()
    {
        this.clearButton.PerformClick();
    }

    private void SearchTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Enter clicks next. Because '\r' is not 27, the method then returns at the Escape check.
        if (e.KeyChar == '\r')
        {
            this.nextButton.PerformClick();
            e.Handled = true;
        }

        // Escape (27) clicks clear, which empties the text and so flips the buttons through
        // TextChanged. Handled stops the text box from processing the key further.
        if (e.KeyChar != 27)
        {
            return;
        }

        this.clearButton.PerformClick();
        e.Handled = true;
    }

    private void OptionsButton_Click(object sender, EventArgs e)
    {
        var point = this.PointToScreen(new Point(0, 0));
        // Places the popup just under the control's left edge in screen coordinates. A control at
        // (100,50) with height 29 puts it at (100,80). It relies on StartPosition being Manual.
        this.popup.Location = new Point(point.X, point.Y + this.Height + 1);
        this.popup.Show();
    }

    public int GetSavedHeight()
    {
        return this.savedHeight;
    }

    public void SetSavedHeight(int height)
    {
        this.savedHeight = height;
    }

    private void SearchBox_SizeChanged(object sender, EventArgs e)
    {
        // Uses the saved height rather than the new one, so SetSavedHeight changes what later
        // resizes pass in.
        LayoutHelper.bvs(this, this.savedHeight);
    }

    private void PreviousButton_SizeChanged(object sender, EventArgs e)
    {
        LayoutHelper.bvs(this.previousButton, this.buttonSize);
    }

    private void OptionsButton_SizeChanged(object sender, EventArgs e)
    {
        LayoutHelper.bvs(this.optionsButton, this.buttonSize);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        // The popup is a separate form outside components, so it and the lazily made pen are
        // disposed here.
        if (disposing)
        {
            this.borderPen?.Dispose();
            this.popup?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Search and clear buttons share location (4,6) and tab index 0, and clear starts hidden, so
    /// only one shows at a time. The Load handler takes the toolbar from Parent only if it is a
    /// PdfViewerToolbar. It creates the popup once with the current BorderColor and manual
    /// positioning, and recolors every Separator child to BorderColor. Next's SizeChanged and
    /// MouseLeave, and search's EnabledChanged, are inline handlers that behave like the named ones
    /// for the other buttons.
    /// </summary>
    private void InitializeComponent()
    {
        this.searchTextBox = new TextBox();
        this.separator = new Separator();
        this.optionsButton = new DropButton();
        this.nextButton = new DropButton();
        this.previousButton = new DropButton();
        this.searchButton = new DropButton();
        this.clearButton = new DropButton();
        this.SuspendLayout();
        this.searchTextBox.BackColor = SystemColors.Window;
        this.searchTextBox.BorderStyle = BorderStyle.None;
        this.searchTextBox.Font = new Font(ResourceStrings.GetString(-1509004574), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.searchTextBox.Location = new Point(25, 6);
        this.searchTextBox.Name = ResourceStrings.GetString(-1509030750);
        this.searchTextBox.Size = new Size(172, 20);
        this.searchTextBox.TabIndex = 1;
        this.searchTextBox.TextChanged += delegate(object sender, EventArgs e)
        {
            var flag = !string.IsNullOrEmpty(this.searchTextBox.Text);
            this.clearButton.Visible = flag;
            this.searchButton.Visible = !flag;
            this.previousButton.Enabled = flag;
            this.nextButton.Enabled = flag;
        };
        this.searchTextBox.KeyPress += this.SearchTextBox_KeyPress;
        this.separator.BackColor = Color.FromArgb(203, 203, 203);
        this.separator.Location = new Point(205, 2);
        this.separator.Name = ResourceStrings.GetString(-1509030703);
        this.separator.Size = new Size(1, 24);
        this.separator.TabIndex = 5;
        this.optionsButton.BackgroundImage = ButtonImages.eni() as Image;
        this.optionsButton.BackgroundImageLayout = ImageLayout.Stretch;
        this.optionsButton.FlatAppearance.BorderSize = 0;
        this.optionsButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.optionsButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.optionsButton.FlatStyle = FlatStyle.Flat;
        this.optionsButton.ImageAlign = ContentAlignment.TopLeft;
        this.optionsButton.Location = new Point(258, 6);
        this.optionsButton.Name = ResourceStrings.GetString(-1509030712);
        this.optionsButton.Size = new Size(16, 16);
        this.optionsButton.TabIndex = 4;
        this.optionsButton.UseVisualStyleBackColor = true;
        this.optionsButton.EnabledChanged += this.OptionsButton_EnabledChanged;
        this.optionsButton.SizeChanged += this.OptionsButton_SizeChanged;
        this.optionsButton.Click += this.OptionsButton_Click;
        this.optionsButton.Enter += this.OptionsButton_Enter;
        this.optionsButton.Leave += this.OptionsButton_Leave;
        this.optionsButton.MouseEnter += this.OptionsButton_MouseEnter;
        this.optionsButton.MouseLeave += this.OptionsButton_MouseLeave;
        this.nextButton.BackgroundImage = ButtonImages.ems() as Image;
        this.nextButton.BackgroundImageLayout = ImageLayout.Stretch;
        this.nextButton.FlatAppearance.BorderSize = 0;
        this.nextButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.nextButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.nextButton.FlatStyle = FlatStyle.Flat;
        this.nextButton.ImageAlign = ContentAlignment.TopLeft;
        this.nextButton.Location = new Point(235, 6);
        this.nextButton.Name = ResourceStrings.GetString(-1509030681);
        this.nextButton.Size = new Size(16, 16);
        this.nextButton.TabIndex = 3;
        this.nextButton.TextAlign = ContentAlignment.TopLeft;
        this.nextButton.UseVisualStyleBackColor = true;
        this.nextButton.EnabledChanged += this.NextButton_EnabledChanged;
        this.nextButton.SizeChanged += delegate(object sender, EventArgs e) { LayoutHelper.bvs(this.nextButton, this.buttonSize); };
        this.nextButton.Click += delegate(object sender, EventArgs e)
        {
            if (this.toolbar == null)
            {
                return;
            }

            this.toolbar.FindNext(this.searchTextBox.Text, this.popup.cum(), this.popup.cuo());
        };
        this.nextButton.Enter += this.NextButton_Enter;
        this.nextButton.Leave += this.NextButton_Leave;
        this.nextButton.MouseEnter += this.NextButton_MouseEnter;
        this.nextButton.MouseLeave += delegate(object sender, EventArgs e)
        {
            if (this.nextButton.Focused)
            {
                return;
            }

            this.nextButton.BackgroundImage = ButtonImages.ems() as Image;
        };
        this.previousButton.BackgroundImage = ButtonImages.enm() as Image;
        this.previousButton.BackgroundImageLayout = ImageLayout.Stretch;
        this.previousButton.FlatAppearance.BorderSize = 0;
        this.previousButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.previousButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.previousButton.FlatStyle = FlatStyle.Flat;
        this.previousButton.Location = new Point(212, 6);
        this.previousButton.Name = ResourceStrings.GetString(-1509030638);
        this.previousButton.Size = new Size(16, 16);
        this.previousButton.TabIndex = 2;
        this.previousButton.UseVisualStyleBackColor = true;
        this.previousButton.EnabledChanged += this.PreviousButton_EnabledChanged;
        this.previousButton.SizeChanged += this.PreviousButton_SizeChanged;
        this.previousButton.Click += delegate(object sender, EventArgs e)
        {
            if (this.toolbar == null)
            {
                return;
            }

            this.toolbar.FindPrevious(this.searchTextBox.Text, this.popup.cum(), this.popup.cuo());
        };
        this.previousButton.Enter += this.PreviousButton_Enter;
        this.previousButton.Leave += this.PreviousButton_Leave;
        this.previousButton.MouseEnter += this.PreviousButton_MouseEnter;
        this.previousButton.MouseLeave += this.PreviousButton_MouseLeave;
        this.searchButton.BackgroundImage = ButtonImages.eog() as Image;
        this.searchButton.BackgroundImageLayout = ImageLayout.Stretch;
        this.searchButton.FlatAppearance.BorderSize = 0;
        this.searchButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.searchButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.searchButton.FlatStyle = FlatStyle.Flat;
        this.searchButton.ImageAlign = ContentAlignment.TopLeft;
        this.searchButton.Location = new Point(4, 6);
        this.searchButton.Name = ResourceStrings.GetString(-1509030647);
        this.searchButton.Size = new Size(16, 16);
        this.searchButton.TabIndex = 0;
        this.searchButton.UseVisualStyleBackColor = true;
        this.searchButton.EnabledChanged += delegate(object sender, EventArgs e)
        {
            if (!this.searchButton.Enabled)
            {
                this.searchButton.BackgroundImage = ButtonImages.eoh() as Image;
                return;
            }

            this.searchButton.BackgroundImage = ButtonImages.eog() as Image;
        };
        this.searchButton.SizeChanged += delegate(object sender, EventArgs e) { LayoutHelper.bvs(this.searchButton, this.buttonSize); };
        this.searchButton.Click += this.SearchButton_Click;
        this.searchButton.Enter += this.SearchButton_Enter;
        this.searchButton.Leave += this.SearchButton_Leave;
        this.searchButton.MouseEnter += this.SearchButton_MouseEnter;
        this.searchButton.MouseLeave += this.SearchButton_MouseLeave;
        this.clearButton.BackgroundImage = ButtonImages.eln() as Image;
        this.clearButton.BackgroundImageLayout = ImageLayout.Stretch;
        this.clearButton.FlatAppearance.BorderSize = 0;
        this.clearButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.clearButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.clearButton.FlatStyle = FlatStyle.Flat;
        this.clearButton.Location = new Point(4, 6);
        this.clearButton.Name = ResourceStrings.GetString(-1509030599);
        this.clearButton.Size = new Size(16, 16);
        this.clearButton.TabIndex = 0;
        this.clearButton.UseVisualStyleBackColor = true;
        this.clearButton.Visible = false;
        this.clearButton.EnabledChanged += this.ClearButton_EnabledChanged;
        this.clearButton.Click += this.ClearButton_Click;
        this.clearButton.Enter += this.ClearButton_Enter;
        this.clearButton.Leave += this.ClearButton_Leave;
        this.clearButton.MouseEnter += this.ClearButton_MouseEnter;
        this.clearButton.MouseLeave += this.ClearButton_MouseLeave;
        AutoScaleMode = AutoScaleMode.Inherit;
        AutoSize = true;
        BackColor = Color.White;
        this.Controls.Add(this.separator);
        this.Controls.Add(this.optionsButton);
        this.Controls.Add(this.nextButton);
        this.Controls.Add(this.previousButton);
        this.Controls.Add(this.searchTextBox);
        this.Controls.Add(this.searchButton);
        this.Controls.Add(this.clearButton);
        this.Name = ResourceStrings.GetString(-1509030570);
        this.Size = new Size(280, 29);
        this.Load += delegate(object sender, EventArgs e)
        {
            if (this.toolbar == null && this.Parent is PdfViewerToolbar)
            {
                this.toolbar = this.Parent as PdfViewerToolbar;
            }

            if (this.popup == null)
            {
                this.popup = new SuggestionPopup(this.BorderColor);
                this.popup.StartPosition = FormStartPosition.Manual;
            }

            foreach (var obj in this.Controls)
            {
                var control = (Control)obj;
                if (!(control is Separator))
                {
                    continue;
                }

                control.BackColor = this.BorderColor;
            }
        };
        this.SizeChanged += this.SearchBox_SizeChanged;
        this.Paint += this.SearchBox_Paint;
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
