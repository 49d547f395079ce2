/*
 * Plain holder types for parsed title data. Each property reads and writes one private field with
 * no checks or conversions. gdGroup_Info and gdGroup_Covers are filled field by field after
 * creation, while gdGroup_Crew, gdGroup_Cast, gdGroup_Rating and gdGroup_Titles take their values
 * in constructors. Arrays are stored and returned by reference, so changing an element changes the
 * holder.
 */
using System.Drawing;

namespace ZalraVik.gdIMDbImporter
{
    /// <summary>
    /// Text fields start as empty strings, but the four arrays start null. gdImport sets genres,
    /// languages and soundmix but never akas, so akas stays null unless a caller sets it.
    /// </summary>
    public class gdGroup_Info
    {
        public string title
        {
            set
            {
                class_info_title = value;
            }
            get
            {
                return class_info_title;
            }
        }
        /// <summary>
        /// Text, four digits when getTitle matched and empty otherwise.
        /// </summary>
        public string year
        {
            set
            {
                class_info_year = value;
            }
            get
            {
                return class_info_year;
            }
        }
        /// <summary>
        /// Kept as text so leading zeros survive; 0123456 as a number would become 123456.
        /// </summary>
        public string imdb
        {
            set
            {
                class_info_imdb = value;
            }
            get
            {
                return class_info_imdb;
            }
        }
        /// <summary>
        /// Holds the captured text with any separators, so it must be parsed before use as a
        /// number.
        /// </summary>
        public string imdb_rating_votes
        {
            set
            {
                class_info_imdb_votes = value;
            }
            get
            {
                return class_info_imdb_votes;
            }
        }
        /// <summary>
        /// Text such as 7.8, or empty when the page showed no rating.
        /// </summary>
        public string imdb_rating
        {
            set
            {
                class_info_imdb_rating = value;
            }
            get
            {
                return class_info_imdb_rating;
            }
        }
        /// <summary>
        /// Digits only when filled by getRuntime, or empty when nothing matched.
        /// </summary>
        public string runtime
        {
            set
            {
                class_info_runtime = value;
            }
            get
            {
                return class_info_runtime;
            }
        }
        public string[] akas
        {
            set
            {
                class_info_akas = value;
            }
            get
            {
                return class_info_akas;
            }
        }
        public string[] genres
        {
            set
            {
                class_info_genres = value;
            }
            get
            {
                return class_info_genres;
            }
        }
        /// <summary>
        /// Up to two entries from getSoundMix, or an empty array when none were found.
        /// </summary>
        public string[] soundmix
        {
            set
            {
                class_info_soundmix = value;
            }
            get
            {
                return class_info_soundmix;
            }
        }
        public string[] languages
        {
            set
            {
                class_info_languages = value;
            }
            get
            {
                return class_info_languages;
            }
        }

        private string class_info_title = "";
        private string class_info_year = "";
        private string class_info_imdb = "";
        private string class_info_imdb_rating = "";
        private string class_info_imdb_votes = "";
        private string class_info_runtime = "";
        private string[] class_info_akas;
        private string[] class_info_genres;
        private string[] class_info_soundmix;
        private string[] class_info_languages;
    }
    /// <summary>
    /// The import passes director or writer as the function, or empty strings in all three fields
    /// when nothing matched.
    /// </summary>
    public class gdGroup_Crew
    {
        /// <summary>
        /// Arguments come in the order function, name, imdb, unlike gdGroup_Cast, which takes name,
        /// id, role.
        /// </summary>
        public gdGroup_Crew(string tt_func, string tt_name, string tt_imdb)
        {
            class_info_function = tt_func;
            class_info_name = tt_name;
            class_info_imdb = tt_imdb;
        }
        public string name
        {
            set
            {
                class_info_name = value;
            }
            get
            {
                return class_info_name;
            }
        }
        public string imdb
        {
            set
            {
                class_info_imdb = value;
            }
            get
            {
                return class_info_imdb;
            }
        }
        public string function
        {
            set
            {
                class_info_function = value;
            }
            get
            {
                return class_info_function;
            }
        }

