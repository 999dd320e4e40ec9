// Stand-in for the Google Drive v3 client (Google.Apis.Drive.v3), which the registry does not serve:
// only what ClassII_Google calls; the download itself runs through the served MediaDownloader.
using System.Collections.Generic;
using System.IO;
using Google.Apis.Download;
using Google.Apis.Services;

namespace Google.Apis.Drive.v3
{
    public class DriveService : BaseClientService
    {
        public DriveService(Initializer initializer) : base(initializer)
        {
            // Only the Files resource is built here; the real DriveService also exposes About,
            // Changes, Permissions and other resources.
            Files = new FilesResource(this);
        }

        public override string Name => "drive";
        public override string BaseUri => "https://www.googleapis.com/drive/v3/";
        public override string BasePath => "drive/v3/";
        public override IList<string> Features => new string[0];

        public FilesResource Files { get; }

        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";
        }
    }

    public class FilesResource
    {
        private readonly DriveService service;

        public FilesResource(DriveService service)
        {
            this.service = service;
        }

        public GetRequest Get(string fileId)
        {
            return new GetRequest(service, fileId);
        }

        public class GetRequest
        {
            private readonly string url;

            public GetRequest(DriveService service, string fileId)
            {
                // Unlike the real GetRequest, this one has no other query options, such as
                // SupportsAllDrives.
                url = service.BaseUri + "files/" + System.Uri.EscapeDataString(fileId) + "?alt=media";
                MediaDownloader = new MediaDownloader(service);
            }

            public MediaDownloader MediaDownloader { get; }

            public IDownloadProgress Download(Stream stream)
            {
                return MediaDownloader.Download(url, stream);
            }
        }
    }
}
