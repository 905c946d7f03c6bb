namespace LansaBex
{
    public class PrinterInfo
    {
        public string Name { get; set; }
        public string Trays { get; set; }
        public string Sizes { get; set; }
        public bool DefaultPrinter { get; set; }
        public bool CanDuplex { get; set; }
        public bool Valid { get; set; }
        public bool SupportsColor { get; set; }
    }
}
