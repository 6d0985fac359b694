using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriveNex.Tests
{
    /// <summary>
    /// Gives each test empty program folders under the HOME the test command sets, and writes
    /// reports named as the printer names them.
    /// </summary>
    static class AppFolders
    {
        public static Model Fresh()
        {
            Model model = new Model();
            Directory.Delete(model.FolderMyDocuments, true);
            return new Model();
        }

        /// <summary>
        /// Type, CUIT and range, then the download date at characters 35 to 42.
        /// </summary>
        public static string PlaceReport(string folder, string type, string cuit, string from, string to, string download_date)
        {
            string name = type + "_" + cuit + "_" + "20261201_20261207" + download_date + "_120000.pem";
            string full_name = Path.Combine(folder, name);
            File.WriteAllText(full_name, "-----BEGIN CMS-----\n-----END CMS-----\n");
            File.WriteAllText(full_name + ".txt", "Reporte\nDesde: " + from + "\nHasta: " + to + "\n");
            return full_name;
        }
    }
}
