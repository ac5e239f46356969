/*
 * Covers the device identifier kept in PlayerPrefs and the URL reachability helper. The identifier
 * test redirects persistent data to a temp folder and deletes it afterwards; the network test runs
 * a local HttpListener on a free port that answers 200 only for /up and records each request
 * method.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Alvario;
using Alvario.AlvarioCode.Networking;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Scripts
{
    [Collection("UnityEngine")]
    public class PlayerAndNetworkTests
    {
        [Fact]
        public void PlayerIdentifier_IsGeneratedOnceKeptInPlayerPrefsAndDeletable()
        {
            var before = Application.persistentDataPath;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "galsania-prefs-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The first call creates the identifier, hashed here into 128 upper-case hex
                // characters; the next call returns the stored value despite other arguments, and
                // the value is in PlayerPrefs.txt.
                var hashed = UniqueIdentifier.GetUniqueDeviceIdentifier(true, "salt");
                Assert.Matches("^[0-9A-F]{128}$", hashed);
                Assert.Equal(hashed, UniqueIdentifier.GetUniqueDeviceIdentifier(false, "other"));
                Assert.Contains(hashed, File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

                // Setting Identifier writes through to the PlayerId key.
                UniqueIdentifier.Identifier = "mine";
                Assert.Equal("mine", PlayerPrefs.GetString("PlayerId"));

                // After deletion the identifier is empty, and a new unhashed one is the device id,
                // a bar and the salt.
                UniqueIdentifier.DeleteIdentifier();
                Assert.Equal("", UniqueIdentifier.Identifier);
                var plain = UniqueIdentifier.GetUniqueDeviceIdentifier(false, "salt");
                Assert.StartsWith(SystemInfo.deviceUniqueIdentifier + "|", plain);
                Assert.EndsWith("|salt", plain);
            }
            finally
            {
                Directory.Delete(Application.persistentDataPath, true);
                Application.persistentDataPath = before;
            }
        }

        private static int FreePort()
        {
            // Binding port 0 lets the system pick a free port, which is read and released.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void IsUrlReachable_OnlyForA200AnswerToHead()
        {
            var port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var methods = "";
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    methods += context.Request.HttpMethod + " ";
                    // Only /up gets 200; every other path gets 404.
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/up" ? 200 : 404;
                    context.Response.Close();
                }
            });
            try
            {
                var root = "http://127.0.0.1:" + port;
                Assert.True(NetworkHelper.IsUrlReachable(root + "/up"));
                Assert.False(NetworkHelper.IsUrlReachable(root + "/missing"));
                // Both checks sent HEAD, not GET.
                Assert.Equal("HEAD HEAD ", methods);
                // A URL with a space and a port with no listener both give false rather than
                // throwing.
                Assert.False(NetworkHelper.IsUrlReachable("http://127.0.0.1:" + port + "/ not a url"));
                Assert.False(NetworkHelper.IsUrlReachable("http://127.0.0.1:" + FreePort() + "/"));
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
