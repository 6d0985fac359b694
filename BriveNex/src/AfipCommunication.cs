/*
 * Obtains a login token and signature from the WSAA login service and uses them to upload a file
 * to the presentation web service, for one taxpayer picked from per-CUIT folders under a support
 * folder. TRA first resolves the CUIT through SetCUIT, which scans the cuit_info.xml files and
 * loads that CUIT's key, certificate and folder into the instance fields. manage_TRA then reuses
 * TokenSign.xml while it is unexpired, or else writes, signs and submits a fresh
 * LoginTicketRequest.xml. The token and sign read back from that file are kept in fields that
 * UPLOAD passes on, so TRA must succeed before UPLOAD. On Linux, signing, login and upload run
 * through openssl and Python scripts whose console output is parsed between marker strings.
 * Elsewhere the generated service clients and SignedCms are used, with production or test
 * endpoints chosen by a constructor flag.
 */
namespace BriveNex
{
	using System;
	using System.Net;
	using System.Net.Security;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.ServiceModel;
	using System.Security;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Pkcs;
	using System.Security.Cryptography.X509Certificates;
	using System.Collections.Generic;
	
	/// <summary>
	/// Holds one CUIT's settings at a time, and SetCUIT overwrites them, so an instance used for
	/// several CUITs must run TRA again before each UPLOAD.
	/// </summary>
	class AfipCommunication
	{
		// TRA constants
		private const string TRA_FNAME = "LoginTicketRequest.xml";
		/// <summary>
		/// Base64 text of the signed request; both signing paths write it and manage_TRA reads it
		/// as the login input.
		/// </summary>
		private const string TRA_FNAME_SIGN_B64 = "LoginTicketRequest.xml.cms.b64";
		/// <summary>
		/// Raw login response; its expirationTime, token and sign elements are read back by
		/// read_value_from_tokensign.
		/// </summary>
		private const string TOKEN_SIGN_FNAME = "TokenSign.xml";
		/// <summary>
		/// DER-encoded signed request, written only by the openssl path as the input of its base64
		/// step.
		/// </summary>
		private const string TRA_FNAME_SIGN = "LoginTicketRequest.xml.cms";
		/// <summary>
		/// Hour offsets from the local clock: at 10:00 the request carries a generationTime of
		/// 09:00 and an expirationTime of 22:00.
		/// </summary>
		private const int CONFIG_XML_TRA_gen_time_hours_adjust = -1;
		private const int CONFIG_XML_TRA_exp_time_hours_adjust = 12;
		/// <summary>
		/// Written with WriteNmToken, so it must stay a valid XML name token or create_TRA throws.
		/// </summary>
		private const string CONFIG_XML_TRA_service = "djprocessorcontribuyente_cf";

		// Global constats
		private string token;
		/// <summary>
		/// Together with token, filled only by manage_TRA from TokenSign.xml and read by UPLOAD;
		/// both stay unset until TRA has succeeded once.
		/// </summary>
		private string sign;
		/// <summary>
		/// Root support folder; each CUIT has a subfolder beneath it holding cuit_info.xml and the
		/// request, signature and token files.
		/// </summary>
		private string _SETTING_XML_FOLDER_AFIP_COMMUNICATION = "";
		private string _SETTING_XML_TRA_unique_id = "";
		private string _SETTING_XML_TRA_private_key_file_name = "";	// c:\\certificados\\clave_privada.rsa
		private string _SETTING_XML_TRA_signer_file_name = "";  	// c:\\certificados\\clave_privada.crt
		private string _SETTING_XML_CUSTOMER_CUIT = "";
		private string _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = "";
		/// <summary>
		/// Working folder where every TRA and TokenSign file is read and written; set from the
		/// constructor's cuit and replaced by SetCUIT with the folder found on disk.
		/// </summary>
		private string _SETTING_XML_CUSTOMER_CUIT_FOLDER = "";
        /// <summary>
        /// Selects the production or test service clients and the tag added to error texts.
        /// </summary>
        private bool _WEBSERVER_PRODUCTION = true;

		/// <summary>
		/// Mirrors one cuit_info.xml: cuit is the key SetCUIT matches on, cuit_afip is the CUIT
		/// sent to the services, and folder is the directory the entry was read from.
		/// </summary>
		public struct CuitInfo
		{
			public string company;
			public string cuit;
			public string cuit_afip;
			public string private_key_file_name;
			public string signer_file_name;
			public string folder;
		}

