/*
 * Turns a raw cookie string of the form name=value; name=value into a CookiesWebModel. It first
 * builds a name-to-value dictionary, then copies the recognised names onto model properties.
 * Create awaits nothing, so it runs synchronously and returns a completed task.
 */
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
            CookiesWebModel cookiesModel = new CookiesWebModel();
            try
            {
                var dictionary = new Dictionary<string, string>();
                var pairs = cookies.Split(';');
                foreach (var item in pairs)
                {
                    // Splitting on the first = only keeps any = signs inside values. A pair with
                    // no = gets an empty value, and trimming drops the space after each semicolon.
                    var keyValue = item.Split('=', 2);
                    var key = keyValue[0].Trim();
                    var value = keyValue.Length > 1 ? keyValue[1].Trim() : "";
                    // The first occurrence of a name wins. Example: "LocId=12; Culture=sv-SE;
                    // LocId=99" yields LocId 12 and Culture sv-SE.
                    if (!dictionary.ContainsKey(key))
                        dictionary.Add(key, value);
                }

                foreach (KeyValuePair<string, string> kvp in dictionary)
                {
                    // Names are matched case-sensitively and unknown names are ignored. An empty
                    // input gives one empty key and a model with every property null, while a null
                    // input throws from Split and is rethrown.
                    switch (kvp.Key)
                    {
                        case "contactPhone":
                            cookiesModel.ContactPhone = kvp.Value;
                            break;
                        case "contactName":
                            cookiesModel.ContactName = kvp.Value;
                            break;
                        case "contactEmail":
                            cookiesModel.ContactEmail = kvp.Value;
                            break;
                        case "LocId":
                            cookiesModel.LocId = kvp.Value;
                            break;
                        case "GdprCookieConsent":
                            cookiesModel.GdprCookieConsent = kvp.Value;
                            break;
                        case "CustomTheme":
                            cookiesModel.CustomTheme = kvp.Value;
                            break;
                        case "Culture":
                            cookiesModel.Culture = kvp.Value;
                            break;
                        case "LoginCookie":
                            cookiesModel.LoginCookie = kvp.Value;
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
            return cookiesModel;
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
