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
                Assert.Contains(dialogs.Texts, t => t.Contains("clave privada"));
            }
        }
    }
}
