/*
 * Wraps a fiscal printer library exposed through static calls. Each download sets the baud rate
 * and port, connects, runs one download call into a folder, reads the text for the result code and
 * disconnects. Failures come back as false with a description that includes the code in hex.
 * Logging is global to the library and is switched with EnableLog.
 */
using System;
using System.Linq;
using System.Text;

namespace BriveNex
{
    internal class PrinterCommunication
    {
        string _port = "0";
        int _baudrate = 115200;

        /// <summary>
        /// A baud rate string that int.Parse rejects, null included, falls back to 115200; the port
        /// string is kept as given.
        /// </summary>
        public PrinterCommunication(string port, string baudrate)
        {
            _port = port;
            try { _baudrate = int.Parse(baudrate); }
            catch { _baudrate = 115200; }
        }

        public string GetDllVersion()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder(512);
            int major = 0;
            int minor = 0;

            MivolixFiscalInterface.ConsultarVersionDll(str, 512, ref major, ref minor);

            return str.ToString();
        }

        private string _test_dll_version()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder(100);
            int major = 0;
            int minor = 0;

            MivolixFiscalInterface.ConsultarVersionDll(str, 100, ref major, ref minor);

            string content = "-Descripción: " + str.ToString() + "  -Mayor: " + major.ToString() + "  -Menor: " + minor.ToString();

            return content;
        }

        /// <summary>
        /// Uses a fixed 9600 baud and port '0' instead of the constructor's values; each call's
        /// result simply overwrites dll_error.
        /// </summary>
        private void _test_print_X_and_Z()
        {   
            // 9600
            MivolixFiscalInterface.ConfigurarVelocidad(9600); 

            // serial port
            MivolixFiscalInterface.ConfigurarPuerto("0"); 

            // communication test OK?
            int dll_error = MivolixFiscalInterface.Conectar();

            dll_error = MivolixFiscalInterface.ImprimirCierreX();
            
            dll_error = MivolixFiscalInterface.ImprimirCierreZ();

            dll_error = MivolixFiscalInterface.Desconectar();
        }

        private bool _connect(ref string result_description)
        {
            MivolixFiscalInterface.ConfigurarVelocidad(_baudrate);

            // serial port
            MivolixFiscalInterface.ConfigurarPuerto(_port);

            int dll_error = MivolixFiscalInterface.Conectar();
            if (dll_error != MivolixFiscalInterface.ERROR_NONE)
            {
                result_description = _get_error_description(dll_error);
                return false; 
            }

            return true;
        }

        /// <summary>
        /// Looks up the library's text for a result code and appends the code in hex, e.g. code 255
        /// adds ' ( Error: 0x000000FF )'. If the lookup itself fails, a fixed message replaces the
        /// text. The download methods also call this on success, describing the no-error code.
        /// </summary>
        private string _get_error_description(int dll_error)
        {
            int return_value;
            string error_desc = "";
            // get error description
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(2048);
            return_value = MivolixFiscalInterface.ConsultarDescripcionDeError(dll_error, stringBuilder, 2048);
            if (return_value != MivolixFiscalInterface.ERROR_NONE)
            {
                error_desc = "Imposible obtener descripción del error.";
            }
            else
            {
                error_desc = stringBuilder.ToString();
            }
            error_desc = error_desc + " ( Error: 0x" + dll_error.ToString("X8") + " )";

            return error_desc;
        }

        public string TestPrinter()
        {
            string content = "";

            content = _test_dll_version();
            _test_print_X_and_Z();

            return content;
        }

        public void EnableLog(bool enable)
        {
            // Logging is always stopped first, so false turns it off and true restarts it.
            MivolixFiscalInterface.DetenerLog();

            if (enable)
            {
                MivolixFiscalInterface.ComenzarLog(true);
            }           
        }

        /// <summary>
        /// On a failed connect, result_description holds the connect error and nothing is
        /// downloaded. Otherwise it holds the text for the download's result code, and the
        /// disconnect runs whatever that code is.
        /// </summary>
        public bool DownloadRange(ref string result_description, string path_download_folder, string from, string to)
        {
            if (_connect(ref result_description) == false)
            {
                return false;
            }

            int return_value = MivolixFiscalInterface.Descargar(from, to, path_download_folder);

            result_description = _get_error_description(return_value);

            MivolixFiscalInterface.Desconectar();

            return (return_value == MivolixFiscalInterface.ERROR_NONE);
        }

        public bool DownloadPendingPeriod(ref string result_description, string path_download_folder)
        {
            if (_connect(ref result_description) == false)
            {
                return false;
            }

            int return_value = MivolixFiscalInterface.DescargarPeriodoPendiente(path_download_folder);

            result_description = _get_error_description(return_value);

            MivolixFiscalInterface.Desconectar();

            return (return_value == MivolixFiscalInterface.ERROR_NONE);
        }
    }
}
