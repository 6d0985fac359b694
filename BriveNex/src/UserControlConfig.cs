/*
 * Loads and saves printer and AFIP settings through XmlConfig, and keeps one CUIT record through
 * an AfipCommunication built from those settings. LoadConfig reads the file into the combo boxes,
 * checkboxes and text boxes; SaveConfig loads the file again, overwrites the edited keys, saves,
 * and then stores the CUIT record. Both methods catch every exception and log it with DebugLog.
 * The file-picker and printer-test handlers reactivate the parent form after their dialog closes,
 * but only once SetWindowParent has supplied it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// Settings panel shown by WinFormMain's Configurar button. It edits what XmlConfig.Save
    /// persists, registers a CUIT with its private key and certificate for the AFIP
    /// presentations, and tests the printer.
    /// </summary>
    public class UserControlConfig : UserControl
    {
        /// <summary>
        /// Stays null until SetWindowParent is called; until then _activate_parent does nothing.
        /// </summary>
        private WinFormMain _parent = null;

        private TableLayoutPanel panel_settings;
        private Label label_printer;
        private Label label_port;
        private Label label_baudrate;
        private Label label_afip;
        private Label label_company;
        private Label label_cuit;
        private Label label_cuit_afip;
        private Label label_private_key;
        private Label label_signer;
        public ComboBox combo_port;
        public ComboBox combo_baudrate;
        public CheckBox check_download_custom_periods;
        public CheckBox check_log_printer_communication;
        public CheckBox check_afip_production;
        public Button btn_test_printer;
        public TextBox txt_company;
        public TextBox txt_cuit;
        public TextBox txt_cuit_afip;
        public TextBox txt_private_key;
        public TextBox txt_signer;
        private Button btn_private_key;
        private Button btn_signer;

        public UserControlConfig()
        {
            InitializeComponent();
        }

        public void SetWindowParent(WinFormMain parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Fills the panel from the settings file and from the first registered CUIT. Returns
        /// false when reading them throws.
        /// </summary>
        public bool LoadConfig()
        {
            try
            {
                XmlConfig config = new XmlConfig();
                config.Load();

                // XmlConfig stores USB as port 0.
                combo_port.Text = (config._SETTING_XML_PRINTER_PORT.Trim() == "0") ? "USB" : config._SETTING_XML_PRINTER_PORT;
                combo_baudrate.Text = config._SETTING_XML_PRINTER_BAUDRATE;
                // Convert.ToBoolean accepts "True"/"False" in any case and maps null to false; any
                // other text throws FormatException, which stops loading here with the remaining
                // fields untouched and a false result.
                check_download_custom_periods.Checked = Convert.ToBoolean(config._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS);
                check_log_printer_communication.Checked = Convert.ToBoolean(config._SETTING_XML_LOG_PRINTER_COMMUNICATION);
                check_afip_production.Checked = Convert.ToBoolean(config._SETTING_XML_AFIP_WEBSERVER_PRODUCTION);

                AfipCommunication.CuitInfo info = new AfipCommunication.CuitInfo();
                // A null list leaves the fields of a new CuitInfo; an empty list makes
                // info_list[0] throw, so LoadConfig returns false. Only the first record is shown:
                // with two CUITs registered, the second never reaches the panel.
                List<AfipCommunication.CuitInfo> info_list = _afip_communication(config).GetCuitInfoList();
                if (info_list != null)
                {
                    info = info_list[0];
                }
                txt_company.Text = info.company;
                txt_cuit.Text = info.cuit;
                txt_cuit_afip.Text = info.cuit_afip;
                txt_private_key.Text = info.private_key_file_name;
                txt_signer.Text = info.signer_file_name;
            }
            catch (Exception ex)
            {
                DebugLog.Write("UserControlConfig.LoadConfig() - Error: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the panel back to the settings file, and registers the CUIT when one is given.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                XmlConfig config = new XmlConfig();
                // Loading first keeps every setting this panel does not edit, such as the AFIP
                // folder and unique id, at its stored value when Save writes the file.
                config.Load();

                config._SETTING_XML_PRINTER_PORT = combo_port.Text;
                config._SETTING_XML_PRINTER_BAUDRATE = combo_baudrate.Text;
                // bool.ToString writes "True" or "False", the forms that LoadConfig reads back
                // with Convert.ToBoolean.
                config._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = check_download_custom_periods.Checked.ToString();
                config._SETTING_XML_LOG_PRINTER_COMMUNICATION = check_log_printer_communication.Checked.ToString();
                config._SETTING_XML_AFIP_WEBSERVER_PRODUCTION = check_afip_production.Checked.ToString();
                config.Save();

                // A blank CUIT skips registration; only the settings above are saved.
                if (txt_cuit.Text.Trim() != "")
                {
                    AfipCommunication.CuitInfo info = new AfipCommunication.CuitInfo();
                    info.company = txt_company.Text.Trim();
                    info.cuit = txt_cuit.Text.Trim();
                    info.cuit_afip = txt_cuit_afip.Text.Trim();
                    info.private_key_file_name = txt_private_key.Text.Trim();
                    info.signer_file_name = txt_signer.Text.Trim();
                    // The config already holds the new production flag here, so the CUIT is stored
                    // under the server choice just saved. A false result is shown to the user,
                    // while exceptions only reach the log.
                    if (!_afip_communication(config).UpdateCuitInfo(info))
                    {
                        MessageBox.Show("No se pudo guardar la información del CUIT " + info.cuit, "Configurar");
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Write("UserControlConfig.SaveConfig() - Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Built fresh on every call from the given config's production flag, AFIP folder and
        /// unique id, with the four trailing arguments passed as empty strings.
        /// </summary>
        private AfipCommunication _afip_communication(XmlConfig config)
        {
            return new AfipCommunication(config._SETTING_XML_AFIP_WEBSERVER_PRODUCTION, config._SETTING_XML_FOLDER_AFIP_COMMUNICATION, config._SETTING_XML_CUSTOMER_TRA_unique_id, "", "", "", "");
        }

        private void btn_test_printer_Click(object sender, EventArgs e)
        {
            string result = "";
            try
            {
                // Uses the port and baud text as currently typed rather than the saved values, so
                // an unsaved change can be tested; any exception becomes the message shown.
                PrinterCommunication printer = new PrinterCommunication(combo_port.Text, combo_baudrate.Text);
                result = printer.TestPrinter();
            }
            catch (Exception ex)
            {
                result = "Error: " + ex.Message;
            }

            MessageBox.Show(result, "Probar impresora");
            _activate_parent();
        }

        private void btn_private_key_Click(object sender, EventArgs e)
        {
            _select_file(txt_private_key, "Clave privada (*.key;*.rsa;*.pem)|*.key;*.rsa;*.pem|Todos los archivos (*.*)|*.*");
        }

        private void btn_signer_Click(object sender, EventArgs e)
        {
            _select_file(txt_signer, "Certificado (*.crt;*.pem;*.pfx)|*.crt;*.pem;*.pfx|Todos los archivos (*.*)|*.*");
        }

        private void _select_file(TextBox target, string filter)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                // Cancelling leaves the text box as it was.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    target.Text = dialog.FileName;
                }
            }
            _activate_parent();
        }

        private void _activate_parent()
        {
            if (_parent != null)
            {
                _parent.ActiveThisForm_AfterOtherActivity();
            }
        }

        /// <summary>
        /// Lays the panel out as a three-column table: 230 px labels, a stretching input column,
        /// and 50 px for the browse buttons. Rows 0 to 12 are fixed at 30 px each, and a final
        /// percent row absorbs the leftover height. Adding a control needs a matching row style and
        /// a RowCount change.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_settings = new TableLayoutPanel();
            this.label_printer = new Label();
            this.label_port = new Label();
            this.combo_port = new ComboBox();
            this.label_baudrate = new Label();
            this.combo_baudrate = new ComboBox();
            this.check_download_custom_periods = new CheckBox();
            this.check_log_printer_communication = new CheckBox();
            this.check_afip_production = new CheckBox();
            this.btn_test_printer = new Button();
            this.label_afip = new Label();
            this.label_company = new Label();
            this.txt_company = new TextBox();
            this.label_cuit = new Label();
            this.txt_cuit = new TextBox();
            this.label_cuit_afip = new Label();
            this.txt_cuit_afip = new TextBox();
            this.label_private_key = new Label();
            this.txt_private_key = new TextBox();
            this.btn_private_key = new Button();
            this.label_signer = new Label();
            this.txt_signer = new TextBox();
            this.btn_signer = new Button();
            this.panel_settings.SuspendLayout();
            this.SuspendLayout();
            // panel_settings
            this.panel_settings.ColumnCount = 3;
            this.panel_settings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230F));
            this.panel_settings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panel_settings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            this.panel_settings.Controls.Add(this.label_printer, 0, 0);
            this.panel_settings.Controls.Add(this.label_port, 0, 1);
            this.panel_settings.Controls.Add(this.combo_port, 1, 1);
            this.panel_settings.Controls.Add(this.label_baudrate, 0, 2);
            this.panel_settings.Controls.Add(this.combo_baudrate, 1, 2);
            this.panel_settings.Controls.Add(this.check_download_custom_periods, 1, 3);
            this.panel_settings.Controls.Add(this.check_log_printer_communication, 1, 4);
            this.panel_settings.Controls.Add(this.btn_test_printer, 1, 5);
            this.panel_settings.Controls.Add(this.label_afip, 0, 6);
            this.panel_settings.Controls.Add(this.check_afip_production, 1, 7);
            this.panel_settings.Controls.Add(this.label_company, 0, 8);
            this.panel_settings.Controls.Add(this.txt_company, 1, 8);
            this.panel_settings.Controls.Add(this.label_cuit, 0, 9);
            this.panel_settings.Controls.Add(this.txt_cuit, 1, 9);
            this.panel_settings.Controls.Add(this.label_cuit_afip, 0, 10);
            this.panel_settings.Controls.Add(this.txt_cuit_afip, 1, 10);
            this.panel_settings.Controls.Add(this.label_private_key, 0, 11);
            this.panel_settings.Controls.Add(this.txt_private_key, 1, 11);
            this.panel_settings.Controls.Add(this.btn_private_key, 2, 11);
            this.panel_settings.Controls.Add(this.label_signer, 0, 12);
            this.panel_settings.Controls.Add(this.txt_signer, 1, 12);
            this.panel_settings.Controls.Add(this.btn_signer, 2, 12);
            this.panel_settings.Dock = DockStyle.Fill;
            this.panel_settings.AutoScroll = true;
            this.panel_settings.Location = new System.Drawing.Point(0, 0);
            this.panel_settings.Name = "panel_settings";
            this.panel_settings.RowCount = 14;
            for (int row = 0; row < 13; row++)
            {
                this.panel_settings.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            }
            this.panel_settings.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.panel_settings.Size = new System.Drawing.Size(1025, 361);
            this.panel_settings.TabIndex = 0;
            // label_printer
            this.label_printer.AutoSize = true;
            this.label_printer.Margin = new Padding(6, 8, 6, 3);
            this.label_printer.Name = "label_printer";
            this.label_printer.Text = "Impresora fiscal";
            // label_port
            this.label_port.AutoSize = true;
            this.label_port.Margin = new Padding(6, 8, 6, 3);
            this.label_port.Name = "label_port";
            this.label_port.Text = "Puerto:";
            // combo_port
            this.combo_port.DropDownStyle = ComboBoxStyle.DropDown;
            this.combo_port.Items.AddRange(new object[] { "USB", "1", "2", "3", "4", "5", "6", "7", "8", "9" });
            this.combo_port.Margin = new Padding(3);
            this.combo_port.Name = "combo_port";
            this.combo_port.Size = new System.Drawing.Size(120, 21);
            this.combo_port.TabIndex = 0;
            // label_baudrate
            this.label_baudrate.AutoSize = true;
            this.label_baudrate.Margin = new Padding(6, 8, 6, 3);
            this.label_baudrate.Name = "label_baudrate";
            this.label_baudrate.Text = "Velocidad (baudios):";
            // combo_baudrate
            this.combo_baudrate.DropDownStyle = ComboBoxStyle.DropDown;
            this.combo_baudrate.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            this.combo_baudrate.Margin = new Padding(3);
            this.combo_baudrate.Name = "combo_baudrate";
            this.combo_baudrate.Size = new System.Drawing.Size(120, 21);
            this.combo_baudrate.TabIndex = 1;
            // check_download_custom_periods
            this.check_download_custom_periods.AutoSize = true;
            this.check_download_custom_periods.Name = "check_download_custom_periods";
            this.check_download_custom_periods.TabIndex = 2;
            this.check_download_custom_periods.Text = "Habilitar descargas de períodos personalizados";
            // check_log_printer_communication
            this.check_log_printer_communication.AutoSize = true;
            this.check_log_printer_communication.Name = "check_log_printer_communication";
            this.check_log_printer_communication.TabIndex = 3;
            this.check_log_printer_communication.Text = "Registrar la comunicación con la impresora (log)";
            // btn_test_printer
            this.btn_test_printer.FlatStyle = FlatStyle.Flat;
            this.btn_test_printer.Name = "btn_test_printer";
            this.btn_test_printer.Margin = new Padding(3, 1, 3, 1);
            this.btn_test_printer.Size = new System.Drawing.Size(180, 28);
            this.btn_test_printer.TabIndex = 4;
            this.btn_test_printer.Text = "&Probar impresora";
            this.btn_test_printer.UseVisualStyleBackColor = true;
            this.btn_test_printer.Click += new System.EventHandler(this.btn_test_printer_Click);
            // label_afip
            this.label_afip.AutoSize = true;
            this.label_afip.Margin = new Padding(6, 8, 6, 3);
            this.label_afip.Name = "label_afip";
            this.label_afip.Text = "Presentación ante AFIP";
            // check_afip_production
            this.check_afip_production.AutoSize = true;
            this.check_afip_production.Name = "check_afip_production";
            this.check_afip_production.TabIndex = 5;
            this.check_afip_production.Text = "Usar el servidor de producción de AFIP";
            // label_company
            this.label_company.AutoSize = true;
            this.label_company.Margin = new Padding(6, 8, 6, 3);
            this.label_company.Name = "label_company";
            this.label_company.Text = "Empresa:";
            // txt_company
            this.txt_company.Dock = DockStyle.Fill;
            this.txt_company.Name = "txt_company";
            this.txt_company.TabIndex = 6;
            // label_cuit
            this.label_cuit.AutoSize = true;
            this.label_cuit.Margin = new Padding(6, 8, 6, 3);
            this.label_cuit.Name = "label_cuit";
            this.label_cuit.Text = "CUIT:";
            // txt_cuit
            this.txt_cuit.Dock = DockStyle.Fill;
            this.txt_cuit.Name = "txt_cuit";
            this.txt_cuit.TabIndex = 7;
            // label_cuit_afip
            this.label_cuit_afip.AutoSize = true;
            this.label_cuit_afip.Margin = new Padding(6, 8, 6, 3);
            this.label_cuit_afip.Name = "label_cuit_afip";
            this.label_cuit_afip.Text = "CUIT que presenta:";
            // txt_cuit_afip
            this.txt_cuit_afip.Dock = DockStyle.Fill;
            this.txt_cuit_afip.Name = "txt_cuit_afip";
            this.txt_cuit_afip.TabIndex = 8;
            // label_private_key
            this.label_private_key.AutoSize = true;
            this.label_private_key.Margin = new Padding(6, 8, 6, 3);
            this.label_private_key.Name = "label_private_key";
            this.label_private_key.Text = "Clave privada:";
            // txt_private_key
            this.txt_private_key.Dock = DockStyle.Fill;
            this.txt_private_key.Name = "txt_private_key";
            this.txt_private_key.TabIndex = 9;
            // btn_private_key
            this.btn_private_key.FlatStyle = FlatStyle.Flat;
            this.btn_private_key.Name = "btn_private_key";
            this.btn_private_key.Margin = new Padding(3, 1, 3, 1);
            this.btn_private_key.Size = new System.Drawing.Size(44, 28);
            this.btn_private_key.TabIndex = 10;
            this.btn_private_key.Text = "...";
            this.btn_private_key.Click += new System.EventHandler(this.btn_private_key_Click);
            // label_signer
            this.label_signer.AutoSize = true;
            this.label_signer.Margin = new Padding(6, 8, 6, 3);
            this.label_signer.Name = "label_signer";
            this.label_signer.Text = "Certificado:";
            // txt_signer
            this.txt_signer.Dock = DockStyle.Fill;
            this.txt_signer.Name = "txt_signer";
            this.txt_signer.TabIndex = 11;
            // btn_signer
            this.btn_signer.FlatStyle = FlatStyle.Flat;
            this.btn_signer.Name = "btn_signer";
            this.btn_signer.Margin = new Padding(3, 1, 3, 1);
            this.btn_signer.Size = new System.Drawing.Size(44, 28);
            this.btn_signer.TabIndex = 12;
            this.btn_signer.Text = "...";
            this.btn_signer.Click += new System.EventHandler(this.btn_signer_Click);
            // UserControlConfig
            this.Controls.Add(this.panel_settings);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "UserControlConfig";
            this.Size = new System.Drawing.Size(1025, 361);
            this.panel_settings.ResumeLayout(false);
            this.panel_settings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
