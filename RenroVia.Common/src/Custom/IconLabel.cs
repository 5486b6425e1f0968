namespace RenroVia.Common.Custom
{
    /// <summary>A label that draws its text in the solid icon font that MauiProgram registers as "FAS".</summary>
    public class IconLabel : Label
    {
        public IconLabel()
        {
            FontFamily = "FAS";
        }
    }

    /// <summary>The icon font's glyphs for the tab bar.</summary>
    public static class IconType
    {
        public const string Taxi = "\uf1ba";
        public const string History = "\uf1da";
        public const string Login = "\uf2f6";
        public const string Profile = "\uf007";
        public const string Info = "\uf05a";
    }
}
