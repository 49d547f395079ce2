/*
 * Runs search, import and helper functions against saved pages kept in the data folder beside the
 * test binary. A second string argument to gdIMDb_Search names the saved page to parse, and
 * gdIMDb_Import takes the page path with false as its second argument. The expected values pin
 * down parsing details: the aka list starts with the title itself, vote counts stay text with
 * their comma, and a missing file gives an exact error text.
 */
using System;
using System.IO;
using Xunit;
using ZalraVik.gdIMDbImporter;

namespace ZalraVik.gdIMDbImporter.Tests
{
    public class SavedPageTests
    {
        static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        [Fact]
        public void SearchResultsPageKeepsTitlesWithAkasAndDropsPeople()
        {
            gdIMDb_Search search = new gdIMDb_Search("night harbor", Data("search_results.html"));

            // imdb_page_return is true for a results page and false for a title page, as the next
            // test shows.
            Assert.True(search.imdb_page_return);
            Assert.Equal(2, search.imdb_page_results.Length);
            gdGroup_Titles top = search.imdb_page_top_result;
            Assert.Equal("Night Harbor", top.title_name);
            Assert.Equal("1000001", top.title_imdb);
            Assert.Equal("1984", top.title_year);
            Assert.Equal(new[] { "Night Harbor", "Harbour of Night", "Le Port de la Nuit" }, top.title_aka);
            gdGroup_Titles second = search.imdb_page_results[1];
            Assert.Equal("Night Harbor Returns", second.title_name);
            Assert.Equal("1000002", second.title_imdb);
            Assert.Equal(new[] { "Night Harbor Returns" }, second.title_aka);
        }

        [Fact]
        public void SearchOnTitlePageGivesThatTitleAlone()
        {
            gdIMDb_Search search = new gdIMDb_Search("night harbor", Data("title.html"));

            Assert.False(search.imdb_page_return);
            Assert.Single(search.imdb_page_results);
            Assert.Equal("Night Harbor", search.imdb_page_top_result.title_name);
            Assert.Equal("1984", search.imdb_page_top_result.title_year);
            Assert.Equal("1000001", search.imdb_page_top_result.title_imdb);
        }

        [Fact]
        public void ImportSavedPageFillsEveryField()
        {
            gdIMDb_Import import = new gdIMDb_Import(Data("title.html"), false);

            Assert.Equal("OK", import.gdImport());
            Assert.Equal("Night Harbor", import.info.title);
            Assert.Equal("1984", import.info.year);
            Assert.Equal("1000001", import.info.imdb);
            Assert.Equal("Ada Reyes", import.director.name);
            Assert.Equal("3000001", import.director.imdb);
            Assert.Equal("Ben Okafor", import.writer.name);
            Assert.Equal("7.4", import.info.imdb_rating);
            Assert.Equal("12,345", import.info.imdb_rating_votes);
            Assert.Equal("http://www.imdb.com/images/tt1000001.png", import.covers.cover_url);
            Assert.Equal(95, import.covers.cover_width);
            Assert.Equal(140, import.covers.cover_height);
            // The test does not set download_cover. The cover image is expected to stay null,
            // while its URL, width and height come from the page.
            Assert.Null(import.covers.cover_image);
            Assert.Equal(5, import.cast.Length);
            Assert.Equal("Cara Lind", import.cast[0].actor_name);
            Assert.Equal("4000001", import.cast[0].actor_id);
            Assert.Equal("Captain Vell", import.cast[0].actor_role);
            Assert.Equal("Gus Novak", import.cast[4].actor_name);
            Assert.Equal(2, import.ratings.Length);
            Assert.Equal("UK", import.ratings[0].country);
            Assert.Equal("15", import.ratings[0].rating);
            Assert.Equal("", import.ratings[0].remark);
            Assert.Equal("R", import.ratings[1].rating);
            Assert.Equal("edited", import.ratings[1].remark);
            Assert.Equal("104", import.info.runtime);
            Assert.Equal(new[] { "Dolby", "Mono" }, import.info.soundmix);
        }

        [Fact]
        public void ImportMissingFileReturnsFileNotFound()
        {
            gdIMDb_Import import = new gdIMDb_Import(Data("missing.html"), false);

            // A missing file gives this answer string, with no exception escaping gdImport.
            Assert.Equal("File Not Found", import.gdImport());
        }

        [Fact]
        public void ConvertDecReplacesDecimalReferencesOnly()
        {
            Assert.Equal("Caf\u00e9 \u00e9t\u00e9 \u00e9", gdConvertHTMLToText.convertDec("Caf&#233; &#233;t&#233; &#233;"));
            // A hex reference and &#70000; are expected to stay as written, while &#65; becomes A.
            Assert.Equal("&#x41; &#70000; A", gdConvertHTMLToText.convertDec("&#x41; &#70000; &#65;"));
        }

        [Fact]
        public void LinksAppendToSiteAddresses()
        {
            // Each link is the site address plus the argument: Find puts it after "?", title adds
            // "tt" and name adds "nm", with no trailing slash.
            Assert.Equal("http://www.imdb.com/Find?alien", gdIMDB_Links.gdIMDB_Link_Find("alien"));
            Assert.Equal("http://www.imdb.com/title/tt0078748", gdIMDB_Links.gdIMDB_Link_Title("0078748"));
            Assert.Equal("http://www.imdb.com/name/nm3000001", gdIMDB_Links.gdIMDB_Link_Name("3000001"));
        }
    }
}
