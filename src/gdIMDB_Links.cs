/*
 * Builds search, title and person addresses by appending the caller's value to fixed prefixes,
 * with no encoding or checks. The title and person links already end in tt or nm, so callers pass
 * only the bare digits, for example 0123456.
 */
namespace ZalraVik.gdIMDbImporter
{
    public class gdIMDB_Links
    {
        public static string gdIMDB_Link_Find(string imdbSearch)
        {
            return "http://www.imdb.com/Find?" + imdbSearch;
        }
        public static string gdIMDB_Link_Title(string imdbNumber)
        {
            return "http://www.imdb.com/title/tt" + imdbNumber;
        }

        public static string gdIMDB_Link_Name(string imdbNumber)
        {
            return "http://www.imdb.com/name/nm"+ imdbNumber;
        }
    }
}
