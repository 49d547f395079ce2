/*
 * Holds one option, off by default, that getFrontCover checks before downloading the cover image.
 */
namespace ZalraVik.gdIMDbImporter
{
    public class gdIMDb_Settings
    {
        public gdIMDb_Settings()
        {
            sett_download_cover = false;
        }
        public bool download_cover
        {
            set
            {
                sett_download_cover = value;
            }
            get
            {
                return sett_download_cover;
            }
        }

        private bool sett_download_cover;
    }
}
