/// <summary>
/// Annotation that carries a text string and a PointF location through plain get and set pairs with
/// no checks, so the text stays null until set.
/// </summary>
internal sealed class PageText : Annotation
{
    private string text;
    private System.Drawing.PointF location;
    public PageText()
    {
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public System.Drawing.PointF GetLocation()
    {
        return this.location;
    }

    public void SetLocation(System.Drawing.PointF value)
    {
        this.location = value;
    }
}
