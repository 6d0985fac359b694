/*
 * Keeps the program's settings as public string fields and mirrors some of them to an XML file in
 * a per-program folder under the user's documents. Load and Save both call _xml_file_find first.
 * It derives the file path from the process name, copies the manual there, and writes a file of
 * defaults when none exists; only then is an XmlSupport opened on that path. Load replaces each
 * field with the stored text, turning folders into full paths through _corrects_path and flags
 * into "True" or "False", while Save writes the port, baudrate and three flags back. Failures are
 * swallowed, so fields read before an error keep their new values and later ones keep their
 * earlier values.
 */
using System;
using System.Windows.Forms;
using System.IO;


namespace BriveNex
{
    class XmlConfig
    {
        //----------------------------------------
        // XML file to read default parameters
        //----------------------------------------
        public string _SETTING_XML_PRINTER_PORT = "0";
        /// <summary>
        /// Both printer values go into a new file as they stand; Load then replaces them with the
        /// stored text, or with an empty string when the element is missing.
        /// </summary>
        public string _SETTING_XML_PRINTER_BAUDRATE = "115200";

        /// <summary>
        /// The three flags are kept as text, not bool. A new file stores these lowercase defaults
        /// as written, and Load normalizes them to "True" or "False".
        /// </summary>
        public string _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = "false";
        public string _SETTING_XML_LOG_PRINTER_COMMUNICATION = "false";
        public string _SETTING_XML_AFIP_WEBSERVER_PRODUCTION = "true";

        /// <summary>
        /// These are plain folder names. A new file stores each one joined to the documents folder,
        /// e.g. &lt;Documents&gt;\VelsaRexDemo\ReportsSubmit. After Load, these fields hold the
        /// stored paths.
        /// </summary>
        public string _SETTING_XML_FOLDER_AFIP_COMMUNICATION = "AfipCommunication";
        public string _SETTING_XML_FOLDER_REPORTS_DOWNLOADED = "ReportsDownloaded";
        public string _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = "ReportsDownloadedCTD";
        public string _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = "ReportsDownloadedTMP";
        public string _SETTING_XML_FOLDER_REPORTS_PUBLISHED = "ReportsSubmit";

        /// <summary>
        /// The CUIT and TRA fields below are not read by Load and not written by Save or into a new
        /// file, so they keep these defaults unless assigned from outside.
        /// </summary>
        public string _SETTING_XML_CUSTOMER_CUIT = "30000000007";

        public string _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = "20000000001";
        public string _SETTING_XML_CUSTOMER_TRA_unique_id = "1234554321";
        public string _SETTING_XML_CUSTOMER_TRA_private_key_file_name = "clave_privada_demo.rsa";
        public string _SETTING_XML_CUSTOMER_TRA_signer_file_name = "crt_mivolix_demo.pfx";



        /// <summary>
        /// _xml_file_find sets this to the executable's folder, and _corrects_path joins relative
        /// folder names onto it, so it must be set before Load corrects any path.
        /// </summary>
        private string _SETTING_CURRENT_PATH = "./";  // the current path, for xml_file_copy
        private string _SETTING_MY_DOCUMENTS_PATH = "./";  // default xml file path

        private string _SETTING_MY_DOCUMENTS_MANUAL_FULLNAME = "./";  //the path to copy the Manual if dont exists
        /// <summary>
        /// _xml_file_find replaces this with the full path in the documents folder before any read
        /// or write, so Load and Save never open this initial relative value.
        /// </summary>
        private string _SETTING_XML_FILE_NAME = "./VelsaRex.xml";  //my documents + filename

        private string _SETTING_MANUAL_FILE_NAME = "Manual.pdf"; // file name in application folder



        public XmlConfig()
        {

        }



        /// <summary>
        /// Of the values passed on, only the port, baudrate and three flag strings reach the file.
        /// </summary>
        public bool Save()
        {
            bool result = false;
            result = _xml_setting_save(_SETTING_XML_PRINTER_PORT
                                        , _SETTING_XML_PRINTER_BAUDRATE
                                        , _SETTING_XML_CUSTOMER_CUIT
                                        , _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD
                                        , _SETTING_XML_CUSTOMER_TRA_private_key_file_name
                                        , _SETTING_XML_CUSTOMER_TRA_signer_file_name
                                        , _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS
                                        , _SETTING_XML_LOG_PRINTER_COMMUNICATION
                                        , _SETTING_XML_AFIP_WEBSERVER_PRODUCTION
                                        );

            return result;

        }


