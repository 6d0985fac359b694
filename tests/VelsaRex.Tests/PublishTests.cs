/*
 * Publishes downloaded reports through Model.Publish or the publish button and checks where each
 * report ends up. A report is either moved into FolderPublished with a transaction number, or left
 * in FolderDownload with an error written into the XML beside it. Publishing depends on the
 * AFIP_STUB_DIR and AFIP_WSAA_URL environment variables. TokensIssued counts sign-ins in the state
 * file kept in that directory. RegisterCuit saves a CUIT through a config panel without opening
 * the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TestSupport;
using Xunit;

namespace BriveNex.Tests
{
    public class PublishTests
    {
        static int TokensIssued()
        {
            string state = Path.Combine(Environment.GetEnvironmentVariable("AFIP_STUB_DIR"), "estado.json");
            // Counts the occurrences of "sign" in estado.json, read here as one per token issued;
            // a file holding two tokens gives 2. A state file that does not exist yet counts as 0.
            return File.Exists(state) ? Regex.Matches(File.ReadAllText(state), "\"sign\"").Count : 0;
        }

        static void RegisterCuit(string cuit)
        {
            UserControlConfig panel = new UserControlConfig();
            // Loading must succeed first, so the CUIT is added to the existing settings and
            // SaveConfig writes them back with it.
            Assert.True(panel.LoadConfig());
            AppFolders.FillCuit(panel, cuit);
            panel.SaveConfig();
        }

        [Fact]
        public void PresentMovesReportsToSubmittedWithTransactionNumbersOnOneToken()
        {
            Model model = AppFolders.Fresh();
            string error = "";
            Assert.True(model.DescargarPeriodoPendiente(ref error));
            RegisterCuit("30000000007");
            // The count is taken after the download and the registration, so only sign-ins made by
            // publishing are measured.
            int tokens = TokensIssued();

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                form.btn_publish.PerformClick();

                Assert.Equal("Publicación exitosa", form.label_error_description.Text);
                Assert.Empty(form.list_downloaded.Items);
                Assert.Equal(2, form.list_published.Items.Count);
                foreach (ListViewItem row in form.list_published.Items)
                {
                    Assert.Equal(DateTime.Today.ToString("yyyy/MM/dd"), row.SubItems[2].Text);
                    Assert.Matches("^[0-9]+$", row.SubItems[3].Text);
                }
                // Each report gets its own numeric transaction number. The final assert checks
                // that both were sent with one token.
                Assert.Equal(2, form.list_published.Items.Cast<ListViewItem>().Select(r => r.SubItems[3].Text).Distinct().Count());
            }
            // The XML named after each published .pem holds that report's transaction number.
            string submitted = Directory.GetFiles(model.FolderPublished, "*.pem.xml").First();
            Assert.Matches("<publication_transaction_number>[0-9]+</publication_transaction_number>", File.ReadAllText(submitted));
            Assert.Equal(tokens + 1, TokensIssued());
        }

        [Fact]
        public void PresentRecordsUnregisteredCuitAndUploadFaultInTheReportAndShowsThem()
        {
            Model model = AppFolders.Fresh();
            RegisterCuit("30000000007");
            // This CUIT differs from the registered one, so publishing cannot match it.
            string unregistered = AppFolders.PlaceReport(model.FolderDownload, "F8011", "20111111112", "011226", "071226", "20261208");
            string empty = AppFolders.PlaceReport(model.FolderDownload, "F8012", "30000000007", "011226", "071226", "20261208");
            // Emptying the file makes the upload come back as a SOAP fault.
            File.WriteAllText(empty, "");
            // Presented, but a folder of the same name in Presentado stops the move.
            string unmovable = AppFolders.PlaceReport(model.FolderDownload, "F8011", "30000000007", "011226", "071226", "20261208");
            Directory.CreateDirectory(Path.Combine(model.FolderPublished, Path.GetFileName(unmovable)));

            string error = "";
            // Publish keeps going past each failing report and returns false with a general
            // message. All three reports stay in FolderDownload.
            Assert.False(model.Publish(ref error));

            Assert.Equal("Hubieron algunos errores, por favor verificar!", error);
            Assert.Equal(3, Directory.GetFiles(model.FolderDownload, "*.pem").Length);
            Assert.Empty(Directory.GetFiles(model.FolderPublished));
            // The .txt beside the unmovable report is still in place, since the move did not
            // happen.
            Assert.True(File.Exists(unmovable + ".txt"));
            Assert.Matches("Presentado con transacción [0-9]+, pero no se pudo mover", new XmlSupport(unmovable + ".xml").GetValue("publication_error_description"));
            string unregistered_error = new XmlSupport(unregistered + ".xml").GetValue("publication_error_description");
            Assert.Contains("20111111112 imposible de encontrar el CUIT", unregistered_error);
            string fault = new XmlSupport(empty + ".xml").GetValue("publication_error_description");
            Assert.Contains("PYTHON-PRESENTAR-ERROR: SOAP Fault: archivo vac", fault);

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                // When the window starts, each recorded error is read back from the report's XML
                // into the fourth column.
                ListViewItem row = form.list_downloaded.Items.Cast<ListViewItem>().Single(r => r.SubItems[1].Text.Contains("20111111112"));
                Assert.Equal(unregistered_error, row.SubItems[3].Text);

                row.Selected = true;
                // The right click and the info menu item open a DownloadedFullToolTip for the
                // selected row, titled with its file name.
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form.list_downloaded, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                typeof(WinFormMain).GetMethod("MnuFileInfo_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                DownloadedFullToolTip tooltip = Application.OpenForms.OfType<DownloadedFullToolTip>().Single();
                Assert.Equal("Información: " + Path.GetFileName(unregistered), tooltip.Text);
                Assert.Contains(unregistered_error, tooltip.Controls.OfType<TextBox>().Single().Text);
                // The tooltip is closed by hand because it is found through OpenForms, not held in
                // a using block.
                tooltip.Close();
            }
        }

        [Fact]
        public void SignInErrorFromWsaaIsRecordedWithItsMarker()
        {
            Model model = AppFolders.Fresh();
            RegisterCuit("30000000007");
            string report = AppFolders.PlaceReport(model.FolderDownload, "F8011", "30000000007", "011226", "071226", "20261208");
            string wsaa = Environment.GetEnvironmentVariable("AFIP_WSAA_URL");
            // With the WSAA address removed, the sign-in fails before any upload. The finally
            // block restores the address so later tests still find it.
            Environment.SetEnvironmentVariable("AFIP_WSAA_URL", null);
            try
            {
                string error = "";
                Assert.False(model.Publish(ref error));
            }
            finally
            {
                Environment.SetEnvironmentVariable("AFIP_WSAA_URL", wsaa);
            }

            // The sign-in error is written into the report's XML, with number 1320 and the marker
            // of the login step.
            string recorded = new XmlSupport(report + ".xml").GetValue("publication_error_description");
            Assert.Contains("Error 1320: Al ejecutar login wsaa", recorded);
            Assert.Contains("PYTHON-WSAALOGIN-ERROR: falta la direcci", recorded);
        }
    }
}
