using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace FenlaTro.Tests
{
    /// <summary>Starts the site with run.sh on a fresh database, once for all the tests of the "Site" collection.</summary>
    public class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:8124";
        readonly Process run;

        public Site()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "run.sh"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            File.Delete(Path.Combine(root, "src/App_Data/FenlaTro.db"));
            run = Process.Start(new ProcessStartInfo("sh", "run.sh 8124") { WorkingDirectory = root, UseShellExecute = false });
            for (var end = DateTime.Now.AddSeconds(120); ; Thread.Sleep(1000))
            {
                Assert.False(run.HasExited, "run.sh exited");
                Assert.True(DateTime.Now < end, "the site did not start");
                try { if (new HttpClient().GetAsync(Url + "/").Result.StatusCode == HttpStatusCode.OK) return; } catch (AggregateException) { }
            }
        }

        public void Dispose()
        {
            Process.Start("kill", run.Id.ToString()).WaitForExit();
            run.WaitForExit();
        }

        /// <summary>A browser of its own: cookies and session kept between its requests.</summary>
        public static HttpClient Client(CookieContainer cookies = null)
        {
            return new HttpClient(new HttpClientHandler { CookieContainer = cookies ?? new CookieContainer() }) { BaseAddress = new Uri(Url) };
        }

        public static string Get(HttpClient c, string path)
        {
            return c.GetStringAsync(path).Result;
        }

        public static string Post(HttpClient c, string path, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2) form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return c.PostAsync(path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
