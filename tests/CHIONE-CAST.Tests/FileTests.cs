/*
 * Tests the failure path of ClassII_Google.DownloadFile. A service-account credential file points
 * its token endpoint at a local HTTP listener that rejects the grant, and the test expects null
 * back.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using TortaVik.Class;
using Xunit;

namespace TortaVik.Tests
{
    public class FileTests
    {
        // ClassII_Google.DownloadFile with a service account whose token server (here on this machine) refuses it:
        // the download fails, so DownloadFile gives no stream rather than an empty one.
        [Fact]
        public void GoogleDownload_Failed_GivesNoStream()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // Binding port 0 lets the system choose a free port, which is read and then released
            // so HttpListener can use it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            // Answers one request with 400 and invalid_grant, so the token exchange the credential
            // triggers fails.
            Task.Run(() =>
            {
                HttpListenerContext c = server.GetContext();
                byte[] body = Encoding.UTF8.GetBytes("{\"error\":\"invalid_grant\"}");
                c.Response.StatusCode = 400;
                c.Response.ContentType = "application/json";
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            });
            // A fresh key lets the credential parse and sign, and the newlines are escaped so the
            // PEM stays a single JSON string.
            string key = RSA.Create(2048).ExportPkcs8PrivateKeyPem().Replace("\n", "\\n");
            string credential = Path.Combine(dir, "credential.json");
            // token_uri sends the token request to the local listener.
            File.WriteAllText(credential, "{\"type\":\"service_account\",\"client_email\":\"lcd@example.com\",\"private_key_id\":\"1\"," +
                "\"private_key\":\"" + key + "\",\"token_uri\":\"" + url + "token\"}");
            try
            {
                Environment.SetEnvironmentVariable("GOOGLE_APPLICATION_CREDENTIALS", credential);
                // The type is found by name and invoked with a null target, which works only
                // because DownloadFile is static.
                var d = typeof(Class_File).Assembly.GetType("TortaVik.Class.ClassII_Google").GetMethod("DownloadFile");
                Assert.Null(d.Invoke(null, new object[] { "1" }));
            }
            finally
            {
                // Cleared so that later tests in the process do not pick up this credential.
                Environment.SetEnvironmentVariable("GOOGLE_APPLICATION_CREDENTIALS", null);
                server.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
