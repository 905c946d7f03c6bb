/*
 * A search box control: a borderless text box, a search or reset icon in its left slot, previous
 * and next buttons, and an options button that opens a popup with case and whole-word check boxes.
 * Typing swaps the search icon for the reset icon and enables stepping. Enter or the next button
 * sends the text and the popup's options to the parent toolbar's FindNext, and Escape clears the
 * box. The parent toolbar and the popup are both picked up in Load. Every icon button swaps its
 * image on hover, focus and enable changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
	internal class CustomSearchField : UserControl
	{
		/// <summary>
		/// Built lazily by Paint from BorderColor; the BorderColor setter disposes and nulls it so
		/// the next paint rebuilds it in the new colour.
		/// </summary>
		private Pen borderPen;

		/// <summary>
		/// Set in Load only when the parent is a CustomToolbar; while null, previous and next
		/// clicks do nothing.
		/// </summary>
		private CustomToolbar toolbar;

		/// <summary>
		/// Created in Load with the border colour current then, so later BorderColor changes do not
		/// reach the popup.
		/// </summary>
		private CustomSearchOptionsPopupForm optionsPopup;

		private Color borderColor;

		/// <summary>
		/// Height the control is forced back to on every resize; the constructor seeds it with the
		/// designer height of 29.
		/// </summary>
		private int fixedHeight;

		/// <summary>
		/// Height the search, previous, next and options buttons are pinned to on resize.
		/// </summary>
		private int buttonSize = 16;

		private IContainer components;

		private TextBox tbSearch;

		private FlatButton btnSearch;

		private FlatButton btnPreviousFound;

		private FlatButton btnNextFound;

		private FlatButton btnSearchOptions;

		private CustomSeparator customSeparator1;

		private FlatButton btnResetSearch;

		public CustomSearchField()
		{
			InitializeComponent();
			// Read after InitializeComponent so it captures the designer size rather than a
			// default.
			fixedHeight = base.Height;
			// The box starts empty, and TextChanged enables these only once text exists; disabling
			// also raises EnabledChanged, which loads the disabled icons.
			btnPreviousFound.Enabled = false;
			btnNextFound.Enabled = false;
			tbSearch.BackColor = BackColor;
			// Keeps the X position and moves the box to the vertical offset LayoutHelper computes
			// from the box and this control's height.
			tbSearch.Location = new Point(tbSearch.Location.X, LayoutHelper.GetTopOffset(tbSearch, base.Height));
		}

		public void FocusSearchBox()
		{
			tbSearch.Focus();
		}

		private void CustomSearchField_Paint(object sender, PaintEventArgs e)
		{
		    if (borderPen == null)
		    {
		        borderPen = new Pen(BorderColor);
		    }

		    // Width - 1 and Height - 1 keep the one-pixel outline inside the client area, e.g. 280
		    // by 29 draws from 0,0 to 279,28.
		    e.Graphics.DrawRectangle(borderPen, 0, 0, base.Width - 1, base.Height - 1);
		}

		private void CustomSearchField_Load(object sender, EventArgs e)
		{
			// Both lookups are guarded so a second Load keeps the existing toolbar and popup.
			if (toolbar == null && base.Parent is CustomToolbar)
			{
				toolbar = base.Parent as CustomToolbar;
			}
			if (optionsPopup == null)
			{
				optionsPopup = new CustomSearchOptionsPopupForm(BorderColor);
				optionsPopup.StartPosition = FormStartPosition.Manual;
			}
			// Only direct children are scanned; the designer grey of the separator is replaced
			// with BorderColor here.
			foreach (Control control in this.Controls)
			{
				if (control is CustomSeparator)
				{
					control.BackColor = BorderColor;
				}
			}
		}

	    private void btnSearch_MouseEnter(object sender, EventArgs e)
	    {
	        btnSearch.BackgroundImage = ButtonImages.search_hover;
	    }

	    private void btnSearch_MouseLeave(object sender, EventArgs e)
	    {
	        // While the button has keyboard focus the hover image stays, so moving the mouse away
	        // does not drop the focus highlight.
	        if (!btnSearch.Focused)
	        {
	            btnSearch.BackgroundImage = ButtonImages.search_default;
	        }
	    }

	    private void btnPreviousFound_MouseEnter(object sender, EventArgs e)
	    {
	        btnPreviousFound.BackgroundImage = ButtonImages.previousfind_hover;
	    }

	    private void btnPreviousFound_MouseLeave(object sender, EventArgs e)
	    {
	        if (!btnPreviousFound.Focused)
	        {
	            btnPreviousFound.BackgroundImage = ButtonImages.previousfind_default;
	        }
	    }

	    private void btnNextFound_MouseEnter(object sender, EventArgs e)
	    {
	        btnNextFound.BackgroundImage = ButtonImages.nextfind_hover;
	    }

	    private void btnNextFound_MouseLeave(object sender, EventArgs e)
	    {
	        if (!btnNextFound.Focused)
	        {
	            btnNextFound.BackgroundImage = ButtonImages.nextfind_default;
	        }
	    }

	    private void btnSearchOptions_MouseEnter(object sender, EventArgs e)
	    {
	        btnSearchOptions.BackgroundImage = ButtonImages.options_hover;
	    }

	    private void btnSearchOptions_MouseLeave(object sender, EventArgs e)
	    {
	        if (!btnSearchOptions.Focused)
	        {
	            btnSearchOptions.BackgroundImage = ButtonImages.options_default;
	        }
	    }

	    private void btnResetSearch_MouseEnter(object sender, EventArgs e)
	    {
	        btnResetSearch.BackgroundImage = ButtonImages.cancel_hover;
	    }

	    private void btnResetSearch_MouseLeave(object sender, EventArgs e)
	    {
	        if (!btnResetSearch.Focused)
	        {
	            btnResetSearch.BackgroundImage = ButtonImages.cancel_default;
	        }
	    }

	    private void btnResetSearch_EnabledChanged(object sender, EventArgs e)
	    {
	        // Enabling always resets to the default image, even if the pointer is over the button.
	        if (!btnResetSearch.Enabled)
	        {
	            btnResetSearch.BackgroundImage = ButtonImages.cancel_disabled;
	        }
	        else
	        {
	            btnResetSearch.BackgroundImage = ButtonImages.cancel_default;
	        }
	    }

	    private void btnSearch_EnabledChanged(object sender, EventArgs e)
	    {
	        if (!btnSearch.Enabled)
	        {
	            btnSearch.BackgroundImage = ButtonImages.search_disabled;
	        }
	        else
	        {
	            btnSearch.BackgroundImage = ButtonImages.search_default;
	        }
	    }

	    private void btnPreviousFound_EnabledChanged(object sender, EventArgs e)
	    {
	        if (!btnPreviousFound.Enabled)
	        {
	            btnPreviousFound.BackgroundImage = ButtonImages.previousfind_disabled;
	        }
	        else
	        {
	            btnPreviousFound.BackgroundImage = ButtonImages.previousfind_default;
	        }
	    }

	    private void btnNextFound_EnabledChanged(object sender, EventArgs e)
	    {
	        if (!btnNextFound.Enabled)
	        {
	            btnNextFound.BackgroundImage = ButtonImages.nextfind_disabled;
	        }
	        else
	        {
	            btnNextFound.BackgroundImage = ButtonImages.nextfind_default;
	        }
	    }

	    private void btnSearchOptions_EnabledChanged(object sender, EventArgs e)
	    {
	        if (!btnSearchOptions.Enabled)
	        {
	            btnSearchOptions.BackgroundImage = ButtonImages.options_disabled;
	        }
	        else
	        {
	            btnSearchOptions.BackgroundImage = ButtonImages.options_default;
	        }
	    }

	    /// <summary>
	    /// Non-empty text hides the search icon and shows the reset icon in the same 4,6 slot, and
	    /// enables previous and next; e.g. typing "a" shows reset, and clearing back to "" reverses
	    /// all four.
	    /// </summary>
	    private void tbSearch_TextChanged(object sender, EventArgs e)
		{
			bool flag = !string.IsNullOrEmpty(tbSearch.Text);
			btnResetSearch.Visible = flag;
			btnSearch.Visible = !flag;
			btnPreviousFound.Enabled = flag;
			btnNextFound.Enabled = flag;
		}

		private void btnResetSearch_Click(object sender, EventArgs e)
		{
			// Setting empty text raises TextChanged, which restores the search icon and disables
			// stepping.
			tbSearch.Text = "";
		}

	    private void btnSearch_Enter(object sender, EventArgs e)
	    {
	        btnSearch.BackgroundImage = ButtonImages.search_hover;
	        // Refresh repaints at once instead of waiting for the next paint message.
	        btnSearch.Refresh();
	    }

	    private void btnSearch_Leave(object sender, EventArgs e)
	    {
	        btnSearch.BackgroundImage = ButtonImages.search_default;
	        btnSearch.Refresh();
	    }

	    private void btnResetSearch_Enter(object sender, EventArgs e)
	    {
	        btnResetSearch.BackgroundImage = ButtonImages.cancel_hover;
	        btnResetSearch.Refresh();
	    }

	    private void btnResetSearch_Leave(object sender, EventArgs e)
	    {
	        btnResetSearch.BackgroundImage = ButtonImages.cancel_default;
	        btnResetSearch.Refresh();
	    }

	    private void btnPreviousFound_Enter(object sender, EventArgs e)
	    {
	        btnPreviousFound.BackgroundImage = ButtonImages.previousfind_hover;
	        btnPreviousFound.Refresh();
	    }

	    private void btnPreviousFound_Leave(object sender, EventArgs e)
	    {
	        btnPreviousFound.BackgroundImage = ButtonImages.previousfind_default;
	        btnPreviousFound.Refresh();
	    }

	    private void btnNextFound_Enter(object sender, EventArgs e)
	    {
	        btnNextFound.BackgroundImage = ButtonImages.nextfind_hover;
	        btnNextFound.Refresh();
	    }

	    private void btnNextFound_Leave(object sender, EventArgs e)
	    {
	        btnNextFound.BackgroundImage = ButtonImages.nextfind_default;
	        btnNextFound.Refresh();
	    }

	    private void btnSearchOptions_Enter(object sender, EventArgs e)
	    {
	        btnSearchOptions.BackgroundImage = ButtonImages.options_hover;
	        btnSearchOptions.Refresh();
	    }

	    private void btnSearchOptions_Leave(object sender, EventArgs e)
	    {
	        btnSearchOptions.BackgroundImage = ButtonImages.options_default;
	        btnSearchOptions.Refresh();
	    }

	    private void btnSearch_Click(object sender, EventArgs e)
		{
			// The search icon only moves focus to the box; searching runs through next and
			// previous.
			tbSearch.Focus();
		}

		public void ClearSearch()
		{
			// PerformClick raises Click only when the button can be selected, so with an empty box
			// and the reset icon hidden this does nothing.
			btnResetSearch.PerformClick();
		}

		private void btnPreviousFound_Click(object sender, EventArgs e)
		{
			if (toolbar == null)
			{
				return;
			}
			// Options are read at each request, so toggling a check box affects the very next
			// find; optionsPopup is set in the same Load as toolbar.
			toolbar.FindPrevious(tbSearch.Text, optionsPopup.IsCaseSensitive, optionsPopup.WholeWordsOnly);
		}

		private void btnNextFound_Click(object sender, EventArgs e)
		{
			if (toolbar == null)
			{
				return;
			}
			toolbar.FindNext(tbSearch.Text, optionsPopup.IsCaseSensitive, optionsPopup.WholeWordsOnly);
		}

		private void tbSearch_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter goes through the next button, so an empty box, where that button is disabled,
			// runs no search; Handled stops the key reaching the text box.
			if (e.KeyChar == '\r')
			{
				btnNextFound.PerformClick();
				e.Handled = true;
			}
			if (e.KeyChar == '\x001B')
			{
				btnResetSearch.PerformClick();
				e.Handled = true;
			}
		}

		private void btnSearchOptions_Click(object sender, EventArgs e)
		{
			// Places the popup's corner one pixel below this control's bottom-left in screen
			// coordinates, e.g. a control at 100,50 with height 29 puts it at 100,80.
			Point point = PointToScreen(new Point(0, 0));
			optionsPopup.Location = new Point(point.X, point.Y + base.Height + 1);
			optionsPopup.Show();
		}

		public int OriginalHeight
		{
			get
			{
				return fixedHeight;
			}
			// The new value is only applied at the next SizeChanged.
			set
			{
				fixedHeight = value;
			}
		}

		[Category("Appearance")]
		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			// Only the pen is dropped; nothing is invalidated, and the separator and popup keep
			// the colour they got in Load.
			set
			{
				borderColor = value;
				if (borderPen != null)
				{
					borderPen.Dispose();
					borderPen = null;
				}
			}
		}

		private void CustomSearchField_SizeChanged(object sender, EventArgs e)
		{
			// Runs on every resize, holding the control to fixedHeight.
			LayoutHelper.SyncHeight(this, fixedHeight);
		}

		private void btnPreviousFound_SizeChanged(object sender, EventArgs e)
		{
			LayoutHelper.SyncHeight(btnPreviousFound, buttonSize);
		}

		private void btnNextFound_SizeChanged(object sender, EventArgs e)
		{
			LayoutHelper.SyncHeight(btnNextFound, buttonSize);
		}

		private void btnSearchOptions_SizeChanged(object sender, EventArgs e)
		{
			LayoutHelper.SyncHeight(btnSearchOptions, buttonSize);
		}

		private void btnSearch_SizeChanged(object sender, EventArgs e)
		{
			LayoutHelper.SyncHeight(btnSearch, buttonSize);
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
			// The popup is not in Controls, so it must be disposed here or it would outlive this
			// control.
			if (disposing && optionsPopup != null)
			{
				optionsPopup.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The search and reset buttons share location 4,6 and tab index 0; TextChanged keeps
		/// exactly one of them visible.
		/// </summary>
		private void InitializeComponent()
		{
			tbSearch = new TextBox();
			customSeparator1 = new CustomSeparator();
			btnSearchOptions = new FlatButton();
			btnNextFound = new FlatButton();
			btnPreviousFound = new FlatButton();
			btnSearch = new FlatButton();
			btnResetSearch = new FlatButton();
			base.SuspendLayout();
			tbSearch.BackColor = SystemColors.Window;
			tbSearch.BorderStyle = BorderStyle.None;
			tbSearch.Font = new Font("Verdana", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 238);
			tbSearch.Location = new Point(25, 6);
			tbSearch.Name = "tbSearch";
			tbSearch.Size = new Size(172, 20);
			tbSearch.TabIndex = 1;
			tbSearch.TextChanged += new EventHandler(tbSearch_TextChanged);
			tbSearch.KeyPress += new KeyPressEventHandler(tbSearch_KeyPress);
			customSeparator1.BackColor = Color.FromArgb(203, 203, 203);
			customSeparator1.Location = new Point(205, 2);
			customSeparator1.Name = "customSeparator1";
			customSeparator1.Size = new Size(1, 24);
			customSeparator1.TabIndex = 5;
			btnSearchOptions.BackgroundImage = ButtonImages.options_default;
			btnSearchOptions.BackgroundImageLayout = ImageLayout.Stretch;
			btnSearchOptions.FlatAppearance.BorderSize = 0;
			btnSearchOptions.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnSearchOptions.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnSearchOptions.FlatStyle = FlatStyle.Flat;
			btnSearchOptions.ImageAlign = ContentAlignment.TopLeft;
			btnSearchOptions.Location = new Point(258, 6);
			btnSearchOptions.Name = "btnSearchOptions";
			btnSearchOptions.Size = new Size(16, 16);
			btnSearchOptions.TabIndex = 4;
			btnSearchOptions.UseVisualStyleBackColor = true;
			btnSearchOptions.EnabledChanged += new EventHandler(btnSearchOptions_EnabledChanged);
			btnSearchOptions.SizeChanged += new EventHandler(btnSearchOptions_SizeChanged);
			btnSearchOptions.Click += new EventHandler(btnSearchOptions_Click);
			btnSearchOptions.Enter += new EventHandler(btnSearchOptions_Enter);
			btnSearchOptions.Leave += new EventHandler(btnSearchOptions_Leave);
			btnSearchOptions.MouseEnter += new EventHandler(btnSearchOptions_MouseEnter);
			btnSearchOptions.MouseLeave += new EventHandler(btnSearchOptions_MouseLeave);
			btnNextFound.BackgroundImage = ButtonImages.nextfind_default;
			btnNextFound.BackgroundImageLayout = ImageLayout.Stretch;
			btnNextFound.FlatAppearance.BorderSize = 0;
			btnNextFound.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnNextFound.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnNextFound.FlatStyle = FlatStyle.Flat;
			btnNextFound.ImageAlign = ContentAlignment.TopLeft;
			btnNextFound.Location = new Point(235, 6);
			btnNextFound.Name = "btnNextFound";
			btnNextFound.Size = new Size(16, 16);
			btnNextFound.TabIndex = 3;
			btnNextFound.TextAlign = ContentAlignment.TopLeft;
			btnNextFound.UseVisualStyleBackColor = true;
			btnNextFound.EnabledChanged += new EventHandler(btnNextFound_EnabledChanged);
			btnNextFound.SizeChanged += new EventHandler(btnNextFound_SizeChanged);
			btnNextFound.Click += new EventHandler(btnNextFound_Click);
			btnNextFound.Enter += new EventHandler(btnNextFound_Enter);
			btnNextFound.Leave += new EventHandler(btnNextFound_Leave);
			btnNextFound.MouseEnter += new EventHandler(btnNextFound_MouseEnter);
			btnNextFound.MouseLeave += new EventHandler(btnNextFound_MouseLeave);
			btnPreviousFound.BackgroundImage = ButtonImages.previousfind_default;
			btnPreviousFound.BackgroundImageLayout = ImageLayout.Stretch;
			btnPreviousFound.FlatAppearance.BorderSize = 0;
			btnPreviousFound.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnPreviousFound.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnPreviousFound.FlatStyle = FlatStyle.Flat;
			btnPreviousFound.Location = new Point(212, 6);
			btnPreviousFound.Name = "btnPreviousFound";
			btnPreviousFound.Size = new Size(16, 16);
			btnPreviousFound.TabIndex = 2;
			btnPreviousFound.UseVisualStyleBackColor = true;
			btnPreviousFound.EnabledChanged += new EventHandler(btnPreviousFound_EnabledChanged);
			btnPreviousFound.SizeChanged += new EventHandler(btnPreviousFound_SizeChanged);
			btnPreviousFound.Click += new EventHandler(btnPreviousFound_Click);
			btnPreviousFound.Enter += new EventHandler(btnPreviousFound_Enter);
			btnPreviousFound.Leave += new EventHandler(btnPreviousFound_Leave);
			btnPreviousFound.MouseEnter += new EventHandler(btnPreviousFound_MouseEnter);
			btnPreviousFound.MouseLeave += new EventHandler(btnPreviousFound_MouseLeave);
			btnSearch.BackgroundImage = ButtonImages.search_default;
			btnSearch.BackgroundImageLayout = ImageLayout.Stretch;
			btnSearch.FlatAppearance.BorderSize = 0;
			btnSearch.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnSearch.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnSearch.FlatStyle = FlatStyle.Flat;
			btnSearch.ImageAlign = ContentAlignment.TopLeft;
			btnSearch.Location = new Point(4, 6);
			btnSearch.Name = "btnSearch";
			btnSearch.Size = new Size(16, 16);
			btnSearch.TabIndex = 0;
			btnSearch.UseVisualStyleBackColor = true;
			btnSearch.EnabledChanged += new EventHandler(btnSearch_EnabledChanged);
			btnSearch.SizeChanged += new EventHandler(btnSearch_SizeChanged);
			btnSearch.Click += new EventHandler(btnSearch_Click);
			btnSearch.Enter += new EventHandler(btnSearch_Enter);
			btnSearch.Leave += new EventHandler(btnSearch_Leave);
			btnSearch.MouseEnter += new EventHandler(btnSearch_MouseEnter);
			btnSearch.MouseLeave += new EventHandler(btnSearch_MouseLeave);
			btnResetSearch.BackgroundImage = ButtonImages.cancel_default;
			btnResetSearch.BackgroundImageLayout = ImageLayout.Stretch;
			btnResetSearch.FlatAppearance.BorderSize = 0;
			btnResetSearch.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnResetSearch.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnResetSearch.FlatStyle = FlatStyle.Flat;
			btnResetSearch.Location = new Point(4, 6);
			btnResetSearch.Name = "btnResetSearch";
			btnResetSearch.Size = new Size(16, 16);
			btnResetSearch.TabIndex = 0;
			btnResetSearch.UseVisualStyleBackColor = true;
			btnResetSearch.Visible = false;
			btnResetSearch.EnabledChanged += new EventHandler(btnResetSearch_EnabledChanged);
			btnResetSearch.Click += new EventHandler(btnResetSearch_Click);
			btnResetSearch.Enter += new EventHandler(btnResetSearch_Enter);
			btnResetSearch.Leave += new EventHandler(btnResetSearch_Leave);
			btnResetSearch.MouseEnter += new EventHandler(btnResetSearch_MouseEnter);
			btnResetSearch.MouseLeave += new EventHandler(btnResetSearch_MouseLeave);
			AutoScaleMode = AutoScaleMode.Inherit;
			AutoSize = true;
			BackColor = Color.White;
			Controls.Add(customSeparator1);
			Controls.Add(btnSearchOptions);
			Controls.Add(btnNextFound);
			Controls.Add(btnPreviousFound);
			Controls.Add(tbSearch);
			Controls.Add(btnSearch);
			Controls.Add(btnResetSearch);
			Name = "CustomSearchField";
			base.Size = new Size(280, 29);
			Load += new EventHandler(CustomSearchField_Load);
			base.SizeChanged += new EventHandler(CustomSearchField_SizeChanged);
			Paint += new PaintEventHandler(CustomSearchField_Paint);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
