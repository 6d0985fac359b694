/*
 * Checks how the printer date is read and how Ellix40F downloads closing reports: pending
 * generations, ranges by Z number and by date, a Z listing into a ListBox, and the event log. Each
 * test first makes closings with CerrarZ. It then checks the files written under descargas,
 * Descarga and the current folder, the dialog texts, and whether the port was left closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DescargaReportes.Tests
{
    public class DownloadTests : Printer
    {
        [Fact]
        public void FechaHoraGivesThePrinterDate()
        {
            DateTime date;
            // On the test port the date is today and no dialog appears. Port 2 does not open, so
            // the date stays DateTime.MinValue and the error names COM2.
            printer.FechaHora(PORT, out date);

            Assert.Equal(DateTime.Today, date);
            Assert.Empty(dialogs.Texts);

            printer.FechaHora(PORT + 1, out date);
            Assert.Equal(DateTime.MinValue, date);
            Assert.Contains(dialogs.Texts, t => t.StartsWith("Error: no se pudo abrir el puerto serial COM2"));
        }

        [Fact]
        public void PendingDownloadsAreListedThenDownloadedUntilNoneIsLeft()
        {
            printer.CerrarZ(PORT);
            string from_date = "", to_date = "", to_z = "", from_z = "";
            // Cancel declines the download prompt, so this call only fills the four ref values: Z
            // 1 to Z 1, with dates as dd/MM/yy.
            dialogs.Answer = DialogResult.Cancel;
            printer.DescargasPendientes(PORT, ref from_date, ref to_date, ref to_z, ref from_z);

            Assert.Equal("1", from_z);
            Assert.Equal("1", to_z);
            Assert.Equal(DateTime.Today.ToString("dd/MM/yy"), from_date);
            Assert.Contains(dialogs.Texts, t => t.Contains("Cantidad generaciones pendientes: 1") && t.Contains("Primer generacion pendiente: 1"));

            printer.DescargarReportesPendientes(PORT);

            string[] reports = Directory.GetFiles("descargas").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            // One generation gives three files, T1 to T3, named with the generation and the Z
            // range padded to four digits.
            Assert.Equal(new[] { "REPORTE_G0001_T1_Z0001-0001.txt", "REPORTE_G0001_T2_Z0001-0001.txt", "REPORTE_G0001_T3_Z0001-0001.txt" }, reports);
            string report = File.ReadAllText(Path.Combine("descargas", reports[0]));
            Assert.StartsWith("REPORTE DE OPERACIONES CERRADAS - GENERACION 1", report);
            Assert.EndsWith("FIN DEL REPORTE\r\n", report);

            dialogs.Texts.Clear();
            // from_z is reset here, so the check below proves the call leaves it empty when
            // nothing is pending.
            from_z = "";
            printer.DescargasPendientes(PORT, ref from_date, ref to_date, ref to_z, ref from_z);
            Assert.Equal("", from_z);
            Assert.Contains(dialogs.Texts, t => t.Contains("Primer Z pendiente: No Hay Pendientes"));
            Assert.DoesNotContain(dialogs.Texts, t => t.Contains("Descargar?"));
        }

        [Fact]
        public void PendingGenerationIsDownloadedWhenTheUserAccepts()
        {
            printer.CerrarZ(PORT);
            string from_date = "", to_date = "", to_z = "", from_z = "";
            // With the default OK answer the prompt is accepted, and generation 1 goes to
            // Descarga/REPORTE 1, not to descargas.
            printer.DescargasPendientes(PORT, ref from_date, ref to_date, ref to_z, ref from_z);

            Assert.Equal(3, Directory.GetFiles(Path.Combine("Descarga", "REPORTE 1")).Length);
            Assert.Contains(dialogs.Texts, t => t.StartsWith("Generaicon nº 1 Descargada"));
        }

        [Fact]
        public void RangesByZAndByDateGenerateAndDownloadTheirReports()
        {
            printer.CerrarZ(PORT);
            printer.CerrarZ(PORT);
            printer.DescargarReportesPendientes(PORT);

            // Generation numbers go on from earlier calls: the Z range becomes generation 3 and
            // the date range 4. Each call leaves the port closed.
            printer.DescargarReportesxZ(PORT, "1", "2");
            Assert.Equal(0, printer.IFOpStateGet("PuertoAbierto"));
            Assert.Contains(dialogs.Texts, t => t == "Numero de generacion: 3");
            string by_z = Path.Combine("Descarga", "REPORTE 3");
            Assert.Equal(3, Directory.GetFiles(by_z).Length);
            Assert.Contains("Z 0002", File.ReadAllText(Directory.GetFiles(by_z).First()));

            string today = DateTime.Today.ToString("dd/MM/yyyy");
            printer.DescargarReportesxFecha(PORT, today, today);
            Assert.Equal(0, printer.IFOpStateGet("PuertoAbierto"));
            Assert.Equal(3, Directory.GetFiles(Path.Combine("Descarga", "REPORTE 4")).Length);
            Assert.Contains(dialogs.Texts, t => t == "Numero de generacion: 4");
            Assert.DoesNotContain(dialogs.Texts, t => t.StartsWith("Error"));

            printer.CerrarZ(PORT);
            // DescargarReportesPorFecha takes no port, so the port is opened before it and closed
            // before the pending download, which then writes generation 5.
            Assert.NotEqual(0, printer.SerialPortOpen(PORT));
            string detail = "";
            Assert.True(printer.DescargarReportesPorFecha(ref detail));
            printer.SerialPortClose();
            printer.DescargarReportesPendientes(PORT);
            Assert.Equal(3, Directory.GetFiles("descargas", "REPORTE_G0005_*").Length);
            Assert.NotEqual(0, printer.SerialPortOpen(PORT));
            // Once generation 5 is downloaded, the same call returns false.
            Assert.False(printer.DescargarReportesPorFecha(ref detail));
        }

        [Fact]
        public void ZpendientesListsEachClosingAndStopsAtOneThatDoesNotExist()
        {
            printer.CerrarZ(PORT);
            printer.CerrarZ(PORT);
            ListBox list = new ListBox();
            // Index 0 holds a header, followed by one line per Z that starts with its number and
            // date.
            printer.Zpendientes(PORT, ref list, 1, 2);

            Assert.Equal(3, list.Items.Count);
            string today = DateTime.Today.ToString("dd/MM/yy");
            Assert.StartsWith("1     || " + today + " ( ", (string)list.Items[1]);
            Assert.StartsWith("2     || " + today, (string)list.Items[2]);

            // The list is refilled, not appended to: it holds the header and Z 2, then the missing
            // Z 3 ends the run with a dialog and the port is closed.
            printer.Zpendientes(PORT, ref list, 2, 5);
            Assert.Equal(2, list.Items.Count);
            Assert.Contains("El cierre Z 3 no existe", dialogs.Texts);
            Assert.Equal(0, printer.IFOpStateGet("PuertoAbierto"));
        }

        [Fact]
        public void EventLogIsWrittenToPruebaTxtInBlocks()
        {
            for (int i = 0; i < 4; i++) { printer.CerrarZ(PORT); }
            Assert.NotEqual(0, printer.SerialPortOpen(PORT));

            string detail = "";
            // DescargarEventLog takes no port, so the port is opened first. It writes Prueba.txt
            // in the current folder as ten lines, with the fourth closing on the line before the
            // end text.
            Assert.True(printer.DescargarEventLog(ref detail));

            string[] log = File.ReadAllLines("Prueba.txt");
            Assert.Equal(10, log.Length);
            Assert.Equal("EVENT LOG - IMPRESORA FISCAL SAM4S (STAND-IN)", log[0]);
            Assert.EndsWith(" CIERRE Z 0004 (0 documentos fiscales)", log[8]);
            Assert.Equal("FIN DEL EVENT LOG", log[9]);
        }
    }
}
