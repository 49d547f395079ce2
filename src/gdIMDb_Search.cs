/*
 * Parses an IMDb page into title results. The page is either fetched for a search term or read
 * from a file. Each constructor stores the page text and the force flag, then calls
 * gdIMDb_Search_Processing, which sets the shared regex options before any matching. If the page
 * title starts with "IMDb", or a search is forced, the page is read as a results list: list items
 * linking to a name are dropped, and each remaining item with a seven-digit tt number, a name and
 * a four-digit year becomes a gdGroup_Titles with its alternate titles. Otherwise the page is read
 * as a single title page and yields one result from its title, year and number.
 */
using System.Web;
using System.Text.RegularExpressions;

namespace ZalraVik.gdIMDbImporter
{
	public class gdIMDb_Search
	{
		private string imdbWebPage;
		private string imdbUrlSearch;
		private string imdbSearch;
		private string imdbPage_Title;
		private string imdbPage_Year;
		private string imdbPage_Number;
		private string[] imdbResultsFull;

		private bool imdbForceSearch;

		private bool imdbIndexPage;
		private bool imdbIndexPage_real;

		private bool imdbHit;

		/// <summary>
		/// Loop counter shared by getTitlesFull and gdIMDb_Search_Processing; getTitlesFull
		/// finishes before the processing loop starts, so the two uses never overlap.
		/// </summary>
		private int i;
		/// <summary>
		/// Assigned at the start of gdIMDb_Search_Processing, and every helper builds its regex
		/// with it, so no helper may run before that assignment.
		/// </summary>
		private RegexOptions regOptions;

		private gdGroup_Titles[] imdbResults;
		private gdGroup_Titles[] imdbResults_Temp;
		private gdGroup_Titles imdbResult_Top;

		public gdIMDb_Search(string inputSearch, bool forceSearch)
		{
			this.imdbSearch = inputSearch;
			this.imdbUrlSearch = gdIMDB_Links.gdIMDB_Link_Find(inputSearch);
			this.imdbWebPage = gdGetContents.gdFromWeb(imdbUrlSearch);
			this.imdbForceSearch = forceSearch;
			gdIMDb_Search_Processing();
		}
		/// <summary>
		/// imdbUrlSearch is never set here, so imdb_url_search returns null for file-based
		/// searches.
		/// </summary>
		public gdIMDb_Search(string inputSearch, string inputFile, bool forceSearch)
		{
			this.imdbSearch = inputSearch;
			this.imdbWebPage = gdGetContents.gdFromFile(inputFile);
			this.imdbForceSearch = forceSearch;
			gdIMDb_Search_Processing();
		}
		public gdIMDb_Search(string inputSearch) : this(inputSearch, false) {}
		public gdIMDb_Search(string inputSearch, string inputFile) : this(inputSearch, inputFile, false) {}

		private void getTitle()
		{
			// Captures the text before a four-digit year, with one character on each side of the
			// year, so "<title>Alien (1979)</title>" gives title "Alien" and year "1979".
			string regExp = @"<title>(?<title>.+?)\s.(?<year>\d\d\d\d).</title>";
			Regex r = new Regex(regExp,regOptions);
			Match m = r.Match(this.imdbWebPage);
			if(m.Captures.Count >0)
			{
				this.imdbPage_Title = m.Groups["title"].Captures[0].Value;
				this.imdbPage_Year = m.Groups["year"].Captures[0].Value;
				// Captures from the first "=" after "pending" up to the next double quote; if
				// there is no such link the number is left empty.
				regExp = @"mymovies/list\?pending.+?=(?<imdb>.+?)""";
				Regex r2 = new Regex(regExp,regOptions);
				Match m2 = r2.Match(this.imdbWebPage);
				if(m2.Captures.Count >0)
				{
					this.imdbPage_Number = m2.Groups["imdb"].Captures[0].Value;
				}
				else
				{
					this.imdbPage_Number = "";
				}
			}
			else
			{
				this.imdbPage_Title = "";
				this.imdbPage_Year = "";
				this.imdbPage_Number = "";
			}
		}
		private void checkIndexPage()
		{
			string regExp = @"<TITLE>IMDb";
			Regex r = new Regex(regExp,this.regOptions);
			Match m = r.Match(this.imdbWebPage);
			if(m.Captures.Count == 0)
			{
				this.imdbIndexPage_real = false;
			}
			else
			{
				this.imdbIndexPage_real = true;
			}
			// Forcing only changes imdbIndexPage, so imdbIndexPage_real still records whether the
			// page really looked like a results list.
			if(this.imdbForceSearch)
			{
				this.imdbIndexPage = true;
			}
			else
			{
				this.imdbIndexPage = this.imdbIndexPage_real;
			}
		}
		private bool checkNotName(string ttInput)
		{
			bool reply;
			string regExp = @"/name/nm";
			Regex r = new Regex(regExp,this.regOptions);
			Match m = r.Match(ttInput);
			if(m.Captures.Count == 0)
			{
				reply = true;
			}
			else
			{
				reply = false;
			}
			return reply;
		}
		private bool checkAKA(string ttInput)
		{
			bool reply;
			// This is a case-insensitive substring test, so "aka" inside any other word also
			// counts.
			string regExp = @"aka";
			Regex r = new Regex(regExp,this.regOptions);
			Match m = r.Match(ttInput);
			if(m.Captures.Count == 0)
			{
				reply = false;
			}
			else
			{
				reply = true;
			}
			return reply;
		}
		private string[] getAKA(string akaInput)
		{
			string regExp = @"<em>""(?<name>.+?)""</em>";
			Regex r = new Regex(regExp,this.regOptions);
			MatchCollection mc = r.Matches(akaInput);
			// Slot 0 is left free for the caller to fill with the main name, so two matched names
			// give a three-element array.
			string[] reply = new string[mc.Count + 1];
			reply[0] = "";
			for(int j=0;j<mc.Count;j++)
			{
				reply[j+1] = mc[j].Groups["name"].Captures[0].Value;
			}
			return reply;
		}
		private void getTitlesFull()
		{
			string regExp = @"(?<title><li>.+?</li>)";
			Regex r = new Regex(regExp,this.regOptions);
			MatchCollection mc = r.Matches(this.imdbWebPage);
			if(mc.Count > 0)
			{
				string[] titleEntries = new string[mc.Count];
				int k = 0;
				// Kept entries are packed to the front using k and then copied into an
				// exact-length array. imdbHit is true whenever any list item exists, even if every
				// item was a name.
				for(i=0;i<mc.Count;i++)
				{
					string strTitle = mc[i].Groups["title"].Captures[0].Value;
					if(this.checkNotName(strTitle))
					{
						titleEntries[k] = strTitle;
						k++;
					}
				}
				this.imdbResultsFull = new string[k];
				for(i=0;i<k;i++)
				{
					this.imdbResultsFull[i] = titleEntries[i];
				}
				this.imdbHit = true;
			}
			else
			{
				this.imdbHit = false;
			}
		}

