using System;
using System.IO;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DescargaReportes.Tests
{
    /// <summary>
    /// A fresh printer stand-in for each test, with its port closed, run from the test's output
    /// folder without the folders the downloads write, with its dialogs answered OK.
    /// </summary>
    public abstract class Printer : IDisposable
    {
        protected const int PORT = 1;
        protected readonly Ellix40F printer = new Ellix40F();
        protected readonly DialogCloser dialogs = new DialogCloser();

        protected Printer()
        {
            string state = Environment.GetEnvironmentVariable("SAM4S_STUB_DIR");
            if (Directory.Exists(state)) { Directory.Delete(state, true); }
            printer.SerialPortClose();
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string folder in new[] { "descargas", "Descarga" })
            {
                if (Directory.Exists(folder)) { Directory.Delete(folder, true); }
            }
            File.Delete("Prueba.txt");
        }

        protected static string Journal()
        {
            return File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("SAM4S_STUB_DIR"), "journal.txt"));
        }

        public void Dispose()
        {
            dialogs.Dispose();
        }
    }
}
