/*
 * Runs search and import against a local TitleSite server that is reached as an HTTP proxy, so
 * requests for the site's addresses are answered from catalogue.txt. The static constructor starts
 * the server once, on a free loopback port. Each test checks what the library parses from the
 * pages that server builds: result lists, title fields, cover sizes and the error text for an
 * unknown number.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;
using ZalraVik.gdIMDbImporter;

namespace ZalraVik.gdIMDbImporter.Tests
{
    /// <summary>
    /// Runs the online jobs against the title site stand-in, started here and reached as a proxy.
    /// </summary>
    public class OnlineTests
    {
        /// <summary>
        /// Binding to port 0 lets the system choose a free port. The listener is stopped at once so
        /// that TitleSite can listen there, and both http_proxy and WebRequest.DefaultWebProxy then
        /// point at that port.
        /// </summary>
        static OnlineTests()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            new TitleSite.TitleSite(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.txt"), port);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        [Fact]
        public void SearchOnlineListsTitlesWithAkasAndDropsPeople()
        {
            gdIMDb_Search search = new gdIMDb_Search("harbor");

            // Find also adds a link for any person whose name contains the text, yet only the two
            // titles are expected as results.
            Assert.Equal(2, search.imdb_page_results.Length);
            Assert.Equal("1000001", search.imdb_page_top_result.title_imdb);
            Assert.Equal(new[] { "Night Harbor", "Harbour of Night", "Le Port de la Nuit" }, search.imdb_page_top_result.title_aka);
            Assert.Equal("Night Harbor Returns", search.imdb_page_results[1].title_name);
        }

        [Fact]
        public void SearchOnlineSingleHitGivesTitleAndNoHitGivesNothing()
        {
            gdIMDb_Search single = new gdIMDb_Search("glass meadow");
            Assert.Single(single.imdb_page_results);
            Assert.Equal("Glass Meadow", single.imdb_page_top_result.title_name);
            Assert.Equal("2003", single.imdb_page_top_result.title_year);
            Assert.Equal("1000003", single.imdb_page_top_result.title_imdb);

            gdIMDb_Search none = new gdIMDb_Search("no such film", false);
            Assert.Empty(none.imdb_page_results);
            // With no hit the top result is still an object, with an empty title name rather than
            // null.
            Assert.Equal("", none.imdb_page_top_result.title_name);
        }

        [Fact]
        public void ImportOnlineFillsFields()
        {
            gdIMDb_Import import = new gdIMDb_Import("1000003");

            Assert.Equal("OK", import.gdImport());
            Assert.Equal("Glass Meadow", import.info.title);
            Assert.Equal("1000003", import.info.imdb);
            Assert.Equal("Jo Winter", import.director.name);
            Assert.Equal("8.2", import.info.imdb_rating);
            Assert.Equal("121", import.info.runtime);
            Assert.Equal("Tomas", import.cast[1].actor_role);
            Assert.Equal("cut", import.ratings[1].remark);
            Assert.Equal(new[] { "Dolby Digital" }, import.info.soundmix);
            // 80 is the width attribute that the title page writes from the catalogue's cover row.
            Assert.Equal(80, import.covers.cover_width);
        }

        [Fact]
        public void ImportOnlineDownloadsCoverOfPageSize()
        {
            gdIMDb_Import import = new gdIMDb_Import("1000001");
            import.settings.download_cover = true;

            Assert.Equal("OK", import.gdImport());
            Assert.Equal(95, import.covers.cover_image.Width);
            Assert.Equal(140, import.covers.cover_image.Height);

            // The title URL serves HTML, not a picture, and gdImage is still expected to give a
            // 140 by 80 image for it.
            System.Drawing.Image notImage = gdGetContents.gdImage(gdIMDB_Links.gdIMDB_Link_Title("1000001"));
            Assert.Equal(140, notImage.Width);
            Assert.Equal(80, notImage.Height);
        }

        [Fact]
        public void ImportOnlineUnknownNumberReturnsServerError()
        {
            // No catalogue entry has this number, so the server answers 404 and gdImport returns
            // text containing that code.
            string answer = new gdIMDb_Import("9999999").gdImport();

            Assert.NotEqual("OK", answer);
            Assert.Contains("404", answer);
        }
    }
}