        /// <summary>
        /// The result is false only when something throws, such as creating the folder or the file,
        /// or a null port. SetValue catches its own errors, so a write that fails still leaves the
        /// result true.
        /// </summary>
        private bool _xml_setting_save(string config_port
                                        , string config_baudrate
                                        , string config_cuit
                                        , string config_cuit_afip
                                        , string config_clave_privada
                                        , string config_csr
                                        , string config_download_custom_periods
                                        , string config_log_printer_communication
                                        , string config_web_server_afip_production
                                        )
        {
            bool result = true;

            try
            {
                _xml_file_find();

                // Must follow _xml_file_find, which sets the path this helper opens. The port is
                // trimmed and upper-cased only for the comparison, so " usb" is stored as "0",
                // while "COM3" or "com3" is stored exactly as given.
                XmlSupport xml = new XmlSupport(_SETTING_XML_FILE_NAME);

                //save printer tag - must be atached here 
                xml.SetValue("printer_port", (config_port.Trim().ToUpper() == "USB") ? "0" : config_port);
                xml.SetValue("printer_baudrate", config_baudrate);

                // The flags are written as given, so a field set to "yes" is stored that way and
                // is only read back as "False" by the next Load.
                xml.SetValue("download_custom_periods", config_download_custom_periods);
                xml.SetValue("log_printer_communication", config_log_printer_communication);
                xml.SetValue("webserver_afip_production", config_web_server_afip_production);

                xml = null;

                try
                {
                    // Forces a full collection and waits for finalizers after the helper is
                    // dropped; an error in this step does not change the result.
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                catch
                {
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Until this succeeds, the folder fields hold plain names rather than full paths, and the
        /// flags hold their lowercase defaults.
        /// </summary>
        public void Load()
        {

            try
            {
                // Runs first because it sets both the file path and _SETTING_CURRENT_PATH, which
                // _corrects_path uses for relative folders.
                _xml_file_find();

                XmlSupport xml = new XmlSupport(_SETTING_XML_FILE_NAME);
                _SETTING_XML_PRINTER_PORT = xml.GetValue("printer_port");
                _SETTING_XML_PRINTER_BAUDRATE = xml.GetValue("printer_baudrate");

                // Example: a missing folder_afip_communication element yields "", which
                // _corrects_path turns into the executable's folder; a stored "C:/Data//Afip"
                // becomes "C:\Data\Afip" on Windows.
                _SETTING_XML_FOLDER_AFIP_COMMUNICATION = xml.GetValue("folder_afip_communication");
                _SETTING_XML_FOLDER_AFIP_COMMUNICATION = _corrects_path(_SETTING_XML_FOLDER_AFIP_COMMUNICATION);

                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED = xml.GetValue("folder_reports_downloaded");
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED = _corrects_path(_SETTING_XML_FOLDER_REPORTS_DOWNLOADED);

                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = xml.GetValue("folder_reports_downloaded_ctd");
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = _corrects_path(_SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD);

                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = xml.GetValue("folder_reports_downloaded_tmp");
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = _corrects_path(_SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP);

                _SETTING_XML_FOLDER_REPORTS_PUBLISHED = xml.GetValue("folder_reports_submit");
                _SETTING_XML_FOLDER_REPORTS_PUBLISHED = _corrects_path(_SETTING_XML_FOLDER_REPORTS_PUBLISHED);


                _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = xml.GetValue("download_custom_periods");
                // Example: a stored "TRUE" becomes "True", while "yes" or an empty element becomes
                // "False".
                _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = _corrects_value_to_xml_boolean(_SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS);


                _SETTING_XML_LOG_PRINTER_COMMUNICATION = xml.GetValue("log_printer_communication");
                _SETTING_XML_LOG_PRINTER_COMMUNICATION = _corrects_value_to_xml_boolean(_SETTING_XML_LOG_PRINTER_COMMUNICATION);

                _SETTING_XML_AFIP_WEBSERVER_PRODUCTION = xml.GetValue("webserver_afip_production");
                _SETTING_XML_AFIP_WEBSERVER_PRODUCTION = _corrects_value_to_xml_boolean(_SETTING_XML_AFIP_WEBSERVER_PRODUCTION);

                xml = null;

                try
                {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                catch
                {
                }

            }
            catch
            {
            }

        }


        /// <summary>
        /// Builds the settings paths from the process name. For example, "VelsaRexDemo.vshost.exe"
        /// becomes "VelsaRexDemo", so the debug host and the built program share
        /// &lt;Documents&gt;\VelsaRexDemo\VelsaRexDemo.xml. Creates the folder, the manual copy and
        /// the file when they are absent.
        /// </summary>
        private void _xml_file_find()
        {
            string app_name = "";

            app_name = System.AppDomain.CurrentDomain.FriendlyName; //.VelsaRexDemo.exe.vshost
            app_name = Path.ChangeExtension(app_name, null);          // VelsaRexDemo
            app_name = app_name.Replace(".vshost", "");             //  for debug 
            app_name = app_name.Trim();

            // Both paths are recomputed on every call, so Load and Save act on the file for the
            // running process name.
            _SETTING_CURRENT_PATH = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            _SETTING_MY_DOCUMENTS_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), app_name);
            _SETTING_XML_FILE_NAME = app_name + ".xml";
            _SETTING_XML_FILE_NAME = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FILE_NAME);


            // Created before the manual copy and the XML file, which both write into it; a failure
            // here throws to the caller.
            if (!Directory.Exists(_SETTING_MY_DOCUMENTS_PATH))
            {
                Directory.CreateDirectory(_SETTING_MY_DOCUMENTS_PATH);
            }

            //create manual file
            try
            {
                // A missing Manual.pdf beside the executable, or a failed copy, is ignored, and
                // the settings file is still handled below.
                _SETTING_MY_DOCUMENTS_MANUAL_FULLNAME = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_MANUAL_FILE_NAME);
                if (!File.Exists(_SETTING_MY_DOCUMENTS_MANUAL_FULLNAME))
                {
                    //copy manual into mydocument folder
                    string current_manual_path_fullname = Path.Combine(_SETTING_CURRENT_PATH, _SETTING_MANUAL_FILE_NAME);
                    System.IO.File.Copy(current_manual_path_fullname, _SETTING_MY_DOCUMENTS_MANUAL_FULLNAME);
                }
            }
            catch
            {
            }


            //find xml file, if is not, create xml file
            if (!File.Exists(_SETTING_XML_FILE_NAME))
            {
                // An existing file is kept as it is, even if it lacks elements, and Load then
                // reads "" for those.
                _xml_file_create();
            }

        }


        /// <summary>
        /// The root name must match XmlSupport's "VelsaRex", since SetValue looks up its elements
        /// under that root.
        /// </summary>
        private void _xml_head(ref StreamWriter file)
        {
            file.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            file.WriteLine("<VelsaRex>");
            // The version is written only into a new file; Save does not update it later.
            file.WriteLine("  <version>" + Program.APP_VERSION.Trim() + "</version>");
        }

        private void _xml_tail(ref StreamWriter file)
        {
            file.WriteLine("</VelsaRex>");
        }

        /// <summary>
        /// Writes a complete file of defaults in one pass and overwrites the path; it runs only
        /// when the file is absent. Folder elements get full paths under the documents folder.
        /// Because Path.Combine returns the second path when that path is rooted, this also holds
        /// if Load has already replaced the folder fields with full paths.
        /// </summary>
        private void _xml_file_create()
        {
            StreamWriter StreamOut = null;


            //---- default folders and files
            string folder_afip_communication = System.IO.Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_AFIP_COMMUNICATION);
            string folder_reports_downloaded = System.IO.Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_DOWNLOADED);
            string folder_reports_downloaded_ctd = System.IO.Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD);
            string folder_reports_downloaded_tmp = System.IO.Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP);
            string folder_reports_submit = System.IO.Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_PUBLISHED);
            string folder_tra = _SETTING_XML_CUSTOMER_CUIT + " (Mivolix Demo)";
            string folder_tra_path = System.IO.Path.Combine(folder_afip_communication, folder_tra);
            string tra_private_key_file = System.IO.Path.Combine(folder_tra_path, _SETTING_XML_CUSTOMER_TRA_private_key_file_name);
            string tra_signer_file = System.IO.Path.Combine(folder_tra_path, _SETTING_XML_CUSTOMER_TRA_signer_file_name);

            using (StreamOut = new StreamWriter(_SETTING_XML_FILE_NAME))
            {
                _xml_head(ref StreamOut);



                StreamOut.WriteLine("  <printer_port>" + _SETTING_XML_PRINTER_PORT + "</printer_port>");
                StreamOut.WriteLine("  <printer_baudrate>" + _SETTING_XML_PRINTER_BAUDRATE + "</printer_baudrate>");


                //saving folders
                StreamOut.WriteLine(" ");
                // Escape turns characters such as & and < into entities, so a folder like "R&D"
                // stays well formed, and GetValue hands back the unescaped text.
                StreamOut.WriteLine("  <folder_afip_communication>" + System.Security.SecurityElement.Escape(folder_afip_communication) + "</folder_afip_communication>");
                StreamOut.WriteLine("  <folder_reports_downloaded>" + System.Security.SecurityElement.Escape(folder_reports_downloaded) + "</folder_reports_downloaded>");
                StreamOut.WriteLine("  <folder_reports_downloaded_ctd>" + System.Security.SecurityElement.Escape(folder_reports_downloaded_ctd) + "</folder_reports_downloaded_ctd>");
                StreamOut.WriteLine("  <folder_reports_downloaded_tmp>" + System.Security.SecurityElement.Escape(folder_reports_downloaded_tmp) + "</folder_reports_downloaded_tmp>");
                StreamOut.WriteLine("  <folder_reports_submit>" + System.Security.SecurityElement.Escape(folder_reports_submit) + "</folder_reports_submit>");

                StreamOut.WriteLine(" ");
                // The flags go out exactly as the fields hold them: lowercase "false" or "true"
                // before any Load, and "False" or "True" after one.
                StreamOut.WriteLine("  <download_custom_periods>" + _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS + "</download_custom_periods>");
                StreamOut.WriteLine("  <log_printer_communication>" + _SETTING_XML_LOG_PRINTER_COMMUNICATION + "</log_printer_communication>");
                StreamOut.WriteLine("  <webserver_afip_production>" + _SETTING_XML_AFIP_WEBSERVER_PRODUCTION + "</webserver_afip_production>");


                //Closing tags
                _xml_tail(ref StreamOut);
                StreamOut.Flush();
            }


            try
            {
                StreamOut = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }




        //-------------------------------------------------------------------------------------------
        //Convert the folder name and file name
        //-------------------------------------------------------------------------------------------
        string _corrects_path(string folder_name)
        {
            // A null name is treated as empty, which ends up below as the executable's folder.
            if (folder_name == null)
            {
                folder_name = "";
            }




            //convert between unix and windows path separators
            if (Tools.Runtime_OS_is_linux())
            {
                folder_name = folder_name.Replace("\\", "/");          //"/mnt/c/Users/xxx/aaa/yyy//zzz/test123.txt"
                folder_name = folder_name.Replace("//", "/");          //"/mnt/c/Users/xxx/aaa/yyy/zzz/test123.txt"
            }
            else
            {
                // Example: "C:/Data//Out" becomes "C:\Data\\Out" after the first replace and
                // "C:\Data\Out" after the second.
                folder_name = folder_name.Replace("/", "\\");          //unix path to windows path
                folder_name = folder_name.Replace("\\\\", "\\");
            }

            // GetDirectoryName throws on an empty or malformed path. The catch treats that as
            // having no folder part. A root has no parent folder and is kept as its own folder.
            string folder = "";
            try
            {
                folder = Path.GetDirectoryName(folder_name) ?? folder_name;   // "/mnt/c/users/xxx/aaa/yyy/zzz"  
            }
            catch
            {
                folder = "";
            }


            string file = "";
            try
            {
                file = Path.GetFileName(folder_name);          //  "test123.txt"
            }
            catch
            {
                file = "";
            }


            folder = folder.Trim();
            if ((folder.Trim() == "") || (folder == "."))
            {
                // Bare names and empty input are rooted at the executable's folder. "Reports" has
                // directory "" and becomes <exe folder>\Reports, and "./Reports" has directory "."
                // with the same result. Paths that have a folder part are returned after separator
                // conversion only.
                folder_name = Path.Combine(this._SETTING_CURRENT_PATH, file);
            }

            return folder_name;
        }



        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case with surrounding spaces and
        /// returns false for null. Any other text throws and is also mapped to false, so the result
        /// is always "True" or "False".
        /// </summary>
        private string _corrects_value_to_xml_boolean(string str_boolean)
        {
            bool bool_value = false;
            try
            {
                bool_value = Convert.ToBoolean(str_boolean);
            }
            catch
            {
                bool_value = false;
            }

            return bool_value.ToString();
        }


    }
}
