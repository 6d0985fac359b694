/*
 * Static helpers for keys and CMS data. CreatePrivateKey writes a fresh 2048-bit RSA key as .NET
 * XML into the configured support folder, and Decode_cms_file turns a base64 CMS file into the
 * text it wraps. GetUTF8String, with the StartsWith byte extension, drops a leading UTF-8 byte
 * order mark while decoding, and RemoveXmlBom cleans a string so it starts at the first XML tag.
 */
using System;
using System.Collections.Generic;

using System.Text;

using System.Security.Cryptography;

using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

namespace BriveNex
{
	static class CryptoTools
	{
		public static bool CreatePrivateKey()
		{
			RSACryptoServiceProvider csp = new RSACryptoServiceProvider(2048);
			// ToXmlString(true) includes the private parameters, so the written file holds the
			// full private key, not only the public half.
			string privKey = csp.ToXmlString(true);

			// The key stays in the program's own AFIP folder, under the configured key file name.
			XmlConfig config = new XmlConfig();
			config.Load();
			Directory.CreateDirectory(config._SETTING_XML_FOLDER_AFIP_COMMUNICATION);
			StreamWriter s = System.IO.File.CreateText(Path.Combine(config._SETTING_XML_FOLDER_AFIP_COMMUNICATION, config._SETTING_XML_CUSTOMER_TRA_private_key_file_name));
			s.Write(privKey);
			s.Flush();
			s.Close();
			s.Dispose();
			s = null;

			csp.Dispose();
			csp = null;

			X509Certificate2 cert2 = new X509Certificate2();

			X509Certificate cert = X509Certificate.CreateFromSignedFile(@"c:\clave_privada.txt");

			cert2.Import(cert.GetRawCertData());

			Byte[] wCert = cert2.Export(X509ContentType.Pfx);

			return true;
		}
		public static bool CreateCSR()
		{
			return true;
		}

		public static string GetUTF8String(byte[] data)
		{
			Byte[] bom = Encoding.UTF8.GetPreamble();
			if (data.StartsWith(bom))
			{
				return Encoding.UTF8.GetString(data, bom.Length, data.Length - bom.Length);
			}
			return Encoding.UTF8.GetString(data);
		}
		/// <summary>
		/// Compares only the leading bytes: an empty prefix always matches, and a shorter array
		/// never does.
		/// </summary>
		public static bool StartsWith(this byte[] thisArray, byte[] otherArray)
		{
			if (thisArray.Length < otherArray.Length)
			{
				return false;
			}
			for (int i = 0; i < otherArray.Length; i++)
			{

				if (thisArray[i] != otherArray[i])
				{
					return false;
				}
			}
			return true;
		}

		public static string Decode_cms_file(string file_full_name)
		{
			string xml_encoded;
			
			xml_encoded = System.IO.File.ReadAllText(file_full_name, Encoding.UTF8);
			
			// Removes newlines and the PEM-style armor lines before decoding the base64 body;
			// leftover carriage returns are skipped by FromBase64String as whitespace.
			xml_encoded = xml_encoded.Replace("\n", "").Replace("-----BEGIN CMS-----", "").Replace("-----END CMS-----", "");

			SignedCms signedCms = null;
			try
			{
				signedCms = new SignedCms();
				signedCms.Decode(Convert.FromBase64String(xml_encoded));
			}
			catch (Exception ex01)
			{
				DebugLog.Write("Decode_cms_file() - Error1: " + ex01.Message);
				return "";
			}

			string xml_info = "";
			try
			{
				xml_info = GetUTF8String(signedCms.ContentInfo.Content);
			}
			catch
			{
				DebugLog.Write("Decode_cms_file() - Error2: to build xml_info");
				return "";
			}
            
			return xml_info;
        }
		/// <summary>
		/// Trims, then drops everything before the first '&lt;', so " x&lt;a/&gt;" becomes
		/// "&lt;a/&gt;"; text without any '&lt;' is kept whole. A byte order mark still at the
		/// start is removed, and all NUL characters are deleted; on error the result is empty.
		/// </summary>
		public static string RemoveXmlBom(string p)
		{
			p = p.Trim();

            int index = p.IndexOf('<');
            if (index > 0)
            {
                p = p.Substring(index, p.Length - index);
            }
            
			try
			{
				
				var byteOrderMarkUtf8 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
				if (p.StartsWith(byteOrderMarkUtf8, StringComparison.Ordinal))
				{
					p = p.Remove(0, byteOrderMarkUtf8.Length);
				}
				p = p.Replace("\0", "");
			}
			catch (Exception ex01)
			{
				p = "";
				DebugLog.Write("RemoveXmlBom() - Error: " + ex01.Message);
			}
            
			return p;
		}
		
	}
}
