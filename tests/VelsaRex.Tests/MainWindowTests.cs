/*
 * Opens the main window over report files made by PlaceReport and checks how each file becomes a
 * row of list_downloaded. It checks the row's period text, file name and download date, its colour
 * when overdue, and the warning dialogs shown at start.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TestSupport;
using Xunit;

namespace BriveNex.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartListsDownloadedReportWithPeriodFromTxtAndDateFromName()
        {
            Model model = AppFolders.Fresh();
            // The arguments are type, CUIT, period start and end as ddMMyy, and download date as
            // yyyyMMdd. They produce the period text 2026/12/01 - 07 (diciembre) and the date
            // 2026/12/08 checked below.
            AppFolders.PlaceReport(model.FolderDownload, "F8011", "30000000007", "011226", "071226", "20261208");

            using (DialogCloser dialogs = new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();

                Assert.Single(form.list_downloaded.Items);
                var row = form.list_downloaded.Items[0];
                Assert.Equal("2026/12/01 - 07 (diciembre)", row.SubItems[0].Text);
                Assert.StartsWith("F8011_30000000007_", row.SubItems[1].Text);
                Assert.Equal("2026/12/08", row.SubItems[2].Text);
                Assert.Empty(form.list_published.Items);
                // In fresh folders no CUIT is registered, so start warns about the private key.
                Assert.Contains(dialogs.Texts, t => t.Contains("clave privada"));
            }
        }

        [Fact]
        public void OverdueRowsAreJudgedByTheYearAndMonthOfTheirPeriod()
        {
            Model model = AppFolders.Fresh();
            DateTime today = DateTime.Today, last_year = today.AddYears(-1);
            string downloaded = today.ToString("yyyyMMdd");
            // Both reports share today's download date, so only their periods differ: this month,
            // and the same month a year ago.
            AppFolders.PlaceReport(model.FolderDownload, "F8011", "30000000007", today.ToString("01MMyy"), today.ToString("ddMMyy"), downloaded);
            // Day 28 gives a valid end date in every month, including February.
            AppFolders.PlaceReport(model.FolderDownload, "F8012", "30000000007", last_year.ToString("01MMyy"), last_year.ToString("28MMyy"), downloaded);

            using (DialogCloser dialogs = new DialogCloser())
            using (WinFormMain form = new WinFormMain())
            {
                form.Show();

                ListViewItem[] rows = form.list_downloaded.Items.Cast<ListViewItem>().ToArray();
                Assert.NotEqual(Color.Red, rows.Single(r => r.SubItems[1].Text.StartsWith("F8011")).ForeColor);
                // A period from a past year is red even though its month matches this month, and
                // start warns that reports are overdue.
                Assert.Equal(Color.Red, rows.Single(r => r.SubItems[1].Text.StartsWith("F8012")).ForeColor);
                Assert.Contains(dialogs.Texts, t => t.Contains("vencidos"));
            }
        }
    }
}
