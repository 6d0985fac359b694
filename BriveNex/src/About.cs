/*
 * Builds the about dialog. The constructor stores the downloads folder and the manual path, lays
 * out the controls, and then fills the read-only boxes. Those values come from program constants
 * and from a version query to the native printer library. Three clickable labels each launch an
 * external target through the shell: the downloads folder, Manual.pdf inside that folder, and a
 * fixed web page.
 */
namespace BriveNex {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Modal about box: product and version data, the downloads folder and contact details, plus
    /// links to the folder, the manual and a web page.
    /// </summary>
    internal class About : Form {
        private Panel panel2;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label9;
        public TextBox txt_producto;
        private Label label1;
        public TextBox txt_version;
        private Label label2;
        public TextBox txt_dll_version;
        private Label label3;
        private Label label4;
        public TextBox txt_copyright;
        public TextBox txt_contacto;
        private Label label5;
        private TableLayoutPanel tableLayoutPanel5;
        private Button button1;
        public TextBox txt_descarga;
        private TableLayoutPanel tableLayoutPanel4;
        private Label label7;
        private Label label6;
        private TableLayoutPanel EPSONLOGOMAIN;
        private TableLayoutPanel tableLayoutPanelEPSONLOGO;
        private Label lbl_MivolixLogo2;
        private Label lbl_MivolixLogo1;
        private PictureBox pictureBoxEPSONLOGO;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Shown in the downloads box and used by two links: label3 opens this folder, and label7
        /// looks for Manual.pdf inside it.
        /// </summary>
        private string _path_my_documents = "";
        private string _fullname_manual = "";

        public About(string path_my_documents, string manual_full_name) {
            // The paths must be stored before the init calls, because InitializeOtherComponent
            // reads the folder path when it fills txt_descarga.
            this._path_my_documents = path_my_documents;
            this._fullname_manual = manual_full_name;
            this.InitializeComponent();
            this.InitializeOtherComponent();
            // Runs after both init steps, so the accept button has keyboard focus once the form is
            // built.
            this.button1.Focus();
        }

        /// <summary>
        /// Must run after InitializeComponent, since it writes to text boxes and hides controls
        /// that are only created there.
        /// </summary>
        private void InitializeOtherComponent() {
            string dllVersion = "";
            try {
                // The printer object is created only to ask the native library for its version.
                // Any failure lands in the catch, so the dialog still opens and shows an error
                // text in the version box.
                PrinterCommunication printer = new PrinterCommunication("0", "115200");
                dllVersion = printer.GetDllVersion();
            }
            catch (Exception) {
                // The version box is multiline and 36 pixels high, so this longer fallback text
                // can wrap instead of being cut off.
                dllVersion = "(Error!: al buscar 'libMivolixFiscalInterface.so'";
            }

            this.txt_producto.Text = Program.APP_PRODUCT;
            this.txt_version.Text = Program.APP_VERSION;
            this.txt_descarga.Text = this._path_my_documents;
            this.txt_dll_version.Text = dllVersion;
            this.txt_copyright.Text = "MIVOLIX LATIN AMERICA";
            // The two line breaks leave a blank line between the two contact entries in the
            // multiline contact box.
            this.txt_contacto.Text = "soporte@fiscal-support.example" + Environment.NewLine + Environment.NewLine + "0054 - 11-5555-0100";

            // Only one logo is shown: the text labels on Linux, the embedded image elsewhere.
            if (Tools.Runtime_OS_is_linux()) {
                this.pictureBoxEPSONLOGO.Hide();
            }
            else {
                this.tableLayoutPanelEPSONLOGO.Hide();
            }
        }

