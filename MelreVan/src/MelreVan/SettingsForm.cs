/*
 * Copies the dialog's controls into Form1's static fields when the form closes. Only the quote
 * interval is also written to the settings file here. The proxy fields are left for Form1 to read
 * after ShowDialog returns.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace MelreVan
{
	/// <summary>
	/// Form class for the program's settings. Form1 fills its fields before ShowDialog and reads
	/// back the proxy fields; the other values are put into Form1 when the form closes.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// These are public so that Form1, and the tests, can preset and read the controls
        /// directly.
        /// </summary>
        public System.Windows.Forms.CheckBox checkBox_RealtimeECN;
        public System.Windows.Forms.CheckBox checkBox_SaveOnExit;
        private System.Windows.Forms.Label label_offset;
        public System.Windows.Forms.ComboBox comboBox_offset_sign;
        public System.Windows.Forms.ComboBox comboBox_offset;
        private System.Windows.Forms.Label label_Quote_Interval;
        public System.Windows.Forms.ComboBox comboBox_Quote_Interval;
        public System.Windows.Forms.CheckBox UseProxyCheckBox;
        private System.Windows.Forms.Label label_ProxyServer;
        public System.Windows.Forms.TextBox ProxyServerEdit;
        private System.Windows.Forms.Label label_PortNum;
        public System.Windows.Forms.TextBox PortNumEdit;
        private System.Windows.Forms.MainMenu mainMenu1;

		public SettingsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.checkBox_RealtimeECN = new System.Windows.Forms.CheckBox();
            this.checkBox_SaveOnExit = new System.Windows.Forms.CheckBox();
            this.label_offset = new System.Windows.Forms.Label();
            this.comboBox_offset_sign = new System.Windows.Forms.ComboBox();
            this.comboBox_offset = new System.Windows.Forms.ComboBox();
            this.label_Quote_Interval = new System.Windows.Forms.Label();
            this.comboBox_Quote_Interval = new System.Windows.Forms.ComboBox();
            this.UseProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.label_ProxyServer = new System.Windows.Forms.Label();
            this.ProxyServerEdit = new System.Windows.Forms.TextBox();
            this.label_PortNum = new System.Windows.Forms.Label();
            this.PortNumEdit = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            // 
            // checkBox_RealtimeECN
            // 
            this.checkBox_RealtimeECN.Location = new System.Drawing.Point(8, 8);
            this.checkBox_RealtimeECN.Size = new System.Drawing.Size(224, 20);
            this.checkBox_RealtimeECN.Text = "Use realtime ECN quotes";
            // 
            // checkBox_SaveOnExit
            // 
            this.checkBox_SaveOnExit.Location = new System.Drawing.Point(8, 32);
            this.checkBox_SaveOnExit.Size = new System.Drawing.Size(224, 20);
            this.checkBox_SaveOnExit.Text = "Save portfolio on exit, load at start";
            // 
            // label_offset
            // 
            this.label_offset.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label_offset.Location = new System.Drawing.Point(8, 64);
            this.label_offset.Size = new System.Drawing.Size(104, 24);
            this.label_offset.Text = "Time zone offset (hours):";
            // 
            // comboBox_offset_sign
            // 
            this.comboBox_offset_sign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_offset_sign.Items.AddRange(new object[] {"+", "-"});
            this.comboBox_offset_sign.Location = new System.Drawing.Point(120, 62);
            this.comboBox_offset_sign.Size = new System.Drawing.Size(40, 22);
            // 
            // comboBox_offset
            // 
            this.comboBox_offset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_offset.Items.AddRange(new object[] {
                "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11",
                "12", "13", "14", "15", "16", "17", "18", "19", "20", "21", "22", "23"});
            this.comboBox_offset.Location = new System.Drawing.Point(168, 62);
            this.comboBox_offset.Size = new System.Drawing.Size(56, 22);
            // 
            // label_Quote_Interval
            // 
            this.label_Quote_Interval.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label_Quote_Interval.Location = new System.Drawing.Point(8, 96);
            this.label_Quote_Interval.Size = new System.Drawing.Size(104, 24);
            this.label_Quote_Interval.Text = "Quote interval (minutes):";
            // 
            // comboBox_Quote_Interval
            // 
            this.comboBox_Quote_Interval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Quote_Interval.Items.AddRange(new object[] {"1", "2", "3", "4", "5", "6", "7", "8", "9", "10"});
            this.comboBox_Quote_Interval.Location = new System.Drawing.Point(120, 94);
            this.comboBox_Quote_Interval.Size = new System.Drawing.Size(56, 22);
            // 
            // UseProxyCheckBox
            // 
            this.UseProxyCheckBox.Location = new System.Drawing.Point(8, 136);
            this.UseProxyCheckBox.Size = new System.Drawing.Size(224, 20);
            this.UseProxyCheckBox.Text = "Use proxy";
            // 
            // label_ProxyServer
            // 
            this.label_ProxyServer.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label_ProxyServer.Location = new System.Drawing.Point(8, 164);
            this.label_ProxyServer.Size = new System.Drawing.Size(72, 20);
            this.label_ProxyServer.Text = "Proxy server:";
            // 
            // ProxyServerEdit
            // 
            this.ProxyServerEdit.Location = new System.Drawing.Point(88, 162);
            this.ProxyServerEdit.Size = new System.Drawing.Size(144, 20);
            this.ProxyServerEdit.Text = "";
            // 
            // label_PortNum
            // 
            this.label_PortNum.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label_PortNum.Location = new System.Drawing.Point(8, 192);
            this.label_PortNum.Size = new System.Drawing.Size(72, 20);
            this.label_PortNum.Text = "Port:";
            // 
            // PortNumEdit
            // 
            this.PortNumEdit.Location = new System.Drawing.Point(88, 190);
            this.PortNumEdit.Size = new System.Drawing.Size(64, 20);
            this.PortNumEdit.Text = "";
            // 
            // SettingsForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 246);
            this.Controls.Add(this.PortNumEdit);
            this.Controls.Add(this.label_PortNum);
            this.Controls.Add(this.ProxyServerEdit);
            this.Controls.Add(this.label_ProxyServer);
            this.Controls.Add(this.UseProxyCheckBox);
            this.Controls.Add(this.comboBox_Quote_Interval);
            this.Controls.Add(this.label_Quote_Interval);
            this.Controls.Add(this.comboBox_offset);
            this.Controls.Add(this.comboBox_offset_sign);
            this.Controls.Add(this.label_offset);
            this.Controls.Add(this.checkBox_SaveOnExit);
            this.Controls.Add(this.checkBox_RealtimeECN);
            this.Menu = this.mainMenu1;
            this.Text = "Settings";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SettingsForm_Closing);

        }

		#endregion

		/// <summary>
		/// Nothing cancels the close, so however the form is dismissed, the controls' current state
		/// overwrites Form1's values.
		/// </summary>
		private void SettingsForm_Closing(object sender, CancelEventArgs e)
		{
			Form1.bRealtimeECN=checkBox_RealtimeECN.Checked;
			Form1.bSaveOnExit=checkBox_SaveOnExit.Checked;
			// Index 1 of the sign box is "-"; the hours box's index is the number of hours.
			Form1.TimeZoneOffset=(comboBox_offset_sign.SelectedIndex==1 ? -1 : 1) * comboBox_offset.SelectedIndex;
			// Index 0 holds "1", so index plus one gives the minutes: index 2 gives 3.
			Form1.QuoteInterval=comboBox_Quote_Interval.SelectedIndex+1;
			// SetValue rewrites the whole settings file at once, so a new Settings made after this
			// close reads the interval back.
			Form1.settings.SetValue(SettingKeys.QuoteInterval, Form1.QuoteInterval);
		}
	}
}
