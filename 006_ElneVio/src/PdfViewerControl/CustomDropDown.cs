/*
 * A zoom box made of a borderless text box holding a percentage and a small button that opens a
 * pop-up list of preset levels. Text reaches the box in three ways: typed and committed with Enter
 * or by leaving the box, chosen from the pop-up, or set through Value. Each path turns the text
 * into a number followed by "%" and then calls UpdateValue, which raises the change events only
 * when the text differs from the last reported one. SetZoomLevels creates and fills the pop-up, so
 * it must run before the button or the Enter key is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl {

	class CustomDropDown : UserControl, System.ComponentModel.INotifyPropertyChanged {

		private System.ComponentModel.IContainer components;
		private TextBox tbValue;
		private FlatButton btnDropDown;

		/// <summary>
		/// Text shown in the box when the fit-to-page entry is chosen; SetValue puts it in place of
		/// that entry's label, and btnDropDown_Click maps it back to that entry for preselection.
		/// </summary>
		private string _fitToPage = "";

		public string FitToPage {
			get { return _fitToPage; }
			set { _fitToPage = value; }
		}

		public CustomDropDown()
		{
			InitializeComponent();

			// Captured before any resize, so CustomDropDown_SizeChanged passes the designer height
			// to LayoutHelper.SyncHeight unless OriginalHeight replaces it.
			_unscaledHeight = Height;

			FitToPage = "";

			tbValue.LostFocus += new EventHandler(tbValue_LostFocus);

			tbValue.BackColor = BackColor;
			tbValue.Text = "";
			tbValue.Location = new Point(tbValue.Location.X, LayoutHelper.GetTopOffset(tbValue, Height));
		}

		private Color _borderColor;

		[System.ComponentModel.Category("Appearance")]
		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; if (pen != null) { pen.Dispose(); pen = null; } }
		}

		/// <summary>
		/// Last value reported through the change events; UpdateValue compares against it to skip
		/// repeat notifications, and Escape restores it.
		/// </summary>
		private string oldValue = "";

		protected void OnPropertyChanged( System.ComponentModel.PropertyChangedEventArgs e) 
		{
			if( PropertyChanged != null)
				PropertyChanged(this,e);
		}

		protected void RaisePropertyChanged(string propertyName) 
		{
			OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string Value {
			get { return tbValue.Text; }
			set { SetValue(value); }
		}

		private int _unscaledHeight;

		public int OriginalHeight
		{
			get { return _unscaledHeight; }
			set { _unscaledHeight = value; }
		}

		/// <summary>
		/// Strips one trailing "%", checks that the rest parses as a float and adds "%" back; text
		/// that does not parse becomes "100%", so "150" gives "150%" and "abc%" gives "100%". No
		/// range check happens here.
		/// </summary>
		private string ValidateValue(string value)
		{
			float result = 100;

			if (value.EndsWith("%"))
				value = value.Substring(0, value.Length - 1);

			if (!float.TryParse(value, out result))
				 value = "100";

			value = value + "%";

			return value;
		}

		/// <summary>
		/// Raises PropertyChanged before ValueChanged, and only when the text changed since the
		/// last call, so committing the same value twice notifies once.
		/// </summary>
		private void UpdateValue()
		{
			if (!tbValue.Text.Equals(oldValue))
			{
				oldValue = tbValue.Text;
				RaisePropertyChanged("Value");
				OnValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Losing focus commits typed text the way Enter does, but without clamping it to the
		/// preset range.
		/// </summary>
		private void tbValue_LostFocus(object sender, EventArgs e)
		{
			string validatedValue = ValidateValue(tbValue.Text);
			if (!tbValue.Text.Equals(validatedValue))
			{
				tbValue.Text = validatedValue;
			}

			UpdateValue();
		}

		private void SetValue(string value)
		{
			string _value = value;

			// The two special list labels become real percentages: fit-to-page takes the FitToPage
			// text, and actual size becomes "100%".
			if (value.Equals(LayoutHelper.UiTexts["ZOOM_TO_PAGE_LEVEL"]))
				_value = FitToPage;

			if (value.Equals(LayoutHelper.UiTexts["ACTUAL_SIZE"]))
				_value = "100%";

			if (!_value.EndsWith("%"))
				_value = _value + "%";

			string validatedValue = ValidateValue(_value);
			if (!_value.Equals(validatedValue))
			{
				_value = validatedValue;
			}

			tbValue.Text = _value;
			tbValue.SelectionStart = 0;

			UpdateValue();
		}

		protected void OnValueChanged(EventArgs e) 
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		public event EventHandler ValueChanged;

		/// <summary>
		/// Linear search by exact text over the pop-up's item controls; returns -1 when nothing
		/// matches, e.g. "33%" against a list of 25%, 50% and 100%.
		/// </summary>
		private int GetItemIndex(string item)
		{
			int index = 0;
			for (; index < _popupForm.ListBox.Controls.Count; index++)
			{
				string controlText = _popupForm.ListBox.Controls[index].Text;

				if (controlText.Equals(item))
					return index;
			}
			return -1;
		}

		private Pen pen;

		private void CustomDropDown_Paint(object sender, PaintEventArgs e)
		{
			if (pen == null)
				pen = new Pen(BorderColor);
			e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}

		/// <summary>
		/// Places the pop-up one pixel below the button in screen coordinates, then preselects the
		/// item matching the current text so the pop-up can scroll it into view when shown.
		/// </summary>
		private void btnDropDown_Click(object sender, EventArgs e)
		{
			Point loc = btnDropDown.PointToScreen(new Point(0, 0));
			_popupForm.Location = new Point(loc.X, loc.Y + btnDropDown.Height + 1);

			int selectedIndex = -1;
			if (tbValue.Text.Equals(FitToPage))
			{
				selectedIndex = GetItemIndex(LayoutHelper.UiTexts["ZOOM_TO_PAGE_LEVEL"]);

			}
			else
			{
				selectedIndex = GetItemIndex(tbValue.Text);
			}

			// The index is assigned only when it differs; with no match, any earlier selection is
			// cleared so no stale item stays highlighted.
			if (selectedIndex != -1 && _popupForm.SelectedItemIndex != selectedIndex)
				_popupForm.SelectedItemIndex = selectedIndex;

			if (selectedIndex == -1)
			{
				_popupForm.ClearSelection();
			}
			_popupForm.Show();
		}

		public void ClearValue()
		{
			tbValue.Text = "";
		}

		private CustomDropDownPopupForm _popupForm;

		/// <summary>
		/// Builds the pop-up on the first call and refills it on every call: one "N%" item per
		/// level in the given order, then actual size if 100 is among the levels, then fit-to-page
		/// last.
		/// </summary>
		public void SetZoomLevels(System.Collections.Generic.List<float> zoom)
		{

			if (_popupForm == null)
			{
				_popupForm = new CustomDropDownPopupForm(this, BorderColor);
				_popupForm.StartPosition = FormStartPosition.Manual;
			}

			_popupForm.ListBox.Clear();
			foreach (float zoomValue in zoom)
			{
				_popupForm.ListBox.Add(zoomValue.ToString() + "%");
			}

			_popupForm.ListBox.UpdateControl();

			if (zoom.Contains(100f))
				_popupForm.ListBox.Add(LayoutHelper.UiTexts["ACTUAL_SIZE"]);

			_popupForm.ListBox.Add(LayoutHelper.UiTexts["ZOOM_TO_PAGE_LEVEL"]);
		}


		private void CustomDropDown_Load(object sender, EventArgs e)
		{

		}

		private void btnDropDown_MouseEnter(object sender, EventArgs e)
		{
			btnDropDown.BackgroundImage = ButtonImages.select_hover;
		}

		private void btnDropDown_MouseLeave(object sender, EventArgs e)
		{

			if (!btnDropDown.Focused)
			{
				btnDropDown.BackgroundImage = ButtonImages.select_default;
			}
		}

		private void btnDropDown_EnabledChanged(object sender, EventArgs e)
		{
			if (!btnDropDown.Enabled)
			{
				btnDropDown.BackgroundImage = ButtonImages.select_disabled;
			}
			else
				btnDropDown.BackgroundImage = ButtonImages.select_default;
		}

		private void btnDropDown_Enter(object sender, EventArgs e)
		{
			btnDropDown.BackgroundImage = ButtonImages.select_hover;
			btnDropDown.Refresh();
		}

		private void btnDropDown_Leave(object sender, EventArgs e)
		{
			btnDropDown.BackgroundImage = ButtonImages.select_default;
			btnDropDown.Refresh();
		}

		/// <summary>
		/// Enter validates the text and, when it is not a preset, clamps it to the first and last
		/// numeric presets: with presets 25% to 400%, typing 500 gives "400%", typing 10 gives
		/// "25%" and 30 stays "30%". Marking the key handled stops the text box from acting on it.
		/// </summary>
		private void tbValue_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				string validatedValue = ValidateValue(tbValue.Text);
				int index = GetItemIndex(validatedValue);
				if (index == -1)
				{
					string minZoom = _popupForm.ListBox.Controls[0].Text;
					float minZoomValue = float.Parse(minZoom.Replace("%", ""));

					float enteredZoomValue = float.Parse(validatedValue.Replace("%", ""));

					if (enteredZoomValue < minZoomValue)
					{
						validatedValue = minZoom;
					}
					else
					{

						// Steps back past the fit-to-page entry and, when 100 is among the levels, the
						// actual-size entry that SetZoomLevels appends.
						string maxZoom = _popupForm.ListBox.Controls[_popupForm.ListBox.Controls.Count - (GetItemIndex(LayoutHelper.UiTexts["ACTUAL_SIZE"]) == -1 ? 2 : 3)].Text;
						float maxZoomValue = float.Parse(maxZoom.Replace("%", ""));

						if (enteredZoomValue > maxZoomValue)
						{
							validatedValue = maxZoom;
						}
					}
				}
				tbValue.Text = validatedValue;

				UpdateValue();

				e.Handled = true;
			}

			// Escape drops the edit by restoring the last reported value, and no change event is
			// raised.
			if (e.KeyChar == (char)27)
			{
				tbValue.Text = oldValue;

				e.Handled = true;
			}
		}

		private void CustomDropDown_SizeChanged(object sender, EventArgs e)
		{
			LayoutHelper.SyncHeight(this, _unscaledHeight);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing && _popupForm != null)
			{
				_popupForm.Dispose();
			}
			if (disposing && pen != null)
			{
				pen.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			tbValue = new TextBox();
			btnDropDown = new FlatButton();
			SuspendLayout();

			tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbValue.BackColor = SystemColors.Window;
			tbValue.BorderStyle = BorderStyle.None;
			tbValue.Font = new Font("Verdana", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
			tbValue.Location = new Point(2, 7);
			tbValue.Margin = new Padding(0);
			tbValue.Name = "tbValue";
			tbValue.Size = new Size(47, 20);
			tbValue.TabIndex = 0;
			tbValue.TextAlign = HorizontalAlignment.Center;
			tbValue.KeyPress += new KeyPressEventHandler(tbValue_KeyPress);

			btnDropDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnDropDown.BackColor = Color.White;
			btnDropDown.BackgroundImage = ButtonImages.select_default;
			btnDropDown.BackgroundImageLayout = ImageLayout.Stretch;
			btnDropDown.FlatAppearance.BorderSize = 0;
			btnDropDown.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnDropDown.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnDropDown.FlatStyle = FlatStyle.Flat;
			btnDropDown.ForeColor = SystemColors.ControlLight;
			btnDropDown.ImageAlign = ContentAlignment.TopLeft;
			btnDropDown.Location = new Point(48, 5);
			btnDropDown.Margin = new Padding(0);
			btnDropDown.Name = "btnDropDown";
			btnDropDown.Size = new Size(16, 16);
			btnDropDown.TabIndex = 1;
			btnDropDown.UseVisualStyleBackColor = false;
			btnDropDown.EnabledChanged += new EventHandler(btnDropDown_EnabledChanged);
			btnDropDown.Click += new EventHandler(btnDropDown_Click);
			btnDropDown.Enter += new EventHandler(btnDropDown_Enter);
			btnDropDown.Leave += new EventHandler(btnDropDown_Leave);
			btnDropDown.MouseEnter += new EventHandler(btnDropDown_MouseEnter);
			btnDropDown.MouseLeave += new EventHandler(btnDropDown_MouseLeave);

			AutoScaleMode = AutoScaleMode.Inherit;
			BackColor = Color.White;
			Controls.Add(btnDropDown);
			Controls.Add(tbValue);
			Name = "CustomDropDown";
			Size = new Size(66, 28);
			Load += new EventHandler(CustomDropDown_Load);
			SizeChanged += new EventHandler(CustomDropDown_SizeChanged);
			Paint += new PaintEventHandler(CustomDropDown_Paint);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
