/*
 * Exercises the main window's download button in its two modes, pending periods and a custom
 * range, and decodes a report from the list's context menu. Each test checks the status label, the
 * rows of list_downloaded and the PEM files in the download folders. SaveSettings writes the port
 * and two flags before the window reads them. The second flag decides the mode: true gives the
 * custom download label. Private handlers and the protected OnMouseUp are reached by reflection to
 * act as a right click and a menu choice.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TestSupport;
using Xunit;

namespace BriveNex.Tests
{
    public class DownloadTests
    {
        [Fact]
        public void PendingDownloadSortsReportsByTypeThenReportsUpToDate()
        {
            Model model = AppFolders.Fresh();
            // The second flag is false, so the button downloads pending periods instead of opening
            // the custom range panel.
            AppFolders.SaveSettings("USB", false, true);

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                form.btn_download.PerformClick();

                Assert.Equal("Descarga sastifactoria.", form.label_error_description.Text);
                Assert.Equal(2, form.list_downloaded.Items.Count);
                string yesterday = DateTime.Today.AddDays(-1).ToString("dd");
                string first = DateTime.Today.AddDays(-7).ToString("yyyy/MM/dd");
                // The pending range runs from seven days ago to yesterday. If today were
                // 2026/03/10, each row would start with "2026/03/03 - 09 (".
                Assert.All(form.list_downloaded.Items.Cast<ListViewItem>(), row => Assert.StartsWith(first + " - " + yesterday + " (", row.SubItems[0].Text));
                Assert.All(form.list_downloaded.Items.Cast<ListViewItem>(), row => Assert.Equal(DateTime.Today.ToString("yyyy/MM/dd"), row.SubItems[2].Text));
                // Types F8011 and F8012 land in FolderDownload, while F8010 goes alone to
                // FolderDownloadCTD. The two rows match the two files in FolderDownload.
                Assert.Equal(new[] { "F8011", "F8012" }, Directory.GetFiles(model.FolderDownload, "*.pem").Select(f => Path.GetFileName(f).Substring(0, 5)).OrderBy(t => t));
                Assert.StartsWith("F8010", Path.GetFileName(Directory.GetFiles(model.FolderDownloadCTD, "*.pem").Single()));
                Assert.Contains("DescargarPeriodoPendiente", File.ReadAllText(AppFolders.PrinterFile("log.txt")));

                // A second click finds nothing pending, says so, and keeps the two rows already
                // listed.
                form.btn_download.PerformClick();

                Assert.Equal("Usted se encuentra al día (Descargas)", form.label_error_description.Text);
                Assert.Equal(2, form.list_downloaded.Items.Count);
            }
        }

        [Theory]
        [InlineData("z", "  ( 0003 z - 0005 z )")]
        [InlineData("date", "2026/11/02 - 08 (noviembre)")]
        [InlineData("week", "{0}/02/22 - 29 (febrero)")]
        public void CustomRangeReachesThePrinterAsTheRangeText(string mode, string period)
        {
            AppFolders.Fresh();
            AppFolders.SaveSettings("USB", true, false);

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                Assert.Equal("&Descarga personalizada", form.btn_download.Text);
                form.btn_download.PerformClick();
                Assert.True(form.panel_download_custom.Visible);

                UserControlParticularDownload range = form.panel_download_custom;
                range.textBox_From.Text = "3";
                range.textBox_To.Text = "5";
                range.dateTimePicker_From.Value = new DateTime(2026, 11, 2);
                range.dateTimePicker_To.Value = new DateTime(2026, 11, 8);
                // Index 3 and index 1 give the 22 to 29 week and February. That week only ends on
                // the 29th in a leap year.
                range.combo_day.SelectedIndex = 3;
                range.combo_month.SelectedIndex = 1;
                // The year list is this year and the five before it: take its leap year.
                string year = range.combo_year.Items.Cast<string>().First(y => DateTime.IsLeapYear(int.Parse(y)));
                range.combo_year.Text = year;
                // With neither radio button checked, the z number range from the text boxes is the
                // one used.
                range.by_particular_date.Checked = mode == "date";
                range.by_afip_week.Checked = mode == "week";
                // The same button now submits the range, and the panel closes on success.
                form.btn_download.PerformClick();

                Assert.Equal("Descarga sastifactoria.", form.label_error_description.Text);
                Assert.False(form.panel_download_custom.Visible);
                Assert.Equal(2, form.list_downloaded.Items.Count);
                Assert.Equal(string.Format(period, year), form.list_downloaded.Items[0].SubItems[0].Text);
            }
        }

        [Fact]
        public void MalformedRangeShowsTheFormatMessage()
        {
            AppFolders.Fresh();
            AppFolders.SaveSettings("USB", true, false);

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                form.btn_download.PerformClick();
                // A start that is not a number fails with the format message before any download,
                // so the list stays empty.
                form.panel_download_custom.textBox_From.Text = "uno";
                form.panel_download_custom.textBox_To.Text = "5";
                form.btn_download.PerformClick();

                Assert.StartsWith("¡Mal formato de fecha!", form.label_error_description.Text);
                Assert.Empty(form.list_downloaded.Items);
            }
        }

        [Fact]
        public void PortThePrinterIsNotOnShowsThePrinterErrorWithItsCode()
        {
            AppFolders.Fresh();
            // Port 5 has no printer on it. The error shows number 350 and then the printer's own
            // code in parentheses.
            AppFolders.SaveSettings("5", false, false);

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                form.btn_download.PerformClick();

                Assert.Equal("ERROR #350. - No se pudo conectar: la impresora no se encuentra en el puerto indicado. ( Error: 0x01000001 )", form.label_error_description.Text);
                Assert.Empty(form.list_downloaded.Items);
            }
        }

        [Fact]
        public void ViewContentDecodesTheSelectedReport()
        {
            Model model = AppFolders.Fresh();
            string error = "";
            // The reports are downloaded through the model directly, so the window lists them as
            // soon as it starts.
            Assert.True(model.DescargarPeriodoPendiente(ref error));

            using (new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();
                form.list_downloaded.Items[0].Selected = true;
                // OnMouseUp is protected, so it is called by reflection to raise MouseUp as a
                // right click at (5, 5) would. The menu handler then acts on the selected row.
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form.list_downloaded, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                typeof(WinFormMain).GetMethod("MnuFileXML_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });

                // The decoded XML is written beside the report with .decode.xml appended. Its tipo
                // element matches the five-character type prefix of the file name.
                string report = Path.Combine(model.FolderDownload, form.list_downloaded.Items[0].SubItems[1].Text);
                string decoded = File.ReadAllText(report + ".decode.xml");
                Assert.Contains("<tipo>" + Path.GetFileName(report).Substring(0, 5) + "</tipo>", decoded);
                Assert.Contains("<cuit>30000000007</cuit>", decoded);
            }

            // DecodePEMfile returns false for a report built by PlaceReport, which this test names
            // unsigned.
            string unsigned = AppFolders.PlaceReport(model.FolderDownload, "F8011", "30000000007", "011226", "071226", "20261208");
            Assert.False(Tools.DecodePEMfile(unsigned, unsigned + ".decode.xml"));
        }
    }
}
