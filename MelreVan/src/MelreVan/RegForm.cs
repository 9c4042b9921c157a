/*
 * Lays out a registration dialog and holds no logic of its own. The owner-name and
 * encoded-owner-name boxes are read-only while the code box is editable. These boxes and the
 * status label are public fields, so other code fills them and reads the entered code.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace MelreVan
{
	/// <summary>
	/// Form class for registration
	/// </summary>
	public class RegForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox textBox_OwnerName;
        public System.Windows.Forms.TextBox textBox_Code;
        private System.Windows.Forms.Label label_EncodedOwnerName;
        public System.Windows.Forms.TextBox textBox_EncodedOwnerName;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Reads "Unregistered" until other code sets its text.
        /// </summary>
        public System.Windows.Forms.Label label_Registered;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label3;

		public RegForm()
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
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_OwnerName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_Code = new System.Windows.Forms.TextBox();
            this.label_EncodedOwnerName = new System.Windows.Forms.Label();
            this.textBox_EncodedOwnerName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label_Registered = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(48, 16);
            this.label1.Size = new System.Drawing.Size(144, 16);
            this.label1.Text = "Pririlor StockQuote v1.0";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // textBox_OwnerName
            // 
            this.textBox_OwnerName.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.textBox_OwnerName.Location = new System.Drawing.Point(104, 72);
            this.textBox_OwnerName.ReadOnly = true;
            this.textBox_OwnerName.Size = new System.Drawing.Size(120, 20);
            this.textBox_OwnerName.Text = "";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Size = new System.Drawing.Size(88, 24);
            this.label2.Text = "Owner name:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(8, 136);
            this.label3.Size = new System.Drawing.Size(96, 24);
            this.label3.Text = "Registration Code:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBox_Code
            // 
            this.textBox_Code.Location = new System.Drawing.Point(104, 136);
            this.textBox_Code.Size = new System.Drawing.Size(120, 20);
            this.textBox_Code.Text = "";
            // 
            // label_EncodedOwnerName
            // 
            this.label_EncodedOwnerName.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label_EncodedOwnerName.Location = new System.Drawing.Point(-8, 104);
            this.label_EncodedOwnerName.Size = new System.Drawing.Size(112, 24);
            this.label_EncodedOwnerName.Text = "Encoded Owner name:";
            this.label_EncodedOwnerName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBox_EncodedOwnerName
            // 
            this.textBox_EncodedOwnerName.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.textBox_EncodedOwnerName.Location = new System.Drawing.Point(104, 104);
            this.textBox_EncodedOwnerName.ReadOnly = true;
            this.textBox_EncodedOwnerName.Size = new System.Drawing.Size(120, 20);
            this.textBox_EncodedOwnerName.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(32, 168);
            this.label4.Size = new System.Drawing.Size(184, 24);
            this.label4.Text = "Email:  support@stockquote.example";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_Registered
            // 
            this.label_Registered.Location = new System.Drawing.Point(64, 40);
            this.label_Registered.Size = new System.Drawing.Size(96, 16);
            this.label_Registered.Text = "Unregistered";
            this.label_Registered.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // RegForm
            // 
            this.Controls.Add(this.label_Registered);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_EncodedOwnerName);
            this.Controls.Add(this.label_EncodedOwnerName);
            this.Controls.Add(this.textBox_Code);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_OwnerName);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Text = "RegForm";

        }

		#endregion
	}
}
