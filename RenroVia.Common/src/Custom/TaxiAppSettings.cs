namespace RenroVia.Common.Custom
{
    /// <summary>The brand's colours (hex strings), culture and start address that the page uses.</summary>
    public class TaxiAppSettings
    {
        public string BackgroundColor { get; set; }
        public string StatusBarColor { get; set; }
        public string TextColor { get; set; }
        public string SelectedColor { get; set; }
        public bool LightContent { get; set; }
        public string Culture { get; set; }
        public string WebSite { get; set; }
    }
}
