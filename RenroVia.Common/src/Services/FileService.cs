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
                var _webClient = new HttpClient();
                string path = string.Empty;
                string fileName = "Kvitto.pdf";
                Stream receiptStream = await _webClient.GetStreamAsync(url);

                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), fileName);

                using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    await receiptStream.CopyToAsync(fileStream);
                }
                await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(path) });

                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
