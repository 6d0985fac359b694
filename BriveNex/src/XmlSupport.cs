/*
 * Gives XmlConfig element-level access to its settings file. GetValue streams through the file
 * with an XmlReader and returns the first text met after the first start tag with the given name,
 * at any depth; it returns "" for a missing element, an empty element or any error. SetValue loads
 * the whole document, replaces the text of the first direct child of the root with that name, and
 * saves. When no such child exists or anything fails, AppendValue adds a new element as the root's
 * last child, first creating a minimal file if none exists.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace BriveNex
{
    /// <summary>
    /// Reads and writes the text of single elements in one XML file whose root is &lt;VelsaRex&gt;.
    /// Every call opens the file afresh, and nothing is cached between calls.
    /// </summary>
    class XmlSupport
    {
        private string _xml_file = null;
        /// <summary>
        /// Must match the root written by both _xml_head methods; SetValue searches only the
        /// children of this node.
        /// </summary>
        private string _MAIN_NODE_XML = "VelsaRex";

        public XmlSupport(string filename)
        {
            _xml_file = filename;
        }

        /// <summary>
        /// Example: with &lt;printer_baudrate&gt;9600&lt;/printer_baudrate&gt; it returns "9600",
        /// and with &lt;printer_baudrate&gt;&lt;/printer_baudrate&gt; it reaches the end tag first
        /// and returns "". Names match case-sensitively.
        /// </summary>
        public string GetValue(string element)
        {
            XmlReader xml = null;
            string result = "";

            try
            {
                xml = XmlReader.Create(_xml_file);

                bool bFoundRecord = false;

                while (xml.Read())
                {
                    switch (xml.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (xml.Name == element)
                                bFoundRecord = true;
                            // An empty element such as <a/> has no EndElement of its own.
                            if (xml.Name == element && xml.IsEmptyElement)
                                goto case XmlNodeType.EndElement;
                            break;

                        case XmlNodeType.Text:
                            if (bFoundRecord)
                            {
                                // Value is unescaped, so "R&amp;D" in the file comes back as
                                // "R&D". Whitespace between elements arrives as Whitespace nodes,
                                // not Text, and is passed over.
                                result = xml.Value;

                                try
                                {
                                    xml.Close();
                                    xml = null;
                                    System.GC.Collect();
                                    System.GC.WaitForPendingFinalizers();
                                }
                                catch
                                {
                                }

                                return result;
                            }
                            break;

                        case XmlNodeType.EndElement:
                            if (bFoundRecord)
                            {
                                try
                                {
                                    xml.Close();
                                    xml = null;
                                    System.GC.Collect();
                                    System.GC.WaitForPendingFinalizers();
                                }
                                catch
                                {
                                }


                                return "";
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }


            try
            {
                if (xml != null) { xml.Close(); }
                xml = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch
            {
            }

            return "";
        }




        /// <summary>
        /// A null value returns true and leaves the file unchanged. The element is looked for only
        /// among direct children of the root, and the first match gets the new text.
        /// </summary>
        public bool SetValue(string element, string value)
        {
            FileStream fs = null;
            XmlDocument xmlDoc = null;
            XmlNode appSettingsNode = null;

            bool brtn = false;

            if (value == null)
                return true;


            //read file
            try
            {
                // The stream is closed before Save writes to the same path. A missing file throws
                // here, which leads through the catch to AppendValue, and that creates the file.
                using (fs = new FileStream(_xml_file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(fs);
                }

                try
                {
                    fs = null;
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    DebugLog.Write("SetValue()  fs = null  - Error: " + ex.Message);
                }


                // If the root is not named VelsaRex, this is null and the loop throws. The catch
                // then leads to AppendValue.
                appSettingsNode = xmlDoc.SelectSingleNode(_MAIN_NODE_XML);
                foreach (XmlNode childNode in appSettingsNode)
                {
                    if (childNode.Name == element)
                    {
                        brtn = true;
                        // The value is stored as text, escaped like AppendValue does.
                        childNode.InnerText = value;

                        // Saved at once for the first match, so a later element with the same name
                        // keeps its old text.
                        xmlDoc.Save(_xml_file);
                        break;
                    }
                }


            }
            catch (Exception ex)
            {
                DebugLog.Write("SetValue()  search element -  Error: " + ex.Message);
                brtn = false;
            }



            try
            {
                appSettingsNode = null;
                xmlDoc = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                DebugLog.Write("SetValue()  appSettingsNode = null -  Error: " + ex.Message);
            }


            if (!brtn)
            {
                // Reached for a missing element and for every caught failure, so in those cases
                // the return value is AppendValue's.
                return AppendValue(element, value);
            }

            return true;

        }




        /// <summary>
        /// A file created here has only the root, without the version element that a new XmlConfig
        /// file carries.
        /// </summary>
        private bool AppendValue(string element, string value)
        {
            FileStream fs = null;
            XmlDocument xmlDoc = null;

            XmlElement xmlNewElement = null;
            XmlNode root = null;

            if (!File.Exists(_xml_file))
            {
                //Create
                StreamWriter StreamOut = null;
                try
                {
                    using (StreamOut = new StreamWriter(_xml_file))
                    {
                        _xml_head(ref StreamOut);
                        _xml_tail(ref StreamOut);
                        StreamOut.Flush();
                    }

                    StreamOut.Dispose();
                }
                catch (Exception)
                {
                }
            }


            //read file
            try
            {
                using (fs = new FileStream(_xml_file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(fs);
                }


                try
                {
                    fs = null;
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    DebugLog.Write("AppendValue()  fs = null  - Error: " + ex.Message);
                }



                // An invalid element name makes CreateElement throw, and the method then returns
                // false without saving.
                xmlNewElement = xmlDoc.CreateElement(element);
                xmlNewElement.InnerText = value;
                root = xmlDoc.DocumentElement;
                // InsertAfter with a null reference node inserts at the start, so an empty root
                // still receives the element; otherwise the element becomes the last child.
                root.InsertAfter(xmlNewElement, root.LastChild);

                xmlDoc.Save(_xml_file);


                root = null;
                xmlNewElement = null;
                xmlDoc = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                DebugLog.Write("AppendValue()  close 1 file and free objects -  Error: " + ex.Message);

                try
                {
                    root = null;
                    xmlNewElement = null;
                    xmlDoc = null;
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                catch (Exception ex2)
                {
                    DebugLog.Write("AppendValue()  close 2 file and free objects -  Error: " + ex2.Message);
                }

                return false;
            }

            return true;
        }



        private void _xml_head(ref StreamWriter file)
        {
            file.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            file.WriteLine("<VelsaRex>");
        }

        private void _xml_tail(ref StreamWriter file)
        {
            file.WriteLine("</VelsaRex>");
        }
    }
}
