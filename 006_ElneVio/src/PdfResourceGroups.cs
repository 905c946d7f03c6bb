/// <summary>
/// Carries four ResourceItem arrays beside ResourceSetBase, each null until assigned.
/// </summary>
internal sealed class PdfResourceGroups : ResourceSetBase
{
    internal ResourceItem[] PrimaryItems;
    internal ResourceItem[] SecondaryItems;
    internal ResourceItem[] TertiaryItems;
    internal ResourceItem[] QuaternaryItems;
}
