/*
 * Shows a download log read-only in a resizable tool window titled with the file name, filled by
 * one scrolling multiline text box.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveNex
{
    internal class DownloadedFullToolTip : System.Windows.Forms.Form
    {
        private TextBox txt_log;
        string _info = "";

        public DownloadedFullToolTip(string file_name, string log)
        {
            _info = log;

            InitializeComponent();

            this.Text = file_name;
            txt_log.Text = log;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadedFullToolTip));
            this.txt_log = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txt_log
            // 
            this.txt_log.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_log.Location = new System.Drawing.Point(0, 0);
            this.txt_log.Multiline = true;
            this.txt_log.Name = "txt_log";
            this.txt_log.ReadOnly = true;
            this.txt_log.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt_log.Size = new System.Drawing.Size(760, 353);
            this.txt_log.TabIndex = 0;
            // 
            // DownloadedFullToolTip
            // 
            this.ClientSize = new System.Drawing.Size(760, 353);
            this.Controls.Add(this.txt_log);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DownloadedFullToolTip";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
