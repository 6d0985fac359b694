/*
 * Platform helpers. One detects a Unix-like runtime. Another decodes a PEM-encoded CMS file to
 * plain content, through CryptoTools on Windows or through openssl on Linux. The last runs bash
 * commands and captures their output. DecodePEMfile first tries to delete the target and then
 * picks the decoder by platform.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace BriveNex
{
    internal static class Tools
    {
        /// <summary>
        /// Returns true for MacOSX as well as Unix, so both take the openssl path in DecodePEMfile.
        /// </summary>
        public static bool Runtime_OS_is_linux()
        {
            PlatformID p = Environment.OSVersion.Platform;
            switch (p)
            {
                case PlatformID.MacOSX:
                case PlatformID.Unix:
                    return true;
                default:
                    // older Mono runtimes report Unix as 128
                    return (int)p == 128;
            }  
        }

        public static bool DecodePEMfile(string full_name_source, string full_name_target)
        {
            try { System.IO.File.Delete(full_name_target); } catch { }

            if (Runtime_OS_is_linux())
            {
                return _decode_linux(full_name_source, full_name_target);
            }

            return _decode_windows(full_name_source, full_name_target);
        }

        static bool _decode_windows(string full_name_source, string full_name_target)
        {
            // A null or empty decode result counts as a failure, so an empty target file is never
            // written.
            string content = CryptoTools.Decode_cms_file(full_name_source);
            if (content == null) { return false; }
            if (content == "") { return false; }

            try
            {
                File.WriteAllText(full_name_target, content);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails if openssl can't be started or exits with an error, e.g. for a file that is not
        /// signed data.
        /// </summary>
        static bool _decode_linux(string full_name_source, string full_name_target)
        {
            // -noverify skips checking the signer's certificate chain while the content is still
            // extracted. Both paths go through _quote_argument so that spaces and quotes stay
            // inside one argument.
            string arguments = "cms -verify -in " + _quote_argument(full_name_source) + " -inform pem -noverify -out " + _quote_argument(full_name_target);

            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/openssl", arguments);
                psi.UseShellExecute = false;

                using (Process proc = Process.Start(psi))
                {
                    proc.WaitForExit();
                    if (proc.ExitCode != 0) { return false; }
                }
            }
            catch (Exception e)
            {
                DebugLog.ShowMessage("Tools._decode_linux() - Error!");
                DebugLog.ShowMessage("Tools._decode_linux() - Message: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Quotes one argument so that backslashes are doubled only where they come before a quote
        /// or the closing quote. E.g. a"b becomes "a\"b", and C:\dir\ becomes "C:\dir\\". A null
        /// value gives "".
        /// </summary>
        static string _quote_argument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;

            foreach (char c in (value ?? ""))
            {
                if (c == '\\') { backslashes++; continue; }
                if (c == '"') { sb.Append('\\', backslashes * 2 + 1); }
                else { sb.Append('\\', backslashes); }
                sb.Append(c);
                backslashes = 0;
            }

            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Runs the command through bash -c and collects stdout line by line. Each line is prefixed
        /// with a newline, so the result starts with one. Non-ASCII characters are then replaced
        /// through the ASCII encoding, which turns them into '?'. The method returns false only if
        /// starting or reading throws; the command's exit code does not affect the result.
        /// </summary>
        public static bool ExecuteCommandInLinux(string command, ref string consoleOutput)
        {
            Process proc = null;
            string ret_value = "";

            consoleOutput = "";

            try
            {
                proc = new Process();
                proc.StartInfo.FileName = "/bin/bash";

                proc.StartInfo.Arguments = "-c \" " + command + " \"";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;

                proc.Start();

                // Each line is echoed to the console as it is read; stderr is not redirected, so
                // it goes straight to the parent's console.
                while (!proc.StandardOutput.EndOfStream)
                {
                    ret_value = proc.StandardOutput.ReadLine();
                    consoleOutput = consoleOutput + Environment.NewLine + ret_value;
                    Console.WriteLine(ret_value);
                }
                proc.WaitForExit();
                proc.Close();
            }
            catch (Exception e)
            {
                DebugLog.ShowMessage("Tools.ExecuteCommandInLinux() - Error!");
                DebugLog.ShowMessage("Tools.ExecuteCommandInLinux() - Message: " + e.Message);
                DebugLog.ShowMessage("Tools.ExecuteCommandInLinux() - CmdLine: " + command);

                return false;
            }

            byte[] unicode = Encoding.UTF8.GetBytes(consoleOutput);
            byte[] ascii = Encoding.Convert(Encoding.UTF8, Encoding.ASCII, unicode);
            consoleOutput = Encoding.ASCII.GetString(ascii);

            return true;
        }
    }
}