        /// <summary>
        /// The single constructor sets all three fields, so these initial empty strings are always
        /// overwritten.
        /// </summary>
        private string class_info_function = "";
        private string class_info_name = "";
        private string class_info_imdb = "";
    }
    /// <summary>
    /// Groups a title's name, number, year and alternative names. Setting title_aka later does not
    /// check it against the name.
    /// </summary>
    public class gdGroup_Titles 
    {
        public gdGroup_Titles(string tt_name, string tt_imdb, string tt_year, string[] tt_aka)
        {
            class_title_name = tt_name;
            class_title_imdb = tt_imdb;
            class_title_year = tt_year;
            class_title_aka = tt_aka;
        }
        /// <summary>
        /// The aka list becomes a one-element array holding the name itself, so title_aka is not
        /// null right after this constructor. The four-argument form stores whatever array it is
        /// given, null included.
        /// </summary>
        public gdGroup_Titles(string tt_name, string tt_imdb, string tt_year)
        {
            class_title_name = tt_name;
            class_title_imdb = tt_imdb;
            class_title_year = tt_year;
            class_title_aka = new string[1];
            class_title_aka[0] = tt_name;
        }
        public string title_name
        {
            set
            {
                class_title_name = value;
            }
            get
            {
                return class_title_name;
            }
        }
        public string title_imdb
        {
            set
            {
                class_title_imdb = value;
            }
            get
            {
                return class_title_imdb;
            }
        }
        public string title_year
        {
            set
            {
                class_title_year = value;
            }
            get
            {
                return class_title_year;
            }
        }
        public string[] title_aka
        {
            set
            {
                class_title_aka = value;
            }
            get
            {
                return class_title_aka;
            }
        }

        /// <summary>
        /// No initializers here, but both constructors set all four fields.
        /// </summary>
        private string class_title_name;
        private string class_title_imdb;
        private string class_title_year;
        private string[] class_title_aka;
    }
    /// <summary>
    /// One certificate entry: country and rating as split at the colon by getRatings, and remark as
    /// the note in parentheses or an empty string.
    /// </summary>
    public class gdGroup_Rating
    {
        public gdGroup_Rating(string rt_country, string rt_rating, string rt_remark)
        {
            class_country = rt_country;
            class_rating = rt_rating;
            class_remark = rt_remark;
        }
        public string country
        {
            set
            {
                class_country = value;
            }
            get
            {
                return class_country;
            }
        }
        public string rating
        {
            set
            {
                class_rating = value;
            }
            get
            {
                return class_rating;
            }
        }
        public string remark
        {
            set
            {
                class_remark = value;
            }
            get
            {
                return class_remark;
            }
        }

        private string class_country;
        private string class_rating;
        private string class_remark;
    }
    /// <summary>
    /// Width and height come from the page's img attributes, not from the image, so they need not
    /// match cover_image's actual size.
    /// </summary>
    public class gdGroup_Covers
    {
        public Image cover_image
        {
            set
            {
                class_cover_image = value;
            }
            get
            {
                return class_cover_image;
            }
        }
        public string cover_url
        {
            set
            {
                class_cover_url = value;
            }
            get
            {
                return class_cover_url;
            }
        }
        /// <summary>
        /// Stored as int, although getFrontCover parses with ToInt16, so values from the import
        /// never exceed 32767.
        /// </summary>
        public int cover_width
        {
            set
            {
                class_cover_width = value;
            }
            get
            {
                return class_cover_width;
            }
        }
        public int cover_height
        {
            set
            {
                class_cover_height = value;
            }
            get
            {
                return class_cover_height;
            }
        }

        /// <summary>
        /// Starts null, but getFrontCover sets it to an empty string before matching, so after a
        /// parsed import it is never null.
        /// </summary>
        private string class_cover_url;
        private int class_cover_width;
        private int class_cover_height;
        /// <summary>
        /// The holder never disposes this image, so code that replaces or drops it must dispose it.
        /// </summary>
        private Image class_cover_image;
    }
    /// <summary>
    /// actor_id is the text between /name/nm and the next slash and is not checked to be digits.
    /// actor_role is the raw cell text and may still contain markup.
    /// </summary>
    public class gdGroup_Cast
    {
        public gdGroup_Cast(string ac_name, string ac_id, string ac_role)
        {
            class_actor_name = ac_name;
            class_actor_id = ac_id;
            class_actor_role = ac_role;
        }
        public string actor_name
        {
            set
            {
                class_actor_name = value;
            }
            get
            {
                return class_actor_name;
            }
        }
        public string actor_id
        {
            set
            {
                class_actor_id = value;
            }
            get
            {
                return class_actor_id;
            }
        }
        public string actor_role
        {
            set
            {
                class_actor_role = value;
            }
            get
            {
                return class_actor_role;
            }
        }

        private string class_actor_name;
        private string class_actor_id;
        private string class_actor_role;
    }
}