		private void gdIMDb_Search_Processing()
		{
			this.regOptions = RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Singleline | RegexOptions.CultureInvariant;
			int tempCount = 0;
			checkIndexPage();
			if(this.imdbIndexPage)
			{
				getTitlesFull();
				if(imdbHit)
				{
					imdbResults_Temp = new gdGroup_Titles[imdbResultsFull.Length];
					string[] akas;
					for(i=0;i<imdbResultsFull.Length;i++)
					{
						// For an item with "/title/tt1234567/">Alien</a> (1979) extra, this gives
						// imdb "1234567", name "Alien", year "1979", and aka set to everything
						// after the year.
						string regExp = @"/title/tt(?<imdb>\d{7}).+?>(?<name>.+?)</a>\s\((?<year>\d{4})(?<aka>.+)";
						Regex r = new Regex(regExp,this.regOptions);
						Match m = r.Match(this.imdbResultsFull[i]);
						if(m.Captures.Count > 0)
						{
							string nameList = m.Groups["name"].Captures[0].Value;
							string imdbList = m.Groups["imdb"].Captures[0].Value;
							string yearList = m.Groups["year"].Captures[0].Value;
							string akaList = m.Groups["aka"].Captures[0].Value;
							if(checkAKA(this.imdbResultsFull[i]))
							{
								akas = getAKA(akaList);
								akas[0] = nameList;
							}
							else
							{
								akas = new string[1];
								akas[0] = nameList;
							}
							// tempCount advances only for matched entries, so results stay
							// contiguous at the front of imdbResults_Temp.
							imdbResults_Temp[tempCount] = new gdGroup_Titles(nameList,imdbList,yearList,akas);
							tempCount = tempCount + 1;
						}
					}
				}
				// When imdbHit is false, imdbResults_Temp is not allocated in this call, but
				// tempCount is 0, so the copy loop reads nothing from it.
				imdbResults = new gdGroup_Titles[tempCount];
				for(i=0;i<tempCount;i++)
				{
					imdbResults[i] = imdbResults_Temp[i];
				}
				if(tempCount > 0)
				{
					this.imdbResult_Top = imdbResults[0];
				}
				else
				{
					// With no parsed entries, the top result is a placeholder of empty strings and
					// imdbResults is empty.
					this.imdbResult_Top = new gdGroup_Titles("","","");
				}
			}
			else
			{
				getTitle();
				this.imdbResult_Top = new gdGroup_Titles(imdbPage_Title,imdbPage_Number,imdbPage_Year);
				this.imdbResults = new gdGroup_Titles[1];
				this.imdbResults[0] = imdbResult_Top;
			}
		}
		public string imdb_url_search
		{
			get
			{
				return this.imdbUrlSearch;
			}
		}
		public string imdb_search
		{
			get
			{
				return this.imdbSearch;
			}
		}
		public gdGroup_Titles[] imdb_page_results
		{
			get
			{
				return this.imdbResults;
			}
		}
		public gdGroup_Titles imdb_page_top_result
		{
			get
			{
				return this.imdbResult_Top;
			}
		}
		public string imdb_page_contents
		{
			get
			{
				return this.imdbWebPage;
			}
		}
		public bool imdb_page_return
		{
			get
			{
				// Returns the possibly forced flag rather than imdbIndexPage_real.
				return (this.imdbIndexPage);
			}
		}
	}
}