		/// <summary>
		/// Stores the settings without checking them. The production flag is parsed from text, and
		/// any text Convert.ToBoolean rejects, such as "yes", falls back to production. A failure
		/// creating the support folder is ignored, which leaves GetCuitInfoList returning null
		/// later.
		/// </summary>
		public AfipCommunication(
                string webserver_production,
				string folder_afip_communication,
				string TRA_unique_id,
				string TRA_private_key_file_name,
				string TRA_signer_file_name,
				string cuit,
				string cuit_to_upload
                )
		{
			_SETTING_XML_FOLDER_AFIP_COMMUNICATION = folder_afip_communication;
			_SETTING_XML_TRA_unique_id = TRA_unique_id;
			_SETTING_XML_TRA_private_key_file_name =TRA_private_key_file_name;
			_SETTING_XML_TRA_signer_file_name =	TRA_signer_file_name;
			_SETTING_XML_CUSTOMER_CUIT = cuit;
			_SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = cuit_to_upload;
			_SETTING_XML_CUSTOMER_CUIT_FOLDER = Path.Combine(_SETTING_XML_FOLDER_AFIP_COMMUNICATION, cuit);

            try
            {
                _WEBSERVER_PRODUCTION = System.Convert.ToBoolean(webserver_production);
            }
            catch
            {
                _WEBSERVER_PRODUCTION = true;
            }

			// Create the support folder if not exists
			if (!Directory.Exists(_SETTING_XML_FOLDER_AFIP_COMMUNICATION))
			{
				try
				{
					Directory.CreateDirectory(_SETTING_XML_FOLDER_AFIP_COMMUNICATION);
				}
				catch 
				{
				}
			}
		}

