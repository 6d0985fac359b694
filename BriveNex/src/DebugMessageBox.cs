/*
 * Shows a string in a read-only, scrollable multiline box filling a resizable tool window, with a
 * bottom OK button that Enter also presses.
 */
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// Modal window that shows a debug message read-only, closed with Aceptar.
    /// </summary>
    internal class DebugMessageBox : System.Windows.Forms.Form
    {
        private TextBox txt_info;
        private Button btn_accept;

        public DebugMessageBox(string info)
        {
            InitializeComponent();

            txt_info.Text = info;
        }

        private void InitializeComponent()
        {
            this.txt_info = new System.Windows.Forms.TextBox();
            this.btn_accept = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txt_info
            // 
            this.txt_info.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_info.Location = new System.Drawing.Point(0, 0);
            this.txt_info.Multiline = true;
            this.txt_info.Name = "txt_info";
            this.txt_info.ReadOnly = true;
            this.txt_info.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt_info.Size = new System.Drawing.Size(560, 206);
            this.txt_info.TabIndex = 0;
            // 
            // btn_accept
            // 
            this.btn_accept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_accept.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btn_accept.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_accept.Location = new System.Drawing.Point(0, 206);
            this.btn_accept.Name = "btn_accept";
            this.btn_accept.Size = new System.Drawing.Size(560, 32);
            this.btn_accept.TabIndex = 1;
            this.btn_accept.Text = "&Aceptar";
            this.btn_accept.UseVisualStyleBackColor = true;
            // 
            // DebugMessageBox
            // 
            this.AcceptButton = this.btn_accept;
            this.ClientSize = new System.Drawing.Size(560, 238);
            this.Controls.Add(this.txt_info);
            this.Controls.Add(this.btn_accept);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DebugMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Depuración";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
