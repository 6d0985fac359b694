using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace BriveNex
{
    /// <summary>
    /// Every member runs on the UI thread except the three _thread_comm_ worker methods, which
    /// touch only the Model and the _thread_comm_ result fields.
    /// </summary>
    public class WinFormMain : Form
    {
        /// <summary>
        /// Two alternative headers share this table: InitializeOtherComponent hides the picture box
        /// on Linux and the text logo table elsewhere, so only one of them shows.
        /// </summary>
        private TableLayoutPanel EPSONLOGOMAIN;
        private TableLayoutPanel tableLayoutPanelEPSONLOGO;
        private Label lbl_MivolixLogo2;
        private Label lbl_MivolixLogo1;
        private PictureBox pictureBoxEPSONLOGO;
        /// <summary>
        /// Created in InitializeOtherComponent before the first list refresh, because _update_list
        /// reads FolderDownload and FolderPublished from it.
        /// </summary>
        private Model model = null;
        /// <summary>
        /// Overlay added to panel_base next to panel_file_list; ConfigShow shows it in the file
        /// list's place, and ConfigHide saves it and puts it away.
        /// </summary>
        public UserControlConfig panel_config = null;
        /// <summary>
        /// Overlay holding the range inputs read by _download_custom_get_range. Whether it is
        /// visible decides if the download button shows it or runs the range download.
        /// </summary>
        public UserControlParticularDownload panel_download_custom = null;
        public Label lbl_app_version = null;
        public TableLayoutPanel panel_main = null;
        public TableLayoutPanel panel_operative = null;
        public TableLayoutPanel panel_file_list = null;
        public Panel panel_base = null;
        public Button btn_download = null;
        public Button btn_publish = null;
        public Button btn_document_view = null;
        public Button btn_config = null;
        public Button btn_cancel = null;

        /// <summary>
        /// Only the most recent info window is kept, so MnuFileInfo_Click can dispose the previous
        /// one before opening the next.
        /// </summary>
        private DownloadedFullToolTip _tooltip = null;
        private TableLayoutPanel tableLayoutPanel2 = null;
        private TableLayoutPanel tableLayoutPanel5 = null;
        private FlowLayoutPanel flowLayoutPanel1 = null;
        private TableLayoutPanel tableLayoutPanel6 = null;
        private Label label1 = null;
        private Label label2 = null;
        public ListView list_downloaded = null;
        public ListView list_published = null;
        private TableLayoutPanel tableLayoutPanel1 = null;
        public Label label3 = null;
        /// <summary>
        /// Status line at the bottom of the form. Its text is also read back by
        /// _thread_comm_message as the state of the wait-dot animation.
        /// </summary>
        public Label label_error_description = null;
        public Button btn_about = null;

        /// <summary>
        /// Context captured by show_fly_menu for the menu item handlers, which receive only sender
        /// and EventArgs. It holds which list the menu came from, the selected file name and the
        /// selected row's fourth-column text.
        /// </summary>
        private bool fly_menu_param_folder_is_download = true;
        private string fly_menu_param_file_name = "";
        private string fly_menu_param_info = "";
        /// <summary>
        /// True from show_fly_menu until the menu's Closed event, so a right-click while a menu is
        /// still open does nothing.
        /// </summary>
        private bool is_show_fly_menu_activated = false;
        /// <summary>
        /// Re-entrancy guard around list_mouse_evaluate_action, set while it evaluates the
        /// selection and builds the menu.
        /// </summary>
        private bool flag_list_mouse_evaluate = false;
        /// <summary>
        /// Download button captions. The period caption is used while the configuration asks for
        /// custom periods. The plain one is used while the custom panel is open, so the same button
        /// then confirms the range.
        /// </summary>
        private string _BUTTON_DOWNLOAD_LABEL_DOWNLOAD = "&Descargar";
        private string _BUTTON_DOWNLOAD_LABEL_DOWNLOAD_PERIOD = "&Descarga personalizada";
        /// <summary>
        /// Written by each refresh of the downloaded list and true when any row was judged overdue;
        /// MessageOfFuncionality reads it once at startup.
        /// </summary>
        private bool ExpiratedSubmit = false;

        /// <summary>
        /// The _thread_comm_ fields are shared by the download, range download and publish workers.
        /// Only one runs at a time, because panel_main, which holds every button, is disabled
        /// meanwhile. Each worker writes the result fields before clearing
        /// _thread_comm_in_progress, and the UI thread reads them only after its poll loop sees
        /// that flag false.
        /// </summary>
        private Thread _thread_comm = null;
        private bool _thread_comm_in_progress = false;
        private bool _thread_comm_return_ok = false;
        private string _thread_comm_return_error_msg = "";
        /// <summary>
        /// Range strings for _thread_comm_download_by_range, set on the UI thread before the thread
        /// starts.
        /// </summary>
        private string _thread_comm_from = "";
        private string _thread_comm_to = "";


        /// <summary>
        /// InitializeComponent must run first, because InitializeOtherComponent adds overlays to
        /// panel_base and fills the list views it creates.
        /// </summary>
        public WinFormMain()
        {
            InitializeComponent();
            InitializeOtherComponent();
        }


        /// <summary>
        /// Public wrapper around the focus-restoring routine, for callers outside this class.
        /// </summary>
        public void ActiveThisForm_AfterOtherActivity()
        {
            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
        }


        /// <summary>
        /// Runs once, from the constructor. The downloaded list is built before
        /// MessageOfFuncionality, so ExpiratedSubmit already reflects the files on disk when the
        /// startup notice checks it.
        /// </summary>
        private void InitializeOtherComponent()
        {
            // Data model
            this.model = new Model();

            // Accion Muestra contenido
            _update_list_downloaded();
            _update_list_published();

            // Both overlays start hidden inside panel_base together with panel_file_list; which of
            // the three is visible decides what fills the working area.
            panel_config = new UserControlConfig();
            panel_config.Hide();
            panel_config.SetWindowParent(this);
            panel_base.Controls.Add(panel_config);

            panel_download_custom = new UserControlParticularDownload();
            panel_download_custom.Hide();
            panel_base.Controls.Add(panel_download_custom);

            // Picks the download caption from the configuration; if the configuration cannot be
            // loaded, this also writes a red error into the status line.
            _update_btn_download_text();

            MessageOfFuncionality();

            // Chooses which header to show, as described at the logo fields.
            if (Tools.Runtime_OS_is_linux())
            {
                this.pictureBoxEPSONLOGO.Hide();
            }
            else
            {
                this.tableLayoutPanelEPSONLOGO.Hide();
            }

            // Hands focus back to the form after any startup message boxes have closed.
            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
        }


        /// <summary>
        /// Custom mode takes two clicks: the first shows the range panel, and the second, with the
        /// panel visible, reads the range and downloads. Without custom mode, one click downloads
        /// the pending periods.
        /// </summary>
        private void btn_download_Click(object sender, EventArgs e)
        {
            if (_is_download_custom_period())
            {
                _download_custom();
                
            }
            else
            {
                _download_execute_command();
            }

            // Both paths may have shown dialogs or pumped messages, so focus is reclaimed
            // afterwards.
            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
        }


        /// <summary>
        /// Reads the configuration from disk on every call, so a setting saved by ConfigHide takes
        /// effect at once. A load failure shows Error #530 in red and reports false, so the plain
        /// download runs.
        /// </summary>
        private bool _is_download_custom_period()
        {

            // Get config
            XmlConfig config = null;
            try

            {
                config = new XmlConfig();
                if (config == null)
                {
                    _message(false, "Error #510");
                    return false;
                }

                config.Load();
            }
            catch
            {
                config = null;
                _message(false, "Error #530");
                return false;
            }


            bool is_custom_period = false;
            try
            {
                // A value Convert.ToBoolean rejects, such as "yes", lands in the catch and counts
                // as false.
                is_custom_period = Convert.ToBoolean(config._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS);
            }
            catch
            {
                is_custom_period = false;
            }

            // Go out
            config = null;
            return is_custom_period;
        }


        /// <summary>
        /// Toggle keyed only on the overlay's visibility; cancelling hides it, so the next click
        /// shows it again.
        /// </summary>
        private void _download_custom()
        {
            if (panel_download_custom.Visible)
            {
                _download_custom_execute_cmd();
            }
            else
            {
                _download_custom_show_panel();
            }
        }


        /// <summary>
        /// While the range panel is open only download and cancel stay usable. Cancel, or a
        /// finished range download, restores the rest through _hide_extra_panels.
        /// </summary>
        private void _download_custom_show_panel()
        {
            // Show panel
            panel_download_custom.Show();
            panel_download_custom.Dock = DockStyle.Fill;
            panel_file_list.Hide();
            panel_base.Refresh();

            // The caption becomes the plain one, because the next click confirms the range instead
            // of opening the panel.
            btn_download.Text = _BUTTON_DOWNLOAD_LABEL_DOWNLOAD;

            // Disable var buttons
            btn_config.Enabled = false;
            btn_download.Enabled = true;
            btn_publish.Enabled = false;
            btn_document_view.Enabled = false;
            btn_cancel.Enabled = true;
        }


        /// <summary>
        /// Runs the download for the range typed into the overlay.
        /// </summary>
        private void _download_custom_execute_cmd()
        {
            bool download_ok = false;
            string download_msg = "";
            string from = "";
            string to = "";
            string message_wait = "Espere...";

            // Get element
            _message(true, message_wait);

            // Get "from" and "to"
            if (!_download_custom_get_range(ref from, ref to))
            {
                // The overlay stays open, and the message shows whatever part of the range was
                // built before parsing stopped, e.g. a valid from and an empty to.
                _message(false, "¡Mal formato de fecha! ( Desde: " + from + ") - ( Hasta: " + to + ")"); 
            }
            else
            {
                // Set parameters to thread
                _thread_comm_from = from;
                _thread_comm_to = to;

                // Disable all in main panel
                panel_main.Enabled = false;

                // Execute thread
                try
                {
                    // The flag is set before Start, so the poll loop below cannot see false before
                    // the worker has begun.
                    _thread_comm_in_progress = true;
                    _thread_comm = new Thread(_thread_comm_download_by_range);
                    _thread_comm.Start();
                }
                catch (Exception ex)
                {
                    return;
                }

                // Wait for thread done
                while (_thread_comm_in_progress)
                {
                    // Every 300 ms the wait dots advance and pending window messages are pumped,
                    // so the form repaints; clicks on panel_main are ignored while it is disabled.
                    Thread.Sleep(300);
                    _thread_comm_message();
                    Application.DoEvents();
                }

                // Terminate thread
                try { _thread_comm.Abort(); } catch { }
                // Clearing the reference lets _close_app treat the worker as finished.
                try { _thread_comm = null; } catch { }

                // Restore
                panel_main.Enabled = true;
                // Results are copied out of the shared fields, which the next operation
                // overwrites.
                download_ok = _thread_comm_return_ok;
                download_msg = _thread_comm_return_error_msg;

                // Oculta extension
                _hide_extra_panels();

                // Update list
                if (download_ok)
                {
                    // The lists are rebuilt only on success; after a failed range download they
                    // stay as they were.
                    _update_list_downloaded();
                    _update_list_published();
                }

                // Show results
                _message(download_ok, download_msg);

            }
        }


        /// <summary>
        /// Same worker pattern as the range download, but it calls DescargarPeriodoPendiente and
        /// has no range and no overlay to hide.
        /// </summary>
        private void _download_execute_command()
        {
            bool download_ok = false;
            string download_msg = "";

            string message_wait = "Espere...";

            // Get element
            _message(true, message_wait);

            // Disable all in main panel
            panel_main.Enabled = false;

            // Execute thread
            try
            {
                _thread_comm_in_progress = true;
                _thread_comm = new Thread(_thread_comm_download);
                _thread_comm.Start();
            }
            catch (Exception ex)
            {
                return;
            }

            // Wait for thread done
            while (_thread_comm_in_progress)
            {
                Thread.Sleep(300);
                _thread_comm_message();
                Application.DoEvents();
            }

            // Terminate thread
            try { _thread_comm.Abort(); } catch { }
            try { _thread_comm = null; } catch { }

            // Restore
            panel_main.Enabled = true;
            download_ok = _thread_comm_return_ok;
            download_msg = _thread_comm_return_error_msg;

            // Update list
            if (download_ok)
            {
                _update_list_downloaded();
                _update_list_published();
            }


            // Show results
            if (!download_ok)
            {
                // A failure whose message contains this code is shown in black with the up-to-date
                // text instead of in red. The lists were not rebuilt for it, since download_ok was
                // still false at the refresh above.
                if (download_msg.Contains("0x05000051"))
                {
                    download_msg = "Usted se encuentra al día (Descargas)";
                    download_ok = true;
                }
            }

            _message(download_ok, download_msg);
        }


        /// <summary>
        /// Runs on the worker thread. The Model writes its message through the ref into the shared
        /// field, and the flag is cleared last, so the UI never reads a half-written result.
        /// </summary>
        private void _thread_comm_download()
        {
            _thread_comm_return_ok = model.DescargarPeriodoPendiente(ref _thread_comm_return_error_msg);
            _thread_comm_in_progress = false;

        }


        /// <summary>
        /// Worker for the custom range; it reads _thread_comm_from and _thread_comm_to, which were
        /// set before Start.
        /// </summary>
        private void _thread_comm_download_by_range()
        {
            _thread_comm_return_ok = model.DescargarPeriodo(ref _thread_comm_return_error_msg, _thread_comm_from, _thread_comm_to);
            _thread_comm_in_progress = false;

        }


        /// <summary>
        /// Animates the status line while a worker runs. "Espere..." has nine characters, so it
        /// resets to "Espere", then grows to "Espere.", "Espere.." and "Espere...", and resets
        /// again.
        /// </summary>
        private void _thread_comm_message()
        {
            string msg = "";

            msg = _message_get();

            // Agrega puntos suspensivos
            if (msg.Length >= 9)
            {
                _message(true, "Espere");
            }
            else
            {
                msg += ".";
                _message(true, msg);
            }
        }


        /// <summary>
        /// The checked radio button picks one of three formats for the from and to strings: plain
        /// integers, ddmmyy dates or one week of a month. If none is checked, or any part fails to
        /// parse, the method returns false.
        /// </summary>
        private bool _download_custom_get_range(ref string from, ref string to)
        {
            from = "";
            to = "";

            if (panel_download_custom.by_particular_z.Checked)
            {
                // Are numbers

                // Intinerario FROM
                Int64 num_from = 0;

                // Intinerario TO
                Int64 num_to = 0;
                try
                {
                    // Convert.ToInt64 accepts surrounding spaces and drops leading zeros, so "
                    // 0042" becomes "42"; text that is not an integer returns false.
                    num_from = Convert.ToInt64(panel_download_custom.textBox_From.Text);
                    from = num_from.ToString().Trim();
                }
                catch
                {
                    return false;
                }

                try
                {
                    num_to = Convert.ToInt64(panel_download_custom.textBox_To.Text);
                    to = num_to.ToString().Trim();
                }
                catch
                {
                    return false;
                }
            }
            else if (panel_download_custom.by_particular_date.Checked)
            {
                // Are dates

                // Day
                string day = "";

                // Month
                string month = "";

                // Year
                string year2 = "";

                // From date
                try
                {
                    // Day, month and the last two digits of the year, e.g. 5 March 2024 gives
                    // "050324". The D4 pad guarantees four characters for Substring(2, 2) to cut.
                    day = panel_download_custom.dateTimePicker_From.Value.Day.ToString("D2");
                    month = panel_download_custom.dateTimePicker_From.Value.Month.ToString("D2");
                    year2 = panel_download_custom.dateTimePicker_From.Value.Year.ToString("D4");
                    year2 = year2.Substring(2, 2);

                    from = day + month + year2;
                }
                catch
                {
                    return false;
                }

                // To date
                try
                {
                    day = panel_download_custom.dateTimePicker_To.Value.Day.ToString("D2");
                    month = panel_download_custom.dateTimePicker_To.Value.Month.ToString("D2");
                    year2 = panel_download_custom.dateTimePicker_To.Value.Year.ToString("D4");
                    year2 = year2.Substring(2, 2);

                    to = day + month + year2;
                }
                catch
                {
                    return false;
                }

            }
            else if (panel_download_custom.by_afip_week.Checked)
            {
                try
                {
                    // Any exception in the week calculation, such as a non-numeric year text,
                    // makes the whole range invalid.
                    _get_range_form_download_afip(ref from, ref to);
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds ddmmyy strings for one week of the chosen month and year. The first three weeks
        /// are fixed day spans, and the fourth runs from the 22nd to the month's last day. For
        /// example, year 2024, month index 1 and week index 3 give from "220224" and to "290224".
        /// </summary>
        private void _get_range_form_download_afip(ref string from, ref string to)
        {
            string year_from = "00";
            string month_from = "00";
            string day_from = "00";
            string day_to = "00";

            string temp_year;

            DateTime iDate, iDate_to;
            int num_day = panel_download_custom.combo_day.SelectedIndex;
            int num_month = panel_download_custom.combo_month.SelectedIndex;
            // Convert.ToInt32 throws on text that is not a number, which the caller turns into
            // false.
            int num_year = Convert.ToInt32(panel_download_custom.combo_year.Text);

            // From y month son fijos, pero los dias y el year son elegidos por radio button
            if ((num_year < 2000) || (num_year > 9999))
            {
                // A year outside 2000 to 9999 becomes "00", which the last-week branch then reads
                // as the year 2000.
                year_from = "00";
            }
            else
            {
                temp_year = num_year.ToString().Trim();
                year_from = temp_year.Substring(2, 2);
            }
            // Month index 0 is January, giving "01". With no selection the index is -1, giving
            // "00", and the last-week branch then throws when it builds the date.
            month_from = (num_month + 1).ToString("D2");

            // Week
            switch (num_day)
            {
                case 0:
                    // A week index outside 0 to 3 matches no case and leaves both days "00".
                    day_from = "01";
                    day_to = "07";
                    break;
                case 1:
                    day_from = "08";
                    day_to = "14";
                    break;
                case 2:
                    day_from = "15";
                    day_to = "21";
                    break;
                case 3:
                    day_from = "22";
                    day_to = "31";

                    // Obtener cantidad de dias del mes
                    iDate = new DateTime(Convert.ToInt32("20" + year_from), Convert.ToInt32(month_from), 1);
                    iDate_to = iDate.AddMonths(1).AddDays(-1);
                    day_to = iDate_to.Day.ToString("D2");
                    break;
            }


            // Retorna from y to
            from = day_from + month_from + year_from;
            // Same ddmmyy layout as the date option: week index 1 of March 2024 gives from
            // "080324" and to "140324".
            to = day_to + month_from + year_from;

        }


        private string _download_custom_to()
        {
            return "";
        }


        /// <summary>
        /// Same worker pattern, calling Model.Publish. Unlike the downloads, both lists are rebuilt
        /// whatever the result, and no error text is rewritten.
        /// </summary>
        private void btn_publish_Click(object sender, EventArgs e)
        {
            bool publish_ok = false;
            string publish_msg = "";

            _message(true, "Espere...");

            // Disable all in main panel
            panel_main.Enabled = false;

            // Execute thread
            try
            {
                _thread_comm_in_progress = true;
                _thread_comm = new Thread(_thread_comm_publish);
                _thread_comm.Start();
            }
            catch (Exception ex)
            {
                return;
            }

            // Wait for thread done
            while (_thread_comm_in_progress)
            {
                Thread.Sleep(300);
                _thread_comm_message();
                Application.DoEvents();
            }

            // Terminate thread
            try { _thread_comm.Abort(); } catch { }
            try { _thread_comm = null; } catch { }

            // Restore
            panel_main.Enabled = true;
            publish_ok = _thread_comm_return_ok;
            publish_msg = _thread_comm_return_error_msg;

            _update_list_downloaded();
            _update_list_published();

            _message(publish_ok, publish_msg);
            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
        }


        /// <summary>
        /// Worker for publishing; the result fields are written before the flag is cleared, as in
        /// the download workers.
        /// </summary>
        private void _thread_comm_publish()
        {
            _thread_comm_return_ok = model.Publish(ref _thread_comm_return_error_msg);
            _thread_comm_in_progress = false;
        }


        private void btn_document_view_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// One button both opens and accepts. With the file list visible it shows the
        /// configuration, whose caption becomes &amp;Aceptar; otherwise it saves and returns to the
        /// lists.
        /// </summary>
        private void btn_config_Click(object sender, EventArgs e)
        {
            if (panel_file_list.Visible)
            {
                ConfigShow();
            }
            else
            {
                ConfigHide();
            }

            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
        }


        /// <summary>
        /// Leaves either overlay without calling SaveConfig and re-enables every button.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            _hide_extra_panels();
            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
        }


        /// <summary>
        /// ShowDialog blocks this form until the About window closes.
        /// </summary>
        private void btn_about_Click(object sender, EventArgs e)
        {
            About x = new About(model.FolderMyDocuments, "/");
            x.ShowDialog();
        }


        /// <summary>
        /// If LoadConfig fails, the overlay is not shown and the status turns red; otherwise only
        /// the accept button and cancel stay usable.
        /// </summary>
        public void ConfigShow()
        {
            if (!panel_config.LoadConfig())
            {
                _message(false, "Error al cargar archivo de configuración XML");
                return;
            }

            panel_config.Show();
            panel_config.Dock = DockStyle.Fill;
            panel_file_list.Hide();
            panel_base.Refresh();

            // Disable var buttons
            btn_config.Text = "&Aceptar";
            btn_download.Enabled = false;
            btn_publish.Enabled = false;
            btn_document_view.Enabled = false;
            btn_cancel.Enabled = true;
        }


        /// <summary>
        /// Saves first, then _hide_extra_panels re-reads the configuration for the download
        /// caption, so a changed custom-period setting shows at once.
        /// </summary>
        public void ConfigHide()
        {
            panel_config.SaveConfig();
            _hide_extra_panels();
        }


        /// <summary>
        /// Return point from both overlays. It hides them, shows the file list again, resets both
        /// captions and disables Cancel, since nothing is left to cancel.
        /// </summary>
        private void _hide_extra_panels()
        {
            // config
            this.panel_config.Hide();

            // down custom
            this.panel_download_custom.Hide();

            // Show base
            this.panel_file_list.Show();
            this.panel_base.Refresh();

            // Enable var buttons
            btn_config.Text = "&Configurar";
            _update_btn_download_text();
            btn_config.Enabled = true;
            btn_download.Enabled = true;
            btn_publish.Enabled = true;
            btn_document_view.Enabled = true;
            btn_cancel.Enabled = false;
        }


        private void _update_btn_download_text()
        {
            if (_is_download_custom_period())
            {
                this.btn_download.Text = this._BUTTON_DOWNLOAD_LABEL_DOWNLOAD_PERIOD;
            }
            else
            {
                this.btn_download.Text = this._BUTTON_DOWNLOAD_LABEL_DOWNLOAD;
            }
        }


        /// <summary>
        /// Black for success or progress, red for failure. Both Refresh calls paint at once, which
        /// matters when the UI thread is about to block or is inside the poll loop.
        /// </summary>
        private void _message(bool ok, string msg)
        {
            label_error_description.Text = msg;
            label_error_description.ForeColor = ok ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            label_error_description.Refresh();
            this.Refresh();
        }
        
        private string _message_get()
        {
            return label_error_description.Text;
        }


        /// <summary>
        /// Reads a date from fixed positions of the file name: characters 35 to 38, 39 and 40, and
        /// 41 and 42. A name holding "20240305" from position 35 yields "2024/03/05", and a name
        /// too short for any cut yields "".
        /// </summary>
        private string _get_date_of_filename_downloaded(string file_name)
        {
            string date_at = "";
            try
            {
                date_at += file_name.Substring(35, 4);
                date_at += "/";
                date_at += file_name.Substring(39, 2) + "";
                date_at += "/";
                date_at += file_name.Substring(41, 2) + "";
            }
            catch
            {
                return "";
            }

            return date_at;
        }


        /// <summary>
        /// Rebuilding the downloaded list also recomputes ExpiratedSubmit.
        /// </summary>
        private void _update_list_downloaded()
        {
            _update_list(this.list_downloaded, model.FolderDownload, false, ref this.ExpiratedSubmit);
        }


        /// <summary>
        /// Expiry is not tracked for published files, so the flag returned for them is discarded.
        /// </summary>
        private void _update_list_published()
        {
            bool b_no_import = false; // no import

            _update_list(this.list_published, model.FolderPublished, true, ref b_no_import);
        }


        /// <summary>
        /// Rebuilds one list from the .pem files in path. The columns, the mouse handler, the
        /// second and fourth columns and the red marking differ between the published list and the
        /// downloaded list. Any exception ends the rebuild silently; for a missing folder, GetFiles
        /// throws after the headers were added, so the list shows headers only.
        /// </summary>
        private void _update_list(ListView obj, string path, bool is_published, ref bool any_files_expired)
        {
            DirectoryInfo dir = null;
            FileInfo[] lst_files = null;
            string[] row_record = null;

            // Reset first, so an empty folder or an early failure reports no overdue rows.
            any_files_expired = false;

            try
            {
                obj.Columns.Clear();
                obj.Items.Clear();
                obj.Clear();

                // ListView
                obj.View = View.Details;
                // Details view with full-row selection, which the right-click menu relies on to
                // read the columns of the selected row.
                obj.GridLines = true;
                obj.FullRowSelect = true;

                if (Tools.Runtime_OS_is_linux())
                {
                    try
                    {
                        // Linux sets its own list font; if the font cannot be created, the
                        // designer font stays.
                        obj.Font = new System.Drawing.Font("Ubuntu Mono", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
                    }
                    catch
                    {
                    }
                }

                // Header
                obj.Columns.Add("Período", 210);
                obj.Columns.Add("Archivo", 600);
                if (is_published)
                {
                    obj.Columns.Add("Presentado", 90);
                    obj.Columns.Add("Transacción", 90);
                    // Removing before adding keeps exactly one handler, however many times the
                    // list is rebuilt.
                    obj.MouseUp -= Obj_Published_MouseUp;
                    obj.MouseUp += Obj_Published_MouseUp;

                }
                else
                {
                    obj.Columns.Add("Descargado", 90);
                    obj.Columns.Add("Información", 90);
                    obj.MouseUp -= Obj_Download_MouseUp;
                    obj.MouseUp += Obj_Download_MouseUp;
                }

                // Files pem
                dir = new DirectoryInfo(path);
                // Only the top folder is searched, and only for the *.pem pattern; the .xml and
                // .txt side files are not matched.
                lst_files = dir.GetFiles("*.pem");

                // Names, full paths and file-name dates are collected in parallel lists, so the
                // same index refers to one file in the second loop.
                List<string> lst_file_name = new List<string>();
                List<string> lst_file_full_name = new List<string>();
                List<string> lst_date_of_file_downloaded = new List<string>();

                // n "records"
                int n_records = lst_files.Length;

                // Grilla: En grilla solo se muestra el nombre de archivo.
                for (int count = 0; count < n_records; count++)
                {
                    lst_file_name.Add(lst_files[count].Name);
                    lst_file_full_name.Add(lst_files[count].FullName);
                    lst_date_of_file_downloaded.Add(_get_date_of_filename_downloaded(lst_files[count].Name));
                }
                
                // Liberar
                try
                {
                    dir = null;
                    lst_files = null;
                }
                catch { }
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch { }

                // Show items
                for (int count = 0; count < n_records; count++)
                {
                    // XML del file
                    string file_name_xml_full_name = lst_file_full_name[count] + ".xml";
                    // Side files use the full name plus an extension, e.g. "a.pem" has "a.pem.xml"
                    // and "a.pem.txt". The XML is created or completed from the TXT before it is
                    // read.
                    string file_name_txt_full_name = lst_file_full_name[count] + ".txt";

                    // Si file esta en "publicado" y no esta el xml lo crea
                    _xml_metadata_file_from_dll_evaluate(file_name_txt_full_name, file_name_xml_full_name);


                    // Information
                    string publication_transaction_number = "";
                    // Empty defaults stay in place for any field _xml_metadata_file_get_info
                    // cannot read.
                    string publication_error_description = "";
                    string publication_date = "";
                    string period = "";

                    _xml_metadata_file_get_info(file_name_xml_full_name, ref publication_transaction_number, ref publication_error_description, ref publication_date, ref period);

                    // Off Linux, "\n" becomes "\r\n" so multi-line error text breaks correctly in
                    // the info window.
                    if (!Tools.Runtime_OS_is_linux())
                    {
                        publication_error_description = publication_error_description.Replace("\n", "\r\n");
                    }

                    row_record = new string[4];
                    row_record[0] = period;
                    row_record[1] = lst_file_name[count];
                    // Column three is the publication date for published files and the file-name
                    // date for downloaded ones. Column four is the transaction number or the error
                    // description; is_there_files_in_list reads it back from index 3.
                    row_record[2] = (is_published ? publication_date : lst_date_of_file_downloaded[count]);
                    row_record[3] = (is_published ? publication_transaction_number : publication_error_description);

                    // Build tooltip
                    ListViewItem obj_item = new ListViewItem(row_record);

                    string show_len_20 = "";
                    try
                    {
                        // At most the first 20 characters of the error text go into the tooltip,
                        // e.g. a 50-character error shows only its first 20.
                        show_len_20 = publication_error_description.Substring(0, Math.Min(20, publication_error_description.Length));
                    }
                    catch { }


                    // The tooltip always carries the right-click hint, even when there is no error
                    // text.
                    obj_item.ToolTipText = "(Click Derecho)  " + show_len_20;

                    obj_item.ForeColor = System.Drawing.Color.Empty;

                    // Establece que si ya vencio el plazo de presentacion de impresion, entonces se marca en color rojo
                    if (is_published == false)
                    {
                        // Es a descargar (Y hoy)
                        if (_is_expired_submit(period))
                        {
                            // Marks an overdue downloaded row and raises the flag for the whole
                            // list.
                            obj_item.ForeColor = System.Drawing.Color.Red;
                            any_files_expired = true;
                        }
                    }

                    // Add item to list
                    obj.Items.Add(obj_item);
                    
                    // Show tooltip
                    obj.ShowItemToolTips = true;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the right button opens the menu; a left click just selects, as usual.
        /// </summary>
        private void Obj_Download_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                list_mouse_evaluate_action(list_downloaded);
            }
        }


        private void Obj_Published_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                list_mouse_evaluate_action(list_published);
            }
        }


        /// <summary>
        /// Decides what the context menu offers for the clicked list. It does nothing while a menu
        /// is already open or an evaluation is in progress.
        /// </summary>
        private void list_mouse_evaluate_action(ListView list)
        {
            string file_name_to_filter = "";

            bool is_there_files = false;
            string file_name_log_info = "";

            if (flag_list_mouse_evaluate)
            {
            }
            else
            {
                // Check if Fly Menu is actived
                if (this.is_show_fly_menu_activated)
                {
                    return;
                }

                // Toggle flag
                flag_list_mouse_evaluate = true;

                // evaluate items
                is_there_files = is_there_files_in_list(list, ref file_name_to_filter, ref file_name_log_info);

                // Solo habilita en caso de transacciones pendientes de enviar
                show_fly_menu(
                              // true: Show menu for downloaded files || false: Show menu for publish files
                              (list == this.list_downloaded), 

                               file_name_to_filter,

                              // true: Show menu "Flow on information" for downloaded files || false,
                              ((is_there_files) && (file_name_to_filter != "") && (file_name_log_info != "")),

                              // Log information for downloaded files if presented || Transaction number for published files
                              file_name_log_info,

                               is_there_files);

                // Untoggle flag
                flag_list_mouse_evaluate = false;
            }
        }
            
        
        /// <summary>
        /// A new menu is built for every right-click and shown at the cursor. The folder, file name
        /// and info text are stored in fields, because the item handlers get only sender and
        /// EventArgs.
        /// </summary>
        private void show_fly_menu(bool is_download, string file_name, bool show_info, string info, bool is_selected)
        {
            is_show_fly_menu_activated = true;
            ContextMenuStrip mnu = new ContextMenuStrip();

            // Folder
            ToolStripMenuItem menu_open_folder = new ToolStripMenuItem("Abrir carpeta de destino");
            menu_open_folder.Click += MnuOpenFolder_Click;
            fly_menu_param_folder_is_download = is_download;

            // Visualizar archivo
            ToolStripMenuItem menu_open_file = new ToolStripMenuItem("Visualizar contenido");
            // "Visualizar contenido" needs a selected row; the info item also needs a file name
            // and non-empty fourth-column text.
            menu_open_file.Enabled = is_selected;
            menu_open_file.Click += MnuFileXML_Click;
            fly_menu_param_file_name = file_name;

            // Actualizar listado
            ToolStripMenuItem menu_update_list = new ToolStripMenuItem("Actualizar lista");
            menu_update_list.Click += MnuUpdateList_Click;

            // Información
            ToolStripMenuItem menu_file_info = new ToolStripMenuItem((is_download ? "Ver error en la presentación ante AFIP" : "Ver Transacción"));
            menu_file_info.Enabled = show_info;
            menu_file_info.Click += MnuFileInfo_Click;
            fly_menu_param_info = info;

            // Add events
            mnu.Closed += ToolStripMenuFly_Closed;

            // Items appear in this fixed order: open folder, view content, refresh lists and info.
            mnu.Items.Add(menu_open_folder);
            mnu.Items.Add(menu_open_file);
            mnu.Items.Add(menu_update_list);
            mnu.Items.Add(menu_file_info);


            // Show Fly Menu
            mnu.Show(Cursor.Position);

        }


        /// <summary>
        /// Reads the selected row into file_name (column 2) and file_name_log_info (column 4).
        /// MultiSelect is off, so item 0 is the only selection.
        /// </summary>
        private bool is_there_files_in_list(ListView list, ref string file_name, ref string file_name_log_info)
        {
            // Filename
            file_name = "";

            // Information
            file_name_log_info = "";

            try
            {
                // Selected item
                System.Windows.Forms.ListView.SelectedListViewItemCollection selecteditem = list.SelectedItems;

                // If is there any file in the list?
                if (selecteditem.Count <= 0)
                {
                    // With no selection, the downloaded list is rebuilt even when the click came
                    // from the published list.
                    try { this._update_list_downloaded(); } catch { }
                    return false;
                }

                // Get filename
                file_name = selecteditem[0].SubItems[1].Text;

                // Get log information
                file_name_log_info = selecteditem[0].SubItems[3].Text;

            }
            catch
            {
                return false;
            }

            // Go out
            return true;
        }


        /// <summary>
        /// Shows the content of the selected file. The folder comes from the configuration, not
        /// from the model, and the decoded copy is written next to the file with ".decode.xml"
        /// appended, e.g. "a.pem.decode.xml".
        /// </summary>
        private void MnuFileXML_Click(object sender, EventArgs e)
        {
            XmlConfig config = null;
            try
            {
                config = new XmlConfig();
                config.Load();
            }
            catch
            {
                config = null;
                return;
            }


            // File name result
            string file_name_full_name = System.IO.Path.Combine(
                                                                 ((fly_menu_param_folder_is_download == true) ?
                                                                   config._SETTING_XML_FOLDER_REPORTS_DOWNLOADED :
                                                                   config._SETTING_XML_FOLDER_REPORTS_PUBLISHED
                                                                   ),
                                                                 fly_menu_param_file_name
                                                                 );

            // PEM content decode
            string file_name_full_name_decoded = file_name_full_name + ".decode.xml";

            // If decoding fails, nothing is opened and focus is not reclaimed.
            if (!Tools.DecodePEMfile(file_name_full_name, file_name_full_name_decoded))
            {
                return;
            }

            try
            {
                // The decoded file's path is handed to Process.Start; a failure to open it is
                // ignored.
                Process.Start(file_name_full_name_decoded);
            }
            catch
            {
            }

            config = null;

            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();

        }


        /// <summary>
        /// Opens a window titled with the file name that shows the stored fourth-column text: the
        /// error description for a downloaded file or the transaction number for a published one.
        /// </summary>
        private void MnuFileInfo_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (_tooltip != null)
                    {
                        _tooltip.Dispose();
                    }
                }
                catch
                {
                }

                // The stored text is the one captured when the menu opened, not re-read from the
                // file.
                _tooltip = new DownloadedFullToolTip("Información: " + fly_menu_param_file_name, fly_menu_param_info);

                _tooltip.Show();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Opens the folder that matches the list the menu came from, taken from the configuration;
        /// a failure to open it is ignored.
        /// </summary>
        private void MnuOpenFolder_Click(object sender, EventArgs e)
        {
            XmlConfig config = null;
            try
            {
                config = new XmlConfig();
                config.Load();
            }
            catch
            {
                config = null;
                return;
            }

            string folder_name_result = ((fly_menu_param_folder_is_download == true) ?
                                                                   config._SETTING_XML_FOLDER_REPORTS_DOWNLOADED :
                                                                   config._SETTING_XML_FOLDER_REPORTS_PUBLISHED
                                                                   );                                                                  
                                                                
            try
            {
                Process.Start(folder_name_result);
            }
            catch
            {
            }

            config = null;
        }


        /// <summary>
        /// Skipped while an overlay covers the lists, so hidden lists are not rebuilt.
        /// </summary>
        private void MnuUpdateList_Click(object sender, EventArgs e)
        {
            if (panel_file_list.Visible)
            {
                _update_list_downloaded();
                _update_list_published();
            }
        }


        #region " Linux compatibility issue "

        /// <summary>
        /// Clearing the flag lets the next right-click open a new menu.
        /// </summary>
        private void show_fly_menu_close()
        {
            is_show_fly_menu_activated = false;
        }


        private void ToolStripMenuFly_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            show_fly_menu_close();
        }

        #endregion


        /// <summary>
        /// Decides from the period text _build_period_download_to_show writes, e.g. "2024/03/05 -
        /// 11 (marzo)", whether submission is overdue. It takes the year, the period's last day
        /// and the Spanish month name in the parentheses, matched case-insensitively; months of
        /// other years count from this year's. A name that matches no month leaves 0, which is
        /// below every current month, so the row counts as overdue. Any parse error, as for a
        /// range of closures, returns false.
        /// </summary>
        private bool _is_expired_submit(string period)
        {
            try
            {
                string iyear = period.Trim().Substring(0, 4);
                // Positions 13 and 14 hold the period's last day, e.g. "11" in "2024/03/05 - 11
                // (marzo)".
                string imonth = period.Trim().Substring(13, 2);
                string imonth_description = period.Trim().Substring(16).Trim('(', ')');

                int _imonth = 0;
                if (imonth_description.ToUpper() == "Enero".ToUpper()) { _imonth = 1; }
                if (imonth_description.ToUpper() == "Febrero".ToUpper()) { _imonth = 2; }
                if (imonth_description.ToUpper() == "Marzo".ToUpper()) { _imonth = 3; }
                if (imonth_description.ToUpper() == "Abril".ToUpper()) { _imonth = 4; }
                if (imonth_description.ToUpper() == "Mayo".ToUpper()) { _imonth = 5; }
                if (imonth_description.ToUpper() == "Junio".ToUpper()) { _imonth = 6; }
                if (imonth_description.ToUpper() == "Julio".ToUpper()) { _imonth = 7; }
                if (imonth_description.ToUpper() == "Agosto".ToUpper()) { _imonth = 8; }
                if (imonth_description.ToUpper() == "Septiembre".ToUpper()) { _imonth = 9; }
                if (imonth_description.ToUpper() == "Octubre".ToUpper()) { _imonth = 10; }
                if (imonth_description.ToUpper() == "Noviembre".ToUpper()) { _imonth = 11; }
                if (imonth_description.ToUpper() == "Diciembre".ToUpper()) { _imonth = 12; }
                // Shifting by whole years places earlier years below this month. A December period
                // from last year, seen in January, gives 12 - 12 = 0, which counts as last month,
                // so it is overdue only from the 6th. A later year gives more than 12 and is never
                // overdue.
                _imonth += (Convert.ToInt32(iyear) - DateTime.Today.Year) * 12;

                // An earlier month is overdue; last month only after the 5th of this one.
                if (_imonth < DateTime.Today.Month)
                {
                    // Last month
                    if ((_imonth + 1) == DateTime.Today.Month)
                    {
                        // Last month's period is not overdue up to the 5th, e.g. on the 5th it
                        // returns false and on the 6th true.
                        if (DateTime.Today.Day > 5)
                        {
                            return true;
                        }
                        return false;
                    }
                    // Another month
                    return true;
                }
                else
                {
                    // Current month
                    if (_imonth == DateTime.Today.Month)
                    {
                        // A period ending before the 13th, 20th or 27th is overdue from that day on
                        int iDay = DateTime.Today.Day;
                        // On the 22nd, a period ending on the 14th is overdue (14 < 20), while one
                        // ending on the 21st is not until the 27th. A period ending on the 27th or
                        // later is never overdue in its own month.
                        if (iDay >= 13) { if (Convert.ToInt32(imonth) < 13) { return true; } }
                        if (iDay >= 20) { if (Convert.ToInt32(imonth) < 20) { return true; } }
                        if (iDay >= 27) { if (Convert.ToInt32(imonth) < 27) { return true; } }
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// <para>Crea un archivo XML en base al TXT contenido en mem?ria de la DLL haciendo compatibilidad con versiones anteriores</para>
        /// <para>En caso que el archivo XML ya exista, evalua si posee campos nulos, en cuyo caso agrega esos campos faltantes.</para>
        /// </summary>
        /// <param name="file_metadata_txt">"Path+filename" del TXT rawdata contenido en memoria de la DLL.</param>
        /// <param name="file_metadata_xml">"Path+filename" del XML a salvar/crear con los datos del TXT.</param>
        private void _xml_metadata_file_from_dll_evaluate(string file_metadata_txt, string file_metadata_xml)
        {
            // Datos del XML
            string publication_transaction_number = "";
            string publication_error_description = "";
            string publication_date = "";
            string period = "";

            StreamReader file_txt = null;
            string period_from = "";
            string period_to = "";
            string period_show = "";

            // Obtiene clave period en current/publicado
            _xml_metadata_file_get_info(file_metadata_xml, ref publication_transaction_number, ref publication_error_description, ref publication_date, ref period);

            // Verifica valor
            if (period.Trim() != "")
            {
                // Ya tiene contenido el XML, no se crea nada.
                return;
            }

            // Verifica existencia del TXT
            if (!File.Exists(file_metadata_txt))
            {
                // Without the TXT side file nothing can be built, and the row keeps an empty
                // period. The XML is only built while its period is empty, so a filled period is
                // never overwritten.
                return;
            }

            // Only lines two and three are used. Each keeps the text after its first colon,
            // trimmed, e.g. "Desde: 050324" becomes "050324"; a line without a colon is kept
            // whole, because IndexOf gives -1. A file shorter than three lines yields null, and
            // the exception is logged, leaving the XML as it was.
            try
            {
                // Lee archivo txt
                file_txt = new StreamReader(file_metadata_txt);

                // Descarta primer linea
                file_txt.ReadLine();

                // Segunda linea: Desde (RO1)
                period_from = file_txt.ReadLine();

                // Tercera linea: Hasta (RO2)
                period_to = file_txt.ReadLine();

                // Cierra txt
                file_txt.Close();
                file_txt.Dispose();
                file_txt = null;

                // Transforma en valores clave y valor
                period_from = period_from.Substring((period_from.IndexOf(":") + 1)).Trim();
                // The two values are the ddmmyy or short numeric strings that
                // _build_period_download_to_show tells apart by length.
                period_to = period_to.Substring((period_to.IndexOf(":") + 1)).Trim();

                // Construye el texto a mostrar
                period_show = _build_period_download_to_show(period_from, period_to);

                // Nombre del archivo
                string file_name_short = System.IO.Path.GetFileNameWithoutExtension(file_metadata_xml);

                // Crea/Actualiza el archivo XML
                _xml_metadata_file_create(file_name_short, file_metadata_xml, null, null, null, period_show);
            }
            catch (Exception ex)
            {
                // Failures only go to the debug log; the list still shows the row, with whatever
                // metadata exists.
                DebugLog.Write("_xml_metadata_file_from_dll_evaluate() - file_metadata_txt: " + file_metadata_txt + " - file_metadata_xml: " + file_metadata_xml + " - Error: " + ex.Message);
            }

            // Liberar
            try
            {
                file_txt = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {

            }
        }


        /// <summary>
        /// Reads the four fields from the XML side file. On any failure, such as a missing file,
        /// only transaction_number is reset, and the other outputs keep what the caller passed,
        /// which every caller here sets to "" beforehand.
        /// </summary>
        private void _xml_metadata_file_get_info(string file_full_name, ref string transaction_number, ref string publication_error_description, ref string publication_date, ref string period)
        {
            transaction_number = "";

            // Get XML file publish
            XmlSupport xml = null;
            try
            {
                xml = new XmlSupport(file_full_name);
                
                transaction_number = xml.GetValue("publication_transaction_number");
                publication_error_description = xml.GetValue("publication_error_description");
                publication_date = xml.GetValue("publication_date");
                period = xml.GetValue("period");

                xml = null;

                // Liberar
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
                // Error
                transaction_number = "";
            }
        }


        /// <summary>
        /// Turns a from/to pair into the period text shown in the list and stored in the XML. Null
        /// on either side, or any failure, gives "".
        /// </summary>
        private string _build_period_download_to_show(string from, string to)
        {
            bool is_by_number = false;
            string iperiod = "";

            try
            {
                // Validaciones
                if (from == null || to == null)
                {
                    return "";
                }

                // Verifico si es formato numerico
                if (from.Length < 6) { is_by_number = true; }
                if (to.Length < 6) { is_by_number = true; }

                // Muestra solo si tienen respuesta from y to
                if (is_by_number)
                {
                    int _num_from = 0;
                    int _num_to = 0;
                    string _num_from_show = "";
                    string _num_to_show = "";

                    try
                    {
                        _num_from = Convert.ToInt32(from);
                        // D4 pads "42" to "0042" and keeps longer numbers whole. A side that is
                        // not an int, or overflows as "12345678901" does, shows "0000".
                        _num_from_show = _num_from.ToString("D4");
                    }
                    catch
                    {
                        _num_from_show = "0000";
                    }
                    try
                    {
                        _num_to = Convert.ToInt32(to);
                        _num_to_show = _num_to.ToString("D4");
                    }
                    catch
                    {
                        _num_to_show = "0000";
                    }

                    // "8842 z - 8844 z"
                    iperiod = "  ( " + _num_from_show + " z - " + _num_to_show + " z )";
                }
                else
                {
                    // ddmmyy
                    string _day_of_from = from.Substring(0, 2);
                    // Only the first six characters of each side are read. The month name comes
                    // from the from side and the current culture, e.g. "050324" and "110324" under
                    // a Spanish culture give "2024/03/05 - 11 (marzo)". The to side's month and
                    // year are cut but not shown, and month "00" makes GetMonthName throw, so ""
                    // is returned.
                    string _month_of_from = from.Substring(2, 2);
                    string _year_of_from = from.Substring(4, 2);

                    string _day_of_to = to.Substring(0, 2);
                    string _month_of_to = to.Substring(2, 2);
                    string _year_of_to = to.Substring(4, 2);

                    // 20yy/mm/dd - dd (mes)
                    iperiod = "20" + _year_of_from + "/" + _month_of_from + "/" + _day_of_from + " - " + _day_of_to + " (" + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Convert.ToInt32(_month_of_from)) + ")";
                }

                // Return text
                return iperiod;
            }
            catch
            {
            }

            // Fallo
            return "";
        }


        /// <summary>
        /// An existing file is updated through XmlSupport instead of being rewritten. A new one is
        /// written line by line: head, five elements, then tail, with null values written as empty
        /// elements.
        /// </summary>
        private void _xml_metadata_file_create(string file_name, string file_full_name, string publication_transaction_number, string publication_error_description, string publication_date, string period)
        {
            try
            {
                StreamWriter file = null;


                // Verifica si existe, sino, crea uno a partir del file_name
                if (File.Exists(file_full_name))
                {
                    _xml_metadata_file_update(file_name, file_full_name, publication_transaction_number, publication_error_description, publication_date, period);
                    return;
                }


                // The root element must be closed last, so the write order is head, data, tail.
                using (file = new StreamWriter(file_full_name))
                {
                    // Head
                    _xml_head(ref file);

                    // Data file metadata
                    file.WriteLine("  " + "<file_name>" + (file_name == null ? "" : file_name) + "</file_name>");
                    file.WriteLine("  " + "<publication_transaction_number>" + (publication_transaction_number == null ? "" : publication_transaction_number) + "</publication_transaction_number>");
                    file.WriteLine("  " + "<publication_error_description>" + (publication_error_description == null ? "" : publication_error_description) + "</publication_error_description>");
                    file.WriteLine("  " + "<publication_date>" + (publication_date == null ? "" : publication_date) + "</publication_date>");
                    file.WriteLine("  " + "<period>" + (period == null ? "" : period) + "</period>");

                    // Tail
                    _xml_tail(ref file);

                    // Save
                    file.Flush();
                }

                // Cierra file
                try
                {
                    file.Close();
                    file.Dispose();
                }
                catch
                {
                }

                // Libera
                try
                {
                    file = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                DebugLog.Write("_xml_metadata_file_create() - Error: " + ex.Message);
            }
        
        }


        /// <summary>
        /// Every new metadata file starts with the XML declaration, the VelsaRex root element and
        /// the application version.
        /// </summary>
        private void _xml_head(ref StreamWriter file)
        {
            file.WriteLine("<?xml version=" + '"' + "1.0" + '"' + " encoding=" + '"' + "utf-8" + '"' + "?>");
            file.WriteLine("<" + "VelsaRex" + ">");
            file.WriteLine("  " + "<version>" + Program.APP_VERSION.Trim() + "</version>");
        }


        /// <summary>
        /// Closes the root opened by _xml_head; it has to be the last line written.
        /// </summary>
        private void _xml_tail(ref StreamWriter file)
        {
            file.WriteLine("</" + "VelsaRex" + ">");
        }


        /// <summary>
        /// Sets all five elements, passing the arguments as given, including the nulls that
        /// _xml_metadata_file_from_dll_evaluate passes for the publication fields. Failures are
        /// logged and otherwise ignored.
        /// </summary>
        private void _xml_metadata_file_update(string file_name, string file_full_name, string publication_transaction_number, string publication_error_description, string publication_date, string period)
        {
            // Get XML file publish
            XmlSupport xml = null;
            try
            {
                xml = new XmlSupport(file_full_name);

                // Establece valores
                xml.SetValue("file_name", file_name);
                xml.SetValue("publication_transaction_number", publication_transaction_number);
                xml.SetValue("publication_error_description", publication_error_description);
                xml.SetValue("publication_date", publication_date);
                xml.SetValue("period", period);


                xml = null;
            }
            catch (Exception ex)
            {
                DebugLog.Write("_xml_metadata_file_update() - Error: " + ex.Message);
            }

            // Liberar
            try
            {
                xml = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {

            }
        }


        /// <summary>
        /// Called once from InitializeOtherComponent, after both lists were built. The first notice
        /// shows when CheckAfipCustomerKeys returns true, and the second when the downloaded list
        /// found an overdue row; later refreshes update ExpiratedSubmit without showing the notice
        /// again.
        /// </summary>
        private void MessageOfFuncionality()
        {
            // AFIP keys
            if (model.CheckAfipCustomerKeys())
            {
                System.Windows.Forms.MessageBox.Show(
                                                  "Para " + '´' +'´' + "presentar" + '´' + '´' + " reportes con esta aplicación usted necesita gestionar: " + Environment.NewLine + Environment.NewLine +
                                                  " - Su clave privada ante AFIP (archivo .rsa)" + Environment.NewLine + Environment.NewLine +
                                                  " - Y el certificado " + "C.S.R." + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                                                  "Para mas información por favor revise la documentación adjunta a este producto.",
                                                  "MIVOLIX - ¡Documentación requerida!",
                                                  MessageBoxButtons.OK,
                                                  MessageBoxIcon.Exclamation
                                              );
            }


            // Expirated submitt
            if (ExpiratedSubmit)
            {
                System.Windows.Forms.MessageBox.Show(
                                                 "Hay archivos descargados pendiente de presentación que se encuentran vencidos. " + Environment.NewLine + Environment.NewLine + 
                                                 "Por favor verifique aquellos archivos que estan remarcados en color rojo.",
                                                 "MIVOLIX - ¡Presentación vencida!",
                                                 MessageBoxButtons.OK, 
                                                 MessageBoxIcon.Asterisk
                                             );
            }

        }


        /// <summary>
        /// Stops a worker still running when the window closes. Threads made with new Thread are
        /// foreground by default and would otherwise keep the process alive after the form is gone.
        /// </summary>
        private void _close_app()
        {
            if (_thread_comm_in_progress || _thread_comm != null)
            {
                try
                {
                    _thread_comm.Abort();
                }
                catch { }
                try
                {
                    _thread_comm_in_progress = false;
                }
                catch { }
            }
        }


        /// <summary>
        /// Reloads the form icon, re-enables the form and calls both Activate and Focus, so the
        /// window regains focus after dialogs, processes or menus. Linux needs both.
        /// </summary>
        private void _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormMain));
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));

            Enabled = true;

            // Linux reqquiere los dos
            Activate();
            Focus();

            Refresh();
        }


        /// <summary>
        /// Builds the layout in three rows: a 70-pixel header, a stretching working area and a
        /// 35-pixel status line. The working area holds panel_base and a 150-pixel button column,
        /// and panel_base initially contains only panel_file_list with its two lists. Both lists
        /// disable MultiSelect, and the view button is created invisible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormMain));
            this.panel_main = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.lbl_app_version = new Label();
            this.EPSONLOGOMAIN = new TableLayoutPanel();
            this.tableLayoutPanelEPSONLOGO = new TableLayoutPanel();
            this.lbl_MivolixLogo2 = new Label();
            this.lbl_MivolixLogo1 = new Label();
            this.pictureBoxEPSONLOGO = new PictureBox();
            this.panel_operative = new TableLayoutPanel();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btn_config = new Button();
            this.btn_download = new Button();
            this.btn_publish = new Button();
            this.btn_document_view = new Button();
            this.btn_cancel = new Button();
            this.btn_about = new Button();
            this.panel_base = new Panel();
            this.panel_file_list = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.list_downloaded = new ListView();
            this.list_published = new ListView();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label3 = new Label();
            this.label_error_description = new Label();
            this.panel_main.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.EPSONLOGOMAIN.SuspendLayout();
            this.tableLayoutPanelEPSONLOGO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEPSONLOGO)).BeginInit();
            this.panel_operative.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel_base.SuspendLayout();
            this.panel_file_list.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // panel_main

            this.panel_main.ColumnCount = 1;
            this.panel_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panel_main.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.panel_main.Controls.Add(this.panel_operative, 0, 1);
            this.panel_main.Controls.Add(this.tableLayoutPanel1, 0, 2);
            this.panel_main.Dock = DockStyle.Fill;
            this.panel_main.Location = new System.Drawing.Point(0, 0);
            this.panel_main.Name = "panel_main";
            this.panel_main.RowCount = 3;
            this.panel_main.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            this.panel_main.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.panel_main.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.panel_main.Size = new System.Drawing.Size(1187, 478);
            this.panel_main.TabIndex = 0;
            // tableLayoutPanel2
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.07241F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 66.92759F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel6, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.EPSONLOGOMAIN, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1181, 64);
            this.tableLayoutPanel2.TabIndex = 0;
            // tableLayoutPanel6
            this.tableLayoutPanel6.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel6.ColumnCount = 1;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel6.Controls.Add(this.lbl_app_version, 0, 1);
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(393, 3);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 2;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(785, 58);
            this.tableLayoutPanel6.TabIndex = 1;

            // lbl_app_version
            this.lbl_app_version.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.lbl_app_version.AutoSize = true;
            this.lbl_app_version.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_app_version.ForeColor = System.Drawing.Color.White;
            this.lbl_app_version.Location = new System.Drawing.Point(746, 35);
            this.lbl_app_version.Margin = new Padding(6, 6, 6, 6);
            this.lbl_app_version.Name = "lbl_app_version";
            this.lbl_app_version.Size = new System.Drawing.Size(33, 11);
            this.lbl_app_version.TabIndex = 0;
            this.lbl_app_version.Text = "v.: ";
            // EPSONLOGOMAIN
            this.EPSONLOGOMAIN.ColumnCount = 2;
            this.EPSONLOGOMAIN.ColumnStyles.Add(new ColumnStyle());
            this.EPSONLOGOMAIN.ColumnStyles.Add(new ColumnStyle());
            this.EPSONLOGOMAIN.Controls.Add(this.tableLayoutPanelEPSONLOGO, 0, 0);
            this.EPSONLOGOMAIN.Controls.Add(this.pictureBoxEPSONLOGO, 1, 0);
            this.EPSONLOGOMAIN.Dock = DockStyle.Fill;
            this.EPSONLOGOMAIN.Location = new System.Drawing.Point(3, 3);
            this.EPSONLOGOMAIN.Name = "EPSONLOGOMAIN";
            this.EPSONLOGOMAIN.RowCount = 1;
            this.EPSONLOGOMAIN.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.EPSONLOGOMAIN.Size = new System.Drawing.Size(384, 58);
            this.EPSONLOGOMAIN.TabIndex = 2;
            // tableLayoutPanelEPSONLOGO
            this.tableLayoutPanelEPSONLOGO.ColumnCount = 1;
            this.tableLayoutPanelEPSONLOGO.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelEPSONLOGO.Controls.Add(this.lbl_MivolixLogo2, 0, 1);
            this.tableLayoutPanelEPSONLOGO.Controls.Add(this.lbl_MivolixLogo1, 0, 0);
            this.tableLayoutPanelEPSONLOGO.Dock = DockStyle.Fill;
            this.tableLayoutPanelEPSONLOGO.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelEPSONLOGO.Name = "tableLayoutPanelEPSONLOGO";
            this.tableLayoutPanelEPSONLOGO.RowCount = 2;
            this.tableLayoutPanelEPSONLOGO.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.tableLayoutPanelEPSONLOGO.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
            this.tableLayoutPanelEPSONLOGO.Size = new System.Drawing.Size(245, 52);
            this.tableLayoutPanelEPSONLOGO.TabIndex = 3;
            // lbl_MivolixLogo2
            this.lbl_MivolixLogo2.AutoSize = true;
            this.lbl_MivolixLogo2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lbl_MivolixLogo2.Dock = DockStyle.Fill;
            this.lbl_MivolixLogo2.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_MivolixLogo2.ForeColor = System.Drawing.Color.White;
            this.lbl_MivolixLogo2.Location = new System.Drawing.Point(0, 36);
            this.lbl_MivolixLogo2.Margin = new Padding(0);
            this.lbl_MivolixLogo2.Name = "lbl_MivolixLogo2";
            this.lbl_MivolixLogo2.Size = new System.Drawing.Size(245, 16);
            this.lbl_MivolixLogo2.TabIndex = 4;
            this.lbl_MivolixLogo2.Text = "EXCEED YOUR VISION";
            // lbl_MivolixLogo1
            this.lbl_MivolixLogo1.AutoSize = true;
            this.lbl_MivolixLogo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lbl_MivolixLogo1.Font = new System.Drawing.Font("Lucida Console", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_MivolixLogo1.ForeColor = System.Drawing.Color.White;
            this.lbl_MivolixLogo1.Location = new System.Drawing.Point(0, 0);
            this.lbl_MivolixLogo1.Margin = new Padding(0);
            this.lbl_MivolixLogo1.Name = "lbl_MivolixLogo1";
            this.lbl_MivolixLogo1.Size = new System.Drawing.Size(120, 35);
            this.lbl_MivolixLogo1.TabIndex = 3;
            this.lbl_MivolixLogo1.Text = "MIVOLIX";
            // pictureBoxEPSONLOGO
            this.pictureBoxEPSONLOGO.Dock = DockStyle.Fill;
            this.pictureBoxEPSONLOGO.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEPSONLOGO.Image")));
            this.pictureBoxEPSONLOGO.Location = new System.Drawing.Point(251, 0);
            this.pictureBoxEPSONLOGO.Margin = new Padding(0);
            this.pictureBoxEPSONLOGO.MaximumSize = new System.Drawing.Size(300, 300);
            this.pictureBoxEPSONLOGO.Name = "pictureBoxEPSONLOGO";
            this.pictureBoxEPSONLOGO.Size = new System.Drawing.Size(133, 58);
            this.pictureBoxEPSONLOGO.TabIndex = 4;
            this.pictureBoxEPSONLOGO.TabStop = false;
            // panel_operative
            this.panel_operative.ColumnCount = 2;
            this.panel_operative.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panel_operative.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.panel_operative.Controls.Add(this.tableLayoutPanel5, 1, 0);
            this.panel_operative.Controls.Add(this.panel_base, 0, 0);
            this.panel_operative.Dock = DockStyle.Fill;
            this.panel_operative.Location = new System.Drawing.Point(3, 73);
            this.panel_operative.Name = "panel_operative";
            this.panel_operative.RowCount = 1;
            this.panel_operative.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.panel_operative.Size = new System.Drawing.Size(1181, 367);
            this.panel_operative.TabIndex = 1;
            // tableLayoutPanel5
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel5.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(1034, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(144, 361);
            this.tableLayoutPanel5.TabIndex = 1;
            // flowLayoutPanel1
            this.flowLayoutPanel1.Controls.Add(this.btn_config);
            this.flowLayoutPanel1.Controls.Add(this.btn_download);
            this.flowLayoutPanel1.Controls.Add(this.btn_publish);
            this.flowLayoutPanel1.Controls.Add(this.btn_document_view);
            this.flowLayoutPanel1.Controls.Add(this.btn_cancel);
            this.flowLayoutPanel1.Controls.Add(this.btn_about);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 23);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(138, 335);
            this.flowLayoutPanel1.TabIndex = 2;
            // btn_config
            this.btn_config.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.btn_config.FlatStyle = FlatStyle.Flat;
            this.btn_config.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_config.Location = new System.Drawing.Point(7, 0);
            this.btn_config.Margin = new Padding(7, 0, 7, 7);
            this.btn_config.Name = "btn_config";
            this.btn_config.Size = new System.Drawing.Size(124, 44);
            this.btn_config.TabIndex = 0;
            this.btn_config.Text = "&Configurar";
            this.btn_config.UseVisualStyleBackColor = true;
            this.btn_config.Click += new System.EventHandler(this.btn_config_Click);
            // btn_download
            this.btn_download.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.btn_download.FlatStyle = FlatStyle.Flat;
            this.btn_download.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_download.Location = new System.Drawing.Point(7, 58);
            this.btn_download.Margin = new Padding(7, 7, 7, 7);
            this.btn_download.Name = "btn_download";
            this.btn_download.Size = new System.Drawing.Size(124, 44);
            this.btn_download.TabIndex = 1;
            this.btn_download.Text = "&Descargar";
            this.btn_download.UseVisualStyleBackColor = true;
            this.btn_download.Click += new System.EventHandler(this.btn_download_Click);
            // btn_publish
            this.btn_publish.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.btn_publish.FlatStyle = FlatStyle.Flat;
            this.btn_publish.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_publish.Location = new System.Drawing.Point(7, 116);
            this.btn_publish.Margin = new Padding(7, 7, 7, 7);
            this.btn_publish.Name = "btn_publish";
            this.btn_publish.Size = new System.Drawing.Size(124, 44);
            this.btn_publish.TabIndex = 2;
            this.btn_publish.Text = "&Presentar";
            this.btn_publish.UseVisualStyleBackColor = true;
            this.btn_publish.Click += new System.EventHandler(this.btn_publish_Click);
            // btn_document_view
            this.btn_document_view.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.btn_document_view.FlatStyle = FlatStyle.Flat;
            this.btn_document_view.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_document_view.Location = new System.Drawing.Point(7, 174);
            this.btn_document_view.Margin = new Padding(7, 7, 7, 7);
            this.btn_document_view.Name = "btn_document_view";
            this.btn_document_view.Size = new System.Drawing.Size(124, 44);
            this.btn_document_view.TabIndex = 3;
            this.btn_document_view.Text = "&Visualizar";
            this.btn_document_view.UseVisualStyleBackColor = true;
            this.btn_document_view.Visible = false;
            this.btn_document_view.Click += new System.EventHandler(this.btn_document_view_Click);
            // btn_cancel
            this.btn_cancel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.btn_cancel.FlatStyle = FlatStyle.Flat;
            this.btn_cancel.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_cancel.Location = new System.Drawing.Point(7, 232);
            this.btn_cancel.Margin = new Padding(7, 7, 7, 7);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(124, 44);
            this.btn_cancel.TabIndex = 4;
            this.btn_cancel.Text = "Cance&lar";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // btn_about
            this.btn_about.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.btn_about.FlatStyle = FlatStyle.Flat;
            this.btn_about.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_about.Location = new System.Drawing.Point(7, 290);
            this.btn_about.Margin = new Padding(7, 7, 7, 7);
            this.btn_about.Name = "btn_about";
            this.btn_about.Size = new System.Drawing.Size(124, 44);
            this.btn_about.TabIndex = 5;
            this.btn_about.Text = "Ace&rca de";
            this.btn_about.UseVisualStyleBackColor = true;
            this.btn_about.Click += new System.EventHandler(this.btn_about_Click);
            // panel_base
            this.panel_base.Controls.Add(this.panel_file_list);
            this.panel_base.Dock = DockStyle.Fill;
            this.panel_base.Location = new System.Drawing.Point(3, 3);
            this.panel_base.Name = "panel_base";
            this.panel_base.Size = new System.Drawing.Size(1025, 361);
            this.panel_base.TabIndex = 2;
            // panel_file_list
            this.panel_file_list.ColumnCount = 1;
            this.panel_file_list.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panel_file_list.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.panel_file_list.Controls.Add(this.label1, 0, 0);
            this.panel_file_list.Controls.Add(this.label2, 0, 2);
            this.panel_file_list.Controls.Add(this.list_downloaded, 0, 1);
            this.panel_file_list.Controls.Add(this.list_published, 0, 3);
            this.panel_file_list.Dock = DockStyle.Fill;
            this.panel_file_list.Location = new System.Drawing.Point(0, 0);
            this.panel_file_list.Name = "panel_file_list";
            this.panel_file_list.RowCount = 4;
            this.panel_file_list.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.panel_file_list.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.panel_file_list.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.panel_file_list.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.panel_file_list.Size = new System.Drawing.Size(1025, 361);
            this.panel_file_list.TabIndex = 1;
            // label1
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Lucida Console", 8.25F);
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new Padding(3, 3, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 11);
            this.label1.TabIndex = 0;
            this.label1.Text = "Descargado:";
            // label2
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 183);
            this.label2.Margin = new Padding(3, 3, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 11);
            this.label2.TabIndex = 1;
            this.label2.Text = "Presentado:";
            // list_downloaded
            this.list_downloaded.Dock = DockStyle.Fill;
            this.list_downloaded.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.list_downloaded.Location = new System.Drawing.Point(3, 23);
            this.list_downloaded.MultiSelect = false;
            this.list_downloaded.Name = "list_downloaded";
            this.list_downloaded.Size = new System.Drawing.Size(1019, 154);
            this.list_downloaded.TabIndex = 4;
            this.list_downloaded.UseCompatibleStateImageBehavior = false;
            // list_published
            this.list_published.Dock = DockStyle.Fill;
            this.list_published.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.list_published.Location = new System.Drawing.Point(3, 203);
            this.list_published.MultiSelect = false;
            this.list_published.Name = "list_published";
            this.list_published.Size = new System.Drawing.Size(1019, 155);
            this.list_published.TabIndex = 5;
            this.list_published.UseCompatibleStateImageBehavior = false;
            // tableLayoutPanel1
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.010929F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 93.98907F));
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_error_description, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 446);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1181, 29);
            this.tableLayoutPanel1.TabIndex = 2;
            // label3
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(6, 6);
            this.label3.Margin = new Padding(6, 6, 6, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 11);
            this.label3.TabIndex = 4;
            this.label3.Text = "Estado:";
            // label_error_description
            this.label_error_description.Dock = DockStyle.Fill;
            this.label_error_description.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_error_description.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_error_description.Location = new System.Drawing.Point(76, 6);
            this.label_error_description.Margin = new Padding(6, 6, 6, 6);
            this.label_error_description.Name = "label_error_description";
            this.label_error_description.Size = new System.Drawing.Size(1099, 17);
            this.label_error_description.TabIndex = 3;
            this.label_error_description.Text = "Listo para usar!";
            // WinFormMain
            this.ClientSize = new System.Drawing.Size(1187, 478);
            this.Controls.Add(this.panel_main);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(925, 480);
            this.Name = "WinFormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "VelsaRex";
            this.FormClosing += new FormClosingEventHandler(WinFormMain_FormClosing);
            this.panel_main.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.EPSONLOGOMAIN.ResumeLayout(false);
            this.tableLayoutPanelEPSONLOGO.ResumeLayout(false);
            this.tableLayoutPanelEPSONLOGO.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEPSONLOGO)).EndInit();
            this.panel_operative.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel_base.ResumeLayout(false);
            this.panel_file_list.ResumeLayout(false);
            this.panel_file_list.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs before the form goes away, so a running worker is stopped first.
        /// </summary>
        private void WinFormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            _close_app();
        }
    }
}
