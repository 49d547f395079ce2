// Stand-in for the title site: serves Find, title pages and covers from catalogue.txt over HTTP.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZalraVik.gdIMDbImporter.TitleSite
{
    /// <summary>
    /// Answers the requests that a proxy client sends for the site's Find, title and cover URLs.
    /// </summary>
    public class TitleSite
    {
        private readonly List<Dictionary<string, List<string[]>>> titles = new List<Dictionary<string, List<string[]>>>();
        private readonly HttpListener listener = new HttpListener();

        public TitleSite(string catalogueFile, int port)
        {
            foreach (string line in File.ReadAllLines(catalogueFile))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] fields = line.Split('|');
                if (fields[0] == "title")
                    titles.Add(new Dictionary<string, List<string[]>>());
                Dictionary<string, List<string[]>> title = titles[titles.Count - 1];
                if (!title.ContainsKey(fields[0]))
                    title[fields[0]] = new List<string[]>();
                title[fields[0]].Add(fields);
            }
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            new TitleSite(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.txt"), port);
            Console.WriteLine("Title site stand-in listening on port " + port);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            Match title = Regex.Match(path, @"^/title/tt(\d+)/?$");
            Match cover = Regex.Match(path, @"^/covers/tt(\d+)\.png$");
            Dictionary<string, List<string[]>> found = Lookup(title.Success ? title.Groups[1].Value : cover.Groups[1].Value);
            if (path.Equals("/Find", StringComparison.OrdinalIgnoreCase))
                Send(response, Find(Uri.UnescapeDataString(request.Url.Query.TrimStart('?')), request.UserHostName));
            else if (title.Success && found != null)
                Send(response, TitlePage(found, request.UserHostName));
            else if (cover.Success && found != null)
            {
                string[] size = found["cover"][0];
                MemoryStream png = new MemoryStream();
                // The cover is a blank bitmap with the width and height from the catalogue's cover
                // row, unlike the real site, which serves the title's poster picture.
                using (Bitmap image = new Bitmap(int.Parse(size[1]), int.Parse(size[2])))
                    image.Save(png, ImageFormat.Png);
                response.ContentType = "image/png";
                response.OutputStream.Write(png.ToArray(), 0, (int)png.Length);
            }
            else
            {
                response.StatusCode = 404;
                Send(response, "<html><body>Not Found</body></html>");
            }
        }

        private static void Send(HttpListenerResponse response, string page)
        {
            byte[] body = Encoding.UTF8.GetBytes(page);
            response.ContentType = "text/html; charset=utf-8";
            response.OutputStream.Write(body, 0, body.Length);
        }

        private Dictionary<string, List<string[]>> Lookup(string number)
        {
            return titles.Find(t => t["title"][0][1] == number);
        }

        private static List<string[]> Rows(Dictionary<string, List<string[]>> title, string key)
        {
            return title.ContainsKey(key) ? title[key] : new List<string[]>();
        }

        private static bool Contains(string name, string text)
        {
            return name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// One title and no person gives that title's page; anything else a results page.
        /// </summary>
        private string Find(string text, string site)
        {
            List<Dictionary<string, List<string[]>>> found = titles.FindAll(t =>
                Contains(t["title"][0][2], text) || Rows(t, "aka").Exists(a => Contains(a[1], text)));
            Dictionary<string, string> people = new Dictionary<string, string>();
            foreach (Dictionary<string, List<string[]>> t in titles)
                foreach (string key in new[] { "director", "writer", "cast" })
                    foreach (string[] person in Rows(t, key))
                        if (Contains(person[2], text))
                            people[person[1]] = person[2];
            if (found.Count == 1 && people.Count == 0)
                return TitlePage(found[0], site);

            StringBuilder page = new StringBuilder("<html><head><title>IMDb Search</title></head><body>\n<ul>\n");
            foreach (Dictionary<string, List<string[]>> t in found)
            {
                string[] row = t["title"][0];
                page.AppendFormat("<li><a href=\"/title/tt{0}/\">{1}</a> ({2})", row[1], row[2], row[3]);
                foreach (string[] aka in Rows(t, "aka"))
                    page.AppendFormat(" aka <em>\"{0}\"</em>", aka[1]);
                page.Append("</li>\n");
            }
            foreach (KeyValuePair<string, string> person in people)
                page.AppendFormat("<li><a href=\"/name/nm{0}/\">{1}</a></li>\n", person.Key, person.Value);
            return page.Append("</ul>\n</body></html>\n").ToString();
        }

        private static string TitlePage(Dictionary<string, List<string[]>> t, string site)
        {
            string[] row = t["title"][0], director = t["director"][0], writer = t["writer"][0];
            string[] rating = t["rating"][0], cover = t["cover"][0];
            StringBuilder page = new StringBuilder();
            page.AppendFormat("<html><head><title>{0} ({1})</title></head><body>\n", row[2], row[3]);
            page.AppendFormat("<h1><a href=\"/title/tt{0}/\">{1}</a></h1> <a href=\"/mymovies/list?pending&add={0}\">Add to list</a>\n", row[1], row[2]);
            page.AppendFormat("<img alt=\"cover\" src=\"http://{0}/covers/tt{1}.png\" height=\"{2}\" width=\"{3}\">\n", site, row[1], cover[2], cover[1]);
            page.AppendFormat("<b>Directed by</b> <a href=\"/name/nm{0}/\">{1}</a><br>\n", director[1], director[2]);
            page.AppendFormat("<b>Writing credits</b> <a href=\"/name/nm{0}/\">{1}</a><br>\n", writer[1], writer[2]);
            page.AppendFormat("<b>User Rating:</b> <b>{0}/10</b> ({1} votes)<br>\n<table>\n", rating[1], rating[2]);
            foreach (string[] cast in Rows(t, "cast"))
                page.AppendFormat("<tr><td valign=\"top\"><a href=\"/name/nm{0}/\">{1}</a></td><td>....</td><td valign=\"top\">{2}</td></tr>\n", cast[1], cast[2], cast[3]);
            page.AppendFormat("</table>\n<b>Runtime:</b> {0} min<br>\n<b>Certification:</b>", t["runtime"][0][1]);
            foreach (string[] certificate in Rows(t, "certificate"))
            {
                page.AppendFormat(" <a href=\"/List?certificates={0}:{1}\">{0}:{1}</a>", certificate[1], certificate[2]);
                page.Append(certificate[3].Length > 0 ? " <i>(" + certificate[3] + ")</i> /" : " /");
            }
            page.Append("<br>\n<b>Sound Mix:</b>");
            foreach (string[] mix in Rows(t, "soundmix"))
                page.AppendFormat(" <a href=\"/list?sound-mix={0}\">{0}</a>", mix[1]);
            return page.Append("\n</body></html>\n").ToString();
        }
    }
}
