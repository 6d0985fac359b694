/*
 * Declares P/Invoke entry points into a native fiscal printer library, found through the base name
 * in DLL_NAME; each returns an int result code to compare with ERROR_NONE. Calls that fill in text
 * take a StringBuilder plus a maximum length, so the caller passes a builder whose capacity covers
 * that length.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace BriveNex
{
    /// <summary>
    /// Calls into the fiscal printer's native library (MivolixFiscalInterface.dll on Windows,
    /// libMivolixFiscalInterface.so on Linux). Every function returns the library's result code,
    /// ERROR_NONE on success.
    /// </summary>
    internal static class MivolixFiscalInterface
    {
        const string DLL_NAME = "MivolixFiscalInterface";

        public const int ERROR_NONE = 0;

        /// <summary>
        /// mayor and menor are passed by reference so the library can write the version numbers
        /// into them; C# requires them to be assigned before the call.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int ConsultarVersionDll(StringBuilder descripcion, int descripcion_largo_maximo, ref int mayor, ref int menor);

        [DllImport(DLL_NAME)]
        public static extern int ConfigurarVelocidad(int velocidad);

        [DllImport(DLL_NAME)]
        public static extern int ConfigurarPuerto(string puerto);

        [DllImport(DLL_NAME)]
        public static extern int Conectar();

        [DllImport(DLL_NAME)]
        public static extern int Desconectar();

        [DllImport(DLL_NAME)]
        public static extern int ImprimirCierreX();

        [DllImport(DLL_NAME)]
        public static extern int ImprimirCierreZ();

        [DllImport(DLL_NAME)]
        public static extern int ConsultarDescripcionDeError(int numero_de_error, StringBuilder descripcion, int descripcion_largo_maximo);

        [DllImport(DLL_NAME)]
        public static extern int ComenzarLog(bool agregar);

        [DllImport(DLL_NAME)]
        public static extern int DetenerLog();

        [DllImport(DLL_NAME)]
        public static extern int Descargar(string desde, string hasta, string ruta_descarga);

        [DllImport(DLL_NAME)]
        public static extern int DescargarPeriodoPendiente(string ruta_descarga);
    }
}
