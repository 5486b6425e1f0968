/*
 * Downloads a file from a URL into local application data and opens it with the system launcher.
 * Failure is reported only as false when an exception occurs.
 */
using RenroVia.Common.Interfaces;

namespace RenroVia.Common.Services
{
    public class FileService : IFileService
    {

        public Task<bool> set()
        {
            throw new NotSupportedException();
        }

        public async Task<bool> Get(string url)
        {
            try
            {
                using var httpClient = new HttpClient();
                string fileName = "Kvitto.pdf";
                using Stream receiptStream = await httpClient.GetStreamAsync(url);

                // Because the name is fixed, each download overwrites the previous file through
                // FileMode.Create.
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), fileName);

                using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    await receiptStream.CopyToAsync(fileStream);
                }
                // The write stream is disposed before launching, so the file is complete when
                // another app reads it. If nothing opens it, the file is deleted, but true is
                // still returned.
                bool opened = await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(path) });

                if (!opened && File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
