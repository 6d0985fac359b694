/*
 * Builds a five-column table with one row per option: two text boxes for closure numbers, two date
 * pickers, and three drop-down lists for week, month and year. The radio buttons share one parent,
 * so checking one unchecks the others, and the first starts checked.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// Range panel for custom-period downloads. WinFormMain reads the checked option and its
    /// values: closure (Z) numbers, two dates, or an AFIP week of a month and year.
    /// </summary>
    public class UserControlParticularDownload : UserControl
    {
        private TableLayoutPanel panel_range;
        private Label label_title;
        private Label label_z_from;
        private Label label_z_to;
        private Label label_date_from;
        private Label label_date_to;
        public RadioButton by_particular_z;
        public RadioButton by_particular_date;
        public RadioButton by_afip_week;
        public TextBox textBox_From;
        public TextBox textBox_To;
        public DateTimePicker dateTimePicker_From;
        public DateTimePicker dateTimePicker_To;
        public ComboBox combo_day;
        public ComboBox combo_month;
        public ComboBox combo_year;

        public UserControlParticularDownload()
        {
            // The designer controls must exist before the lists below can be filled.
            InitializeComponent();
            InitializeOtherComponent();
        }

        /// <summary>
        /// The weeks are listed in the order WinFormMain maps them (index 0 is days 01-07), the
        /// months from January at index 0, and the years as text with the current one selected.
        /// </summary>
        private void InitializeOtherComponent()
        {
            combo_day.Items.AddRange(new object[] { "01 al 07", "08 al 14", "15 al 21", "22 al fin de mes" });
            combo_day.SelectedIndex = 0;

            for (int month = 1; month <= 12; month++)
            {
                // Names follow the current culture, so the index, not the text, identifies the
                // month.
                combo_month.Items.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month));
            }
            // The index is the month minus one, so in March, month 3, index 2 is selected.
            combo_month.SelectedIndex = DateTime.Today.Month - 1;

            // Six years, from five years back to the current one, which is the last item.
            for (int year = DateTime.Today.Year - 5; year <= DateTime.Today.Year; year++)
            {
                combo_year.Items.Add(year.ToString());
            }
            combo_year.SelectedIndex = combo_year.Items.Count - 1;
        }

        private void InitializeComponent()
        {
            this.panel_range = new TableLayoutPanel();
            this.label_title = new Label();
            this.by_particular_z = new RadioButton();
            this.label_z_from = new Label();
            this.textBox_From = new TextBox();
            this.label_z_to = new Label();
            this.textBox_To = new TextBox();
            this.by_particular_date = new RadioButton();
            this.label_date_from = new Label();
            this.dateTimePicker_From = new DateTimePicker();
            this.label_date_to = new Label();
            this.dateTimePicker_To = new DateTimePicker();
            this.by_afip_week = new RadioButton();
            this.combo_day = new ComboBox();
            this.combo_month = new ComboBox();
            this.combo_year = new ComboBox();
            this.panel_range.SuspendLayout();
            this.SuspendLayout();
            // panel_range
            this.panel_range.ColumnCount = 5;
            this.panel_range.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260F));
            this.panel_range.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            this.panel_range.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            this.panel_range.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.panel_range.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panel_range.Controls.Add(this.label_title, 0, 0);
            this.panel_range.Controls.Add(this.by_particular_z, 0, 1);
            this.panel_range.Controls.Add(this.label_z_from, 1, 1);
            this.panel_range.Controls.Add(this.textBox_From, 2, 1);
            this.panel_range.Controls.Add(this.label_z_to, 3, 1);
            this.panel_range.Controls.Add(this.textBox_To, 4, 1);
            this.panel_range.Controls.Add(this.by_particular_date, 0, 2);
            this.panel_range.Controls.Add(this.label_date_from, 1, 2);
            this.panel_range.Controls.Add(this.dateTimePicker_From, 2, 2);
            this.panel_range.Controls.Add(this.label_date_to, 3, 2);
            this.panel_range.Controls.Add(this.dateTimePicker_To, 4, 2);
            this.panel_range.Controls.Add(this.by_afip_week, 0, 3);
            this.panel_range.Controls.Add(this.combo_day, 2, 3);
            this.panel_range.Controls.Add(this.combo_month, 3, 3);
            this.panel_range.Controls.Add(this.combo_year, 4, 3);
            this.panel_range.SetColumnSpan(this.label_title, 5);
            this.panel_range.Dock = DockStyle.Fill;
            this.panel_range.Location = new System.Drawing.Point(0, 0);
            this.panel_range.Name = "panel_range";
            this.panel_range.RowCount = 5;
            this.panel_range.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.panel_range.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.panel_range.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.panel_range.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.panel_range.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.panel_range.Size = new System.Drawing.Size(1025, 361);
            this.panel_range.TabIndex = 0;
            // label_title
            this.label_title.AutoSize = true;
            this.label_title.Margin = new Padding(6, 12, 6, 6);
            this.label_title.Name = "label_title";
            this.label_title.Text = "Descarga personalizada: elija el período a descargar";
            // by_particular_z
            this.by_particular_z.AutoSize = true;
            this.by_particular_z.Checked = true;
            this.by_particular_z.Margin = new Padding(6);
            this.by_particular_z.Name = "by_particular_z";
            this.by_particular_z.TabIndex = 0;
            this.by_particular_z.TabStop = true;
            this.by_particular_z.Text = "Por número de cierre Z";
            // label_z_from
            this.label_z_from.AutoSize = true;
            this.label_z_from.Margin = new Padding(6, 9, 6, 6);
            this.label_z_from.Name = "label_z_from";
            this.label_z_from.Text = "Desde:";
            // textBox_From
            this.textBox_From.Margin = new Padding(6);
            this.textBox_From.Name = "textBox_From";
            this.textBox_From.Size = new System.Drawing.Size(150, 20);
            this.textBox_From.TabIndex = 1;
            // label_z_to
            this.label_z_to.AutoSize = true;
            this.label_z_to.Margin = new Padding(6, 9, 6, 6);
            this.label_z_to.Name = "label_z_to";
            this.label_z_to.Text = "Hasta:";
            // textBox_To
            this.textBox_To.Margin = new Padding(6);
            this.textBox_To.Name = "textBox_To";
            this.textBox_To.Size = new System.Drawing.Size(150, 20);
            this.textBox_To.TabIndex = 2;
            // by_particular_date
            this.by_particular_date.AutoSize = true;
            this.by_particular_date.Margin = new Padding(6);
            this.by_particular_date.Name = "by_particular_date";
            this.by_particular_date.TabIndex = 3;
            this.by_particular_date.Text = "Por fechas";
            // label_date_from
            this.label_date_from.AutoSize = true;
            this.label_date_from.Margin = new Padding(6, 9, 6, 6);
            this.label_date_from.Name = "label_date_from";
            this.label_date_from.Text = "Desde:";
            // dateTimePicker_From
            this.dateTimePicker_From.Format = DateTimePickerFormat.Short;
            this.dateTimePicker_From.Margin = new Padding(6);
            this.dateTimePicker_From.Name = "dateTimePicker_From";
            this.dateTimePicker_From.Size = new System.Drawing.Size(150, 20);
            this.dateTimePicker_From.TabIndex = 4;
            // label_date_to
            this.label_date_to.AutoSize = true;
            this.label_date_to.Margin = new Padding(6, 9, 6, 6);
            this.label_date_to.Name = "label_date_to";
            this.label_date_to.Text = "Hasta:";
            // dateTimePicker_To
            this.dateTimePicker_To.Format = DateTimePickerFormat.Short;
            this.dateTimePicker_To.Margin = new Padding(6);
            this.dateTimePicker_To.Name = "dateTimePicker_To";
            this.dateTimePicker_To.Size = new System.Drawing.Size(150, 20);
            this.dateTimePicker_To.TabIndex = 5;
            // by_afip_week
            this.by_afip_week.AutoSize = true;
            this.by_afip_week.Margin = new Padding(6);
            this.by_afip_week.Name = "by_afip_week";
            this.by_afip_week.TabIndex = 6;
            this.by_afip_week.Text = "Por semana AFIP (días, mes, año)";
            // combo_day
            this.combo_day.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_day.Margin = new Padding(6);
            this.combo_day.Name = "combo_day";
            this.combo_day.Size = new System.Drawing.Size(150, 21);
            this.combo_day.TabIndex = 7;
            // combo_month
            this.combo_month.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_month.Margin = new Padding(6);
            this.combo_month.Name = "combo_month";
            this.combo_month.Size = new System.Drawing.Size(125, 21);
            this.combo_month.TabIndex = 8;
            // combo_year
            this.combo_year.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_year.Margin = new Padding(6);
            this.combo_year.Name = "combo_year";
            this.combo_year.Size = new System.Drawing.Size(80, 21);
            this.combo_year.TabIndex = 9;
            // UserControlParticularDownload
            this.Controls.Add(this.panel_range);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "UserControlParticularDownload";
            this.Size = new System.Drawing.Size(1025, 361);
            this.panel_range.ResumeLayout(false);
            this.panel_range.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
