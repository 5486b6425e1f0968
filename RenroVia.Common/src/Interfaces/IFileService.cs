namespace RenroVia.Common.Interfaces
{
    public interface IFileService
    {
        /// <summary>Downloads the file at url and opens it; false when that fails.</summary>
        Task<bool> Get(string url);
    }
}
