/*
 * Console sample that searches for the first command-line argument, prints each hit with its other
 * titles, then imports the top hit with cover download switched on. The gdIMDb_Search result list
 * and top result drive the output, and the top result's number is passed to gdIMDb_Import.
 * gdImport runs before info, director, writer, cast, ratings and covers are read, and these are
 * printed only when it answers "OK".
 */
using System;

namespace ZalraVik.gdIMDbImporter.Example
{
    /// <summary>
    /// Searches for its argument, lists the results and imports the top one with its cover.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            gdIMDb_About about = new gdIMDb_About();
            Console.WriteLine("gdIMDbImporter " + about.gdIMDb_Version + " " + about.gdIMDb_Edition);

            // args[0] is read without a check, so the program needs at least one argument.
            gdIMDb_Search search = new gdIMDb_Search(args[0]);
            Console.WriteLine(search.imdb_page_results.Length + " result(s) for \"" + args[0] + "\":");
            // Join starts at index 1 and so skips the first aka, which the tests show is the
            // title's own name: for Night Harbor this prints "Harbour of Night, Le Port de la
            // Nuit".
            foreach (gdGroup_Titles title in search.imdb_page_results)
                Console.WriteLine("  " + title.title_imdb + "  " + title.title_name + " (" + title.title_year + ")  aka: "
                    + string.Join(", ", title.title_aka, 1, title.title_aka.Length - 1));

            gdIMDb_Import import = new gdIMDb_Import(search.imdb_page_top_result.title_imdb);
            import.settings.download_cover = true;
            string answer = import.gdImport();
            Console.WriteLine("Import of " + search.imdb_page_top_result.title_imdb + ": " + answer);
            // Any answer other than "OK" is printed and ends the run before the imported fields
            // are read.
            if (answer != "OK")
                return;

            Console.WriteLine("Title:        " + import.info.title + " (" + import.info.year + ")");
            Console.WriteLine("Director:     " + import.director.name);
            Console.WriteLine("Writer:       " + import.writer.name);
            Console.WriteLine("Rating:       " + import.info.imdb_rating + " (" + import.info.imdb_rating_votes + " votes)");
            Console.WriteLine("Runtime:      " + import.info.runtime + " min");
            foreach (gdGroup_Cast cast in import.cast)
                Console.WriteLine("Cast:         " + cast.actor_name + " as " + cast.actor_role);
            foreach (gdGroup_Rating rating in import.ratings)
                Console.WriteLine("Certificate:  " + rating.country + ":" + rating.rating + (rating.remark.Length > 0 ? " (" + rating.remark + ")" : ""));
            Console.WriteLine("Sound mix:    " + string.Join(", ", import.info.soundmix));
            Console.WriteLine("Cover:        " + import.covers.cover_image.Width + "x" + import.covers.cover_image.Height);
            Console.WriteLine("Process time: " + import.process_time + " ms");
        }
    }
}
