/*
 * A bordered percentage entry box paired with a drop-down of preset values. Typed text is
 * normalized on focus loss, on Enter, or through the Value setter. CommitValue raises
 * PropertyChanged and the AddValueChanged handlers only when the text differs from the last
 * committed text. SetPresets creates and fills the drop-down list, and both the button click and
 * the Enter key read that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

[DesignTimeVisible(false)]
internal sealed class ZoomBox : UserControl, INotifyPropertyChanged
{
	public ZoomBox()
	{
		this.InitializeComponent();
		// Keeps the designer height, which the SizeChanged handler passes to LayoutHelper.bvs.
		this.originalHeight = this.Height;
		this.FitToPage = string.Empty;
		this.valueTextBox.LostFocus += this.ValueTextBox_LostFocus;
		this.valueTextBox.BackColor = this.BackColor;
		this.valueTextBox.Text = string.Empty;
		// Recomputes the text box's vertical position from the control height, keeping its X.
		this.valueTextBox.Location = new Point(this.valueTextBox.Location.X, LayoutHelper.bvr(this.valueTextBox, this.Height));
	}

	/// <summary>
	/// Used as the substitute text when Value is set to the fit-to-page label, and matched again
	/// when the drop-down opens.
	/// </summary>
	public string FitToPage
	{
		get
		{
			return this.fitToPage;
		}
		set
		{
			this.fitToPage = value;
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		if (propertyChanged == null)
		{
			return;
		}
		propertyChanged(this, e);
	}

	protected void OnPropertyChanged(string propertyName)
	{
		this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
	}

	[Category("Appearance")]
	public Color BorderColor
	{
		get
		{
			return this.borderColor;
		}
		set
		{
			this.borderColor = value;
			// Drops the cached pen so that the Paint handler rebuilds it in the new colour.
			if (this.borderPen != null)
			{
				this.borderPen.Dispose();
				this.borderPen = null;
			}
			base.Invalidate();
		}
	}

	/// <summary>
	/// Strips one trailing character when the text ends with the suffix, then re-appends the
	/// suffix. For example, "150" or "150" plus suffix both give "150" plus suffix, while
	/// unparseable text becomes a fixed default string plus suffix.
	/// </summary>
	private string NormalizePercent(string text)
	{
		if (text.EndsWith(ResourceStrings.GetString(-1508966700)))
		{
			text = text.Substring(0, text.Length - 1);
		}
		float num = 0f;
		if (!float.TryParse(text, out num))
		{
			text = ResourceStrings.GetString(-1509029346);
		}
		text += ResourceStrings.GetString(-1508966700);
		return text;
	}

	/// <summary>
	/// lastValue is updated before the events are raised, so handlers see the new committed text.
	/// </summary>
	private void CommitValue()
	{
		if (!this.valueTextBox.Text.Equals(this.lastValue))
		{
			this.lastValue = this.valueTextBox.Text;
			this.OnPropertyChanged(ResourceStrings.GetString(-1509029376));
			this.OnValueChanged(EventArgs.Empty);
		}
	}

	private void ValueTextBox_LostFocus(object sender, EventArgs e)
	{
		string text = this.NormalizePercent(this.valueTextBox.Text);
		// Writes the text back only when normalization changed it.
		if (!this.valueTextBox.Text.Equals(text))
		{
			this.valueTextBox.Text = text;
		}
		this.CommitValue();
	}

	/// <summary>
	/// The two label checks swap the labels for their zoom text. The text then always passes
	/// through NormalizePercent, so a non-numeric substitute, such as the initially empty
	/// FitToPage, ends up as the default value.
	/// </summary>
	private void SetValue(string value)
	{
		string text = value;
		if (value.Equals(LayoutHelper.bvp()[ResourceStrings.GetString(-1509029324)]))
		{
			text = this.FitToPage;
		}
		if (value.Equals(LayoutHelper.bvp()[ResourceStrings.GetString(-1509029331)]))
		{
			text = ResourceStrings.GetString(-1509029281);
		}
		if (!text.EndsWith(ResourceStrings.GetString(-1508966700)))
		{
			text += ResourceStrings.GetString(-1508966700);
		}
		string text2 = this.NormalizePercent(text);
		if (!text.Equals(text2))
		{
			text = text2;
		}
		this.valueTextBox.Text = text;
		this.valueTextBox.SelectionStart = 0;
		this.CommitValue();
	}

	public string Value
	{
		get
		{
			return this.valueTextBox.Text;
		}
		set
		{
			this.SetValue(value);
		}
	}

	/// <summary>
	/// Backed by a private delegate field rather than an event, so subscribers attach through
	/// AddValueChanged and RemoveValueChanged.
	/// </summary>
	protected void OnValueChanged(EventArgs e)
	{
		EventHandler valueChanged = this.valueChanged;
		if (valueChanged == null)
		{
			return;
		}
		valueChanged(this, e);
	}

	public int OriginalHeight
	{
		get
		{
			return this.originalHeight;
		}
		set
		{
			this.originalHeight = value;
		}
	}

	public void AddValueChanged(EventHandler handler)
	{
		this.valueChanged = (EventHandler)Delegate.Combine(this.valueChanged, handler);
	}

	public void RemoveValueChanged(EventHandler handler)
	{
		this.valueChanged = (EventHandler)Delegate.Remove(this.valueChanged, handler);
	}

	/// <summary>
	/// Compares exactly and case-sensitively against each drop-down control's Text, and returns -1
	/// when there is no match.
	/// </summary>
	private int FindPresetIndex(string text)
	{
		for (int i = 0; i < this.dropDown.eam().Controls.Count; i++)
		{
			if (this.dropDown.eam().Controls[i].Text.Equals(text))
			{
				return i;
			}
		}
		return -1;
	}

	private void DropButton_Click(object sender, EventArgs e)
	{
		Point point = this.dropButton.PointToScreen(new Point(0, 0));
		// Places the drop-down one pixel below the button, in screen coordinates.
		this.dropDown.Location = new Point(point.X, point.Y + this.dropButton.Height + 1);
		int presetIndex = -1;
		if (this.valueTextBox.Text.Equals(this.FitToPage))
		{
			presetIndex = this.FindPresetIndex(LayoutHelper.bvp()[ResourceStrings.GetString(-1509029324)]);
		}
		else
		{
			presetIndex = this.FindPresetIndex(this.valueTextBox.Text);
		}
		// Reselects only when the index differs from the current one, and calls eap when the text
		// matches no preset.
		if (presetIndex != -1 && this.dropDown.ean() != presetIndex)
		{
			this.dropDown.eao(presetIndex);
		}
		if (presetIndex == -1)
		{
			this.dropDown.eap();
		}
		this.dropDown.Show();
	}

	public void ResetValue()
	{
		this.valueTextBox.Text = string.Empty;
	}

	/// <summary>
	/// The drop-down is created once and is then only refilled. Labels follow the numeric entries:
	/// the second label appears only when the presets contain 100, and the fit-to-page label is
	/// always last.
	/// </summary>
	public void SetPresets(List<float> presets)
	{
		if (this.dropDown == null)
		{
			this.dropDown = new DropDownForm(this, this.BorderColor);
			this.dropDown.StartPosition = FormStartPosition.Manual;
		}
		this.dropDown.eam().drt();
		foreach (float num in presets)
		{
			// float.ToString uses the current culture, and float.Parse in KeyPress reads these
			// entries back in the same culture.
			this.dropDown.eam().drw(num.ToString() + ResourceStrings.GetString(-1508966700));
		}
		this.dropDown.eam().drv();
		if (presets.Contains(100f))
		{
			this.dropDown.eam().drw(LayoutHelper.bvp()[ResourceStrings.GetString(-1509029331)]);
		}
		this.dropDown.eam().drw(LayoutHelper.bvp()[ResourceStrings.GetString(-1509029324)]);
	}

	private void DropButton_MouseEnter(object sender, EventArgs e)
	{
		this.dropButton.BackgroundImage = ButtonImages.eon();
	}

	private void DropButton_MouseLeave(object sender, EventArgs e)
	{
		// While the button has focus, it keeps the hover image after the mouse leaves.
		if (!this.dropButton.Focused)
		{
			this.dropButton.BackgroundImage = ButtonImages.eok();
		}
	}

	private void DropButton_EnabledChanged(object sender, EventArgs e)
	{
		if (!this.dropButton.Enabled)
		{
			this.dropButton.BackgroundImage = ButtonImages.eol();
			return;
		}
		this.dropButton.BackgroundImage = ButtonImages.eok();
	}

	private void DropButton_Enter(object sender, EventArgs e)
	{
		this.dropButton.BackgroundImage = ButtonImages.eon();
		this.dropButton.Refresh();
	}

	private void DropButton_Leave(object sender, EventArgs e)
	{
		this.dropButton.BackgroundImage = ButtonImages.eok();
		this.dropButton.Refresh();
	}

	/// <summary>
	/// On Enter, text that is not a preset is clamped to the first entry or to the third-from-last
	/// entry. For example, with entries from 10 to 400, typing 1000 yields the 400 entry, while 55
	/// stays 55. Escape restores the last committed text without raising events.
	/// </summary>
	private void ValueTextBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r')
		{
			string text = this.NormalizePercent(this.valueTextBox.Text);
			if (this.FindPresetIndex(text) == -1)
			{
				string text2 = this.dropDown.eam().Controls[0].Text;
				float lowest = float.Parse(text2.Replace(ResourceStrings.GetString(-1508966700), string.Empty));
				float zoom = float.Parse(text.Replace(ResourceStrings.GetString(-1508966700), string.Empty));
				if (zoom < lowest)
				{
					text = text2;
				}
				else
				{
					string text3 = this.dropDown.eam().Controls[this.dropDown.eam().Controls.Count - 3].Text;
					float highest = float.Parse(text3.Replace(ResourceStrings.GetString(-1508966700), string.Empty));
					if (zoom > highest)
					{
						text = text3;
					}
				}
			}
			this.valueTextBox.Text = text;
			this.CommitValue();
			e.Handled = true;
		}
		if (e.KeyChar == '\u001b')
		{
			this.valueTextBox.Text = this.lastValue;
			e.Handled = true;
		}
	}

	/// <summary>
	/// The pen and the drop-down form are outside the components container, so they are disposed
	/// here.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		if (disposing)
		{
			if (this.borderPen != null)
			{
				this.borderPen.Dispose();
			}
			if (this.dropDown != null)
			{
				this.dropDown.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.valueTextBox = new TextBox();
		this.dropButton = new DropButton();
		base.SuspendLayout();
		this.valueTextBox.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
		this.valueTextBox.BackColor = SystemColors.Window;
		this.valueTextBox.BorderStyle = BorderStyle.None;
		this.valueTextBox.Font = new Font(ResourceStrings.GetString(-1509004574), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 238);
		this.valueTextBox.Location = new Point(2, 7);
		this.valueTextBox.Margin = new Padding(0);
		this.valueTextBox.Name = ResourceStrings.GetString(-1509029310);
		this.valueTextBox.Size = new Size(47, 20);
		this.valueTextBox.TabIndex = 0;
		this.valueTextBox.TextAlign = HorizontalAlignment.Center;
		this.valueTextBox.KeyPress += this.ValueTextBox_KeyPress;
		this.dropButton.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
		this.dropButton.BackColor = Color.White;
		this.dropButton.BackgroundImage = ButtonImages.eok();
		this.dropButton.BackgroundImageLayout = ImageLayout.Stretch;
		this.dropButton.FlatAppearance.BorderSize = 0;
		this.dropButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
		this.dropButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
		this.dropButton.FlatStyle = FlatStyle.Flat;
		this.dropButton.ForeColor = SystemColors.ControlLight;
		this.dropButton.ImageAlign = ContentAlignment.TopLeft;
		this.dropButton.Location = new Point(48, 5);
		this.dropButton.Margin = new Padding(0);
		this.dropButton.Name = ResourceStrings.GetString(-1509029264);
		this.dropButton.Size = new Size(16, 16);
		this.dropButton.TabIndex = 1;
		this.dropButton.UseVisualStyleBackColor = false;
		this.dropButton.EnabledChanged += this.DropButton_EnabledChanged;
		this.dropButton.Click += this.DropButton_Click;
		this.dropButton.Enter += this.DropButton_Enter;
		this.dropButton.Leave += this.DropButton_Leave;
		this.dropButton.MouseEnter += this.DropButton_MouseEnter;
		this.dropButton.MouseLeave += this.DropButton_MouseLeave;
		base.AutoScaleMode = AutoScaleMode.Inherit;
		base.BackColor = Color.White;
		base.Controls.Add(this.dropButton);
		base.Controls.Add(this.valueTextBox);
		base.Name = ResourceStrings.GetString(-1509029278);
		base.Size = new Size(66, 28);
		base.SizeChanged += delegate(object sender, EventArgs e)
		{
			LayoutHelper.bvs(this, this.originalHeight);
		};
		base.Paint += delegate(object sender, PaintEventArgs e)
		{
			if (this.borderPen == null)
			{
				this.borderPen = new Pen(this.BorderColor);
			}
			e.Graphics.DrawRectangle(this.borderPen, 0, 0, base.Width - 1, base.Height - 1);
		};
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private string fitToPage;

	private DropDownForm dropDown;

	/// <summary>
	/// Last committed text, compared by CommitValue and restored by Escape.
	/// </summary>
	private string lastValue = string.Empty;

	private Color borderColor;

	/// <summary>
	/// Created lazily by the Paint handler and released whenever BorderColor changes.
	/// </summary>
	private Pen borderPen;

	private int originalHeight;

	private EventHandler valueChanged;

	private IContainer components;

	private TextBox valueTextBox;

	private DropButton dropButton;
}