        /// <summary>
        /// Returns false as soon as one registered CUIT has both its key file and its certificate
        /// file present. Returns true when no CUIT is registered or none has both files. Only
        /// existence is checked, not content.
        /// </summary>
        public bool CUITsNeedKeys()
        {
            List<CuitInfo> info_list = GetCuitInfoList();
            if (info_list == null)
            {
                return true;
            }
            for (int i = 0; i < info_list.Count; i++)
            {
                if (File.Exists(info_list[i].private_key_file_name))
                {
                    if (File.Exists(info_list[i].signer_file_name))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the list from each direct subfolder of the support folder that contains
        /// cuit_info.xml; the folder field comes from the real path, not from the stored folder
        /// value. Returns null, never an empty list, when the folder is missing, has no subfolders
        /// or yields no usable entry, so callers test only for null.
        /// </summary>
        public List<CuitInfo> GetCuitInfoList()
        {
            string str_folder_name = "";
            string str_cuit = "";
            string str_xml_fname = "";
            XmlSupport xml_s = null;
            List<CuitInfo> cuit_list = null;

            // Exit if not exisitng folder
            if (!Directory.Exists(_SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                return null;
            }

            // Gets folders content
            string[] filePaths = Directory.GetDirectories(_SETTING_XML_FOLDER_AFIP_COMMUNICATION);

            // Exit if no folders
            if (filePaths.Length == 0)
            {
                return null;
            }

            cuit_list = new List<CuitInfo>();

            // List al folders
            for (int i = 0; i < filePaths.Length; i++)
            {
                // check if folder is cuit
                try
                {
                    str_folder_name = Path.GetFileName(filePaths[i]);
                    // Substring throws for folder names shorter than 11 characters, and the catch
                    // below skips such folders even if they hold a cuit_info.xml.
                    str_cuit = str_folder_name.Substring(0, 11);
                    str_xml_fname = Path.Combine(filePaths[i], "cuit_info.xml");
                    if (File.Exists(str_xml_fname))
                    {
                        xml_s = new XmlSupport(str_xml_fname);
                        CuitInfo info = new CuitInfo();
                        info.company = xml_s.GetValue("company");
                        info.cuit = xml_s.GetValue("cuit");
                        info.cuit_afip = xml_s.GetValue("cuit_afip");
                        info.private_key_file_name = xml_s.GetValue("private_key_file_name");
                        info.signer_file_name = xml_s.GetValue("signer_file_name");
                        info.folder = filePaths[i];
                        // Entries whose cuit value is blank or only whitespace are left out of the
                        // list.
                        if (info.cuit.Trim() != "")
                        {
                            cuit_list.Add(info);
                        }
                        xml_s = null;
                        try
                        {
                            // Forces a collection and finalizer run for every processed folder
                            // once the reader reference is dropped; failures here are swallowed.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }
                        catch { }
                    }
                }
                catch
                {
                    // Any failure in one folder skips just that folder, and scanning goes on with
                    // the next.
                    xml_s = null;
                    try
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    catch { }
                }
            }
            filePaths = null;
            if (cuit_list.Count == 0)
            {
                cuit_list = null;
                return null;
            }
            return cuit_list;
        }
        /// <summary>
        /// Writes the given info to cuit_info.xml in a folder named after info.cuit, creating the
        /// support and CUIT folders as needed, and also stores the computed folder path. Only the
        /// support-folder creation can throw to the caller; other failures return false.
        /// </summary>
        public bool UpdateCuitInfo(CuitInfo info)
        {
            XmlSupport xml_s = null;
            bool saved = false;
            // Create support folder if not exists
            if (!Directory.Exists(_SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                Directory.CreateDirectory(_SETTING_XML_FOLDER_AFIP_COMMUNICATION);
            }
            // Create cuit folder if not exists
            string folder = Path.Combine(_SETTING_XML_FOLDER_AFIP_COMMUNICATION, info.cuit);
            try
            {
                Directory.CreateDirectory(folder);
            }
            catch { }
            
            // Update cuit info
            try
            {
                string xml_filename = Path.Combine(folder, "cuit_info.xml");
                xml_s = new XmlSupport(xml_filename);
                // The non-short-circuit & runs every SetValue even after one fails, so all keys
                // are attempted; saved ends true only when all six return true.
                saved = xml_s.SetValue("company", info.company)
                    & xml_s.SetValue("cuit", info.cuit)
                    & xml_s.SetValue("cuit_afip", info.cuit_afip)
                    & xml_s.SetValue("private_key_file_name", info.private_key_file_name)
                    & xml_s.SetValue("signer_file_name", info.signer_file_name)
                    & xml_s.SetValue("folder", folder);
            }
            catch { }
            xml_s = null;
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch { }
            return saved;
        }
        /// <summary>
        /// Looks up the CUIT by exact, case-sensitive match among the registered entries. On the
        /// first hit it makes that entry the active CUIT by copying its upload CUIT, key,
        /// certificate and folder into the instance fields, and returns the upload CUIT through
        /// cuit_to_AFIP. With no match or no entries it returns false and leaves the fields and
        /// cuit_to_AFIP untouched.
        /// </summary>
        public bool SetCUIT(string cuit, ref string cuit_to_AFIP)
        {
            // Exit if not exisitng folder
            if (!Directory.Exists(_SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                return false;
            }
            List<CuitInfo> info_list = GetCuitInfoList();
            if (info_list == null)
            {
                return false;
            }
            for (int i=0; i<info_list.Count; i++)
            {
                if ( info_list[i].cuit == cuit)
                {
                    _SETTING_XML_CUSTOMER_CUIT = info_list[i].cuit;
                    _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = info_list[i].cuit_afip;
                    _SETTING_XML_TRA_private_key_file_name = info_list[i].private_key_file_name;
                    _SETTING_XML_TRA_signer_file_name = info_list[i].signer_file_name;
                    _SETTING_XML_CUSTOMER_CUIT_FOLDER = info_list[i].folder;
                    cuit_to_AFIP = info_list[i].cuit_afip;
                    return true;
                }
            }
            return false;
        }

		//--------------------
		// Interfaz pública
		//---------------------
		public bool TRA(ref string result_description, ref string customer_to_upload_cuit, string customer_from_file_name_cuit)
		{
			result_description = "";

            // Validate CUIT customer
            bool success = SetCUIT(customer_from_file_name_cuit, ref customer_to_upload_cuit);
			// The CUIT taken from the file name must be registered; otherwise nothing is signed or
			// sent.
			if (!success)
			{
				result_description = "TRA() Error CUIT: " + customer_from_file_name_cuit + " imposible de encontrar el CUIT en la base de datos.";
				DebugLog.Write(result_description);
				return false;
			}

			//-----------------------
			// Manage TA and obtain ToKen and Sign
			//----------------------
			success = false;
			try
			{
				// Exceptions escaping manage_TRA are turned into a false result carrying the
				// message, so TRA itself does not throw.
				success = manage_TRA(ref result_description);
			}
			catch (Exception tesEx)
			{
				result_description = "manage_TRA() Error: " + tesEx.Message;
				DebugLog.Write(result_description);
				return false;
			}

			return success;
		}



		/// <summary>
		/// Sends the file with the token and sign stored by the last successful TRA; it does not
		/// call TRA itself. Returns false with result_description set on any failure, and logs the
		/// outcome either way.
		/// </summary>
		public bool UPLOAD(ref string result_description, ref string transaction_number, string cuit, string file_name, string file)
		{
			bool success = false;
			//------------------------
			// Create ws object
			//------------------------
			try
			{
				success = manage_UPLOAD(ref result_description, ref transaction_number, token, sign, cuit, file_name, file);
			}
			catch (Exception tesEx)
			{
				result_description = "UPLOAD() Error: " + tesEx.Message;
				DebugLog.Write(result_description);
				return false;
			}

			//-------------
			// Ending
			//------------
			if (success)
			{
				DebugLog.Write("UPLOAD() OK!. File: "  + file);
				DebugLog.Write("UPLOAD() OK!. File Transaction n.: " + transaction_number);
			}
			else
			{
				DebugLog.Write("UPLOAD() Faild. File: "  + file);
				DebugLog.Write("UPLOAD() Faild.  Msg: " + result_description);
			}
			return  success;
		}


		//-----------------
		// Funciones locales 
		//-----------------
		private static string shell_escape_single_quoted(string value)
		{
			if (value == null)
			{
				return "";
			}
			// Each single quote closes the quoted run, adds an escaped quote and reopens the run:
			// a'b wrapped by the caller becomes 'a'\''b', which the shell reads as a'b. Null
			// becomes an empty argument.
			return value.Replace("'", "'\\''");
		}
		private static string shell_escape_double_quoted(string value)
		{
			if (value == null)
			{
				return "";
			}
			// Escapes the four characters that keep a special meaning inside double quotes in a
			// POSIX shell. Backslash goes first so the backslashes added for the other three are
			// not doubled: a"$b becomes a\"\$b.
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("$", "\\$").Replace("`", "\\`");
		}

		/// <summary>
		/// Refreshes TokenSign.xml only when is_TRA_expired reports it missing, unreadable or past
		/// its expirationTime. A refresh writes the request, signs it, reads the base64 signature,
		/// sends it to the login service and saves the response. Each failing step returns false
		/// with a description tagged production or demo. Either way the method ends by loading
		/// token and sign from the file into the fields.
		/// </summary>
		private bool manage_TRA(ref string result_description)
		{
			string login_cms_in;
			string login_cms_out;
			string web_server_tag = _WEBSERVER_PRODUCTION ? " (PRODUCCION) " : " (DEMO) ";
			result_description = "";

            DebugLog.Write("_WEBSERVER_PRODUCTION: " + _WEBSERVER_PRODUCTION.ToString());

			//-----------------------------
			// Validate exists ToKen and Sigh, and validate expired time. if expired -> create new
			//-----------------------------
			if (is_TRA_expired())
			{
				//-------------------------------
				// Create, sign and login
				//-------------------------------
				// Create TRA
				DebugLog.Write("create_TRA()");
				try
				{
					create_TRA();
				}
				catch (Exception create_tra_ex)
				{
					result_description = web_server_tag + "create_TRA() Error: " + create_tra_ex.Message;
					DebugLog.Write(result_description);
					return false;
				}

				// Sign TRA
				DebugLog.Write("sign_TRA()");
				try
				{
					sign_TRA();
				}
				catch (Exception sign_ex)
				{
					result_description = web_server_tag + "sign_TRA() Error: " + sign_ex.Message;
					DebugLog.Write(result_description);
					return false;
				}

				// Login CMS
				try
				{
					string fname;
					fname = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN_B64);
					using (System.IO.StreamReader sr = new System.IO.StreamReader(fname))
					{
						login_cms_in = sr.ReadToEnd();
					}
					// openssl base64 output is split into lines, and removing the newlines gives
					// the login service one unbroken base64 string. The Windows signer writes no
					// newlines, so this changes nothing there.
					login_cms_in = login_cms_in.Replace("\n", "");
				}
				catch (Exception link_ex)
				{
					result_description = web_server_tag + "tra_in.Replace() Error: " + link_ex.Message;
					DebugLog.Write(result_description);
					return false;
				}

                try
                {
                    //-----------------
                    // Login in CMS - WSAA
                    //----------------
                    if (Tools.Runtime_OS_is_linux())
                    {
                        DebugLog.Write("loginCms_linux()");
                        login_cms_out = loginCms_linux(login_cms_in);
                    }
                    else
                    {
                        DebugLog.Write("loginCms_windows()");
                        AFIP_wsaa.LoginCMSClient login_cms = null;
                        AFIP_wsaa_test.LoginCMSClient login_cms_test = null;
                        if (_WEBSERVER_PRODUCTION)
                        {
                            login_cms = new AFIP_wsaa.LoginCMSClient();
                            login_cms_out = login_cms.loginCms(login_cms_in);
                        }
                        else
                        {
                            login_cms_test = new AFIP_wsaa_test.LoginCMSClient();
                            login_cms_out = login_cms_test.loginCms(login_cms_in);
                        }
                    }
                }
                catch (Exception loginCMS_ex)
                {
                    result_description = web_server_tag + "login_cms.loginCms() Error: " + loginCMS_ex.Message;
                    DebugLog.Write(result_description);
                    return false;
                }

				// Save the output
				try
				{
					// The whole login response is stored unchanged. Later calls read its elements
					// through is_TRA_expired and read_value_from_tokensign, which lets the token
					// be reused across runs until it expires.
					string file_token_sign = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TOKEN_SIGN_FNAME);

					using (StreamWriter writer = new StreamWriter(file_token_sign))
					{
						writer.Write(login_cms_out);
						writer.Flush();
					}            
				}
				catch (Exception sn_ex)
				{
					result_description = web_server_tag + "Save xml writer.Write(tra_out) Error: " + sn_ex.Message;
					DebugLog.Write(result_description);
					return false;
				}
            
			}
			//--------------
			// If TOKEN is not exipired,use the existsing, else, TOKEN YA esta creado y guardado
			//--------------
			token = read_value_from_tokensign("token");
			sign = read_value_from_tokensign("sign");

			DebugLog.Write("Token -> OK");
			DebugLog.Write("Sign  -> OK");

			return true;
		}

        /// <summary>
        /// Passes the base64 CMS to the Python login script as one double-quoted argument and
        /// returns the text printed between its TRA_OUT begin and end markers, trimmed. It throws
        /// when the command fails, when the output carries the error marker, when neither marker is
        /// present, or when the markers cannot be located.
        /// </summary>
        private string loginCms_linux(string in0)
        {
            string result = "";
            string str_error = "";
            string tra_out = "";
            string cmd_line = "python ./Tools/wsaalogin.py";
            cmd_line += "  ";
            cmd_line += "\"" + shell_escape_double_quoted(in0) + "\"";
            // The log copy replaces the CMS argument with ***, so the signed request itself does
            // not reach the debug log.
            string cmd_line_log = "python ./Tools/wsaalogin.py  \"***\"";
            DebugLog.Write("loginCms_linux(): cmd_line: " + cmd_line_log);
            if (!Tools.ExecuteCommandInLinux(cmd_line, ref result))
            {
                str_error = "Error 1302: Al ejecutar login wsaa: " + cmd_line_log;
                DebugLog.Write(str_error);
                throw new Exception(str_error);
            }
            // The error marker is tested first, so output containing both markers counts as a
            // failure.
            if (result.Contains("PYTHON-WSAALOGIN-ERROR"))
            {
                str_error = "Error 1320: Al ejecutar login wsaa: Contiene texto 'PYTHON-WSAALOGIN-ERROR'" +
                    "Detalles: " + result;
                DebugLog.Write(str_error);
                throw new Exception(str_error);
            }
            else if (result.Contains("PYTHON-WSAALOGIN-OK"))
            {
                int result_pos_begin = 0;
                int result_pos_end = 0;
                result_pos_begin = result.IndexOf("PYTHON-WSAALOGIN-TRA_OUT-BEGIN:") + "PYTHON-WSAALOGIN-TRA_OUT-BEGIN:".Length;
                result_pos_end = result.IndexOf("PYTHON-WSAALOGIN-TRA_OUT-END.");
                try
                {
                    // If the end marker is missing, IndexOf gives -1 and the negative length makes
                    // Substring throw, reported as Error 1330. Output such as ...TRA_OUT-BEGIN:
                    // <x/> PYTHON-WSAALOGIN-TRA_OUT-END. yields <x/> after Trim.
                    tra_out = result.Substring(result_pos_begin, result_pos_end - result_pos_begin);
                    tra_out = tra_out.Trim();
                }
                catch
                {
                    str_error = "Error 1330: Al ejecutar login wsaa: TAG del número de transacción mal calculado";
                    DebugLog.Write(str_error);
                    throw new Exception(str_error);
                }
                return tra_out;
            }
            else
            {
                str_error = "Error 1340: Al ejecutar login wsaa: Punto nunca alcanzable. Consola: " + result;
                DebugLog.Write(str_error);
                throw new Exception(str_error);
            }
        }
        
        /// <summary>
        /// Returns false only when TokenSign.xml exists and its expirationTime parses to a moment
        /// later than the local clock; a missing file, an unparsable or unreadable value, or a time
        /// already reached all count as expired. DateTime.Parse converts a time carrying an offset
        /// to local time before the comparison.
        /// </summary>
        private bool is_TRA_expired()
		{
			// Check if exits
			try
			{
				string file_full_name = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TOKEN_SIGN_FNAME);
				if (File.Exists(file_full_name))
				{
					string expiration_time  = read_value_from_tokensign("expirationTime");
					DateTime expiration_date = DateTime.Parse(expiration_time);
					DateTime now = DateTime.Now;
					if (now < expiration_date)
					{
						return false;
					}
				}
			}
			catch 
			{
				return true;
			}

			return true;
		}
		/// <summary>
		/// Writes LoginTicketRequest.xml in the CUIT folder as UTF-8 without a byte order mark,
		/// replacing any earlier file. The header carries the configured unique id and the
		/// generation and expiration times in the sortable local format yyyy-MM-ddTHH:mm:ss without
		/// an offset, and the body names the service. Exceptions are rethrown after a forced
		/// collection.
		/// </summary>
		private void create_TRA()
		{
			try
			{
				//-------------------
				// Delete older -> ALWAYS! NEVER TO ENTER BUCLE
				//------------------
				string fname = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME);
				// File.Delete does not throw when the file is absent, but it does throw when the
				// CUIT folder itself is missing, which stops the refresh here.
				File.Delete(fname);
				//------------------
				// Crea XML file
				//------------------
				using (XmlTextWriter writer = new XmlTextWriter(fname, new System.Text.UTF8Encoding(false)))
				{
					DateTime generationTime = DateTime.Now;
					DateTime real_generationTime = DateTime.Now.AddHours(CONFIG_XML_TRA_gen_time_hours_adjust);
					DateTime expirationTime = DateTime.Now.AddHours(CONFIG_XML_TRA_exp_time_hours_adjust);
					writer.WriteStartDocument();
					// <loginTicketRequest version="1.0">
					writer.WriteStartElement("loginTicketRequest");
					writer.WriteAttributeString("version", "1.0");
					// <header>
					writer.WriteStartElement("header");
					// <uniqueId>20140116-2351-1160080639</uniqueId>
					writer.WriteElementString("uniqueId", _SETTING_XML_TRA_unique_id);
					// <generationTime>20140116-1951</generationTime>
					writer.WriteElementString("generationTime", real_generationTime.ToString("s"));
					// <expirationTime>20140117-1951</expirationTime>
					writer.WriteElementString("expirationTime", expirationTime.ToString("s"));
					// </header>
					writer.WriteEndElement();
					// <service>
					writer.WriteStartElement("service");
					writer.WriteNmToken(CONFIG_XML_TRA_service);
					writer.WriteEndElement();
					// </loginTicketRequest>
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Flush();
				}
			}
			catch(Exception tra_ex)
			{
				try
				{
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				catch {}
				throw tra_ex;
			}
		}
		/// <summary>
		/// Both branches leave the base64 signature in LoginTicketRequest.xml.cms.b64, the only
		/// file manage_TRA reads afterwards.
		/// </summary>
		private void sign_TRA()
		{
			if (Tools.Runtime_OS_is_linux())
			{
				DebugLog.Write("sign_TRA_linux()");
				sign_TRA_linux();
			}
			else
			{
				DebugLog.Write("sign_TRA_windows");
				sign_TRA_windows();
			}
		}
		/// <summary>
		/// Signs with openssl smime in two steps. First it builds a DER CMS with the request
		/// embedded (-nodetach), using the separate certificate and key files; then it converts
		/// that file to base64. Every path is single-quoted after escaping, and a failing command
		/// throws with the full command text.
		/// </summary>
		private void sign_TRA_linux()
		{
			string file_crt;
			string file_key;
			string file_tra;
			string file_tra_signed;
			string file_tra_signed_b64;
			
			string result = "";
			string cmd_line;

            // Get signer file name
            file_crt = _SETTING_XML_TRA_signer_file_name;
            
            // Get key file name
            file_key = _SETTING_XML_TRA_private_key_file_name;

			// Get files names
			file_tra = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME);
			file_tra_signed = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN);
			file_tra_signed_b64 = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN_B64);

			// Ceate command 
			cmd_line = "'/usr/bin/openssl' smime -sign -outform DER -nodetach ";
			cmd_line += "-signer ";
			cmd_line += "'" + shell_escape_single_quoted(file_crt) + "'";
			cmd_line += " ";
			cmd_line += "-inkey ";
			cmd_line += "'" + shell_escape_single_quoted(file_key) + "'";
			cmd_line += " -in ";
			cmd_line += "'" + shell_escape_single_quoted(file_tra) + "'";
			cmd_line += " -out ";
			cmd_line += "'" + shell_escape_single_quoted(file_tra_signed) + "'";

			// Execute
			if (!Tools.ExecuteCommandInLinux(cmd_line, ref result))
			{
				string str_error = "Error 902: Al firmar TRA con Openssl. Comando: " + cmd_line;
				DebugLog.Write(str_error);
				throw new Exception(str_error);
			}

			// Convert to Base64
			cmd_line = "'/usr/bin/openssl' base64 -in ";
			cmd_line += "'" + shell_escape_single_quoted(file_tra_signed) + "'";
			cmd_line += " -out ";
			cmd_line += "'" + shell_escape_single_quoted(file_tra_signed_b64) + "'";

			if (!Tools.ExecuteCommandInLinux(cmd_line, ref result))
			{
				string str_error = "Error 912: Al firmar TRA con Openssl. Comando: " + cmd_line;
				DebugLog.Write(str_error);
				throw new Exception(str_error);
			}
		}
		/// <summary>
		/// Loads the signer setting as a certificate file with an empty password and signs the
		/// request bytes as attached CMS content. The private key setting is not read, so the
		/// signer file has to carry the key for ComputeSignature to work. Only the end certificate
		/// is embedded, and the result is written straight as base64, without the DER file the
		/// openssl path keeps.
		/// </summary>
		private void sign_TRA_windows()
		{
			try
			{
				string certSubjectName = _SETTING_XML_TRA_signer_file_name;
				string subfolder = _SETTING_XML_CUSTOMER_CUIT_FOLDER;
				string xmlFile = Path.Combine(subfolder, TRA_FNAME);
				string outSignedFile = Path.Combine(subfolder, TRA_FNAME_SIGN_B64);
				// read certificate
				X509Certificate2 cert = new X509Certificate2(certSubjectName, "");            
				// Read xml file
				string msgText;
				using (StreamReader sr = new StreamReader(xmlFile))
				{
					msgText = sr.ReadToEnd();
				}
				// convert string message to byte array
				ContentInfo content = new ContentInfo(System.Text.Encoding.UTF8.GetBytes(msgText));
				SignedCms signed = new SignedCms(content);
				CmsSigner cmsSigner = new CmsSigner(cert);
				cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
				// Sign the CMS/PKCS #7 message
				try
				{
					signed.ComputeSignature(cmsSigner);
				}
				catch (Exception sig_ex)
				{
					string str_error = "Error: Al firmar TRA. (signed.ComputeSignature). Message: " + sig_ex.Message;
					DebugLog.Write(str_error);
					throw new Exception(str_error);
				}
				// encode the file to base64strong
				string base64encoded = Convert.ToBase64String(signed.Encode());
				using (StreamWriter sw = new StreamWriter(outSignedFile))
				{
					sw.Write(base64encoded);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Opens TokenSign.xml afresh on every call and returns the named element's value through
		/// XmlSupport. Any exception is logged and yields an empty result, and a collection is
		/// forced afterwards in both cases.
		/// </summary>
		private string read_value_from_tokensign(string element)
		{
			string value_out = "";

			try
			{
				string fname = Path.Combine(_SETTING_XML_CUSTOMER_CUIT_FOLDER, TOKEN_SIGN_FNAME);

				XmlSupport xs = new XmlSupport(fname);

				value_out = xs.GetValue(element);

				xs = null;
			}
			catch (Exception tmp_ex)
			{
				value_out = "";
				DebugLog.Write("read_value_from_tokensign() - Error: " + tmp_ex.Message);
			}

			try
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			catch {}

			return value_out;
		}

		/// <summary>
		/// Like sign_TRA, dispatches on the OS to either the script upload or the service-client
		/// upload; both report through the same ref parameters.
		/// </summary>
		private bool manage_UPLOAD(ref string result_description, ref string transaction_number, string token, string sign, string cuit, string file_name, string file)
		{
			bool success = false;

			if (Tools.Runtime_OS_is_linux())
			{
				success = manage_UPLOAD_linux(ref result_description, ref transaction_number, token, sign, cuit, file_name, file);
			}
			else
			{
				success = manage_UPLOAD_windows(ref result_description, ref transaction_number, token, sign, cuit, file_name, file);
			}

			return success;
		}
		/// <summary>
		/// Runs the Python upload script with token, sign, CUIT, file name and file path as five
		/// double-quoted arguments, and takes the transaction number from between its begin and end
		/// markers. The logged command shows token and sign as ***.
		/// </summary>
		private bool manage_UPLOAD_linux(ref string result_description, ref string transaction_number, string token, string sign, string cuit, string file_name, string file)
		{
			string result = "";
			result_description = "";
			// Both outputs are cleared first, so every false return leaves transaction_number
			// empty.
			transaction_number = "";

			string cmd_line = "python ./Tools/presentar.py"; 
			cmd_line += "  ";
			cmd_line += "\"" + shell_escape_double_quoted(token) + "\"";
			cmd_line += "  ";
			cmd_line += "\"" + shell_escape_double_quoted(sign) + "\"";
			cmd_line += "  ";
			cmd_line += "\"" + shell_escape_double_quoted(cuit) + "\"";
			cmd_line += "  ";
			cmd_line += "\"" + shell_escape_double_quoted(file_name) + "\"";
			cmd_line += "  ";
			cmd_line += "\"" + shell_escape_double_quoted(file) + "\"";

			string cmd_line_log = "python ./Tools/presentar.py  \"***\"  \"***\"  \"" + cuit + "\"  \"" + file_name + "\"  \"" + file + "\"";

			DebugLog.Write("manage_UPLOAD_linux(): cmd_line: " + cmd_line_log);

			if (!Tools.ExecuteCommandInLinux(cmd_line, ref result))
			{
				result_description = "Error 1202: Al presentar archivo : " + cmd_line_log;
				DebugLog.Write(result_description);
				return false;
			}
			// As in loginCms_linux, the error marker wins over the OK marker, and output with
			// neither marker is a failure.
			if (result.Contains("PYTHON-PRESENTAR-ERROR"))
			{
				result_description = "Error 1210: Al presentar archivo : Contiene texto 'PYTHON-PRESENTAR-ERROR'" +
					" Detalles: " + result;
				DebugLog.Write(result_description);
				return false;
			}
			else if (result.Contains("PYTHON-PRESENTAR-OK")) 
			{
				int result_pos_begin = 0;
				int result_pos_end = 0;
				result_pos_begin = result.IndexOf("PYTHON-PRESENTAR-TRANSACTION_NUMBER-BEGIN:") + "PYTHON-PRESENTAR-TRANSACTION_NUMBER-BEGIN:".Length;
				result_pos_end = result.IndexOf("PYTHON-PRESENTAR-TRANSACTION_NUMBER-END.");
				try
				{
					// A missing end marker gives a negative length, and Substring throws, caught
					// as Error 1230. Output holding ...NUMBER-BEGIN: 42
					// PYTHON-PRESENTAR-TRANSACTION_NUMBER-END. gives 42.
					transaction_number = result.Substring(result_pos_begin, result_pos_end - result_pos_begin);
					transaction_number = transaction_number.Trim();
				}
				catch
				{
					result_description = "Error 1230: Al presentar archivo : TAG del número de transacción mal calculado"; 
					DebugLog.Write(result_description);
					return false;
				}
				return true;
			}
			else
			{
				result_description = "Error 1240: Al presentar archivo : Punto nunca alcanzable. Consola: " + result;
				DebugLog.Write(result_description);
				return false;
			}
		}
		/// <summary>
		/// Builds the presentation object and the client from either the production or the test
		/// generated namespace, since their types differ. It then uploads the file bytes and
		/// returns the long transaction number as text. Every return path goes through
		/// manage_UPLOAD_free_mem, and a failure leaves transaction_number unchanged with
		/// result_description set.
		/// </summary>
		private bool manage_UPLOAD_windows(ref string result_description, ref string transaction_number, string token, string sign, string cuit, string file_name, string file)
		{
			AFIP_wsdl.presentacionFileB2B presentation = null;
			AFIP_wsdl.PresentacionProcessorMTOMServiceClient ws = null;
			AFIP_wsdl_test.presentacionFileB2B presentation_test = null;
			AFIP_wsdl_test.PresentacionProcessorMTOMServiceClient ws_test = null;
			long tmp_transaction_number = 0;

			string web_server_tag = _WEBSERVER_PRODUCTION ? " (PRODUCCION) " : " (DEMO) ";
			result_description = "";

            DebugLog.Write("_WEBSERVER_PRODUCTION: " + _WEBSERVER_PRODUCTION.ToString());

			//-----------------
			// Creamos el objeto presentación
			//-----------------
			DebugLog.Write("Creating file to presentation");
			try
			{
				if (_WEBSERVER_PRODUCTION)
				{
					presentation = new AFIP_wsdl.presentacionFileB2B();
					presentation.fileName = file_name;
					// The whole file is loaded into memory here, so a missing or unreadable file
					// fails at this step before any service call.
					presentation.presentacionDataHandler = FileToByteArray(file);
				}
				else
				{
					presentation_test = new AFIP_wsdl_test.presentacionFileB2B();
					presentation_test.fileName = file_name;
					presentation_test.presentacionDataHandler = FileToByteArray(file);
				}
			}
			catch (Exception ex)
			{
				result_description = web_server_tag + "presentation = new AFIP_wsdl.presentacionFileB2B() Error: " + ex.Message;
				DebugLog.Write(result_description);
				manage_UPLOAD_free_mem(ref presentation, ref ws, ref presentation_test, ref ws_test);
				return false;
			}

			//-------------------
			// Creamos el webservices de afip
			//-------------------
			DebugLog.Write("Create service WSdl");

			// Starts at -1, but either upload overwrites it or the method returns false, so -1 is
			// never reported.
			tmp_transaction_number = -1;

			try
			{
				if (_WEBSERVER_PRODUCTION)
				{
					//-----------------------------------------
					//  Note.
					//
					// if the the following message:
					//   The request failed with HTTP status 403: Forbidden.
					//
					// probable TP_SO does not have de server certificate in CA." +
					//"Download server certificate to path %PROGRAMFILES%\Common Files\SSL.\n" +
					//		"If the PC with Eh has not this certificate in his file ...Common Files/SSL
					// then you need add it.
					// (see -> http://servicios.afip.gob.ar/Hidra/Utilitarios/certificados.asp)
					//----------------------------------------
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
					// The TLS 1.2 setting just above is process-wide and stays in force for later
					// connections; the test branch does not set it.
					ws = new AFIP_wsdl.PresentacionProcessorMTOMServiceClient();
					DebugLog.Write("ws.upload");
					tmp_transaction_number = ws.upload(token, sign, cuit, presentation);
				}
				else
				{
					ws_test = new AFIP_wsdl_test.PresentacionProcessorMTOMServiceClient();
					DebugLog.Write("ws_test.upload");
					tmp_transaction_number = ws_test.upload(token, sign, cuit, presentation_test);
				}
			}
			catch (Exception er)
			{
				result_description = web_server_tag + "ws = new AFIP_wsdl.PresentacionProcessorMTOMServiceClient() Error: " + er.Message;
				DebugLog.Write(result_description);
				manage_UPLOAD_free_mem(ref presentation, ref ws, ref presentation_test, ref ws_test);
				return false;
			}

			//---------------------
			// Get upload transaction number
			//-------------------
			transaction_number = tmp_transaction_number.ToString();

			manage_UPLOAD_free_mem(ref presentation, ref ws, ref presentation_test, ref ws_test);
			return true;
		}

		/// <summary>
		/// Clears the caller's four variables through ref and forces a collection and finalizer
		/// run; exceptions from the collection are ignored.
		/// </summary>
		private void manage_UPLOAD_free_mem(
			ref AFIP_wsdl.presentacionFileB2B presentation, 
			ref AFIP_wsdl.PresentacionProcessorMTOMServiceClient ws, 
			ref AFIP_wsdl_test.presentacionFileB2B presentation_test, 
			ref AFIP_wsdl_test.PresentacionProcessorMTOMServiceClient ws_test
			)
		{
			presentation = null;
			ws = null;
			presentation_test = null;
			ws_test = null;

			try
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			catch {}
		}
		/// <summary>
		/// Reads the whole file into one array sized from FileInfo.Length. Closing the BinaryReader
		/// also closes the FileStream under it, and a missing file throws FileNotFoundException to
		/// the caller.
		/// </summary>
		public byte[] FileToByteArray(string fileName)
		{
			byte[] buff = null;
			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			Int64 numBytes = new FileInfo(fileName).Length;
			buff = br.ReadBytes((int)numBytes);
			br.Close();
			return buff;
		}

		
	}
}