        /// <summary>
        /// Builds a three-row grid: a 79-pixel dark logo band on top, a stretching middle, and an
        /// 18-pixel dark footer. The middle holds the six label and value rows, then the strip with
        /// the links and the button. Layout is suspended while the controls are configured and
        /// resumed at the end.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(About));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.EPSONLOGOMAIN = new TableLayoutPanel();
            this.tableLayoutPanelEPSONLOGO = new TableLayoutPanel();
            this.lbl_MivolixLogo2 = new Label();
            this.lbl_MivolixLogo1 = new Label();
            this.pictureBoxEPSONLOGO = new PictureBox();
            this.panel2 = new Panel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.label9 = new Label();
            this.txt_producto = new TextBox();
            this.label1 = new Label();
            this.txt_version = new TextBox();
            this.label2 = new Label();
            this.txt_dll_version = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.txt_copyright = new TextBox();
            this.txt_contacto = new TextBox();
            this.label5 = new Label();
            this.txt_descarga = new TextBox();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.button1 = new Button();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label7 = new Label();
            this.label6 = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.EPSONLOGOMAIN.SuspendLayout();
            this.tableLayoutPanelEPSONLOGO.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxEPSONLOGO)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 79F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            this.tableLayoutPanel1.Size = new Size(625, 395);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(30, 30, 30);
            this.panel1.Controls.Add(this.EPSONLOGOMAIN);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(619, 73);
            this.panel1.TabIndex = 27;
            // 
            // EPSONLOGOMAIN
            // 
            this.EPSONLOGOMAIN.ColumnCount = 2;
            this.EPSONLOGOMAIN.ColumnStyles.Add(new ColumnStyle());
            this.EPSONLOGOMAIN.ColumnStyles.Add(new ColumnStyle());
            this.EPSONLOGOMAIN.Controls.Add(this.tableLayoutPanelEPSONLOGO, 0, 0);
            this.EPSONLOGOMAIN.Controls.Add(this.pictureBoxEPSONLOGO, 1, 0);
            this.EPSONLOGOMAIN.Location = new Point(8, 8);
            this.EPSONLOGOMAIN.Name = "EPSONLOGOMAIN";
            this.EPSONLOGOMAIN.RowCount = 1;
            this.EPSONLOGOMAIN.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.EPSONLOGOMAIN.Size = new Size(524, 58);
            this.EPSONLOGOMAIN.TabIndex = 3;
            // 
            // tableLayoutPanelEPSONLOGO
            // 
            this.tableLayoutPanelEPSONLOGO.ColumnCount = 1;
            this.tableLayoutPanelEPSONLOGO.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelEPSONLOGO.Controls.Add(this.lbl_MivolixLogo2, 0, 1);
            this.tableLayoutPanelEPSONLOGO.Controls.Add(this.lbl_MivolixLogo1, 0, 0);
            this.tableLayoutPanelEPSONLOGO.Dock = DockStyle.Fill;
            this.tableLayoutPanelEPSONLOGO.Location = new Point(3, 3);
            this.tableLayoutPanelEPSONLOGO.Name = "tableLayoutPanelEPSONLOGO";
            this.tableLayoutPanelEPSONLOGO.RowCount = 2;
            this.tableLayoutPanelEPSONLOGO.RowStyles.Add(new RowStyle(SizeType.Absolute, 37F));
            this.tableLayoutPanelEPSONLOGO.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            this.tableLayoutPanelEPSONLOGO.Size = new Size(245, 52);
            this.tableLayoutPanelEPSONLOGO.TabIndex = 3;
            // 
            // lbl_MivolixLogo2
            // 
            this.lbl_MivolixLogo2.AutoSize = true;
            this.lbl_MivolixLogo2.BackColor = Color.FromArgb(30, 30, 30);
            this.lbl_MivolixLogo2.Dock = DockStyle.Fill;
            this.lbl_MivolixLogo2.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbl_MivolixLogo2.ForeColor = Color.White;
            this.lbl_MivolixLogo2.Location = new Point(0, 37);
            this.lbl_MivolixLogo2.Margin = new Padding(0);
            this.lbl_MivolixLogo2.Name = "lbl_MivolixLogo2";
            this.lbl_MivolixLogo2.Size = new Size(245, 15);
            this.lbl_MivolixLogo2.TabIndex = 4;
            this.lbl_MivolixLogo2.Text = "EXCEED YOUR VISION";
            // 
            // lbl_MivolixLogo1
            // 
            this.lbl_MivolixLogo1.AutoSize = true;
            this.lbl_MivolixLogo1.BackColor = Color.FromArgb(30, 30, 30);
            this.lbl_MivolixLogo1.Font = new Font("Lucida Console", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbl_MivolixLogo1.ForeColor = Color.White;
            this.lbl_MivolixLogo1.Location = new Point(0, 0);
            this.lbl_MivolixLogo1.Margin = new Padding(0);
            this.lbl_MivolixLogo1.Name = "lbl_MivolixLogo1";
            this.lbl_MivolixLogo1.Size = new Size(120, 35);
            this.lbl_MivolixLogo1.TabIndex = 3;
            this.lbl_MivolixLogo1.Text = "MIVOLIX";
            // 
            // pictureBoxEPSONLOGO
            // 
            this.pictureBoxEPSONLOGO.Dock = DockStyle.Fill;
            this.pictureBoxEPSONLOGO.Image = ((Image)(resources.GetObject("pictureBoxEPSONLOGO.Image")));
            this.pictureBoxEPSONLOGO.Location = new Point(251, 0);
            this.pictureBoxEPSONLOGO.Margin = new Padding(0);
            this.pictureBoxEPSONLOGO.Name = "pictureBoxEPSONLOGO";
            this.pictureBoxEPSONLOGO.Size = new Size(273, 58);
            this.pictureBoxEPSONLOGO.TabIndex = 4;
            this.pictureBoxEPSONLOGO.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(30, 30, 30);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(3, 380);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(619, 12);
            this.panel2.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 82);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 41F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new Size(619, 292);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.96315F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.03685F));
            this.tableLayoutPanel3.Controls.Add(this.label9, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.txt_producto, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.txt_version, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.txt_dll_version, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.label4, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.txt_copyright, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.txt_contacto, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.txt_descarga, 1, 3);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 6;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 47F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 8F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Size = new Size(613, 245);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(8, 8);
            this.label9.Margin = new Padding(8);
            this.label9.Name = "label9";
            this.label9.Size = new Size(68, 11);
            this.label9.TabIndex = 12;
            this.label9.Text = "Producto:";
            // 
            // txt_producto
            // 
            this.txt_producto.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_producto.BorderStyle = BorderStyle.None;
            this.txt_producto.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txt_producto.Location = new Point(164, 5);
            this.txt_producto.Margin = new Padding(5);
            this.txt_producto.Name = "txt_producto";
            this.txt_producto.ReadOnly = true;
            this.txt_producto.Size = new Size(444, 12);
            this.txt_producto.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(8, 35);
            this.label1.Margin = new Padding(8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(61, 11);
            this.label1.TabIndex = 14;
            this.label1.Text = "Versión:";
            // 
            // txt_version
            // 
            this.txt_version.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_version.BorderStyle = BorderStyle.None;
            this.txt_version.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txt_version.Location = new Point(164, 32);
            this.txt_version.Margin = new Padding(5);
            this.txt_version.Name = "txt_version";
            this.txt_version.ReadOnly = true;
            this.txt_version.Size = new Size(444, 12);
            this.txt_version.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(8, 63);
            this.label2.Margin = new Padding(8);
            this.label2.Name = "label2";
            this.label2.Size = new Size(89, 11);
            this.label2.TabIndex = 16;
            this.label2.Text = "Versión DLL:";
            // 
            // txt_dll_version
            // 
            this.txt_dll_version.BorderStyle = BorderStyle.None;
            this.txt_dll_version.Dock = DockStyle.Fill;
            this.txt_dll_version.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txt_dll_version.Location = new Point(164, 60);
            this.txt_dll_version.Margin = new Padding(5);
            this.txt_dll_version.Multiline = true;
            this.txt_dll_version.Name = "txt_dll_version";
            this.txt_dll_version.ReadOnly = true;
            this.txt_dll_version.Size = new Size(444, 36);
            this.txt_dll_version.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Cursor = Cursors.Hand;
            this.label3.Font = new Font("Lucida Console", 8.25F, FontStyle.Italic | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(8, 109);
            this.label3.Margin = new Padding(8);
            this.label3.Name = "label3";
            this.label3.Size = new Size(131, 11);
            this.label3.TabIndex = 18;
            this.label3.Text = "Carpeta descargas:";
            this.label3.Click += new EventHandler(this.label3_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(8, 156);
            this.label4.Margin = new Padding(8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(75, 11);
            this.label4.TabIndex = 20;
            this.label4.Text = "Copyrigth:";
            // 
            // txt_copyright
            // 
            this.txt_copyright.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_copyright.BorderStyle = BorderStyle.None;
            this.txt_copyright.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txt_copyright.Location = new Point(164, 153);
            this.txt_copyright.Margin = new Padding(5);
            this.txt_copyright.Name = "txt_copyright";
            this.txt_copyright.ReadOnly = true;
            this.txt_copyright.Size = new Size(444, 12);
            this.txt_copyright.TabIndex = 18;
            // 
            // txt_contacto
            // 
            this.txt_contacto.BorderStyle = BorderStyle.None;
            this.txt_contacto.Dock = DockStyle.Fill;
            this.txt_contacto.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txt_contacto.Location = new Point(164, 189);
            this.txt_contacto.Margin = new Padding(5);
            this.txt_contacto.Multiline = true;
            this.txt_contacto.Name = "txt_contacto";
            this.txt_contacto.ReadOnly = true;
            this.txt_contacto.Size = new Size(444, 51);
            this.txt_contacto.TabIndex = 19;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(8, 192);
            this.label5.Margin = new Padding(8);
            this.label5.Name = "label5";
            this.label5.Size = new Size(68, 11);
            this.label5.TabIndex = 22;
            this.label5.Text = "Contacto:";
            // 
            // txt_descarga
            // 
            this.txt_descarga.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_descarga.BorderStyle = BorderStyle.None;
            this.txt_descarga.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txt_descarga.Location = new Point(164, 106);
            this.txt_descarga.Margin = new Padding(5);
            this.txt_descarga.Name = "txt_descarga";
            this.txt_descarga.ReadOnly = true;
            this.txt_descarga.Size = new Size(444, 12);
            this.txt_descarga.TabIndex = 13;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 122F));
            this.tableLayoutPanel5.Controls.Add(this.button1, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(3, 254);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new Size(613, 35);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.button1.DialogResult = DialogResult.OK;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("Lucida Console", 8.25F);
            this.button1.Location = new Point(494, 6);
            this.button1.Margin = new Padding(3, 6, 3, 3);
            this.button1.Name = "button1";
            this.button1.Size = new Size(116, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "&Aceptar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click_1);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45.56701F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 54.43299F));
            this.tableLayoutPanel4.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new Size(485, 29);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Cursor = Cursors.Hand;
            this.label7.Font = new Font("Lucida Console", 8.25F, FontStyle.Italic | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(228, 8);
            this.label7.Margin = new Padding(8, 6, 8, 6);
            this.label7.Name = "label7";
            this.label7.Size = new Size(173, 11);
            this.label7.TabIndex = 21;
            this.label7.Text = "Ver Manual de aplicación";
            this.label7.Click += new EventHandler(this.label7_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Cursor = Cursors.Hand;
            this.label6.Font = new Font("Lucida Console", 8.25F, FontStyle.Italic | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new Point(8, 8);
            this.label6.Margin = new Padding(8, 6, 8, 6);
            this.label6.Name = "label6";
            this.label6.Size = new Size(131, 11);
            this.label6.TabIndex = 20;
            this.label6.Text = "Ver Manual de AFIP";
            this.label6.Click += new EventHandler(this.label6_Click_1);
            // 
            // About
            // 
            this.ClientSize = new Size(625, 395);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Acerca de VelsaRex";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.EPSONLOGOMAIN.ResumeLayout(false);
            this.tableLayoutPanelEPSONLOGO.ResumeLayout(false);
            this.tableLayoutPanelEPSONLOGO.PerformLayout();
            ((ISupportInitialize)(this.pictureBoxEPSONLOGO)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposes the form directly; the button's DialogResult.OK is set as well.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e) {
            base.Dispose();
        }

        private void label3_Click(object sender, EventArgs e) {
            try {
                // The "file:" prefix lets the shell open the folder in the default browser or file
                // manager.
                string folder = "file:" + this._path_my_documents;
                // Errors are swallowed here and in the other link handlers, so a failed launch
                // never reaches the user.
                Process.Start(folder);
            }
            catch {
            }
        }

        private void label7_Click(object sender, EventArgs e) {
            try {
                // Path.Combine adds the separator, so a folder C:\Docs gives C:\Docs\Manual.pdf.
                // The shell then opens the file with whatever program is associated with PDF.
                string manual = Path.Combine(this._path_my_documents, "Manual.pdf");
                Process.Start(manual);
            }
            catch {
            }
        }

        private void label6_Click_1(object sender, EventArgs e) {
            try {
                Process.Start("http://www.afip.gob.ar/ws/");
            }
            catch {
            }
        }
    }
}
