/*
 * Loads one title page, either from the web by title number or from a local file, and pulls fields
 * out of it with regular expressions into holder objects. Callers read those holders through
 * properties afterwards. gdImport must run first: it fills imdbPage_Main and regOptions, which
 * every get method reads, then calls the get methods in a fixed order. A page shorter than 200
 * characters is treated as an error string and returned unchanged, and the holders keep their
 * earlier values. The cover image is downloaded only if settings.download_cover was turned on
 * before gdImport.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Web;

namespace ZalraVik.gdIMDbImporter
{
    public class gdIMDb_Import
    {
        // Constructor if source = imdb.com
        public gdIMDb_Import(string titleNumber)
        {
            // The number is appended after the tt prefix, so 0123456 gives a link ending in
            // tt0123456. getImdb falls back to this value when the page has no title link.
            imdbUrl_Main = gdIMDB_Links.gdIMDB_Link_Title(titleNumber);
            imdbNumber = titleNumber;// This string contains only DIGIT
            gdSource = true;
        }
        // Constructor if source = file
        public gdIMDb_Import(string filePath,bool inetConn)
        {
            // A file path carries no title number, so info.imdb stays empty unless the page itself
            // contains a title link.
            imdbNumber = "";
            imdbFile_Main = filePath;
            gdSource = false;
            gdInternetConnection = inetConn;
        }

        public string gdImport()
        {
            // The timing covers both loading and parsing.
            DateTime gdCheckTimeStart = DateTime.Now;

            // Ucitaj celu stranicu od zadatog linka
            if (gdSource)
                imdbPage_Main = gdGetContents.gdFromWeb(imdbUrl_Main);
            else
                imdbPage_Main = gdGetContents.gdFromFile(imdbFile_Main);

            string retVal;

            // Text under 200 characters is taken to be one of gdGetContents' error strings and is
            // returned in place of OK. The get methods then never run, so the crew and array
            // properties stay null on a fresh object.
            if (imdbPage_Main.Length < 200)
			{
            	retVal = imdbPage_Main;
            }
            else
            {
	            // This must be set before any get method, because each one builds its Regex with
	            // these options. Singleline lets .+? cross line breaks. IgnorePatternWhitespace
	            // drops literal spaces from patterns, which is why the patterns spell spaces as
	            // \s.
	            regOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant;
	
	            // Each call reads imdbPage_Main and writes only its own fields. getFrontCover also
	            // reads imdbSett.
	            getTitle();
	            getDirector();
	            getCreator();
	            getWriter();
	            getImdb();
	            getIMDbRating();
	            getFrontCover();
	            getCast();
	            getRatings();
	            getRuntime();
	            getGenres();
	            getLanguages();
	            getSoundMix();
	            retVal = "OK";
            }
            // Vreme obrade =
            TimeSpan gdCheckTime = DateTime.Now.Subtract(gdCheckTimeStart);
            // Only the minute, second and millisecond parts are summed. For example, 1 min 2.5 s
            // gives 60000 + 2000 + 500 = 62500 ms; whole hours are not counted.
            gdProcessingTime = ((gdCheckTime.Minutes * 60 * 1000) + (gdCheckTime.Seconds * 1000) + gdCheckTime.Milliseconds);
	        return retVal;
        }

        /// <summary>
        /// Both fields are cleared first, so a failed match leaves empty strings. The title runs up
        /// to a whitespace, one more character and four digits. For example, &lt;title&gt;Movie
        /// Name (1999) x&lt;/title&gt; gives Movie Name and 1999.
        /// </summary>
        private void getTitle()
        {
            imdbInfo.title = "";
            imdbInfo.year = "";

            string pattern = @"<title>(?<title>.+?)\s.(?<year>\d{4}).+</title>";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            // Captures.Count is 0 only when the match failed, so it serves as the success test
            // here and in the other get methods.
            if (retVal.Captures.Count > 0)
            {
                imdbInfo.title = retVal.Groups["title"].Captures[0].Value;
                imdbInfo.year = retVal.Groups["year"].Captures[0].Value;
            }
        }
        private void getDirector()
        {
            // This takes the first person link after Directed by: seven digits after /name/nm and
            // the link text up to the next </. For example, nm0000123/">text</a> gives 0000123.
            // With no match an empty holder is stored, never null.
            string pattern = @"Directed\sby.+?/name/nm(?<imdb>\d{7})/\"">(?<name>.+?)</";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            if (retVal.Captures.Count > 0)
            {
                imdbInfo_Director = new gdGroup_Crew(
                        "director",
                        retVal.Groups["name"].Captures[0].Value,
                        retVal.Groups["imdb"].Captures[0].Value
                    );
                return;
            }
            imdbInfo_Director = new gdGroup_Crew("", "", "");
        }
        private void getCreator()
        {
            // Fills all three creator fields with fixed text without reading the page.
            imdbInfo_Creator = new gdGroup_Crew("Demo","Demo","Demo");
        }
        private void getWriter()
        {
            // Same shape as getDirector, but anchored at Writing credits, and the name ends at the
            // next < of any tag.
            string pattern = @"Writing\scredits.+?/name/nm(?<imdb>\d{7})/\"">(?<name>.+?)<";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            if (retVal.Captures.Count > 0)
            {
                imdbInfo_Writer = new gdGroup_Crew(
                        "writer",
                        retVal.Groups["name"].Captures[0].Value,
                        retVal.Groups["imdb"].Captures[0].Value
                    );
                return;
            }
            imdbInfo_Writer = new gdGroup_Crew("", "", "");
        }
        private void getImdb()
        {
            // Starts from the constructor's number, then takes the seven characters after the
            // first /title/tt on the page, digits or not. For example, /title/tt0123456/ gives
            // 0123456.
            imdbInfo.imdb = imdbNumber;

            string pattern = @"/title/tt(?<imdb>.{7})/";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            if (retVal.Captures.Count > 0)
                imdbInfo.imdb = retVal.Groups["imdb"].Captures[0].Value;
        }
        private void getIMDbRating()
        {
            imdbInfo.imdb_rating = "";
            imdbInfo.imdb_rating_votes = "";

            // Expects one digit, a point and one digit, then /10 inside <b>, then the vote count
            // in parentheses. For example, <b>7.8/10</b> (12,345 votes) gives 7.8 and 12,345, with
            // the separators kept as text.
            string pattern = @"User\sRating:.+?<b>(?<rating>\d\.\d)/10</b>\s\((?<votes>.+?)\svotes\)";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            if (retVal.Captures.Count > 0)
            {
                imdbInfo.imdb_rating = retVal.Groups["rating"].Captures[0].Value;
                imdbInfo.imdb_rating_votes = retVal.Groups["votes"].Captures[0].Value;
            }
        }
        private void getFrontCover()
        {
            imdbInfo_Covers.cover_url = "";
            imdbInfo_Covers.cover_width = 0;
            imdbInfo_Covers.cover_height = 0;

            // The attributes must come in the order alt, src, height, width. Width and height go
            // through Convert.ToInt16, so non-numeric text throws FormatException and values over
            // 32767 throw OverflowException; either exception leaves gdImport.
            string pattern = @"<img.+?alt=""cover"".+?src=""(?<cover_url>.+?)"".+?height=""(?<cover_height>.+?)"".+?width=""(?<cover_width>.+?)""";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            if (retVal.Captures.Count > 0)
            {
                imdbInfo_Covers.cover_url = retVal.Groups["cover_url"].Captures[0].Value;
                imdbInfo_Covers.cover_width = Convert.ToInt16(retVal.Groups["cover_width"].Captures[0].Value);
                imdbInfo_Covers.cover_height = Convert.ToInt16(retVal.Groups["cover_height"].Captures[0].Value);
                // Without this setting, cover_image keeps its previous value, which is null on a
                // new import object.
                if (imdbSett.download_cover)
                    imdbInfo_Covers.cover_image = gdGetContents.gdImage(imdbInfo_Covers.cover_url);
            }
        }
        private void getCast()
        {
            // Each match is one row: the id between /name/nm and the next slash, the actor link
            // text, then, after four literal dots, the next top-aligned cell as the role.
            string pattern = @"<td\svalign=""top""><a\shref=""/name/nm(?<id>.+?)/"">(?<actor>.+?)</a></td>.+?\.\.\.\..+?""top"">(?<role>.+?)</td>";
            Regex re = new Regex(pattern, regOptions);
            MatchCollection retVal = re.Matches(imdbPage_Main);

            if (retVal.Count > 0)
            {
                int _size;
                // At most the first five matches are kept: 12 rows give five entries and 3 rows
                // give three. No match stores an empty array rather than null.
                if (retVal.Count > 5)
                    _size = 5;
                else
                    _size = retVal.Count;

                imdbInfo_Cast = new gdGroup_Cast[_size];

                // The counter is the shared field i, also used by getRatings and getSoundMix. They
                // run one after another, so no value carries over between them.
                for (i = 0; i < _size; i++)
                {
                    imdbInfo_Cast[i] = new gdGroup_Cast(
                        retVal[i].Groups["actor"].Captures[0].Value,
                        retVal[i].Groups["id"].Captures[0].Value,
                        retVal[i].Groups["role"].Captures[0].Value
                        );
                }
                return;
            }
            imdbInfo_Cast = new gdGroup_Cast[0];
        }
        private void getRatings()
        {
            // Country and rating are split at the first colon of a certificate link's text, so
            // USA:PG-13 gives USA and PG-13. The comment group runs up to the next slash.
            string pattern = @"/List\?certificates=.+?"">(?<country>.+?):(?<rating>.+?)</a>(?<comment>.+?)/";
            Regex re = new Regex(pattern, regOptions);
            MatchCollection retVal = re.Matches(imdbPage_Main);

            if (retVal.Count > 0)
            {
                int _size;
                // Capped at five entries, like getCast.
                if (retVal.Count > 5)
                    _size = 5;
                else
                    _size = retVal.Count;

                imdbInfo_Rating = new gdGroup_Rating[_size];

                for (i = 0; i < _size; i++)
                {
                    // Filter for (Country)
                    string _remark = String.Empty;

                    // A remark is text in parentheses sitting directly between > and <. For
                    // example, >(edited)< gives edited; otherwise the remark stays empty.
                    string pattern_clear = @">\((?<remark>.+?)\)<";
                    Regex re_clear = new Regex(pattern_clear, regOptions);
                    Match retVal_clear = re_clear.Match(retVal[i].Groups["comment"].Captures[0].Value);
                    if (retVal_clear.Captures.Count > 0)
                        _remark = retVal_clear.Groups["remark"].Captures[0].Value;

                    imdbInfo_Rating[i] = new gdGroup_Rating(
                        retVal[i].Groups["country"].Captures[0].Value,
                        retVal[i].Groups["rating"].Captures[0].Value,
                        _remark);
                }
                return;
            }
            imdbInfo_Rating = new gdGroup_Rating[0];
        }
        private void getGenres()
        {
        	// Stores a one-element array of fixed text without reading the page; getLanguages
        	// below does the same.
        	string[] _ret = new string[1];
        	_ret[0] = "Demo";
        	imdbInfo.genres = _ret;
        }
        private void getLanguages()
        {
        	string[] _ret = new string[1];
        	_ret[0] = "Demo";
        	imdbInfo.languages = _ret;
        }
        private void getSoundMix()
        {
            // Keeps the link text of at most two sound-mix links. The lowercase list in the
            // pattern still matches List because of IgnoreCase.
            string pattern = @"/list\?sound-mix.+?"">(?<soundmix>.+?)</a>";
            Regex re = new Regex(pattern, regOptions);
            MatchCollection retVal = re.Matches(imdbPage_Main);

            if (retVal.Count > 0)
            {
                int _size;
                if (retVal.Count > 2)
                    _size = 2;
                else
                    _size = retVal.Count;

                string[] _ret = new string[_size];

                for (i = 0; i < _size; i++)
                {
                    _ret[i] = retVal[i].Groups["soundmix"].Captures[0].Value;
                }

                imdbInfo.soundmix = _ret;
                return;
            }
            imdbInfo.soundmix = new string[0];
        }
        private void getRuntime()
        {
            imdbInfo.runtime = "";

            // Takes the first run of digits after Runtime:</b>, so Runtime:</b> 118 min gives 118
            // and any units are dropped.
            string pattern = @"Runtime:</b>.+?(?<runtime>\d+)";
            Regex re = new Regex(pattern, regOptions);
            Match retVal = re.Match(imdbPage_Main);

            if (retVal.Captures.Count > 0)
                imdbInfo.runtime = retVal.Groups["runtime"].Captures[0].Value;

            imdbInfo.runtime.TrimStart(' ');
        }

        /// <summary>
        /// These properties return the live holders and arrays, not copies, so changes made through
        /// them are seen by every reader until the next gdImport.
        /// </summary>
        public gdGroup_Info info
        {
            get
            {
                return imdbInfo;
            }
        }
        public gdGroup_Covers covers
        {
            get
            {
                return imdbInfo_Covers;
            }
        }
        public gdGroup_Cast[] cast
        {
            get
            {
                return imdbInfo_Cast;
            }
        }
        public gdGroup_Rating[] ratings
        {
            get
            {
                return imdbInfo_Rating;
            }
        }
        /// <summary>
        /// Holds whatever was loaded, including an error string returned in place of a page.
        /// </summary>
        public string imdb_page
        {
            get
            {
                return imdbPage_Main;
            }
        }
        public gdGroup_Crew director
        {
            get
            {
                return imdbInfo_Director;
            }
        }
        public gdGroup_Crew creator
        {
            get
            {
                return imdbInfo_Creator;
            }
        }
        public gdGroup_Crew writer
        {
            get
            {
                return imdbInfo_Writer;
            }
        }
        /// <summary>
        /// Milliseconds taken by the last gdImport, or 0 before any run.
        /// </summary>
        public int process_time
        {
            get
            {
                return gdProcessingTime;
            }
        }
        /// <summary>
        /// Replacing this after gdImport has no effect on the cover already processed.
        /// </summary>
        public gdIMDb_Settings settings
        {
            set
            {
                imdbSett = value;
            }
            get
            {
                return imdbSett;
            }
        }

        /// <summary>
        /// Loop counter shared by getCast, getRatings and getSoundMix.
        /// </summary>
        private int i;
        private string imdbNumber = "";
        private int gdProcessingTime;

        private ArrayList gdCrew = new ArrayList();

        /// <summary>
        /// Created once and refilled in place by each import, so a reference taken earlier sees new
        /// values. The cast, rating and crew fields instead get new objects on each run.
        /// </summary>
        private gdGroup_Info imdbInfo = new gdGroup_Info();
        private gdGroup_Cast[] imdbInfo_Cast;
        private gdGroup_Rating[] imdbInfo_Rating;
        private gdGroup_Crew imdbInfo_Director;
        private gdGroup_Crew imdbInfo_Creator;
        private gdGroup_Crew imdbInfo_Writer;
        private gdGroup_Covers imdbInfo_Covers = new gdGroup_Covers();
        private gdIMDb_Settings imdbSett = new gdIMDb_Settings();

        private string imdbUrl_Main;
        private string imdbFile_Main;
        private string imdbPage_Main;

        /// <summary>
        /// True from the title-number constructor and false from the file constructor; gdImport
        /// picks its loader from it.
        /// </summary>
        private bool gdSource;
        private bool gdInternetConnection;
        private RegexOptions regOptions;

    }
}
