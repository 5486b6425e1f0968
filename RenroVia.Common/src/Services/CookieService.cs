using System.Net;
using RenroVia.Common.Interfaces;
using RenroVia.Common.Models;

namespace RenroVia.Common.Services
{
    public class CookieService : ICookieService
    {
        public CookieService()
        {

        }
        public async Task<CookiesWebModel> Create(string cookies)
        {
            CookiesWebModel cookiesList = new CookiesWebModel();
            try
            {
                var dictionary = new Dictionary<string, string>();
                var Split = cookies.Split(';');
                foreach (var item in Split)
                {
                    var iteration = item.Split('=');
                    var key = iteration[0].Trim();
                    var value = iteration.Length > 1 ? iteration[1].Trim() : "";
                    if (!dictionary.ContainsKey(key))
                        dictionary.Add(key, value);
                }

                foreach (KeyValuePair<string, string> kvp in dictionary)
                {
                    switch (kvp.Key)
                    {
                        case "contactPhone":
                            cookiesList.ContactPhone = kvp.Value;
                            break;
                        case "contactName":
                            cookiesList.ContactName = kvp.Value;
                            break;
                        case "contactEmail":
                            cookiesList.ContactEmail = kvp.Value;
                            break;
                        case "LocId":
                            cookiesList.LocId = kvp.Value;
                            break;
                        case "GdprCookieConsent":
                            cookiesList.GdprCookieConsent = kvp.Value;
                            break;
                        case "CustomTheme":
                            cookiesList.CustomTheme = kvp.Value;
                            break;
                        case "Culture":
                            cookiesList.Culture = kvp.Value;
                            break;
                        case "LoginCookie":
                            cookiesList.LoginCookie = kvp.Value;
                            break;
                        default:
                            break;

                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return cookiesList;
        }

        public async Task<bool> Delete(string cookie)
        {
            return true;
        }

        public async Task<Cookie> Get(string cookie)
        {
            return new Cookie();
        }

        public async Task<bool> Update(string cookie)
        {
            return true;
        }
    }
}
