/*
 * The zoom drop-down's list: one label per item, placed one below the other in the order added,
 * with a line under each item, a hover colour and a selected colour; scrolls when the items do
 * not fit. Clicking an item selects it and raises ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PdfViewerControl
{
    internal class CustomListBox : UserControl
    {
        private int selectedIndex = -1;
        private int hoverIndex = -1;

        public CustomListBox()
        {
            AutoScroll = true;
            BackColor = Color.White;
            Paint += (s, e) =>
            {
                if (BorderColor.IsEmpty) return;
                using (Pen pen = new Pen(BorderColor))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            };
        }

        public Color BorderColor { get; set; }
        public Color ItemOnHoverBackgroundColor { get; set; }
        public Color ItemSelectedBackgroundColor { get; set; }
        public Color LineColor { get; set; }
        public int ItemPadding { get; set; }

        public event EventHandler ValueChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value >= 0 && value < Controls.Count ? value : -1;
                UpdateColors();
            }
        }

        public void ClearSelectedIndex()
        {
            SelectedIndex = -1;
        }

        public void ScrollItemIntoView(int index)
        {
            if (index >= 0 && index < Controls.Count)
                ScrollControlIntoView(Controls[index]);
        }

        public void Clear()
        {
            while (Controls.Count > 0)
            {
                Control item = Controls[Controls.Count - 1];
                Controls.Remove(item);
                item.Dispose();
            }
            selectedIndex = hoverIndex = -1;
        }

        public void Add(string text)
        {
            Label item = new Label { Text = text, AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Font = Font };
            item.Padding = new Padding(ItemPadding, 0, ItemPadding, 0);
            item.MouseEnter += (s, e) => { hoverIndex = Controls.IndexOf(item); UpdateColors(); };
            item.MouseLeave += (s, e) => { hoverIndex = -1; UpdateColors(); };
            item.Click += (s, e) =>
            {
                SelectedIndex = Controls.IndexOf(item);
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            item.Paint += (s, e) =>
            {
                if (LineColor.IsEmpty) return;
                using (Pen pen = new Pen(LineColor))
                    e.Graphics.DrawLine(pen, 0, item.Height - 1, item.Width, item.Height - 1);
            };
            Controls.Add(item);
            UpdateControl();
        }

        /// <summary>
        /// Places the items one below the other across the list's width and repaints them.
        /// </summary>
        public void UpdateControl()
        {
            int itemHeight = Font.Height + 2 * ItemPadding + 4;
            int y = AutoScrollPosition.Y;
            for (int i = 0; i < Controls.Count; i++)
            {
                Controls[i].Bounds = new Rectangle(1, y + 1, ClientSize.Width - 2, itemHeight);
                y += itemHeight;
            }
            UpdateColors();
        }

        private void UpdateColors()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                Color color = BackColor;
                if (i == selectedIndex && !ItemSelectedBackgroundColor.IsEmpty) color = ItemSelectedBackgroundColor;
                else if (i == hoverIndex && !ItemOnHoverBackgroundColor.IsEmpty) color = ItemOnHoverBackgroundColor;
                Controls[i].BackColor = color;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateControl();
        }
    }
}
