/*
 * Drives the main window's configuration panel and its About dialog through their buttons. A
 * DialogCloser gathers the text of each dialog shown while it is open. The test then checks what
 * reached the XML settings in the documents folder and the printer's journal. Each test starts
 * from AppFolders.Fresh and reads folder paths from the Model it returns.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TestSupport;
using Xunit;

namespace BriveNex.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ConfigureSavesSettingsRegistersCuitAndTestsThePrinter()
        {
            Model model = AppFolders.Fresh();

            using (DialogCloser dialogs = new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                // The first click on btn_config opens the panel and turns the button into the
                // accept button, so the later clicks on the same button save and close the panel.
                form.btn_config.PerformClick();
                Assert.True(form.panel_config.Visible);
                Assert.Equal("&Aceptar", form.btn_config.Text);

                UserControlConfig panel = form.panel_config;
                Assert.Equal("USB", panel.combo_port.Text);
                // The printer test runs on the default USB port. It shows a description dialog and
                // writes an X report and a Z close, numbered 0001, to the journal.
                panel.btn_test_printer.PerformClick();
                Assert.Contains(dialogs.Texts, t => t.StartsWith("-Descripción: MivolixFiscalInterface stand-in"));
                string journal = File.ReadAllText(AppFolders.PrinterFile("journal.txt"));
                Assert.Contains("INFORME X", journal);
                Assert.Contains("CIERRE Z Nro. 0001", journal);

                panel.combo_port.Text = "3";
                panel.combo_baudrate.Text = "9600";
                panel.check_download_custom_periods.Checked = true;
                panel.check_log_printer_communication.Checked = true;
                panel.check_afip_production.Checked = false;
                // A CUIT is filled in before saving, so the reopened panel finds it again together
                // with a signer file named after it.
                AppFolders.FillCuit(panel, "30000000007");
                // Accepting saves and returns to the file list. Because custom periods are now on,
                // the download button changes to its custom download label.
                form.btn_config.PerformClick();

                Assert.True(form.panel_file_list.Visible);
                Assert.Equal("&Descarga personalizada", form.btn_download.Text);
                // Single fails if saving left no XML file, or more than one, in the documents
                // folder.
                string settings = File.ReadAllText(Directory.GetFiles(model.FolderMyDocuments, "*.xml").Single());
                Assert.Contains("<printer_port>3</printer_port>", settings);
                Assert.Contains("<printer_baudrate>9600</printer_baudrate>", settings);
                Assert.Contains("<download_custom_periods>True</download_custom_periods>", settings);
                Assert.Contains("<log_printer_communication>True</log_printer_communication>", settings);
                Assert.Contains("<webserver_afip_production>False</webserver_afip_production>", settings);

                // Reopening the panel loads the saved settings back into the same panel instance.
                form.btn_config.PerformClick();
                Assert.Equal("30000000007", panel.txt_cuit.Text);
                Assert.EndsWith("30000000007.crt", panel.txt_signer.Text);
                // The company name carries &, < and >, which the XML settings must escape for the
                // name to read back unchanged after the next reopening.
                panel.txt_company.Text = "Pérez & Hijos <SRL>";
                form.btn_config.PerformClick();

                form.btn_config.PerformClick();
                Assert.Equal("Pérez & Hijos <SRL>", panel.txt_company.Text);
                // Cancelling an open panel saves nothing and brings the file list back.
                form.btn_cancel.PerformClick();
                Assert.True(form.panel_file_list.Visible);
                Assert.False(form.panel_config.Visible);
            }

            // A second window over the same folders must not warn about the private key, because a
            // CUIT was registered above.
            using (DialogCloser dialogs = new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                Assert.DoesNotContain(dialogs.Texts, t => t.Contains("clave privada"));
            }
        }

        [Fact]
        public void AboutShowsProductVersionPrinterLibraryAndDocumentsFolder()
        {
            Model model = AppFolders.Fresh();
            // Both arrays are filled by the OnDialog hook while the About dialog is showing. They
            // stay null if it never appears, which makes the asserts below fail.
            string[] shown = null;
            Control[] links = null;

            using (DialogCloser dialogs = new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                // The hook is set before the click so that it sees the About dialog when the
                // dialog appears.
                dialogs.OnDialog = f =>
                {
                    About about = f as About;
                    if (about != null)
                    {
                        shown = new[] { about.txt_producto.Text, about.txt_version.Text, about.txt_dll_version.Text, about.txt_descarga.Text };
                        // Controls.Find searches nested controls by name. Single fails if either
                        // label is missing or found twice.
                        links = new[] { about.Controls.Find("label6", true).Single(), about.Controls.Find("label7", true).Single() };
                    }
                };
                form.btn_about.PerformClick();
            }

            // These asserts run after the window is disposed, on the values captured while the
            // dialog was open.
            Assert.Equal(new[] { "VelsaRex", Program.APP_VERSION, "MivolixFiscalInterface stand-in (stubs/) 1.0 - impresora simulada", model.FolderMyDocuments }, shown);
            Assert.Equal(new[] { "Ver Manual de AFIP", "Ver Manual de aplicación" }, links.Select(l => l.Text));
            // Each link is tall enough to draw its line (Mono draws nothing of a label that is cut).
            Assert.All(links, l => Assert.True(l.Height >= l.PreferredSize.Height, l.Text + ": " + l.Height + " < " + l.PreferredSize.Height));
        }
    }
}
