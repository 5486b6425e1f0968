/*
 * Asynchronous cookie operations on cookie strings: Create gives a CookiesWebModel, Get a Cookie,
 * Delete and Update a success flag.
 */
using System.Net;
using RenroVia.Common.Models;

namespace RenroVia.Common.Interfaces
{
    public interface ICookieService
    {
        Task<CookiesWebModel> Create(string cookies);
        Task<bool> Delete(string cookie);
        Task<Cookie> Get(string cookie);
        Task<bool> Update(string cookie);
    }
}
