/*
 * Drives a raw command through the IFOp calls on an open port: begin, set typed parameters, read
 * them back, send, then read the status, the error and the return names.
 */
using System.Linq;
using Xunit;

namespace DescargaReportes.Tests
{
    public class ProtocolTests : Printer
    {
        [Fact]
        public void CommandIsBuiltSentAndAbortedThroughThePublicIFOpCalls()
        {
            Assert.NotEqual(0, printer.SerialPortOpen(PORT));
            Assert.Equal("PuertoAbierto", printer.IFOpStateListGet(0));
            Assert.Equal(1, printer.IFOpStateGet("PuertoAbierto"));
            Assert.Equal(0, printer.IFOpStateGet(printer.IFOpStateListGet(1)));
            Assert.Equal("FechaHora", printer.IFOpListGet(0));

            printer.IFOpBegin("ESTADO");
            printer.IFOpParamSet("Texto", "hola");
            printer.IFOpParamIntSet("Numero", 42);
            printer.IFOpParamFloatSet("Monto", 1.25);
            printer.IFOpParamBoolSet("Marca", 1);
            Assert.Equal("hola", printer.IFOpParamGet("Texto"));
            Assert.Equal(42, printer.IFOpParamIntGet("Numero"));
            Assert.Equal(1.25, printer.IFOpParamFloatGet("Monto"));
            Assert.Equal(1, printer.IFOpParamBoolGet("Marca"));
            // Parameter names come back in the order they were set, and an index past the last one
            // gives an empty string.
            Assert.Equal(new[] { "Texto", "Numero", "Monto", "Marca", "" }, Enumerable.Range(0, 5).Select(printer.IFOpParamListGet));
            // A nonzero send means success; afterwards nothing is waiting and the command is
            // marked OK.
            Assert.NotEqual(0, printer.IFOpSend(1));
            Assert.Equal(0, printer.IFOpWaitingIs());
            Assert.Equal(1, printer.IFOpCmdOkIs());
            Assert.Equal("UltimoNumeroZ", printer.IFOpRetListGet(2));

            // An unknown command fails with error 2 and leaves no return names.
            printer.IFOpBegin("NoExiste");
            Assert.Equal(0, printer.IFOpSend(1));
            Assert.Equal(0, printer.IFOpCmdOkIs());
            Assert.Equal(2, printer.IFOpErrorGet());
            Assert.Equal("", printer.IFOpRetListGet(0));

            printer.IFOpBegin("ESTADO");
            printer.IFOpParamSet("Texto", "hola");
            // Abort drops the command name as well as the parameters, since the next send reports
            // an unknown command with an empty name.
            printer.IFOpAbort();
            Assert.Equal("", printer.IFOpParamListGet(0));
            Assert.Equal(0, printer.IFOpSend(1));
            Assert.Equal("Comando desconocido: ", printer.IFOpErrorDescGet());
            printer.SerialPortClose();
        }
    }
}
