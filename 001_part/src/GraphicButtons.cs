/*
 * Buttons drawn from images: GraphicButton draws its normal image as its whole face (the host
 * sets the image); GraphicTextButton draws its caption over a stretched background image.
 */
using System.Drawing;
using System.Windows.Forms;

class GraphicButton : Button
{
    public Image normalImage;

    protected override void OnPaint(PaintEventArgs e)
    {
        if (normalImage == null)
        {
            base.OnPaint(e);
            return;
        }
        e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
        e.Graphics.DrawImage(normalImage, ClientRectangle);
        if (Focused && ShowFocusCues)
            ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle, -2, -2));
    }
}

class GraphicTextButton : Button
{
    public GraphicTextButton()
    {
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = 0;
        BackgroundImageLayout = ImageLayout.Stretch;
    }
}
