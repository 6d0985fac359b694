/*
 * Drives the app's two workflows: downloading report files from a fiscal printer and uploading
 * them through AfipCommunication. A download loads XmlConfig and has PrinterCommunication write
 * .pem files into a freshly wiped temporary folder. It then sorts those files by their
 * five-character name prefix into the download or CTD folder, each with its .txt companion.
 * Publishing walks the .pem files of the download folder with a cursor kept in the _to_upload_*
 * fields, requests a TRA and uploads each file, and on success moves it to the published folder.
 * Failures are appended to a .xml metadata file beside the .pem, and all folders sit under a My
 * Documents subfolder named after the executable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BriveNex
{
    internal class Model
    {
        /// <summary>
        /// Passed as the unique-id argument of the AfipCommunication objects built in
        /// CheckAfipCustomerKeys and _publish.
        /// </summary>
        const string _AFIP_COMMUNICATION_TRA_unique_id = "1234554321";
        /// <summary>
        /// Set by _init_directories in the constructor; the Folder* fields below are subfolders of
        /// this path, and outside callers read them as public paths.
        /// </summary>
        public string FolderMyDocuments = "";
        public string FolderDownloadTMP = "";
        public string FolderDownload = "";
        public string FolderDownloadCTD = "";
        public string FolderPublished = "";
        /// <summary>
        /// Set from outside and read by _publish only after a failed TRA or UPLOAD. When it is true
        /// at that point the run stops, and _publish resets it to false on both its cancel path and
        /// its normal end.
        /// </summary>
        public bool CancelPublish = false;

        const string _FOLDER_AFIP_COMMUNICATION = "AfipCommunication";
        const string _FOLDER_REPORTS_DOWNLOADED = "ReportsDownloaded";
        const string _FOLDER_REPORTS_DOWNLOADED_CTD = "ReportsDownloadedCTD";
        const string _FOLDER_REPORTS_DOWNLOADED_TMP = "ReportsDownloadedTMP";
        const string _FOLDER_REPORTS_PUBLISHED = "ReportsSubmit";
       
        string _SETTING_CURRENT_PATH = "";
        string _SETTING_MY_DOCUMENTS_PATH = "";

        /// <summary>
        /// Cursor over the .pem files of FolderDownload used by _publish. _to_upload_start fills
        /// the list and the limit, _to_upload_next_file advances the counter, and _to_upload_end
        /// clears all four fields.
        /// </summary>
        int _to_upload_counter = 0;
        int _to_upload_counter_limit = 0;
        DirectoryInfo _to_upload_directory = null;
        FileInfo[] _to_upload_files_list = null;


        /// <summary>
        /// Builds the folder tree here, so the Folder* fields hold valid paths and the folders
        /// exist before any other method runs; an IO exception here propagates out of the
        /// constructor.
        /// </summary>
        public Model()
        {
            _init_directories();
        }

        /// <summary>
        /// Downloads whatever the printer reports as pending; the from and to arguments are unused
        /// in this mode.
        /// </summary>
        public bool DescargarPeriodoPendiente(ref string error_msg)
        {
            return _Descargar(ref error_msg, true, "", "");
        }

        /// <summary>
        /// from and to are passed to PrinterCommunication.DownloadRange unchanged, with no format
        /// check here.
        /// </summary>
        public bool DescargarPeriodo(ref string error_msg, string from, string to)
        {
            return _Descargar(ref error_msg, false, from, to);
        }

        public bool Publish(ref string error_msg)
        {
            return _publish(ref error_msg);
        }

        /// <summary>
        /// Returns true only when the config loads and CUITsNeedKeys returns true; an exception in
        /// either step yields false instead of propagating.
        /// </summary>
        public bool CheckAfipCustomerKeys()
        {
            XmlConfig xconf = null;

            try
            {
                xconf = new XmlConfig();
                if (xconf == null) { return false; }
                xconf.Load();
            }
            catch
            {
                xconf = null;
                return false;
            }

            try
            {
                AfipCommunication afcom = new AfipCommunication(xconf._SETTING_XML_AFIP_WEBSERVER_PRODUCTION, xconf._SETTING_XML_FOLDER_AFIP_COMMUNICATION, _AFIP_COMMUNICATION_TRA_unique_id, "", "", "", "");
                return afcom.CUITsNeedKeys();
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Shared by both download entry points. The steps run in order: load the config, wipe and
        /// recreate FolderDownloadTMP, download into it, then sort the files out of it. Each
        /// failing step sets error_msg to its own code and returns false. On success error_msg
        /// holds a success message, so callers can show error_msg in both cases.
        /// </summary>
        private bool _Descargar(ref string error_msg, bool period_pending, string from, string to)
        {
            error_msg = "";

            XmlConfig xconf = null;

            try
            {
                xconf = new XmlConfig();
                if (xconf == null) { error_msg = "Error #310"; return false; }
                xconf.Load();
            }
            catch
            {
                xconf = null;
                error_msg = "Error #330";
                return false;
            }

            // Config values are copied out before xconf is dropped. PrinterCommunication parses
            // the baud rate string and falls back to 115200 when parsing fails.
            PrinterCommunication pcom = new PrinterCommunication(xconf._SETTING_XML_PRINTER_PORT, xconf._SETTING_XML_PRINTER_BAUDRATE);
            string log_printer_communication = xconf._SETTING_XML_LOG_PRINTER_COMMUNICATION;
            xconf = null;

            try
            {
                // The old temp folder is deleted with its contents so that only files from this
                // run get sorted. A failure here, e.g. when the folder is absent, is ignored, and
                // the next step recreates the folder.
                Directory.Delete(FolderDownloadTMP, true);
            }
            catch
            {
            }

            try
            {
                if (!Directory.Exists(FolderDownloadTMP))
                {
                    Directory.CreateDirectory(FolderDownloadTMP);
                }

            }
            catch
            {
                error_msg = "Imposible crear directorio temporal para descargas";
                return false;
            }

            try
            {
                bool r = false;

                // Convert.ToBoolean throws on text other than true or false, and that exception
                // ends up in the catch below as ERROR #370.
                pcom.EnableLog(Convert.ToBoolean(log_printer_communication));

                if (period_pending)
                {
                    r = pcom.DownloadPendingPeriod(ref error_msg, FolderDownloadTMP);
                }
                else
                {
                    r = pcom.DownloadRange(ref error_msg, FolderDownloadTMP, from, to);
                }

                // On a printer failure error_msg already holds the library's description, which is
                // kept after the code prefix.
                if (!r)
                {
                    error_msg = "ERROR #350. - " + error_msg;
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                error_msg = "ERROR #370. - " + ex.Message;
                return false;
            }

            try
            {
                // Files with an unknown prefix stay in the temp folder and are removed by the next
                // download's wipe.
                _download_move_files(FolderDownloadTMP, FolderDownload, FolderDownloadCTD);
            }
            catch (System.Exception ex)
            {
                error_msg = "ERROR #390. - " + ex.Message;
                return false;
            }

            error_msg = "Descarga sastifactoria.";
            return true;
        }       

        /// <summary>
        /// Derives the app folder name from the executable's friendly name; e.g. 'App.vshost.exe'
        /// becomes 'App.vshost' after ChangeExtension and then 'App'. It then creates that folder
        /// under My Documents with its four subfolders.
        /// </summary>
        private void _init_directories()
        {
            // Get my documents path, application name under it
            string appName = "";
            appName = System.AppDomain.CurrentDomain.FriendlyName;
            appName = System.IO.Path.ChangeExtension(appName, null);
            appName = appName.Replace(".vshost", "");
            appName = appName.Trim();

            // Setting.CurrentPath = folder of the executable file
            _SETTING_CURRENT_PATH = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            // Setting.MyDocumentsPath = ~/MyDoments/
            _SETTING_MY_DOCUMENTS_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), appName);

            // Directory.CreateDirectory does nothing for an existing folder, so these Exists
            // checks only save a call.
            if (!Directory.Exists(_SETTING_MY_DOCUMENTS_PATH))
            {
                Directory.CreateDirectory(_SETTING_MY_DOCUMENTS_PATH);
            }

            FolderMyDocuments = _SETTING_MY_DOCUMENTS_PATH;

            // Download temporary folder
            FolderDownloadTMP = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_DOWNLOADED_TMP);
            if (!Directory.Exists(FolderDownloadTMP))
            {
                Directory.CreateDirectory(FolderDownloadTMP);
            }

            FolderDownload = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_DOWNLOADED);
            if (!Directory.Exists(FolderDownload))
            {
                Directory.CreateDirectory(FolderDownload);
            }

            FolderDownloadCTD = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_DOWNLOADED_CTD);
            if (!Directory.Exists(FolderDownloadCTD))
            {
                Directory.CreateDirectory(FolderDownloadCTD);
            }

            FolderPublished = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_PUBLISHED);
            if (!Directory.Exists(FolderPublished))
            {
                Directory.CreateDirectory(FolderPublished);
            }
        }

        /// <summary>
        /// Moves each .pem of dfrom to dto (types 905 and 908) or to dto_ctd (type 909), together
        /// with a same-named '.txt' companion. The names are collected into a list first, so the
        /// directory listing is released before any file moves. Each move is tried independently
        /// and its failure ignored, so a file whose target name already exists stays in dfrom.
        /// </summary>
        private void _download_move_files(string dfrom, string dto, string dto_ctd)
        {
            DirectoryInfo di = null;
            FileInfo[] files = null;
            List<string> files_to_move = null;

            /* INI - Se carga los nombres de archivos que se desean mover en una LIST */
            di = new DirectoryInfo(dfrom);
            // Only *.pem files are listed; the .txt companions are found by appending '.txt' to
            // each name.
            files = di.GetFiles("*.pem");
            files_to_move = new List<string>();

            for (int i = 0; i < files.Length; i++)
            {
                files_to_move.Add(files[i].FullName);
            }
            files = null;
            di = null;

            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
            /* End - Se carga los nombres de archivos que se desean mover en una LIST */

            int doc_type = 0;
            string filename = "";
            string file_from = "";
            string file_to = "";
            for (int i = 0; i < files_to_move.Count; i++)
            {
                file_from = files_to_move[i];

                // An unknown prefix gives 0, which matches no case in the switch, so the file
                // stays where it is.
                doc_type = _to_upload_get_doc_type_by_filename(file_from);

                try
                {
                    filename = Path.GetFileName(file_from);
                }
                catch
                {
                    filename = "";
                }


                // Types 905 and 908 share the download folder. Type 909 goes to the CTD folder,
                // which _publish never scans, so those files are not uploaded by it.
                switch (doc_type)
                {
                    case 905:
                    case 908:

                        file_to = Path.Combine(dto, filename);
                        try
                        {
                            File.Move(file_from, file_to);
                        }
                        catch
                        {
                        }
                        try
                        {
                            // The .txt companion is moved on its own, and a missing companion
                            // makes this move fail silently.
                            File.Move(file_from + ".txt", file_to + ".txt");
                        }
                        catch
                        {
                        }

                        break;
                    case 909:

                        file_to = Path.Combine(dto_ctd, filename);
                        try
                        {
                            File.Move(file_from, file_to);
                        }
                        catch
                        {
                        }
                        try
                        {
                            File.Move(file_from + ".txt", file_to + ".txt");
                        }
                        catch
                        {
                        }

                        break;
                }
            }

            files_to_move = null;
        }
        
        /// <summary>
        /// Maps the first five characters of the file name to a document type: F8010 gives 909,
        /// F8011 gives 905, F8012 gives 908, and anything else gives 0. E.g.
        /// 'F8011_20123456789_x.pem' gives 905.
        /// </summary>
        private int _to_upload_get_doc_type_by_filename(string file_full_name)
        {
            string file_name = "";

            try
            {
                file_name = System.IO.Path.GetFileName(file_full_name);
            }
            catch
            {
                file_name = "";
            }

            // A blank path returns 0 before the Substring is reached.
            if (file_full_name.Trim() == "") { return 0; }

            string file_type = file_name.Substring(0, 5).Trim();

            if (file_type == "F8010") { return 909; }
            if (file_type == "F8011") { return 905; }
            if (file_type == "F8012") { return 908; }

            return 0;
        }

        /// <summary>
        /// Uploads every .pem in FolderDownload, one file at a time. For each file it derives the
        /// CUIT from the name, calls TRA and then UPLOAD, and on success moves the file to
        /// FolderPublished. Each failure is appended with a timestamp to the file's .xml. It
        /// returns true only if no file hit an error, with error_msg set to a summary, or to the
        /// stopping error when CancelPublish ended the run.
        /// </summary>
        public bool _publish(ref string error_msg)
        {
            bool request_result = false;
            bool error_found = false;
            string error_part = "";
            string error_global = "";
            string to_upload_file_name = "";
            string to_upload_full_name = "";
            string transaction_number = "";

            error_msg = "";

            XmlConfig xconf = null;

            try
            {
                xconf = new XmlConfig();
                if (xconf == null) { error_msg = "Error #910"; return false; }
                xconf.Load();
            }
            catch
            {
                xconf = null;
                error_msg = "Error #930";
                return false;
            }

            try
            {
                if (!Directory.Exists(FolderPublished))
                {
                    Directory.CreateDirectory(FolderPublished);
                }
            }
            catch
            {
                error_msg = "Imposible crear directorio para presentaciones";
                return false;
            }

            // One AfipCommunication is built for the whole run and reused for every file.
            // error_global and transaction_number are passed by ref and overwritten by each call.
            AfipCommunication afip_communication = new AfipCommunication(xconf._SETTING_XML_AFIP_WEBSERVER_PRODUCTION, xconf._SETTING_XML_FOLDER_AFIP_COMMUNICATION, _AFIP_COMMUNICATION_TRA_unique_id, "", "", "", "");
            xconf = null;

            request_result = false;
            error_found = false;

            // The file list is captured once here, so files that reach FolderDownload during the
            // run wait for the next one.
            _to_upload_start();
            while (_to_upload_next_file(ref to_upload_file_name, ref to_upload_full_name))
            {
                request_result = false;
                error_part = "";

                // A name shorter than 17 characters gives an empty CUIT, which is still passed to
                // TRA.
                string cuit = _to_upload_get_cuit_by_filename(to_upload_file_name);

                // Builds the date as yyyy/MM/dd with zero-padded parts and the time as HH:mm:ss.
                // Both are stamped on logged errors, and the date alone is stored as
                // publication_date on success.
                string date = DateTime.Today.Year.ToString("D4") + "/" + DateTime.Today.Month.ToString("D2") + "/" + DateTime.Today.Day.ToString("D2");
                string time = DateTime.Now.ToString("HH:mm:ss");


                // The error_part returned by TRA is handed to UPLOAD below. A failed TRA is
                // logged, but the upload is still attempted unless CancelPublish stops the run.
                request_result = afip_communication.TRA(ref error_global, ref error_part, cuit);
                if (!request_result)
                {
                    error_found = true;
                    _xml_metadata_create_log_error_description(to_upload_file_name, to_upload_full_name + ".xml", error_global, date + " " + time);
                    // A cancel here returns at once, so the summary message at the end is never
                    // set; the cursor cleanup and the flag reset happen on this line instead.
                    if (CancelPublish) { error_msg = error_global; _to_upload_end(); CancelPublish = false; return false; }
                }

                request_result = false;
                // transaction_number is used only when this returns true, and it is then written
                // into the published .xml.
                request_result = afip_communication.UPLOAD(ref error_global, ref transaction_number, error_part, to_upload_file_name, to_upload_full_name);
                if (request_result)
                {
                    // On success the file leaves FolderDownload, so a later run won't upload it
                    // again. If it can't be moved, it stays with the error in its .xml.
                    if (!_move_file_to_published_folder(to_upload_full_name, transaction_number, date))
                    {
                        error_found = true;
                        _xml_metadata_create_log_error_description(to_upload_file_name, to_upload_full_name + ".xml", "Presentado con transacción " + transaction_number + ", pero no se pudo mover a " + FolderPublished, date + " " + time);
                    }
                    continue;
                }
                else
                {
                    error_found = true;
                    _xml_metadata_create_log_error_description(to_upload_file_name, to_upload_full_name + ".xml", error_global, date + " " + time);
                    if (CancelPublish) 
                    { 
                        error_msg = error_global;

                        // Only a cancelled run writes to DebugLog; other upload errors are
                        // recorded only in the file's .xml.
                        string l = "- Error en archivo: " + to_upload_file_name + Environment.NewLine + Environment.NewLine +
                                   "- Detalle: " + error_global;

                        DebugLog.Write(l);

                        break; 
                    }
                    continue;
                }
            }

            // _to_upload_next_file already clears the cursor when the list runs out; this second
            // call covers the break path.
            _to_upload_end();

            if (error_found)
            {
                // A cancelled run keeps the error that stopped it.
                if (!CancelPublish) { error_msg = "Hubieron algunos errores, por favor verificar!"; }
            }
            else
            {
                error_msg = "Publicación exitosa";
            }

            // Resets the flag so the next run starts uncancelled. The config and folder failures
            // near the top return before this line and leave the flag unchanged.
            CancelPublish = false;
            return !error_found;
        }

        /// <summary>
        /// Resets the cursor and lists *.pem in FolderDownload. On any error the cursor is cleared
        /// with a limit of 0, so the first _to_upload_next_file returns false.
        /// </summary>
        private void _to_upload_start()
        {
            _to_upload_counter = 0;
            _to_upload_counter_limit = 0;

            try
            {
                _to_upload_directory = new System.IO.DirectoryInfo(FolderDownload);
                _to_upload_files_list = _to_upload_directory.GetFiles("*.pem");
                _to_upload_counter_limit = _to_upload_files_list.Length;
            }
            catch (System.Exception)
            {
                _to_upload_end();
                return;
            }
        }

        /// <summary>
        /// Clears the cursor so that _to_upload_next_file returns false until _to_upload_start runs
        /// again; _publish may call this more than once per run.
        /// </summary>
        private void _to_upload_end()
        {
            try
            {
                _to_upload_counter = 0;
                _to_upload_counter_limit = 0;
                _to_upload_files_list = null;
                _to_upload_directory = null;
            }
            catch
            {
            }

            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the next file's name and full path and advances the counter. At the end of the
        /// list it clears the cursor and returns false, leaving the ref arguments as they were.
        /// </summary>
        private bool _to_upload_next_file(ref string customer_file_name, ref string customer_file_full_name)
        {
            if (_to_upload_counter >= _to_upload_counter_limit)
            {
                _to_upload_end();
                return false;
            }
            
            try
            {
                customer_file_name = _to_upload_files_list[_to_upload_counter].Name;
                customer_file_full_name = _to_upload_files_list[_to_upload_counter].FullName;
                _to_upload_counter++;
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the CUIT at characters 6 to 16 of the bare file name (11 characters), e.g.
        /// "F8011_20123456789_..." gives "20123456789". Returns "" when the name is too short.
        /// </summary>
        private string _to_upload_get_cuit_by_filename(string file_name)
        {
            if (file_name.Trim() == "") { return ""; }
            
            try
            {
                return file_name.Substring(6, 11).Trim();
            }
            catch(System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Appends a new entry to the error history stored in the file's .xml and writes it back.
        /// E.g. old text 'X', new error 'Y' and stamp S give 'X', a newline, then ' - S.- Y'. With
        /// no old text the newline is left out, and the result starts with ' - S.- Y'.
        /// </summary>
        private void _xml_metadata_create_log_error_description(string file_name, string file_full_name, string error_new, string datetime)
        {
            string error_actual = "";

            string publication_transaction_number = "";
            string publication_error_description = "";
            string publication_date = "";
            string period = "";

            _xml_metadata_file_get_info(file_full_name, ref publication_transaction_number, ref publication_error_description, ref publication_date, ref period);
            error_actual = publication_error_description;
            error_actual = error_actual + ( (publication_error_description.Trim().Length > 0 ) ? Environment.NewLine : "") + " - " + datetime + ".- " + error_new;

            // The other fields are passed as null. A new .xml stores them as empty strings, while
            // an existing one receives the nulls through _xml_metadata_file_update.
            _xml_metadata_file_create(file_name, file_full_name, null, error_actual, null, null);
        }

        /// <summary>
        /// Reads four values from the .xml through XmlSupport. On any exception only
        /// transaction_number is reset, so the other refs keep whatever the caller or the earlier
        /// reads put there.
        /// </summary>
        private void _xml_metadata_file_get_info(string file_full_name, ref string transaction_number, ref string publication_error_description, ref string publication_date, ref string period)
        {
            transaction_number = "";

            try
            {
                // Each GetValue result goes straight into its ref, so a throw partway through
                // leaves the earlier values filled.
                XmlSupport x = new XmlSupport(file_full_name);
                transaction_number = x.GetValue("publication_transaction_number");
                publication_error_description = x.GetValue("publication_error_description");
                publication_date = x.GetValue("publication_date");
                period = x.GetValue("period");
                x = null;

                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                }
            }
            catch
            {
                transaction_number = "";
            }
        }

        /// <summary>
        /// Creates the metadata .xml with all five values, writing nulls as empty strings. If the
        /// file already exists, it delegates to _xml_metadata_file_update instead. Errors are
        /// logged to DebugLog rather than thrown.
        /// </summary>
        private void _xml_metadata_file_create(string file_name, string file_full_name, string publication_transaction_number, string publication_error_description, string publication_date, string period)
        {
            DebugLog.Write("debug5");
            
            try
            {
                if (System.IO.File.Exists(file_full_name))
                {
                    _xml_metadata_file_update(file_name, file_full_name, publication_transaction_number, publication_error_description, publication_date, period);
                    return;
                }

                DebugLog.Write("debug6");

                XmlSupport x = new XmlSupport(file_full_name);

                x.SetValue("file_name", (file_name == null) ? "" : file_name);
                x.SetValue("publication_transaction_number", (publication_transaction_number == null) ? "" : publication_transaction_number);
                x.SetValue("publication_error_description", (publication_error_description == null) ? "" : publication_error_description);
                x.SetValue("publication_date", (publication_date == null) ? "" : publication_date);
                x.SetValue("period", (period == null) ? "" : period);
                DebugLog.Write("debug7");
                
                try
                {
                    x = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                }
                
            }
            catch (System.Exception ex)
            {
                DebugLog.Write("_xml_metadata_file_create() - Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Overwrites all five values in an existing .xml. Unlike the create path, it passes nulls
        /// to XmlSupport unchanged.
        /// </summary>
        private void _xml_metadata_file_update(string file_name, string file_full_name, string publication_transaction_number, string publication_error_description, string publication_date, string period)
        {
            DebugLog.Write("file_name" + file_name);
            DebugLog.Write("publication_transaction_number" + publication_transaction_number);
            DebugLog.Write("publication_error_description" + publication_error_description);
            DebugLog.Write("publication_date" + publication_date);
            DebugLog.Write("period" + period);

            XmlSupport x = null;

            try
            {
                x = new XmlSupport(file_full_name);
                x.SetValue("file_name", file_name);
                x.SetValue("publication_transaction_number", publication_transaction_number);
                x.SetValue("publication_error_description", publication_error_description);
                x.SetValue("publication_date", publication_date);
                x.SetValue("period", period);
                x = null;
            }
            catch (System.Exception ex)
            {
                DebugLog.Write("_xml_metadata_file_update() - Error: " + ex.Message);
            }

            try
            {
                x = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Moves the .pem to FolderPublished, deletes its .xml and .txt, and writes a new .xml there
        /// with the transaction number and date. The period is carried over from the old .xml, which
        /// is read before it is deleted. Returns false, with the .xml and .txt kept, when the move
        /// fails.
        /// </summary>
        private bool _move_file_to_published_folder(string customer_file_full_name, string customer_file_transaction_number, string publication_date)
        {
            // These are filled from the old .xml before it is deleted; only period is carried into
            // the new one.
            string transaction_number = ""; // Authentication
            string error_description = ""; // Authentication
            string error_date_time = ""; // Authentication
            string period = ""; // Authentication

            string to_file_name = "";
            string to_file_ext = "";
            string to_file_name_full = "";

            try
            {
                to_file_name = System.IO.Path.GetFileName(customer_file_full_name);
                to_file_ext = System.IO.Path.GetExtension(customer_file_full_name);
                to_file_name_full = System.IO.Path.Combine(FolderPublished, to_file_name);

                string file_authentication = customer_file_full_name + ".xml";
                _xml_metadata_file_get_info(file_authentication, ref transaction_number, ref error_description, ref error_date_time, ref period);

                // On a name clash the target name gets a random suffix plus the extension again,
                // e.g. 'a.pem' becomes 'a.pem.collision.random.12345.pem'.
                if (System.IO.File.Exists(to_file_name_full))
                {
                    Random r = new Random();
                    int random_number = r.Next();
                    to_file_name_full = to_file_name_full + ".collision.random." + random_number.ToString() + to_file_ext; 
                }

                // An exception at or before this move returns false. The .xml and .txt deletes
                // come after the move, so they survive a failed move.
                System.IO.File.Move(customer_file_full_name, to_file_name_full);

                try
                {
                    System.IO.File.Delete(file_authentication);
                }
                catch
                {
                }

                string file_txt_status = customer_file_full_name + ".txt";
                try
                {
                    System.IO.File.Delete(file_txt_status);
                }
                catch
                {
                }


                // The new .xml sits beside the moved file under its possibly suffixed name, with a
                // blank error description.
                _xml_metadata_file_create(to_file_name, to_file_name_full + ".xml", customer_file_transaction_number, "", publication_date, period);
            }
            catch (System.Exception ex)
            {
                DebugLog.Write("_move_file_to_published_folder() - FileFrom: " + customer_file_full_name + " - FileTo: " + to_file_name_full + " - Error: " + ex.Message);
                return false;
            }

            return true;
        }
    }
}
