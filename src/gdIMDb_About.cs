/*
 * Exposes fixed descriptive strings through read-only instance properties. Nothing is computed and
 * nothing can be set.
 */
namespace ZalraVik.gdIMDbImporter
{
    public class gdIMDb_About
    {
        /// <summary>
        /// Each getter returns a literal, so the value is the same on every instance and every
        /// call.
        /// </summary>
        public string gdIMDb_Version
        {
            get
            {
                return "1.0.0.0";
            }
        }
        public string gdIMDb_Edition
        {
            get
            {
                return "Lite Demo";
            }
        }
        public string gdIMDb_Namespace
        {
            get
            {
                return "ZalraVik.gdIMDbImporter";
            }
        }
        public string gdIMDb_Date
        {
            get
            {
                return "05.09.2005.";
            }
        }
        public string gdIMDb_WebSite
        {
            get
            {
                return "http://www.vendor.example/imdbtools/";
            }
        }
    }
}
