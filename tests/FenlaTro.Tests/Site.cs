/*
 * Test fixture and helpers that drive the site as a browser would. The Site constructor locates
 * run.sh, deletes the database, starts the site on port 8124 and waits until "/" answers 200;
 * Dispose stops it and deletes the database again. The static helpers build cookie-keeping
 * clients, fetch or post pages with entities decoded, report redirect targets, and script
 * registration, customer login and admin login.
 */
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
        /// <summary>
        /// Must match the port passed to run.sh in the constructor.
        /// </summary>
        public const string Url = "http://127.0.0.1:8124";
        readonly Process run;
        readonly string database;

        public Site()
        {
            // Walks up from the test binaries until a directory holds run.sh. TrimEnd('/') matters
            // because GetDirectoryName of "a/b/" returns "a/b" and would never move up. If run.sh
            // is never found, GetDirectoryName returns null at the root and Path.Combine throws.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "run.sh"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            database = Path.Combine(root, "src/App_Data/FenlaTro.db");
            File.Delete(database);
            run = Process.Start(new ProcessStartInfo("sh", "run.sh 8124") { WorkingDirectory = root, UseShellExecute = false });
            // Polls once a second for up to 120 seconds and fails at once if run.sh exits.
            // Connection errors arrive as AggregateException from .Result and are ignored, as are
            // non-200 replies.
            for (var end = DateTime.Now.AddSeconds(120); ; Thread.Sleep(1000))
            {
                Assert.False(run.HasExited, "run.sh exited");
                Assert.True(DateTime.Now < end, "the site did not start");
                try { if (new HttpClient().GetAsync(Url + "/").Result.StatusCode == HttpStatusCode.OK) return; } catch (AggregateException) { }
            }
        }

        public void Dispose()
        {
            // Sends kill to the sh process and waits for it to end before removing the database.
            Process.Start("kill", run.Id.ToString()).WaitForExit();
            run.WaitForExit();
            File.Delete(database);
        }

        /// <summary>A browser of its own: cookies and session kept between its requests.</summary>
        public static HttpClient Client(CookieContainer cookies = null)
        {
            // Each client gets a new CookieContainer unless one is passed, which lets a test read
            // or share cookies.
            return new HttpClient(new HttpClientHandler { CookieContainer = cookies ?? new CookieContainer() }) { BaseAddress = new Uri(Url) };
        }

        /// <summary>The page's HTML with entities decoded, so that Vietnamese text compares as written.</summary>
        public static string Get(HttpClient c, string path)
        {
            return WebUtility.HtmlDecode(c.GetStringAsync(path).Result);
        }

        /// <summary>The path the browser ends on after redirects.</summary>
        public static string Final(HttpClient c, string path)
        {
            // Redirects are followed by default, so RequestMessage is the last request made; an
            // unauthenticated "/Admin" ends at "/Admin/Dang_Nhap".
            return c.GetAsync(path).Result.RequestMessage.RequestUri.AbsolutePath;
        }

        /// <summary>
        /// fields alternates name and value, and an odd count throws IndexOutOfRangeException. The
        /// body is returned whatever the status code.
        /// </summary>
        public static string Post(HttpClient c, string path, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2) form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return WebUtility.HtmlDecode(c.PostAsync(path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
        }

        public static string Login(HttpClient c, string user, string password, bool remember = false)
        {
            // "true,false" is what a checked MVC checkbox posts together with its hidden field;
            // unchecked posts only "false".
            return Post(c, "/Tai_Khoan/Dang_Nhap", "TenDangNhap", user, "MatKhau", password, "GhiNho", remember ? "true,false" : "false");
        }

        /// <summary>Registers a customer whose user name, email and CMT all derive from id; the password is "matkhau".</summary>
        public static string Register(HttpClient c, string id, string hoTen = "Khách thử")
        {
            return Post(c, "/Tai_Khoan/Dang_Ky", "UserID", id, "Password", "matkhau", "ConfirmPassword", "matkhau", "HoTen", hoTen, "Email", id + "@thu.vn",
                "NgaySinh", "2000-01-02", "SoDT", "0900000000", "DiaChi", "1 Lê Lợi", "CMT", "cmt" + id, "MaTinh_TP", "1");
        }

        /// <summary>
        /// Logs in as the seeded admin without checking the reply.
        /// </summary>
        public static HttpClient Admin()
        {
            var c = Client();
            Post(c, "/Admin/Dang_Nhap", "txtID", "admin", "txtPW", "admin123");
            return c;
        }
    }

    /// <summary>
    /// xUnit creates one Site for all classes in this collection and disposes it after their last
    /// test.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
