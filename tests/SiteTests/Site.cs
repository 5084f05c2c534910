/*
 * Builds a private copy of the site for the tests to run against. It copies src and then the test
 * files over it, rebuilds the database from zadmin.sql through the sqlite3 shell, starts start.sh
 * with SITE and PORT on a free loopback port, and waits until the root page answers. Tests set up
 * rows with Sql and files with WriteFile, fetch pages with Get or Article, and replay WebForms
 * postbacks with PostBack. One HttpClient with a cookie jar carries every request. The "site"
 * collection shares one instance, and Dispose stops the server and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace SiteTests
{
    /// <summary>
    /// A copy of the site in a temp folder, with its own database made from zadmin.sql and the
    /// files under site/, started with the README's start command on a free port.
    /// </summary>
    public sealed class Site : IDisposable
    {
        private readonly Process server;
        private readonly HttpClient client;
        public readonly string Folder;
        public readonly string BaseUrl;

        public Site()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh"))) root = Path.GetDirectoryName(root);

            Folder = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(root, "src"), Folder);
            Copy(Path.Combine(root, "tests", "SiteTests", "site"), Folder);
            // Removes the copied database so that zadmin.sql builds it from empty. This has to
            // come after Folder is set, because Sql opens the database under Folder.
            File.Delete(Path.Combine(Folder, "App_Data", "zadmin.db"));
            Sql(File.ReadAllText(Path.Combine(Folder, "App_Data", "zadmin.sql")));

            // Port 0 asks the system for an unused port. The listener is stopped at once so that
            // the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";

            var start = new ProcessStartInfo("bash", Path.Combine(root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["SITE"] = Folder;
            start.Environment["PORT"] = port.ToString();
            server = Process.Start(start);
            // Both redirected streams are read and thrown away, so the server never blocks on a
            // full pipe.
            server.OutputDataReceived += delegate { };
            server.ErrorDataReceived += delegate { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();

            // With redirects off, a 3xx comes back as it is and fails ResponseHtml's 200 check.
            // The cookie container keeps session cookies between requests.
            client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
            // The first request compiles the site.
            for (DateTime until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(1000))
            {
                try
                {
                    // A non-success status does not throw, so the loop goes on polling until the
                    // deadline.
                    if (client.GetAsync(BaseUrl).Result.IsSuccessStatusCode) break;
                }
                catch (AggregateException) when (DateTime.Now < until) { }
                if (server.HasExited || DateTime.Now > until) throw new Exception("The site did not start");
            }
        }

        private static void Copy(string from, string to)
        {
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to), true);
        }

        /// <summary>Runs SQL on the site's database with the sqlite3 shell; returns what it prints.</summary>
        public string Sql(string sql)
        {
            // With -bail the shell stops at the first failing statement and exits non-zero, and
            // the assert then shows its stderr.
            var shell = Process.Start(new ProcessStartInfo("sqlite3", "-bail " + Path.Combine(Folder, "App_Data", "zadmin.db")) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
            shell.StandardInput.Write(sql);
            shell.StandardInput.Close();
            string output = shell.StandardOutput.ReadToEnd();
            string error = shell.StandardError.ReadToEnd();
            shell.WaitForExit();
            Assert.True(shell.ExitCode == 0, error);
            return output.Trim();
        }

        /// <summary>Writes a file into the site, making its folder.</summary>
        public void WriteFile(string path, string text)
        {
            string file = Path.Combine(Folder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>Shows an article of the given text, as Detail.aspx?ID=1&amp;title=Host.</summary>
        public string Article(string text)
        {
            // The text is placed inside a SQL string literal, so any single quote in it must be
            // doubled by the caller. INSERT OR REPLACE reuses id 1, so each call replaces the
            // previous article.
            Sql("INSERT OR REPLACE INTO articles (id, column_id, title, text, published) VALUES (1, 9, 'Host', '" + text + "', 0);");
            return Get("Detail.aspx?ID=1&title=Host");
        }

        public string Get(string path)
        {
            return ResponseHtml(client.GetAsync(BaseUrl + path).Result);
        }

        /// <summary>
        /// Posts the page's form back as a browser does when the link whose text is given is clicked
        /// (or, with no link text, when the form is submitted).
        /// </summary>
        public HttpResponseMessage PostBack(string path, string html, string linkText = null)
        {
            var fields = new Dictionary<string, string>();
            // Collects every hidden input, such as ViewState and event validation, and decodes the
            // entities in their values.
            foreach (Match field in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
                fields[field.Groups[1].Value] = WebUtility.HtmlDecode(field.Groups[2].Value);
            if (linkText != null)
                fields["__EVENTTARGET"] = Regex.Match(html, @"__doPostBack\(&#39;([^&]+)&#39;[^>]+>[^<]*(<img[^>]*>)? ?" + Regex.Escape(linkText) + "</a>").Groups[1].Value;
            return client.PostAsync(BaseUrl + path, new FormUrlEncodedContent(fields)).Result;
        }

        /// <summary>The page that a request answered with 200.</summary>
        public static string ResponseHtml(HttpResponseMessage response)
        {
            string html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.OK, html);
            return html;
        }

        public void Dispose()
        {
            // Kills the whole process tree, because bash runs the server as a child process.
            server.Kill(true);
            server.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
