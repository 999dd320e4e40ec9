/*
 * Downloads one Drive file by id into a memory stream, using application default credentials with
 * full Drive scope. Progress is printed to the console. The caller gets the stream only when the
 * download reports Completed, and null otherwise.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Download;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using System;

namespace TortaVik.Class
{
    class ClassII_Google
    {
        public static System.IO.MemoryStream DownloadFile(String fileId)
        {
            System.IO.MemoryStream ms;
            try
            {
                // 認證
                GoogleCredential credential = GoogleCredential.GetApplicationDefault()
                    .CreateScoped(new[] { DriveService.Scope.Drive });

                // 初始化Google API
                var service = new DriveService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = "Drive API Snippets"
                });
                var request = service.Files.Get(fileId);
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                // Add a handler which will be notified on progress changes.
                // It will notify on each chunk download and when the
                // download is completed or failed.
                request.MediaDownloader.ProgressChanged +=
                    (IDownloadProgress progress) =>
                    {
                        // The handler only logs: byte counts while downloading and a message on
                        // completion or failure; it does not affect the result.
                        switch (progress.Status)
                        {
                            case DownloadStatus.Downloading:
                                {
                                    Console.WriteLine(progress.BytesDownloaded);
                                    break;
                                }
                            case DownloadStatus.Completed:
                                {
                                    Console.WriteLine("Download complete.");
                                    break;
                                }
                            case DownloadStatus.Failed:
                                {
                                    Console.WriteLine("Download failed.");
                                    break;
                                }
                        }
                    };
                // Completed returns the stream that Download filled; any other status returns
                // null.
                ms = request.Download(stream).Status == DownloadStatus.Completed ? stream : null;
                service.Dispose();
            }
            catch (Exception ex)
            {
                // Only an AggregateException is reported as missing credentials and turned into a
                // null result; any other exception is rethrown to the caller.
                if (ex is AggregateException)
                {
                    Console.WriteLine("Credential Not found");
                }
                else
                    throw;
                ms = null;
            }
            return ms;
        }
    }
}
