// Stand-in for the Google Drive v3 client (Google.Apis.Drive.v3), which the registry does not serve.
using Google.Apis.Services;

namespace Google.Apis.Drive.v3
{
    public class DriveService : BaseClientService
    {
        public DriveService(Initializer initializer) : base(initializer) { }
        public override string Name => "drive";
        public override string BaseUri => "https://www.googleapis.com/drive/v3/";
        public override string BasePath => "drive/v3/";
        public override System.Collections.Generic.IList<string> Features => new string[0];

        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";
        }
    }
}
