/*
 * A borderless, topmost pop-up window around a CustomListBox that the owning CustomDropDown fills
 * and positions. Choosing an item writes that item's text into the owner's Value and hides the
 * pop-up. Losing activation also hides it, so it closes when the user clicks elsewhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl {
	class CustomDropDownPopupForm : Form {
		CustomDropDown _customDropDown;

		private System.ComponentModel.IContainer components;
		private CustomListBox clbItems;

		public CustomDropDownPopupForm(CustomDropDown customDropDown, Color borderColor)
		{
			InitializeComponent();

			_customDropDown = customDropDown;
			clbItems.BorderColor = borderColor;
			clbItems.ValueChanged += ItemSelected;
			clbItems.ItemOnHoverBackgroundColor = Color.FromArgb(250, 231, 241, 250);
			clbItems.ItemSelectedBackgroundColor = Color.FromArgb(250, 231, 241, 250);
			clbItems.LineColor = Color.FromArgb(225, 225, 225, 225);
			clbItems.ItemPadding = 2;
		}

		public CustomListBox ListBox
		{
			get { return clbItems; }
		}

		public int SelectedItemIndex
		{
			get
			{
				return clbItems.SelectedIndex;
			}
			set
			{
				clbItems.SelectedIndex = value;
			}
		}

		public void ClearSelection()
		{
			clbItems.ClearSelectedIndex();
		}

		/// <summary>
		/// Only a real selection updates the owner, whose SetValue maps the special labels to
		/// percentages; the pop-up hides either way.
		/// </summary>
		private void ItemSelected(object sender, EventArgs e)
		{
			if (clbItems.SelectedIndex != -1)
			{
				_customDropDown.Value = clbItems.Controls[clbItems.SelectedIndex].Text;
			}
			Hide();
		}

		private void CustomDropDownPopupForm_Deactivate(object sender, EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Shown and Activated both scroll the selected item into view, because the owner sets the
		/// selection before each call to Show.
		/// </summary>
		private void CustomDropDownPopupForm_Shown(object sender, EventArgs e)
		{
			if (clbItems.SelectedIndex != -1)
			{
				clbItems.ScrollItemIntoView(clbItems.SelectedIndex);
			}
		}

		private void CustomDropDownPopupForm_Activated(object sender, EventArgs e)
		{
			if (clbItems.SelectedIndex != -1)
			{
				clbItems.ScrollItemIntoView(clbItems.SelectedIndex);
			}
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
			clbItems = new CustomListBox();
			SuspendLayout();

			clbItems.BorderColor = Color.Empty;
			clbItems.Font = new Font("Verdana", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
			clbItems.ItemOnHoverBackgroundColor = Color.Empty;
			clbItems.ItemPadding = 10;
			clbItems.ItemSelectedBackgroundColor = Color.Empty;
			clbItems.LineColor = Color.Empty;
			clbItems.Location = new Point(0, 0);
			clbItems.Margin = new Padding(4, 4, 4, 4);
			clbItems.Name = "clbItems";
			clbItems.SelectedIndex = -1;
			clbItems.Size = new Size(201, 327);
			clbItems.TabIndex = 0;

			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			ClientSize = new Size(201, 327);
			ControlBox = false;
			Controls.Add(clbItems);
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CustomDropDownPopupForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "Popup";
			TopMost = true;
			Activated += new EventHandler(CustomDropDownPopupForm_Activated);
			Deactivate += new EventHandler(CustomDropDownPopupForm_Deactivate);
			Shown += new EventHandler(CustomDropDownPopupForm_Shown);
			ResumeLayout(false);
		}
	}
}
