/*
 * Prints each kind of document through Ellix40F on the test port and checks the result in two
 * places: the journal file the printer writes, read by Journal(), and the dialog texts kept by
 * dialogs. The tests expect failures as dialog texts rather than exceptions, so most of them first
 * assert that no text begins with Error. Numbers the printer gives to documents carry on from one
 * call to the next within a test, so the expected numbers depend on the order of the calls.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace DescargaReportes.Tests
{
    public class DocumentTests : Printer
    {
        /// <summary>
        /// The twelve text columns are in the order the rows below are added. Columns.Add by name
        /// makes string columns, so an amount such as 150,50 stays as typed.
        /// </summary>
        static DataTable Receipts()
        {
            DataTable receipts = new DataTable();
            foreach (string column in new[] { "CategoriaFiscal", "RazonSocial", "TipoDoc", "NroDoc", "Domicilio", "NroPoliza", "Ramo", "Endoso", "MontoItem", "NroCuota", "CantCuotas", "FechaVencimiento" })
            {
                receipts.Columns.Add(column);
            }
            return receipts;
        }

        void AssertNoErrors()
        {
            Assert.DoesNotContain(dialogs.Texts, t => t.StartsWith("Error"));
        }

        [Fact]
        public void ClosingZTotalsSalesAndCreditsSinceTheLastClosingAndXReportAndStateAreShown()
        {
            // Two tickets of 1.12 each and one credit note of 1.23 are printed. The X report shows
            // 3 documents and 2.24 of sales, and the first Z repeats these totals with a decimal
            // comma.
            printer.ImprimirTique(PORT);
            printer.ImprimirTique(PORT);
            printer.ImprimirTNC(PORT);
            printer.CerrarX(PORT);
            printer.CerrarZ(PORT);
            // This Z follows straight after the first, so its sales total is zero.
            printer.CerrarZ(PORT);
            printer.ConsultarEstado(PORT);

            AssertNoErrors();
            Assert.Contains("INFORME X DETALLADO\nDocumentos fiscales 3  venta 2.24", Journal());
            string[] closings = dialogs.Texts.Where(t => t.StartsWith("CIERRE")).ToArray();
            Assert.Equal(2, closings.Length);
            Assert.Equal("CIERRE Nº :1\n MontoVenta: 2,24\n MontoIvaVenta: 0,38\n MontoOtrosTributosVenta: 0\n MontoCredito: 1,23\n MontoIVACredito: 0,21\n MontoOtrosTributosCredito: 0", closings[0]);
            Assert.StartsWith("CIERRE Nº :2\n MontoVenta: 0\n", closings[1]);
            Assert.Contains(dialogs.Texts, t => t.Contains("\n UltimoNumeroZ: 2\n NumeroRegistro: SS4-STANDIN-0001\n Version: Sam4sFiscalDriver stand-in"));
        }

        [Fact]
        public void TicketIsOpenedFilledAndClosedOrCancelled()
        {
            printer.AbrirTique(PORT);
            printer.ImprimirItem();
            printer.ImprimirItem();
            // One of the two items is annulled, so closed ticket number 1 totals only the
            // remaining item, 1.12.
            printer.AnularItem();
            printer.CerrarTique();
            printer.AbrirTique(PORT);
            printer.ImprimirItem();
            // The cancelled ticket still uses number 2.
            printer.CancelarTique();
            printer.ImprimirTique(PORT);

            AssertNoErrors();
            string journal = Journal();
            Assert.Contains("TIQUE (83) Nro. 00000001", journal);
            Assert.Contains("TOTAL                               1.12\n", journal);
            Assert.Contains("*** COMPROBANTE 83 Nro. 00000002 CANCELADO ***", journal);
            Assert.Contains("Comprobante 83 Nro. 00000002 cerrado", journal);

            printer.AbrirTique(PORT);
            // CancelarDocAbierto takes no port and acts on the document AbrirTique left open,
            // returning true.
            Assert.True(printer.CancelarDocAbierto());
            Assert.Contains("*** COMPROBANTE 83 Nro. 00000003 CANCELADO ***", Journal());
        }

        [Fact]
        public void EachDocumentIsPrintedWithItsLinesAndCounted()
        {
            DataTable receipts = Receipts();
            receipts.Rows.Add("Responsable Inscripto", "Cliente A", "CUIT", "20111111112", "Calle 1", "555", "032", "1", "150,50", "1", "12", "10/01/2027");
            receipts.Rows.Add("Consumidor final", "Cliente B", "DNI", "11222333", "Calle 2", "556", "032", "2", "99", "2", "12", "10/02/2027");

            printer.ImprimirFactura("I", PORT);
            printer.ImprimirNC("CF", PORT);
            printer.ImprimirND("E", PORT);
            printer.ImprimirRemito("AbrirRemitoR", PORT);
            // Both of these calls print an X receipt, so the second one is number 2, which
            // ObtenerNroUltimoRecibo reports later.
            printer.ImprimirReciboX(PORT);
            printer.ImprimirReciboXPrueba(PORT);
            printer.ImprimirReciboDesdeDT(receipts, PORT);
            printer.ImprimirPresupuesto(PORT);
            printer.ImprimirDocumentoGenerico(PORT);

            AssertNoErrors();
            string journal = Journal();
            foreach (string opened in new[] { "TIQUE FACTURA (81)", "TIQUE NOTA DE CREDITO (113)", "TIQUE NOTA DE DEBITO (116)", "REMITO R (91)", "RECIBO X (902) Nro. 00000002", "RECIBO (4)", "RECIBO (9)", "PRESUPUESTO (903)", "DOCUMENTO NO FISCAL (910)" })
            {
                Assert.Contains(opened, journal);
            }
            Assert.Contains("Item de prueba 7", journal);
            Assert.Contains("Poliza nro. 556", journal);
            // The first row's 150,50 reaches the journal as 150.50 with quantity 1.000, and the
            // regex allows any run of spaces between them.
            Assert.Matches("Pago de seguro +1\\.000 x +150\\.50", journal);
            // The backslashes are doubled, so the journal must hold the escape text literally.
            Assert.Contains("EAN 13 \\xE7\\123456789012\\xE0\\", journal);

            Assert.NotEqual(0, printer.SerialPortOpen(PORT));
            Assert.Equal("2", printer.ObtenerNroUltimoRecibo(PORT));
        }

        [Fact]
        public void PaperDrawerAndReprintCommandsReachThePrinter()
        {
            printer.ImprimirTique(PORT);
            printer.AvanzarPapel(PORT);
            printer.AbrirCajon(PORT);
            printer.CortarPapel(PORT);
            // The first argument, 0, shows up as comprobante 83, both in this reprint and in the
            // error for the missing number 5.
            printer.Reimprimir(0, 1, PORT);

            AssertNoErrors();
            string journal = Journal();
            Assert.Contains("[cajon de dinero abierto]", journal);
            Assert.Contains("corte de papel", journal);
            Assert.Contains("REIMPRESION - comprobante 83 Nro. 00000001", journal);

            printer.Reimprimir(0, 5, PORT);
            Assert.Contains("Error 10 en comando Reimprimir: No existe el comprobante 83 Nro. 5", dialogs.Texts);
        }

        [Fact]
        public void PortThatDoesNotOpenRunsNothing()
        {
            // Port 9 does not open, so no closing is made, and the state read on the test port
            // afterwards still shows last Z 0.
            printer.CerrarZ(9);
            printer.ConsultarEstado(PORT);

            Assert.Equal("Error: no se pudo abrir el puerto serial COM", dialogs.Texts[0]);
            Assert.Contains(dialogs.Texts, t => t.Contains("UltimoNumeroZ: 0"));
        }

        [Fact]
        public void InvoiceWithUnknownResponsibilityPrintsNothing()
        {
            // An unknown responsibility letter stops before anything is printed: only one dialog
            // appears, trailing space included, and no journal file is written.
            printer.ImprimirFactura("X", PORT);

            Assert.Equal(new[] { "inicializar con la responsabilidad correspondiente " }, dialogs.Texts);
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("SAM4S_STUB_DIR"), "journal.txt")));
        }

        [Fact]
        public void ReceiptRowWithNonNumericAmountStopsTheReceipts()
        {
            DataTable receipts = Receipts();
            // The first row's amount is not a number, and the valid second row must never be
            // reached.
            receipts.Rows.Add("I", "Cliente A", "CUIT", "20111111112", "Calle 1", "555", "032", "1", "ciento", "1", "12", "10/01/2027");
            receipts.Rows.Add("I", "Cliente B", "CUIT", "20111111112", "Calle 1", "556", "032", "1", "10", "1", "12", "10/01/2027");

            printer.ImprimirReciboDesdeDT(receipts, PORT);

            Assert.Single(dialogs.Texts);
            Assert.StartsWith("Error: ", dialogs.Texts[0]);
            string journal = Journal();
            // Endoso 1 reaches the journal but no item line does, so the receipt stays open, which
            // CancelarDocAbierto confirms by returning true.
            Assert.Contains("Endoso 1", journal);
            Assert.DoesNotContain("Pago de seguro", journal);
            Assert.DoesNotContain("Poliza nro. 556", journal);

            Assert.NotEqual(0, printer.SerialPortOpen(PORT));
            Assert.True(printer.CancelarDocAbierto());
        }
    }
}
