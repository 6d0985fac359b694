using System;
using System.Diagnostics;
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
            string printer = Environment.GetEnvironmentVariable("MIVOLIX_STUB_DIR");
            if (Directory.Exists(printer)) { Directory.Delete(printer, true); }
            return new Model();
        }

        public static void SaveSettings(string port, bool custom_periods, bool log_printer)
        {
            XmlConfig config = new XmlConfig();
            config.Load();
            config._SETTING_XML_PRINTER_PORT = port;
            config._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = custom_periods.ToString();
            config._SETTING_XML_LOG_PRINTER_COMMUNICATION = log_printer.ToString();
            config.Save();
        }

        /// <summary>
        /// Makes a private key and a self-signed certificate with openssl and registers them for
        /// the CUIT through the settings panel.
        /// </summary>
        public static void FillCuit(UserControlConfig panel, string cuit)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "claves");
            Directory.CreateDirectory(folder);
            string key = Path.Combine(folder, cuit + ".key");
            string certificate = Path.Combine(folder, cuit + ".crt");
            using (Process openssl = Process.Start(new ProcessStartInfo("/usr/bin/openssl",
                "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=" + cuit + " -keyout " + key + " -out " + certificate) { UseShellExecute = false, RedirectStandardError = true }))
            {
                openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
            }
            panel.txt_company.Text = "Empresa de prueba";
            panel.txt_cuit.Text = cuit;
            panel.txt_cuit_afip.Text = cuit;
            panel.txt_private_key.Text = key;
            panel.txt_signer.Text = certificate;
        }

        public static string PrinterFile(string name)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("MIVOLIX_STUB_DIR"), name);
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
