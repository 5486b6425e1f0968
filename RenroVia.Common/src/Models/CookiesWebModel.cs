/*
 * Plain container for named cookie values, filled by CookieService.Create from matching cookie
 * names; any name absent from the input leaves its property null.
 */
namespace RenroVia.Common.Models
{
    public class CookiesWebModel
    {
        public string ContactPhone { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string LoginCookie { get; set; }
        public string LocId { get; set; }
        public string GdprCookieConsent { get; set; }
        public string CustomTheme { get; set; }
        public string Culture { get; set; }
    }
}
