using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;


namespace MelreVan
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        #region Windows_API_Imports
        // Main API call used to launch applications.  If a
        // process was launched the function will return a
        // ProcessInfo class with valid handles to the new
        // process's process, primary thread, process id,
        // and thread id.  The Int return is TRUE if the
        // process/thread could be created, false otherwise
        //
        [DllImport("coredll.Dll")]
        public static extern int CreateProcess(
            string strImageName,        // Required,
            // name of the EXE file to execute
            string strCmdLine,      // Parameters to pass to the EXE file

            IntPtr pProcessAttributes,  // Process security attributes
                                        //  - Should be IntPtr.Zero
            IntPtr pThreadAttributes,   // Thread security attributes
                                        //  - Should be IntPtr.Zero
            int bInheritsHandle,    // Should the security attributes propagate
                                    //  to child processes
                                    //  - Should be FALSE
            int dwCreationFlags,    // Flags for process creation like CREATE_NEW_CONSOLE,
                                    // CREATE_PROCESS_DEBUG_EVENT, CREATE_SUSPENDED,
                                    // DEBUG_PROCESS, NORMAL_PRIORITY_CLASS
            IntPtr pEnvironment,        // Environment to use for the new process
                                        //  - IntPtr.Zero to re-use the same
                                        //    environment as the calling process

            IntPtr pCurrentDir,     // Current directory for the new process
                                    //  - IntPtr.Zero - If both the strImageName
                                    //  and strCmdLine are non-null then the
                                    //  directory is taken from the path in strImageName,
                                    //  otherwise the current directory is used
            byte[] bArray,          // Startup Info for the new process
                                    // Should always split into an array
                                    // of bytes, there is no "meaningful"
                                    // way to use the parts of the startup
                                    // information for WinCE
            ProcessInfo oProc       // Process Information  - See ProcessInfo class
            );
        #endregion

        // Settings keywords
        private MenuItem menuItem1;
        /// <summary>
        /// Toolbar icons, used by index. The start button shows 5 when stopped, 4 when started, and
        /// cycles through 0 to 4 while quoting. The list button uses 6 and the mode buttons use 7
        /// to 10.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;

        // Downloader
        private System.Windows.Forms.Timer DownloadTimer;

        // Tick Counter & Tick Rate, current active stock index
        protected int tick_count=0;
        /// <summary>
        /// Names the shown view: 1, 2 or 4 stocks at once. Left and Right also move current_idx by
        /// this value, so it must equal the number of stocks on a page for paging to line up.
        /// </summary>
        protected int current_mode=1;

        // Current Index
        protected int current_idx=0;

        // Alert
        protected int nAlert=0;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton StartButton;
        private System.Windows.Forms.ContextMenu contextMenu_Start;
        private System.Windows.Forms.MenuItem menuItem_Stop;
        private System.Windows.Forms.MenuItem menuItem_Start;
        private System.Windows.Forms.MenuItem menuItem_Fetch;
        private System.Windows.Forms.MenuItem menuItem_AddSymbol;

        // Symbol selection
        private System.Windows.Forms.ToolBarButton SymbolListButton;
        /// <summary>
        /// Rows are added in the same order as StockData.stocks, so a selected row index can be
        /// used directly as current_idx.
        /// </summary>
        private System.Windows.Forms.ListView SymbolListView;
        private System.Windows.Forms.MenuItem menuItem_Exit;

        // Style Settings
        private System.Windows.Forms.Panel Panel1;
        /// <summary>
        /// Chart under the detail labels in the one-stock view. cmd_Mode1 points its collection at
        /// the selected stock and clears it to null when no stock is selected.
        /// </summary>
        protected Chart c11=new Chart();
        protected Chart c21=new Chart();
        protected Chart c22=new Chart();
        protected Chart c31=new Chart();
        protected Chart c32=new Chart();
        protected Chart c33=new Chart();
        private System.Windows.Forms.Label label1_symbol;
        private System.Windows.Forms.Label label1_price;
        private System.Windows.Forms.Label label1_label_high;
        private System.Windows.Forms.Label label1_high;
        private System.Windows.Forms.Label label1_label_low;
        private System.Windows.Forms.Label label1_low;
        private System.Windows.Forms.Label label1_label_bid;
        private System.Windows.Forms.Label label1_ask;
        private System.Windows.Forms.Label label1_label_ask;
        private System.Windows.Forms.Label label1_change;
        private System.Windows.Forms.Label label1_label_change;
        private System.Windows.Forms.Label label1_vol;
        private System.Windows.Forms.Label label1_label_vol;
        private System.Windows.Forms.Label label1_LastTradeTime;


        //style 2
        private System.Windows.Forms.ToolBarButton Mode1Button;
        private System.Windows.Forms.ToolBarButton Mode2Button;
        private System.Windows.Forms.Panel Panel2;
        /// <summary>
        /// Two half-height panels for the two-stock view. They are built by init_Panel2 the first
        /// time that view is shown and stay null until then.
        /// </summary>
        private PanelMode2[] mode2=new PanelMode2[2];

        // Alert
        private System.Windows.Forms.ToolBarButton AlertButton;
        private System.Windows.Forms.ContextMenu Alert_Menu;
        private System.Windows.Forms.Panel Top_Panel;
        /// <summary>
        /// Top bar labels for up to two stocks flagged bOnTop: ll_index holds the name or symbol,
        /// and l_index holds the price, coloured by the day's change.
        /// </summary>
        private Label[] ll_index=new Label[2];
        private Label[] l_index=new Label[2];

        /// <summary>
        /// Selects RealtimeECN instead of DelayedQuote in ThreadProc. Main reads it from settings
        /// and Form1_Closing writes it back.
        /// </summary>
        public static bool bRealtimeECN=false;
        private System.Windows.Forms.MenuItem menuItem_NoAlert;
        private SettingsForm setting_form=null;
        /// <summary>
        /// Created on demand by Edit Portfolio and disposed as soon as its dialog closes, so it is
        /// non-null only while that dialog is open.
        /// </summary>
        private PortfolioForm portfolio_form=null;
        /// <summary>
        /// Created on first use by the Registration menu and then kept, so later openings reuse the
        /// same dialog.
        /// </summary>
        private RegForm reg_form=null;
        private System.Windows.Forms.Panel Panel4;
        /// <summary>
        /// The four quarter panels of the four-stock view, built by init_Panel4 on first use.
        /// </summary>
        private PanelMode4[] mode4=new PanelMode4[4];
        private System.Windows.Forms.ToolBarButton Mode4Button;
        private System.Windows.Forms.MenuItem menuItem_Select;
        private System.Windows.Forms.ContextMenu contextMenu_Select;
        private System.Windows.Forms.MenuItem menuItem_Settings;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        /// <summary>
        /// When true, Form1_Load reopens the last portfolio file and Form1_Closing saves it. Exit
        /// also shows the "Auto Saving" panel while that save runs.
        /// </summary>
        public static bool bSaveOnExit=false;
        /// <summary>
        /// Whole hours added to the last trade time for display only; the stored times are not
        /// changed. The settings dialog shows the sign and the size of this value in two separate
        /// combo boxes.
        /// </summary>
        public static int TimeZoneOffset=0;
        /// <summary>
        /// Minutes between downloads. The timer ticks once a second, so a download starts every
        /// QuoteInterval*60 ticks. Main raises values below 1 to 1.
        /// </summary>
        public static int QuoteInterval=1;
        private System.Windows.Forms.MenuItem menuItem_SaveAs;
        private System.Windows.Forms.MenuItem menuItem_LoadAs;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        /// <summary>
        /// An empty string means the portfolio has no file yet. In that case Save falls back to the
        /// Save As dialog and the menu shows a plain "Save".
        /// </summary>
        public static string PortfolioFile;
        /// <summary>
        /// Gates Save As, Load, Add Symbol, Edit Portfolio and New Portfolio. Main sets it from the
        /// stored code, and the registration dialog can set it for the rest of the session.
        /// </summary>
        public static bool bRegistered=false;

        // download stand_for field
        protected static bool bDownload_Stands_For_Field=false;
        /// <summary>
        /// Cutoff compared with DateTime.Now whenever the fixed registration code is checked, both
        /// in Main and in the registration dialog.
        /// </summary>
        protected static DateTime temp_key_expires=new DateTime(2007, 1, 1);

        /// <summary>
        /// Inline input box for Add Symbol. While it is visible, ProcessCmdKey leaves the arrow
        /// keys to its text box instead of using them to page through stocks.
        /// </summary>
        private System.Windows.Forms.Panel PopupAddSymbol;
        private System.Windows.Forms.Button InputCancel;
        private System.Windows.Forms.Button InputOK;
        private System.Windows.Forms.TextBox InputSymbolBox;
        private System.Windows.Forms.MenuItem menuItem_EditPortfolio;
        private System.Windows.Forms.ToolBarButton Mode5Button;
        private MenuItem menuItem4;
        private MenuItem menuItem_ClearData;
        private Label label1_label_change_per;
        private Label label1_bid;
        private Label label1_change_per;
        private Label label1_stands_for;
        private Label label_AutoSaving;
        private Panel panel_AutoSaving;
        private MenuItem menuItem_NewPortfolio;
        private MenuItem menuItem2;
        private MenuItem menuItem_Save;
        private MenuItem menuItem_Registration;
        private MenuItem menuItem5;
        private MenuItem menuItem_ClearDataAll;
        private MenuItem menuItem_ClearDataCurrent;


        /// <summary>
        /// The order matters: InitializeComponent creates Panel1 and Top_Panel, my_init then fills
        /// Panel1 and parents Top_Panel, and init_Panel1_TopPanel places its labels and the chart
        /// into them. The two- and four-stock panels are built later, when those views are first
        /// shown.
        /// </summary>
        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            my_init();

            init_Panel1_TopPanel();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        /// <summary>
        /// Receives the values written by the CreateProcess import: the process handle, thread
        /// handle, process id and thread id, in that order.
        /// </summary>
        public class ProcessInfo
        {
            public int Process;
            public int Thread;
            public int ProcessID;
            public int ThreadID;
        }

        /// <summary>
        /// Returns at once if the panel already exists, so cmd_Mode2 can call it every time. The
        /// panel uses the same bounds as Panel1, just below the 24-pixel top bar.
        /// </summary>
        protected void init_Panel2()
        {
            if(Panel2!=null) return;
            Panel2=new Panel();
            Panel2.Parent=this;
            Panel2.BackColor=Color.Black;
            Panel2.Bounds=new Rectangle(0, 24, 240, 244);
            Panel2.Visible=false;

            mode2[0]=new PanelMode2();
            mode2[1]=new PanelMode2();
            mode2[0].Location=new Point(1, 1);
            // The second half starts at 245/2+1, which is 122+1 = 123 in integer division,
            // directly under the first.
            mode2[1].Location=new Point(1, 245/2+1);
            mode2[0].Parent=Panel2;
            mode2[1].Parent=Panel2;
        }

        /// <summary>
        /// Like init_Panel2, builds the panel only once and returns at once if it already exists.
        /// </summary>
        protected void init_Panel4()
        {
            if(Panel4!=null) return;
            Panel4=new Panel();
            Panel4.Parent=this;
            Panel4.BackColor=Color.Black;
            Panel4.Bounds=new Rectangle(0, 24, 240, 244);
            Panel4.Visible=false;

            for(int i=0; i<4; i++)
            {
                mode4[i]=new PanelMode4();
                // Lays the four panels out in a 2 x 2 grid 120 pixels apart, with a 2-pixel gap
                // between rows. For example, i=0 goes to (0,1), i=1 to (120,1), i=2 to (0,123) and
                // i=3 to (120,123).
                mode4[i].Location=new Point( (i%2) * 120,  (i/2)*120+1+(i/2)*2 );
                mode4[i].Parent=Panel4;
            }
        }

        /// <summary>
        /// Splits the 240-pixel top bar into two 120-pixel halves, each with a name label at its
        /// left edge and a price label ending at the half's right edge. It also places c11 in
        /// Panel1 under the detail labels.
        /// </summary>
        protected void init_Panel1_TopPanel()
        {
            ll_index[0]=new Label();
            ll_index[1]=new Label();
            l_index[0]=new Label();
            l_index[1]=new Label();

            l_index[0].Parent=Top_Panel;
            l_index[1].Parent=Top_Panel;

            ll_index[0].Parent=Top_Panel;
            ll_index[1].Parent=Top_Panel;

            l_index[0].ForeColor=l_index[1].ForeColor=Color.White;

            l_index[0].Size=l_index[1].Size=new Size(58, 16);
            // 240/2-58 = 62, so a 58-pixel price label ends exactly at x=120; the second one is
            // shifted by 120 and ends at 240.
            l_index[0].Location=new Point(240/2-58, 4);
            l_index[1].Location=new Point(240/2-58+120, 4);

            ll_index[0].ForeColor=ll_index[1].ForeColor=Color.White;
            ll_index[0].Size=ll_index[1].Size=new Size(82, 16);
            ll_index[0].Location=new Point(0, 4);
            ll_index[1].Location=new Point(120, 4);


            // Places the chart under the detail labels, which end at y=112, filling the lower half
            // of the 244-pixel panel.
            c11.Bounds=new Rectangle(0, 123, 240, 120);

            Panel1.Controls.Add(c11);
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // The screens are laid out for a 240 x 268 client area, with the toolbar docked below
            // it. The toolbar has its real height only once its handle exists, so this is set here.
            ClientSize=new Size(240, 268+toolBar1.Height);

            // Only with auto save and load does it reopen the last file. If that load fails,
            // PortfolioFile is cleared so that a later Save asks for a new name instead of reusing
            // a broken path.
            if(bSaveOnExit)
            {
                PortfolioFile=Form1.settings.GetString("PortfolioFile");
                if(PortfolioFile.Length>0)
                    if(!LoadData(PortfolioFile))
                        PortfolioFile="";
            }
            else
            {
                // Without auto-load the portfolio starts with no file name, whatever was stored in
                // settings.
                PortfolioFile="";
            }

            if(PortfolioFile.Length>0)
            {
                // Shows the file name without its folder or extension. For example, a path ending
                // in "\day1.quote" gives Save "day1".
                menuItem_Save.Text="Save \"" + FileName(PortfolioFile) + "\"";
            }
            else
            {
                menuItem_Save.Text="Save";
            }
            // Fills the top bar and the current view with whatever the load put into StockData.
            refresh();
        }

        /// <summary>
        /// Built in Main from SettingDefaults.Values before the form exists; all settings reads and
        /// writes in this form go through it.
        /// </summary>
        public static Settings settings;

        /// <summary>
        /// Comma-joined symbol text that ThreadProc builds and both quote requests append to their
        /// URL.
        /// </summary>
        protected static string symbols=null;
        // The stocks whose symbols were requested, in the same order; the answer's rows go to them.
        protected static ArrayList requested_stocks=null;

        /* http://finance.yahoo.com/d/quotes.csv?e=.csv&f=sl1d1t1c1ohgv&s=iomg+javaa+amtd */

        public static Char[] COMMA={','};
        /// <summary>
        /// Splits the date field of a quote row, which arrives as month/day/year.
        /// </summary>
        public static Char[] SLASH={'/'};


        /// <summary>
        /// Turns a name into a five-digit string for comparison with a registration code. The input
        /// is shortened, its character codes are combined with the key entries in 16-bit
        /// arithmetic, and the result is zero-padded.
        /// </summary>
        public static string foo(string s)
        {
            int i;
            ushort[] key={
                             0x0000, 0x0000, 0x0000, 0x0000
                         };

            // Names longer than 10 characters keep only their first five and last five characters.
            // For example, a 12-character "ABCDEFGHIJKL" becomes "ABCDEHIJKL".
            if(s.Length>10) s=s.Substring(0, 5)+s.Substring(s.Length-5, 5);

            ushort r=0;
            // The first three characters are each multiplied by key[0], key[1] or key[2] and
            // added. Every later character multiplies the running value and then key[3] is added.
            // Each step is cast to ushort, so results wrap modulo 65536.
            for(i=0; i<s.Length; i++)
            {
                if(i==0)
                {
                    r+=(ushort)(((ushort)s[i])*key[i]);
                }
                else
                    if(i==1)
                {
                    r+=(ushort)(((ushort)s[i])*key[i]);
                }
                else
                    if(i==2)
                {
                    r+=(ushort)(((ushort)s[i])*key[i]);
                }
                else
                {
                    r=(ushort) (r*(ushort)s[i] + key[3]);
                }
            }

            string r_str="" + r;
            // A ushort has at most five digits (65535), so the pad length is never negative. For
            // example, r=42 gives "00042".
            return ("00000".Substring(0, 5-r_str.Length)) + r_str;
        }


        /// <summary>
        /// Shortens and pads the same way as foo. It differs in that characters after the third are
        /// each multiplied by key[3] and added, instead of folding into a running product.
        /// </summary>
        public static string foo2(string s)
        {
            int i;
            ushort[] key={
                             0, 0, 0, 0
                         };

            if(s.Length>10) s=s.Substring(0, 5)+s.Substring(s.Length-5, 5);

            ushort r=0;
            for(i=0; i<s.Length; i++)
            {
                if(i==0)
                {
                    r+=(ushort)(((ushort)s[i])*key[i]);
                }
                else
                    if(i==1)
                {
                    r+=(ushort)(((ushort)s[i])*key[i]);
                }
                else
                    if(i==2)
                {
                    r+=(ushort)(((ushort)s[i])*key[i]);
                }
                else
                {
                    // Adds rather than multiplies into r, so a later character's contribution
                    // doesn't depend on the ones before it.
                    r+=(ushort) (((ushort)s[i])*key[3]);
                }
            }

            string r_str="" + r;
            return ("00000".Substring(0, 5-r_str.Length)) + r_str;
        }



        /// <summary>
        /// Returns the device owner name, or an empty string when the registry value is absent. The
        /// registration menu refuses to go on with an empty name.
        /// </summary>
        public static string GetOwner()
        {
            // Reads the raw bytes of the owner value through the Registry helper. Null means there
            // is no value.
            byte[] b=Registry.GetBytes(Registry.RootKey.CurrentUser, "\\ControlPanel\\Owner", "Owner");

            if(b==null) return "";
            // Decodes a fixed 72 bytes as UTF-16, which is 36 characters, padded with NULs after
            // the name.
            string s=System.Text.Encoding.Unicode.GetString(b, 0, 72);
            int i;
            // Walks back over trailing NUL characters. For "Ab" followed by zeros the loop stops
            // at index 1, and Substring(0, 2) returns "Ab". If every character is NUL, i ends at
            // -1 and the result is empty.
            for(i=s.Length-1; i>=0; i--)
            {
                if(s[i]!=0) break;
            }

            return s.Substring(0, i+1);
        }

        /// <summary>
        /// Creates the detail labels of the one-stock view, which InitializeComponent does not
        /// build, and lays them out in two columns. The left part (x 0 to 126) holds the symbol,
        /// the full name, the large price and the trade time. The right part has grey captions at
        /// x=128 and white values at x=170, one 16-pixel row each from y=0 to 96.
        /// </summary>
        private void my_init()
        {
            // Create panel
            Panel1.Parent=this;
            Top_Panel.Parent=this;

            label1_LastTradeTime=new System.Windows.Forms.Label();
            label1_label_vol=new System.Windows.Forms.Label();
            label1_vol=new System.Windows.Forms.Label();
            label1_change_per=new System.Windows.Forms.Label();
            label1_label_change_per=new System.Windows.Forms.Label();
            label1_change=new System.Windows.Forms.Label();
            label1_label_change=new System.Windows.Forms.Label();
            label1_ask=new System.Windows.Forms.Label();
            label1_label_ask=new System.Windows.Forms.Label();
            label1_bid=new System.Windows.Forms.Label();
            label1_label_bid=new System.Windows.Forms.Label();
            label1_low=new System.Windows.Forms.Label();
            label1_label_low=new System.Windows.Forms.Label();
            label1_high=new System.Windows.Forms.Label();
            label1_label_high=new System.Windows.Forms.Label();
            label1_price=new System.Windows.Forms.Label();
            label1_symbol=new System.Windows.Forms.Label();
            label1_stands_for=new System.Windows.Forms.Label();

            // Panel1
            Panel1.BackColor=Color.Black;
            Panel1.Controls.Add(label1_label_vol);
            Panel1.Controls.Add(label1_vol);
            Panel1.Controls.Add(label1_change_per);
            Panel1.Controls.Add(label1_label_change_per);
            Panel1.Controls.Add(label1_change);
            Panel1.Controls.Add(label1_label_change);
            Panel1.Controls.Add(label1_ask);
            Panel1.Controls.Add(label1_label_ask);
            Panel1.Controls.Add(label1_bid);
            Panel1.Controls.Add(label1_label_bid);
            Panel1.Controls.Add(label1_low);
            Panel1.Controls.Add(label1_label_low);
            Panel1.Controls.Add(label1_high);
            Panel1.Controls.Add(label1_label_high);
            Panel1.Controls.Add(label1_price);
            Panel1.Controls.Add(label1_symbol);
            Panel1.Controls.Add(label1_stands_for);
            Panel1.Controls.Add(label1_LastTradeTime);
            // Sits under the 24-pixel top bar and fills the rest of the 268-pixel client area that
            // Form1_Load sets.
            Panel1.Location = new System.Drawing.Point(0, 24);
            Panel1.Size = new System.Drawing.Size(240, 244);
            // Stays hidden until cmd_Mode1 shows it.
            Panel1.Visible = false;

            // 
            // label1_label_vol
            // 
            this.label1_label_vol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_vol.ForeColor = System.Drawing.SystemColors.ControlLight;
            // Caption labels get fixed text here. Their value labels to the right are filled by
            // cmd_Mode1 on each refresh.
            this.label1_label_vol.Bounds = new System.Drawing.Rectangle(128, 96, 42, 16);
            this.label1_label_vol.Text = "Volume";
            // 
            // label1_vol
            // 
            this.label1_vol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_vol.ForeColor = System.Drawing.Color.White;
            this.label1_vol.Bounds = new System.Drawing.Rectangle(170, 96, 86, 16);
            // 
            // label1_change_per
            // 
            this.label1_change_per.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Bold);
            this.label1_change_per.ForeColor = System.Drawing.Color.White;
            this.label1_change_per.Bounds = new System.Drawing.Rectangle(170, 80, 70, 16);
            // 
            // label1_label_change_per
            // 
            this.label1_label_change_per.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_change_per.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_label_change_per.Bounds = new System.Drawing.Rectangle(128, 80, 40, 16);
            this.label1_label_change_per.Text = "% Ch";
            // 
            // label1_change
            // 
            this.label1_change.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Bold);
            this.label1_change.ForeColor = System.Drawing.Color.White;
            this.label1_change.Bounds = new System.Drawing.Rectangle(170, 64, 78, 16);
            // 
            // label1_label_change
            // 
            this.label1_label_change.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_change.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_label_change.Bounds = new System.Drawing.Rectangle(128, 64, 48, 16);
            this.label1_label_change.Text = "Change";
            // 
            // label1_ask
            // 
            this.label1_ask.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Bold);
            this.label1_ask.ForeColor = System.Drawing.Color.White;
            this.label1_ask.Bounds = new System.Drawing.Rectangle(170, 48, 94, 16);
            // 
            // label1_label_ask
            // 
            this.label1_label_ask.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_ask.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_label_ask.Bounds = new System.Drawing.Rectangle(128, 48, 32, 16);
            this.label1_label_ask.Text = "Ask";
            // 
            // label1_bid
            // 
            this.label1_bid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Bold);
            this.label1_bid.ForeColor = System.Drawing.Color.White;
            this.label1_bid.Bounds = new System.Drawing.Rectangle(170, 32, 70, 16);
            // 
            // label1_label_bid
            // 
            this.label1_label_bid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_bid.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_label_bid.Bounds = new System.Drawing.Rectangle(128, 32, 32, 16);
            this.label1_label_bid.Text = "Bid";
            // 
            // label1_low
            // 
            this.label1_low.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Bold);
            this.label1_low.ForeColor = System.Drawing.Color.White;
            this.label1_low.Bounds = new System.Drawing.Rectangle(170, 16, 78, 16);
            // 
            // label1_label_low
            // 
            this.label1_label_low.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_low.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_label_low.Bounds = new System.Drawing.Rectangle(128, 16, 32, 16);
            this.label1_label_low.Text = "Low";
            // 
            // label1_high
            // 
            this.label1_high.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Bold);
            this.label1_high.ForeColor = System.Drawing.Color.White;
            this.label1_high.Bounds = new System.Drawing.Rectangle(170, 0, 70, 16);
            // 
            // label1_label_high
            // 
            this.label1_label_high.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_label_high.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_label_high.Bounds = new System.Drawing.Rectangle(128, 0, 32, 16);
            this.label1_label_high.Text = "High";
            // 
            // label1_price
            // 
            this.label1_price.Font = new System.Drawing.Font("Microsoft Sans Serif", 19F,System.Drawing.FontStyle.Bold);
            // The large price is shown in green whatever the day's change. Only the change labels
            // switch colour.
            this.label1_price.ForeColor = System.Drawing.Color.FromArgb(0,192,0);
            this.label1_price.Bounds = new System.Drawing.Rectangle(0, 50, 126, 38);
            this.label1_price.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1_symbol
            // 
            this.label1_symbol.Font = new System.Drawing.Font("Times New Roman MT Extra Bold", 14.25F,System.Drawing.FontStyle.Bold);
            this.label1_symbol.ForeColor = System.Drawing.Color.White;
            this.label1_symbol.Bounds = new System.Drawing.Rectangle(0, 8, 126, 24);
            this.label1_symbol.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1_stands_for
            // 
            this.label1_stands_for.Font = new System.Drawing.Font("Times New Roman MT Extra Bold", 8.25F, System.Drawing.FontStyle.Regular);
            this.label1_stands_for.ForeColor = System.Drawing.Color.White;
            // 36 pixels high, which leaves room for a long name to wrap onto a second line under
            // the symbol.
            this.label1_stands_for.Bounds = new System.Drawing.Rectangle(1, 32, 125, 36);
            this.label1_stands_for.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1_LastTradeTime
            // 
            this.label1_LastTradeTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,System.Drawing.FontStyle.Regular);
            this.label1_LastTradeTime.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1_LastTradeTime.Bounds = new System.Drawing.Rectangle(0, 96, 126, 16);
            this.label1_LastTradeTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            // top panel
            Top_Panel.BackColor=Color.Black;
            // A 24-pixel bar across the top. Every view panel starts at y=24 so that it sits below
            // it.
            Top_Panel.Size=new Size(240, 24);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem_Registration = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem_ClearData = new System.Windows.Forms.MenuItem();
            this.menuItem_ClearDataAll = new System.Windows.Forms.MenuItem();
            this.menuItem_ClearDataCurrent = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem_SaveAs = new System.Windows.Forms.MenuItem();
            this.menuItem_LoadAs = new System.Windows.Forms.MenuItem();
            this.menuItem_Save = new System.Windows.Forms.MenuItem();
            this.menuItem_NewPortfolio = new System.Windows.Forms.MenuItem();
            this.menuItem_EditPortfolio = new System.Windows.Forms.MenuItem();
            this.menuItem_AddSymbol = new System.Windows.Forms.MenuItem();
            this.menuItem_Settings = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem_Exit = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.DownloadTimer = new System.Windows.Forms.Timer();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.StartButton = new System.Windows.Forms.ToolBarButton();
            this.contextMenu_Start = new System.Windows.Forms.ContextMenu();
            this.menuItem_Start = new System.Windows.Forms.MenuItem();
            this.menuItem_Fetch = new System.Windows.Forms.MenuItem();
            this.menuItem_Stop = new System.Windows.Forms.MenuItem();
            this.SymbolListButton = new System.Windows.Forms.ToolBarButton();
            this.Mode1Button = new System.Windows.Forms.ToolBarButton();
            this.Mode2Button = new System.Windows.Forms.ToolBarButton();
            this.Mode4Button = new System.Windows.Forms.ToolBarButton();
            this.Mode5Button = new System.Windows.Forms.ToolBarButton();
            this.AlertButton = new System.Windows.Forms.ToolBarButton();
            this.Alert_Menu = new System.Windows.Forms.ContextMenu();
            this.menuItem_NoAlert = new System.Windows.Forms.MenuItem();
            this.SymbolListView = new System.Windows.Forms.ListView();
            this.contextMenu_Select = new System.Windows.Forms.ContextMenu();
            this.menuItem_Select = new System.Windows.Forms.MenuItem();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.Top_Panel = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.PopupAddSymbol = new System.Windows.Forms.Panel();
            this.InputCancel = new System.Windows.Forms.Button();
            this.InputOK = new System.Windows.Forms.Button();
            this.InputSymbolBox = new System.Windows.Forms.TextBox();
            this.label_AutoSaving = new System.Windows.Forms.Label();
            this.panel_AutoSaving = new System.Windows.Forms.Panel();
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.menuItem1.MenuItems.Add(this.menuItem_Registration);
            this.menuItem1.MenuItems.Add(this.menuItem5);
            this.menuItem1.MenuItems.Add(this.menuItem_ClearData);
            this.menuItem1.MenuItems.Add(this.menuItem4);
            this.menuItem1.MenuItems.Add(this.menuItem_SaveAs);
            this.menuItem1.MenuItems.Add(this.menuItem_LoadAs);
            this.menuItem1.MenuItems.Add(this.menuItem_Save);
            this.menuItem1.MenuItems.Add(this.menuItem_NewPortfolio);
            this.menuItem1.MenuItems.Add(this.menuItem_EditPortfolio);
            this.menuItem1.MenuItems.Add(this.menuItem_AddSymbol);
            this.menuItem1.MenuItems.Add(this.menuItem_Settings);
            this.menuItem1.MenuItems.Add(this.menuItem2);
            this.menuItem1.MenuItems.Add(this.menuItem_Exit);
            this.menuItem1.Text = "Menu";
            this.menuItem1.Popup += new System.EventHandler(this.menuItem1_Popup);
            // 
            // menuItem_Registration
            // 
            this.menuItem_Registration.Text = "Registration ...";
            this.menuItem_Registration.Click += new System.EventHandler(this.menuItem_Registration_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // menuItem_ClearData
            // 
            this.menuItem_ClearData.MenuItems.Add(this.menuItem_ClearDataAll);
            this.menuItem_ClearData.MenuItems.Add(this.menuItem_ClearDataCurrent);
            this.menuItem_ClearData.Text = "Clear Data";
            this.menuItem_ClearData.Popup += new System.EventHandler(this.menuItem_ClearData_Popup);
            this.menuItem_ClearData.Click += new System.EventHandler(this.menuItem_ClearData_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuItem_SaveAs
            // 
            this.menuItem_SaveAs.Text = "Save Portfolio to";
            this.menuItem_SaveAs.Click += new System.EventHandler(this.menuItem_SaveAs_Click);
            // 
            // menuItem_LoadAs
            // 
            this.menuItem_LoadAs.Text = "Load Portfolio from";
            this.menuItem_LoadAs.Click += new System.EventHandler(this.menuItem_LoadAs_Click);
            // 
            // menuItem_Save
            // 
            this.menuItem_Save.Text = "Save";
            this.menuItem_Save.Click += new System.EventHandler(this.menuItem_Save_Click);
            // 
            // menuItem_NewPortfolio
            // 
            this.menuItem_NewPortfolio.Text = "New Portfolio";
            this.menuItem_NewPortfolio.Click += new System.EventHandler(this.menuItem_NewPortfolio_Click);
            // 
            // menuItem_EditPortfolio
            // 
            this.menuItem_EditPortfolio.Text = "Edit Portfolio ...";
            this.menuItem_EditPortfolio.Click += new System.EventHandler(this.menuItem_EditPortfolio_Click);
            // 
            // menuItem_AddSymbol
            // 
            this.menuItem_AddSymbol.Text = "Add Symbol";
            this.menuItem_AddSymbol.Click += new System.EventHandler(this.menuItem_AddSymbol_Click);
            // 
            // menuItem_Settings
            // 
            this.menuItem_Settings.Text = "Settings";
            this.menuItem_Settings.Click += new System.EventHandler(this.menuItem_Settings_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // menuItem_Exit
            // 
            this.menuItem_Exit.Text = "Exit";
            this.menuItem_Exit.Click += new System.EventHandler(this.menuItem_Exit_Click);
            // 
            // imageList1
            // 
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // DownloadTimer
            // 
            this.DownloadTimer.Enabled = true;
            this.DownloadTimer.Interval = 1000;
            this.DownloadTimer.Tick += new System.EventHandler(this.DownloadTimer_Tick);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.Add(this.toolBarButton1);
            this.toolBar1.Buttons.Add(this.StartButton);
            this.toolBar1.Buttons.Add(this.SymbolListButton);
            this.toolBar1.Buttons.Add(this.Mode1Button);
            this.toolBar1.Buttons.Add(this.Mode2Button);
            this.toolBar1.Buttons.Add(this.Mode4Button);
            this.toolBar1.Buttons.Add(this.Mode5Button);
            this.toolBar1.Buttons.Add(this.AlertButton);
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);

            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // StartButton
            // 
            this.StartButton.DropDownMenu = this.contextMenu_Start;
            this.StartButton.ImageIndex = 5;
            this.StartButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            // 
            // contextMenu_Start
            // 
            this.contextMenu_Start.MenuItems.Add(this.menuItem_Start);
            this.contextMenu_Start.MenuItems.Add(this.menuItem_Fetch);
            this.contextMenu_Start.MenuItems.Add(this.menuItem_Stop);
            // 
            // menuItem_Start
            // 
            this.menuItem_Start.Text = "Start quote";
            this.menuItem_Start.Click += new System.EventHandler(this.menuItem_Start_Click);
            // 
            // menuItem_Fetch
            // 
            this.menuItem_Fetch.Enabled = false;
            this.menuItem_Fetch.Text = "Get instant quote";
            this.menuItem_Fetch.Click += new System.EventHandler(this.menuItem_Fetch_Click);
            // 
            // menuItem_Stop
            // 
            this.menuItem_Stop.Enabled = false;
            this.menuItem_Stop.Text = "Stop quote";
            this.menuItem_Stop.Click += new System.EventHandler(this.menuItem_Stop_Click);
            // 
            // SymbolListButton
            // 
            this.SymbolListButton.ImageIndex = 6;
            this.SymbolListButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // Mode1Button
            // 
            this.Mode1Button.ImageIndex = 7;
            // 
            // Mode2Button
            // 
            this.Mode2Button.ImageIndex = 8;
            // 
            // Mode4Button
            // 
            this.Mode4Button.ImageIndex = 9;
            // 
            // Mode5Button
            // 
            this.Mode5Button.ImageIndex = 10;
            this.Mode5Button.Visible = false;
            // 
            // AlertButton
            // 
            this.AlertButton.DropDownMenu = this.Alert_Menu;
            this.AlertButton.Enabled = false;
            this.AlertButton.ImageIndex = 10;
            this.AlertButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.AlertButton.Visible = false;
            // 
            // Alert_Menu
            // 
            this.Alert_Menu.MenuItems.Add(this.menuItem_NoAlert);
            this.Alert_Menu.Popup += new System.EventHandler(this.Alert_Menu_Popup);
            // 
            // menuItem_NoAlert
            // 
            this.menuItem_NoAlert.Enabled = false;
            this.menuItem_NoAlert.Text = "No Alert";
            // 
            // SymbolListView
            // 
            this.SymbolListView.ContextMenu = this.contextMenu_Select;
            this.SymbolListView.Location = new System.Drawing.Point(16, 40);
            this.SymbolListView.Size = new System.Drawing.Size(208, 176);
            this.SymbolListView.View = System.Windows.Forms.View.Details;
            this.SymbolListView.Visible = false;
            this.SymbolListView.ItemActivate += new System.EventHandler(this.SymbolListView_ItemActivate);
            // 
            // contextMenu_Select
            // 
            this.contextMenu_Select.MenuItems.Add(this.menuItem_Select);
            // 
            // menuItem_Select
            // 
            this.menuItem_Select.Text = "Select";
            this.menuItem_Select.Click += new System.EventHandler(this.menuItem_Select_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Portfolio/Quote file(*.quote)|*.quote";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Portfolio/Quote file(*.quote)|*.quote";
            // 
            // PopupAddSymbol
            // 
            this.PopupAddSymbol.BackColor = System.Drawing.Color.Navy;
            this.PopupAddSymbol.Controls.Add(this.InputCancel);
            this.PopupAddSymbol.Controls.Add(this.InputOK);
            this.PopupAddSymbol.Controls.Add(this.InputSymbolBox);
            this.PopupAddSymbol.Location = new System.Drawing.Point(8, 88);
            this.PopupAddSymbol.Size = new System.Drawing.Size(224, 40);
            this.PopupAddSymbol.Visible = false;
            // 
            // InputCancel
            // 
            this.InputCancel.Location = new System.Drawing.Point(148, 8);
            this.InputCancel.Size = new System.Drawing.Size(56, 24);
            this.InputCancel.Text = "Cancel";
            this.InputCancel.Click += new System.EventHandler(this.InputCancel_Click);
            // 
            // InputOK
            // 
            this.InputOK.Location = new System.Drawing.Point(112, 8);
            this.InputOK.Size = new System.Drawing.Size(32, 24);
            this.InputOK.Text = "OK";
            this.InputOK.Click += new System.EventHandler(this.InputOK_Click);
            // 
            // InputSymbolBox
            // 
            this.InputSymbolBox.Location = new System.Drawing.Point(8, 10);
            this.InputSymbolBox.Text = "";
            // 
            // label_AutoSaving
            // 
            this.label_AutoSaving.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label_AutoSaving.ForeColor = System.Drawing.Color.LightSalmon;
            this.label_AutoSaving.Location = new System.Drawing.Point(8, 24);
            this.label_AutoSaving.Size = new System.Drawing.Size(88, 40);
            this.label_AutoSaving.Text = "Auto Saving";
            this.label_AutoSaving.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel_AutoSaving
            // 
            this.panel_AutoSaving.BackColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.panel_AutoSaving.Controls.Add(this.label_AutoSaving);
            this.panel_AutoSaving.Location = new System.Drawing.Point(72, 72);
            this.panel_AutoSaving.Size = new System.Drawing.Size(104, 72);
            this.panel_AutoSaving.Visible = false;
            // 
            // menuItem_ClearDataAll
            // 
            this.menuItem_ClearDataAll.Text = "Clear all intraday charts";
            this.menuItem_ClearDataAll.Click += new System.EventHandler(this.menuItem_ClearDataAll_Click);
            // 
            // menuItem_ClearDataCurrent
            // 
            this.menuItem_ClearDataCurrent.Text = "Clear intraday chart of ";
            this.menuItem_ClearDataCurrent.Click += new System.EventHandler(this.menuItem_ClearDataCurrent_Click);
            // 
            // Form1
            // 
            this.BackColor = System.Drawing.Color.Navy;
            this.Controls.Add(this.panel_AutoSaving);
            this.Controls.Add(this.PopupAddSymbol);
            this.Controls.Add(this.SymbolListView);
            this.Controls.Add(this.toolBar1);
            this.Menu = this.mainMenu1;
            this.Text = "Pririlor StockQuote";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.LostFocus += new System.EventHandler(this.Form1_LostFocus);
        }

        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main() 
        {
            // Settings must exist before anything else, because the proxy, the static options and
            // the registration check below all read from it.
            settings=new Settings(SettingDefaults.Values);

            // check is proxy server is set as empty string, if so, set UseProxy to false
            if(settings.GetString("ProxyServer").Length==0)
            {
                // An empty server name forces UseProxy off, so the next check does not build a
                // proxy with no host.
                settings.SetValue("UseProxy", false);
            }

            // if UseProxy is set, create WebProxy and set to global
            if(settings.GetBool("UseProxy"))
            {
                // Sets the process-wide default proxy, so every later WebRequest, including
                // HttpGet, goes through it.
                System.Net.GlobalProxySelection.Select = new WebProxy(settings.GetString("ProxyServer"), settings.GetInt("PortNum"));
            }

            // These static fields are copied once here. Form1_Closing writes the first three back.
            bRealtimeECN=settings.GetBool("UseRealtimeECN");
            bSaveOnExit=settings.GetBool("Auto_Save_Load");
            TimeZoneOffset=settings.GetInt("TimeZoneOffset");
            
            QuoteInterval=settings.GetInt("QuoteInterval");
            // A zero or negative value would start a download on every one-second tick and give
            // the settings combo box a negative index, so it is raised to 1.
            if(QuoteInterval<=0) QuoteInterval=1;

            // check registration
            string reg_code=settings.GetString("RegistrationCode");
            // The stored code is accepted if it equals either five-digit value derived from the
            // owner name, or the fixed code while DateTime.Now is before temp_key_expires.
            if(reg_code.Equals(foo(GetOwner())) || reg_code.Equals(foo2(GetOwner())) || (reg_code.Equals("70785423") && DateTime.Now < temp_key_expires))
                bRegistered=true;
            else
                bRegistered=false;

            // The settings and static fields above must be ready before this call, because the
            // constructor and Form1_Load read them.
            Application.Run(new Form1());
        }

        /// <summary>
        /// Decides whether the next download should also ask for the full name. The flag is set as
        /// soon as any stock has a null or empty stands_for.
        /// </summary>
        protected void Check_Stands_For_Field()
        {
            // Stops at the first stock without a name. Only a list where every stock has one, or
            // an empty list, leaves the flag false.
            for(int c=0; c<StockData.stocks.Count; c++)
            {
                RTDataCollection rdc=(RTDataCollection) StockData.stocks[c];
                if(rdc.stands_for==null || rdc.stands_for.Length==0)
                {
                    bDownload_Stands_For_Field=true;
                    return;
                }
            }

            bDownload_Stands_For_Field=false;
        }

        /// <summary>
        /// The timer is enabled from startup with a 1000 ms interval, so it fires every second
        /// whether or not quoting has begun. It simply returns until EnableDownload is set.
        /// </summary>
        private void DownloadTimer_Tick(object sender, System.EventArgs e)
        {
            if(!DownloadThread.EnableDownload) return;

            tick_count++;
            // Advances the start button's icon on odd ticks only, so the animation steps every two
            // seconds through images 0 to 4.
            if(tick_count%2==1)
            {
                StartButton.ImageIndex=(StartButton.ImageIndex+1)%5;
            }

            // With QuoteInterval 1, the counter must reach 60, so a download starts about once a
            // minute.
            if(tick_count < QuoteInterval*60)
                return;

            // Restarts the count whether or not a download actually starts below.
            tick_count=0;


            // A non-null thread means the previous download is still running. That round is
            // skipped and counting starts again from 0.
            if(DownloadThread.thread==null)
            {
                Check_Stands_For_Field();
                // Check_Stands_For_Field runs first on the UI thread, so the new thread sees the
                // flag already set for this request.
                DownloadThread.thread=new Thread(new ThreadStart(ThreadProc));
                DownloadThread.thread.Start();
            }

        }

        /// <summary>
        /// Starts quoting and fetches at once. It is also called by "Get instant quote" and after
        /// the portfolio changes while quoting is on.
        /// </summary>
        private void cmd_Start()
        {
            this.Focus();
            // Start is greyed out while running, and Fetch and Stop become available. cmd_Stop
            // reverses these.
            menuItem_Start.Enabled=false;
            menuItem_Fetch.Enabled=true;
            menuItem_Stop.Enabled=true;
            DownloadThread.EnableDownload=true;
            // Stops the timer while the counter is preset and the tick handler is called directly.
            DownloadTimer.Enabled=false;
            StartButton.ImageIndex=4;

            // Preset one below the limit so that the direct call below raises tick_count to
            // QuoteInterval*60 and starts a download now. For example, with a 2-minute interval it
            // goes from 119 to 120.
            tick_count=QuoteInterval*60-1;
            DownloadTimer_Tick(null, null);
            // Timed ticks resume from a count of 0 after the immediate run.
            DownloadTimer.Enabled=true;

        }


        /// <summary>
        /// Only stops new downloads. A thread already running finishes, updates its stocks and
        /// still refreshes the screen.
        /// </summary>
        private void cmd_Stop()
        {
            StartButton.ImageIndex=5;
            menuItem_Start.Enabled=true;
            menuItem_Fetch.Enabled=false;
            menuItem_Stop.Enabled=false;
            // The timer keeps ticking but returns at its first check while this is false.
            DownloadThread.EnableDownload=false;

        }

        /// <summary>
        /// Has the EventHandler signature so that ThreadProc can pass it to Control.Invoke, which
        /// runs refresh on the UI thread.
        /// </summary>
        public void DataUpdated(Object o, EventArgs e)
        {
            refresh();
        }


        /// <summary>
        /// Runs on the background thread started by DownloadTimer_Tick, and does one whole
        /// download-and-parse round.
        /// </summary>
        public void ThreadProc()
        {
            StringBuilder sb=new StringBuilder();
            // Taking the copy and the symbol string inside one lock keeps them consistent. The
            // parsers index requested_stocks by row number, so the list they fill must be the one
            // the symbols came from, even if the UI changes StockData.stocks during the download.
            lock(StockData.stocks.SyncRoot)
            {
                // ArrayList.Clone is a shallow copy: the parsers write into the same
                // RTDataCollection objects the views show.
                requested_stocks=(ArrayList) StockData.stocks.Clone();
                for(int i=0; i<StockData.stocks.Count; i++)
                {
                    // Each stock's ToString supplies its part of the request, joined with commas
                    // and with no trailing comma. For example, three stocks give "A,B,C".
                    sb.Append( ((RTDataCollection) StockData.stocks[i]).ToString());
                    if(i!=StockData.stocks.Count-1)
                    {
                        sb.Append(",");
                    }
                }
            }

            symbols=sb.ToString();

            // Both parsers read the same field positions, so only the request format and the
            // source differ.
            if(!bRealtimeECN)
            {
                DelayedQuote();
            }
            else
            {
                RealtimeECN();
            }


            // Invoke blocks this thread until refresh has run on the UI thread.
            this.Invoke(new EventHandler(DataUpdated));
            // Cleared only after the screen is updated, so the timer cannot start another download
            // while this one is still finishing.
            DownloadThread.thread=null;
        }


        /// <summary>
        /// Requests real-time quotes and writes the answer into requested_stocks, one CSV row per
        /// stock. Each field is parsed on its own, so a bad field leaves that stock's old value and
        /// the rest of the row is still used.
        /// </summary>
        public void RealtimeECN()
        {
            StreamReader sr=null;

            /*

            July 19, 2006 Volume (Auto Detect)
12:16pm EDT	
Last Change	
Ask	Bid	
Open	
Day's High	
Day's Low	
Volume
Last Trade Time

f=sl9c6b1a3ohgv&e=.csv

            */

            string request;
            // With the flag set, the format gains a trailing name field, which becomes args[11] in
            // each row.
            if(bDownload_Stands_For_Field)
                request="http://finance.yahoo.com/d/quotes.csv?f=sl9c6b1a3ohgvd1t5n&e=.csv&s=" + symbols;
            else
                request="http://finance.yahoo.com/d/quotes.csv?f=sl9c6b1a3ohgvd1t5&e=.csv&s=" + symbols;
            // Null means the request failed. The method then returns with every stock untouched,
            // and ThreadProc still refreshes the screen.
            sr=HttpGet(request);

            if(sr==null) 
                return;

            try
            {
                // count is the row number and also the index into requested_stocks.
                string line;
                int count=0;
                while ((line=sr.ReadLine())!=null)
                {
                    try
                    {
                        // Response rows are matched to the requested stocks by position, not by
                        // the symbol in the row. This relies on the server returning rows in the
                        // same order as the symbols list. A row past the end of the list throws and
                        // is skipped by the catch below.
                        RTDataCollection rdc=(RTDataCollection) requested_stocks[count];

                        // Fields are split on commas first, and then the surrounding double quotes
                        // are removed from each one.
                        string[] args=line.Split(COMMA);
                        for(int i=0; i<args.Length; i++)
                        {
                            args[i]=args[i].Replace("\"", "");
                        }
        
                        // Price
                        try
                        {
                            // Each numeric field has its own try, so a value that doesn't parse
                            // leaves the stock's previous value in place and parsing moves on to
                            // the next field.
                            rdc.current_price=System.Convert.ToSingle(args[1]);
                        }
                        catch(Exception)
                        {
                        }

                        // Change from yesterday
                        try
                        {
                            rdc.today_change=System.Convert.ToSingle(args[2]);
                            // The percentage is taken against the previous price, current_price
                            // minus the change. For example, a price of 10.50 with a change of
                            // 0.50 gives 0.50/10.00*100 = 5.00. This is float division, so a zero
                            // base gives infinity or NaN instead of an exception.
                            rdc.today_change_per=(float) Math.Round(rdc.today_change/ (rdc.current_price-rdc.today_change) *100, 2);
                        }
                        catch(Exception)
                        {
                        }

                        // Bid
                        try
                        {
                            rdc.current_bid=System.Convert.ToSingle(args[3]);
                        }
                        catch(Exception)
                        {
                        }

                        // Ask
                        try
                        {
                            rdc.current_ask=System.Convert.ToSingle(args[4]);
                        }
                        catch(Exception)
                        {
                        }			

                        // Open
                        try
                        {
                            rdc.today_open=System.Convert.ToSingle(args[5]);
                        }
                        catch(Exception)
                        {
                        }		

                        // High
                        try
                        {
                            rdc.today_high=System.Convert.ToSingle(args[6]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Low
                        try
                        {
                            rdc.today_low=System.Convert.ToSingle(args[7]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Volume
                        try
                        {
                            // Volume is read as Int64, since share counts can exceed the int
                            // range.
                            rdc.today_vol=System.Convert.ToInt64(args[8]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Trade Time			
                        // Date
                        int month=0, day=0, year=0;
                        int hour=0, min=0;
                        string[] date_parts;
                        try
                        {
                            // If any part of the date fails to parse, year stays 0, and the
                            // timestamp below becomes DateTime.MinValue.
                            date_parts=args[9].Split(SLASH);
                            month=System.Convert.ToInt32(date_parts[0]);
                            day=System.Convert.ToInt32(date_parts[1]);
                            year=System.Convert.ToInt32(date_parts[2]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Read outside the try. A row with fewer than 11 fields throws here into
                        // the row's catch, which skips the timestamp and name, but the fields
                        // already stored stay.
                        string trade_time=args[10];
                        try
                        {
                            // Converts a 12-hour time to 24-hour. For example, "4:05pm" has its
                            // colon at 1, giving hour 4 and minute 05; the length 6 is at least
                            // 1+5, so the suffix is "pm" and the hour becomes 16.
                            int colon_index=trade_time.IndexOf(':');
                            hour=Convert.ToInt32(trade_time.Substring(0, colon_index));
                            min=Convert.ToInt32(trade_time.Substring(colon_index+1, 2));

                            string am_pm="";
                            // Only reads the suffix when two characters follow the minutes. A time
                            // without one is taken as 24-hour, as it stands.
                            if(trade_time.Length >= colon_index+3+2)
                                am_pm=trade_time.Substring(colon_index+3, 2);

                            // Noon stays 12 ("12:30pm" is 12:30), while other pm hours gain 12.
                            if(am_pm.ToLower().Equals("pm"))
                            {
                                if(hour<12) // not 12:xx
                                    hour+=12;
                            }
                            else
                                if(am_pm.ToLower().Equals("am"))
                            {
                                // Midnight is "12:xx am", so the hour becomes 0; other am hours
                                // stay as they are.
                                if(hour==12) // 12:xx
                                    hour=0;
                            }
                            else
                            {
                            }
                
                            DateTime dt;

                            // With no date, MinValue stands for an unknown time, and cmd_Mode1
                            // shows no trade time for it.
                            if(year==0) dt=DateTime.MinValue;
                            else dt=new DateTime(year, month, day, hour, min, 0, 0);

                            if(rdc.Length>0)
                            {
                                if(dt < rdc[rdc.Length-1].dt)
                                {
                                    // If the new time is more than 660 minutes (11 hours) before
                                    // the last stored point, a day is added so the series keeps
                                    // moving forward. For example, a last point at 23:50 followed
                                    // by 00:05 on the same date is 1,425 minutes back, so it
                                    // becomes 00:05 of the next day. A smaller step back keeps its
                                    // date and is passed to Set as it is.
                                    if(((rdc[rdc.Length-1].dt.Ticks-dt.Ticks)/TimeSpan.TicksPerMinute) > 660)
                                        dt=dt.AddDays(1);
                                } 
                            }
                            
                            // Stores the time after the rollover adjustment, so the display and
                            // the series agree.
                            rdc.last_trade_time=dt;

                            // Records the point through Set. The rollover check above reads the
                            // latest stored point back as rdc[rdc.Length-1].
                            rdc.Set(dt, rdc.current_price);

                        }
                        catch(Exception)
                        {
                        }

                        // The name is taken only while the stock has none. Later downloads that
                        // ask for it never overwrite it.
                        if(args.Length>11)
                        {
                            if(rdc.stands_for==null || rdc.stands_for.Length==0)
                                rdc.stands_for=args[11];
                        }
                    }
                    catch(Exception)
                    {
                    }

                    // Incremented even after a failed row, so the next row still goes to the next
                    // requested stock.
                    count++;
                }

                // The reader comes from HttpGet, and closing it is this method's job on both
                // paths.
                sr.Close();
            }
            catch(Exception)
            {
                if(sr!=null) sr.Close();
            }
        }	

        /// <summary>
        /// Returns an open reader over the response body, which the caller must close, or null if
        /// the request or response setup throws.
        /// </summary>
        public StreamReader HttpGet(string url)
        {
            StreamReader sr=null;

            Stream stream;

            try
            {
                HttpWebRequest req=(HttpWebRequest) WebRequest.Create(url);
                req.ProtocolVersion = HttpVersion.Version10;
                HttpWebResponse resp=(HttpWebResponse)req.GetResponse();
                stream=resp.GetResponseStream();
                
                Encoding responseEncoding;
                // Picks the decoder from the response's content-encoding header when one is
                // present, and uses ASCII otherwise.
                if (resp.ContentEncoding.Length > 0)
                {
                    responseEncoding = System.Text.Encoding.GetEncoding(resp.ContentEncoding);
                }
                else
                {
                    responseEncoding = System.Text.Encoding.GetEncoding("ascii");
                }

                // The reader takes over the response stream, so closing the reader releases it.
                sr = new StreamReader(stream, responseEncoding);
                return sr;
            }
            catch(Exception)
            {
                if(sr!=null) sr.Close();
                sr=null;
            }
            // Reached only after an exception, so the result here is null.
            return sr;
        }


        /// <summary>
        /// Requests delayed quotes and parses them exactly as RealtimeECN does. Only the request
        /// format differs, and it yields the same field positions, args[1] to args[11].
        /// </summary>
        public void DelayedQuote()
        {
            StreamReader sr=null;

            /*

            July 19, 2006 Volume (Auto Detect)
12:16pm EDT	
Last Change	
Ask	Bid	
Open	
Day's High	
Day's Low	
Volume
Last Trade Time

f=sl1c1baohgv&e=.csv

            */

            string request;
            // As in RealtimeECN, the flag adds a trailing name field to each row.
            if(bDownload_Stands_For_Field)
                request="http://finance.yahoo.com/d/quotes.csv?e=.csv&f=sl1c1baohgvd1t1n&s=" + symbols;
            else
                request="http://finance.yahoo.com/d/quotes.csv?e=.csv&f=sl1c1baohgvd1t1&s=" + symbols;
            // A failed request returns with no stocks changed.
            sr=HttpGet(request);

            if(sr==null) 
                return;

            try
            {
                string line;
                int count=0;
                // One row per requested stock, in request order.
                while ((line=sr.ReadLine())!=null)
                {
                    try
                    {
                        // Rows map to the requested stocks by order of arrival. The symbol text in
                        // args[0] is not used for matching.
                        RTDataCollection rdc=(RTDataCollection) requested_stocks[count];

                        // Quotes are removed after splitting, as in the real-time parser.
                        string[] args=line.Split(COMMA);
                        for(int i=0; i<args.Length; i++)
                        {
                            args[i]=args[i].Replace("\"", "");
                        }
        
                        // Price
                        try
                        {
                            // Per-field try blocks keep the previous value whenever a field does
                            // not parse.
                            rdc.current_price=System.Convert.ToSingle(args[1]);
                        }
                        catch(Exception)
                        {
                        }

                        // Change from yesterday
                        try
                        {
                            rdc.today_change=System.Convert.ToSingle(args[2]);
                            // Same percentage rule as the real-time parser: the change divided by
                            // the price minus the change, times 100, rounded to 2 places.
                            rdc.today_change_per=(float) Math.Round(rdc.today_change/ (rdc.current_price-rdc.today_change) *100, 2);
                        }
                        catch(Exception)
                        {
                        }

                        // Bid
                        try
                        {
                            rdc.current_bid=System.Convert.ToSingle(args[3]);
                        }
                        catch(Exception)
                        {
                        }

                        // Ask
                        try
                        {
                            rdc.current_ask=System.Convert.ToSingle(args[4]);
                        }
                        catch(Exception)
                        {
                        }			

                        // Open
                        try
                        {
                            rdc.today_open=System.Convert.ToSingle(args[5]);
                        }
                        catch(Exception)
                        {
                        }		

                        // High
                        try
                        {
                            rdc.today_high=System.Convert.ToSingle(args[6]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Low
                        try
                        {
                            rdc.today_low=System.Convert.ToSingle(args[7]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Volume
                        try
                        {
                            rdc.today_vol=System.Convert.ToInt64(args[8]);
                        }
                        catch(Exception)
                        {
                        }		

                        // Trade Time			
                        // Date
                        int month=0, day=0, year=0;
                        int hour=0, min=0;
                        string[] date_parts;
                        try
                        {
                            // A partly parsed date leaves year 0, which makes the timestamp
                            // MinValue.
                            date_parts=args[9].Split(SLASH);
                            month=System.Convert.ToInt32(date_parts[0]);
                            day=System.Convert.ToInt32(date_parts[1]);
                            year=System.Convert.ToInt32(date_parts[2]);
                        }
                        catch(Exception)
                        {
                        }		

                        // A short row throws here, and the row's catch skips the timestamp and
                        // name.
                        string trade_time=args[10];
                        try
                        {
                            int colon_index=trade_time.IndexOf(':');
                            hour=Convert.ToInt32(trade_time.Substring(0, colon_index));
                            min=Convert.ToInt32(trade_time.Substring(colon_index+1, 2));

                            string am_pm="";
                            // Without an am/pm suffix, the hour is kept as a 24-hour value.
                            if(trade_time.Length >= colon_index+3+2)
                                am_pm=trade_time.Substring(colon_index+3, 2);

                            if(am_pm.ToLower().Equals("pm"))
                            {
                                if(hour<12) // not 12:xx
                                    hour+=12;
                            }
                            else
                                if(am_pm.ToLower().Equals("am"))
                                {
                                    if(hour==12) // 12:xx
                                        hour=0;
                                }
                            else
                            {
                            }
                
                            DateTime dt;

                            // MinValue marks an unknown date, and it is shown as no trade time.
                            if(year==0) dt=DateTime.MinValue;
                            else dt=new DateTime(year, month, day, hour, min, 0, 0);

                            if(rdc.Length>0)
                            {
                                if(dt < rdc[rdc.Length-1].dt)
                                {
                                    // Same rollover rule as the real-time parser: a new point more
                                    // than 660 minutes (11 hours) before the last stored point is
                                    // moved one day forward.
                                    if(((rdc[rdc.Length-1].dt.Ticks-dt.Ticks)/TimeSpan.TicksPerMinute) > 660)
                                        dt=dt.AddDays(1);
                                } 
                            }

                            rdc.last_trade_time=dt;

                            // Stores the parsed time with the price just read, or with the
                            // previous price if the price field did not parse.
                            rdc.Set(dt, rdc.current_price);

                        }
                        catch(Exception)
                        {
                        }

                        // Fills the name only for a stock that has none yet.
                        if(args.Length>11)
                        {
                            if(rdc.stands_for==null || rdc.stands_for.Length==0)
                                rdc.stands_for=args[11];
                        }
                    }
                    catch(Exception)
                    {
                    }

                    // Advances even for failed rows, keeping the rows and requested_stocks
                    // aligned.
                    count++;
                }

                sr.Close();
            }
            catch(Exception)
            {
                if(sr!=null) sr.Close();
            }
        }	

        /// <summary>
        /// Dispatches toolbar clicks. A click on the start button's face starts quoting, just like
        /// its "Start quote" menu item.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if(e.Button==StartButton)
            {
                cmd_Start();
            }
            else
                if(e.Button == SymbolListButton)
            {
                cmd_SymbolList();
            }
            else
                if(e.Button == Mode1Button)
            {
                cmd_Mode1();
            }
            else
                if(e.Button == Mode2Button)
            {
                cmd_Mode2();
            }
            else
                if(e.Button == Mode4Button)
            {
                cmd_Mode4();
            }
            else
                if(e.Button == AlertButton)
            {
                // Opens the alert menu just above the toolbar, at a fixed point in client
                // coordinates.
                Alert_Menu.Show(this, new Point(150, 248));
            }
        }

        /// <summary>
        /// Shows the text of the clicked menu item in a message box.
        /// </summary>
        private void Alert_Menu_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("" + sender);
        }

        /// <summary>
        /// Switches to the one-stock view and fills it from StockData.stocks[current_idx]. refresh
        /// calls it on every update in this mode, so it also serves as the repaint.
        /// </summary>
        private void cmd_Mode1()
        {
            this.Focus();

            current_mode=1;
            // Past the end, for example in an empty portfolio, every label is blanked and the
            // chart gets no data.
            if(current_idx >= StockData.stocks.Count)
            {
                c11.collection=null;

                label1_symbol.Text="";
                label1_price.Text="";
                label1_high.Text="";
                label1_low.Text="";
                label1_bid.Text="";
                label1_ask.Text="";
                label1_change.Text="";
                label1_change_per.Text = "";
                label1_vol.Text="";
                label1_stands_for.Text="";
                label1_LastTradeTime.Text="";
            }
            else
            {

                // The chart shares the stock's collection object, so data written by later
                // downloads shows up on the next redraw.
                RTDataCollection rdc=(RTDataCollection) StockData.stocks[current_idx];
                c11.collection=rdc;
                label1_symbol.Text=rdc.symbol;
                // The price is shown as it came in; the other values are rounded to 3 places.
                label1_price.Text=""+rdc.current_price;
                label1_high.Text=""+Math.Round(rdc.today_high, 3);
                label1_low.Text=""+Math.Round(rdc.today_low, 3);
                label1_bid.Text=""+Math.Round(rdc.current_bid, 3);
                label1_ask.Text=""+Math.Round(rdc.current_ask, 3);
                if(rdc.today_change>0)
                {
                    label1_change.ForeColor = label1_change_per.ForeColor=Color.Lime;
                }
                else if(rdc.today_change<0)
                {
                    label1_change.ForeColor = label1_change_per.ForeColor =Color.Red;
                }
                else 
                {
                    label1_change.ForeColor = label1_change_per.ForeColor =Color.White;
                }

                float change=(float) Math.Round(rdc.today_change, 3);
                float change_per=(float) Math.Round(rdc.today_change_per, 2);
                string sign;
                // Only positive values get a sign added, because negative numbers already carry
                // their minus. For example, a change of -0.125 shows as "-0.125", and 0.5 shows as
                // "+0.5".
                if(rdc.today_change>0) sign="+";
                else sign="";

                label1_change.Text=sign + change;
                label1_change_per.Text= sign + change_per + "%";

                // "#,###" groups thousands, so 1234567 shows as "1,234,567". A volume of 0 shows
                // as an empty string, because every digit is optional.
                label1_vol.Text="" + String.Format("{0:#,###}", rdc.today_vol);

                // full name of the symbol, if known
                if(rdc.stands_for!=null && rdc.stands_for.Length>0)
                {
                    // Ampersands are doubled so that a Label shows them as text instead of reading
                    // them as mnemonic markers.
                    label1_stands_for.Text="( " + rdc.stands_for.Replace("&", "&&")  + " )";
                }
                else
                {
                    label1_stands_for.Text="";
                }

                // last trade time
                if(rdc.last_trade_time!=DateTime.MinValue)
                {
                    // The offset changes only the displayed time. For example, with an offset of
                    // -3, a trade at 16:00 is shown as 13:00.
                    label1_LastTradeTime.Text="Last Trade Time: " + rdc.last_trade_time.AddHours(TimeZoneOffset).ToShortTimeString();
                }
                else
                    label1_LastTradeTime.Text="";
            }

            // Forces the chart to repaint with the collection just set.
            c11.Invalidate();

            // The other panels may not exist yet, hence the null checks.
            if(Panel2!=null)
                Panel2.Visible=false;
            if(Panel4!=null)
                Panel4.Visible=false;
            Panel1.Visible=true;
        }

        /// <summary>
        /// Switches to the two-stock view, showing current_idx and the stock after it. A slot past
        /// the end of the list gets null.
        /// </summary>
        private void cmd_Mode2()
        {
            this.Focus();

            // init_Panel2 also returns early when the panel exists, so this check just saves a
            // call.
            if(Panel2==null)
                init_Panel2();

            current_mode=2;

            Panel1.Visible=false;

            if(Panel4!=null)
                Panel4.Visible=false;

            for(int i=0; i<2; i++)
            {
                // For example, with 3 stocks and current_idx 2, the top slot shows stock 2 and the
                // bottom slot is empty.
                if(current_idx+i < StockData.stocks.Count)
                {
                    mode2[i].chart.collection=(RTDataCollection) StockData.stocks[current_idx+i];
                }
                else
                {
                    mode2[i].chart.collection=null;
                }
                // Each half panel redraws itself from the collection just assigned.
                mode2[i].refresh();
            }

            Panel2.Visible=true;
            return;

        }

        /// <summary>
        /// Switches to the four-stock view in a 2 x 2 grid, starting at current_idx.
        /// </summary>
        private void cmd_Mode4()
        {
            this.Focus();

            if(Panel4==null)
                init_Panel4();

            current_mode=4;

            // Slots past the end get null. For example, with 6 stocks and current_idx 4, slots 0
            // and 1 show stocks 4 and 5, and slots 2 and 3 are empty.
            for(int i=0; i<4; i++)
            {
                if(current_idx+i < StockData.stocks.Count)
                {
                    mode4[i].collection=(RTDataCollection) StockData.stocks[current_idx+i];
                }
                else
                {
                    mode4[i].collection=null;
                }
                mode4[i].refresh();
            }



            // Panel2 may never have been built, while Panel1 always exists.
            Panel1.Visible=false;
            if(Panel2!=null)
                Panel2.Visible=false;

            Panel4.Visible=true;

            return;
        }

        private void prepare_Alert_Menu()
        {
            Alert_Menu.MenuItems.Clear();

            MenuItem tempItem;
            if(nAlert==0)
            {
                tempItem=new MenuItem();
                tempItem.Text="No alert";
                tempItem.Click += new EventHandler(Alert_Menu_Click);
                tempItem.Enabled=false;
                Alert_Menu.MenuItems.Add(tempItem);

                return;
            }

            for(int i=0; i<nAlert; i++)
            {
                tempItem=new MenuItem();
                tempItem.Text="No alert";
                tempItem.Click += new EventHandler(Alert_Menu_Click);
                Alert_Menu.MenuItems.Add(tempItem);
            }
        }

        /// <summary>
        /// Toggles the symbol list. It is rebuilt each time it opens, so its rows always match the
        /// current order of StockData.stocks.
        /// </summary>
        private void cmd_SymbolList()
        {
            // Hiding it gives the focus back to the form, so the arrow keys page through stocks
            // again.
            if(SymbolListView.Visible) // already visible, hide
            {
                SymbolListView.Hide();
                this.Focus();
                return;
            }

            // Create clear SymbolListView. Clear removes the columns too, and the Details view
            // shows no item without one.
            SymbolListView.Clear();
            // Column width 200 fits inside the list's 208-pixel width.
            SymbolListView.Columns.Add("Symbol", 200, HorizontalAlignment.Left);
            for(int i=0; i<StockData.stocks.Count; i++)
            {
                RTDataCollection rdc=(RTDataCollection) StockData.stocks[i];
                // Row i is stock i, which SymbolListView_ItemActivate depends on.
                SymbolListView.Items.Add(new ListViewItem(rdc.symbol));
            }

            SymbolListView.Visible=true;
            SymbolListView.BringToFront();
            // Only a visible list can take the focus that Enter needs.
            SymbolListView.Focus();
        }

        /// <summary>
        /// Stops new downloads; see cmd_Stop for what keeps running.
        /// </summary>
        private void menuItem_Stop_Click(object sender, System.EventArgs e)
        {
            cmd_Stop();	
        }

        /// <summary>
        /// Calls cmd_Start again, which resets the interval count and downloads at once, even while
        /// quoting is already running.
        /// </summary>
        private void menuItem_Fetch_Click(object sender, System.EventArgs e)
        {
            cmd_Start();
        }

        /// <summary>
        /// Starts quoting with an immediate first download.
        /// </summary>
        private void menuItem_Start_Click(object sender, System.EventArgs e)
        {
            cmd_Start();
        }

        /// <summary>
        /// Redraws everything on screen: first the top bar from flagged stocks, then the view
        /// current_mode names. It runs on the UI thread, including after each download through
        /// Invoke.
        /// </summary>
        public void refresh()
        {
            // Check OnTop flag, display it;

            int c=0;
            int count=0;
            // Fills at most two slots, using the first two stocks in list order with bOnTop set.
            // Any other flagged stocks are ignored.
            for(; c<StockData.stocks.Count && count < 2; c++)
            {
                RTDataCollection rdc=(RTDataCollection) StockData.stocks[c];

                if(rdc.bOnTop)
                {
                    // The full name is preferred, with the symbol used while the name is still
                    // unknown.
                    if(rdc.stands_for!=null && rdc.stands_for.Length>0)
                    {
                        ll_index[count].Text=rdc.stands_for;
                    }
                    else
                    {
                        ll_index[count].Text=rdc.symbol;
                    }

                    if(rdc.today_change>0)
                    {
                        l_index[count].ForeColor=Color.Lime;
                    }
                    else if(rdc.today_change<0)
                    {
                        l_index[count].ForeColor=Color.Red;
                    }
                    else
                    {
                        l_index[count].ForeColor=Color.White;
                    }

                    l_index[count].Text=""+rdc.current_price;

                    count++;
                }
            }

            // Unused slots get a placeholder. For example, with one flagged stock, the second slot
            // shows "Index #2" and no price.
            if(count<2)
            {
                for(c=count; c<2; c++)
                {
                    ll_index[c].Text="Index #" + (c+1);
                    l_index[c].Text="";
                }
            }

            // A current_mode that isn't 1, 2 or 4 leaves the view as it is.
            if(current_mode==1)
            {
                cmd_Mode1();
                return;
            }

            if(current_mode==2)
            {
                cmd_Mode2();
                return;
            }

            if(current_mode==4)
            {
                cmd_Mode4();
                return;
            }
        }

        /// <summary>
        /// Makes the first selected row the current stock. Row index equals stock index, because
        /// cmd_SymbolList builds the rows in list order. The Select menu item also lands here.
        /// </summary>
        private void SymbolListView_ItemActivate(object sender, System.EventArgs e)
        {
            ListView.SelectedIndexCollection si=SymbolListView.SelectedIndices;

            IEnumerator s =si.GetEnumerator();
            // With nothing selected, the list stays open and nothing changes.
            if(!s.MoveNext()) return;
            current_idx=(int) s.Current;
            refresh();

            // Releases the toggle button so its state matches the list being hidden.
            SymbolListButton.Pushed=false;
            SymbolListView.Hide();
            this.Focus();
        }

        /// <summary>
        /// With auto-save and a named file, it shows the "Auto Saving" panel before Close. Close
        /// raises Form1_Closing, which saves synchronously.
        /// </summary>
        private void menuItem_Exit_Click(object sender, System.EventArgs e)
        {
            if(bSaveOnExit && PortfolioFile.Length>0)
            {
                // Raises the panel above the view panels so that it is visible on top.
                panel_AutoSaving.BringToFront();
                panel_AutoSaving.Visible=true;
                panel_AutoSaving.Invalidate();
                // Update paints the panel now, because the message loop does not get to repaint
                // before the save in Form1_Closing runs.
                label_AutoSaving.Update();
            }

            // Close runs Form1_Closing, where the actual saving and the settings write-back
            // happen.
            Close();
        }

        /// <summary>
        /// Returns the text between the last backslash and the last dot. For example, "\My
        /// Documents\day1.quote" gives "day1", and a path without a backslash starts from its first
        /// character.
        /// </summary>
        public static string FileName(string path)
        {
            try
            {
                int p=path.LastIndexOf(@"\");
                int dot=path.LastIndexOf(".");
                // With no dot, or a dot before the last backslash, the length is negative.
                // Substring then throws, and the catch returns "???".
                return path.Substring(p+1, dot-p-1);
            }
            catch(Exception)
            {
                return "???";
            }
        }

        /// <summary>
        /// Asks for a file name and writes the portfolio there. PortfolioFile and the Save menu
        /// text change only when the write succeeds.
        /// </summary>
        private void SaveAs()
        {
            if(saveFileDialog.ShowDialog()== DialogResult.OK)
            {
                // SaveData shows its own error message on failure, so nothing more is done here.
                if(SaveData(saveFileDialog.FileName))
                {
                    PortfolioFile=saveFileDialog.FileName;
                    if(PortfolioFile.Length>0)
                    {
                        menuItem_Save.Text="Save \"" + FileName(PortfolioFile) + "\"";
                    }
                    else
                    {
                        menuItem_Save.Text="Save";
                    }
                }

            }
        }

        /// <summary>
        /// Save As is available only when registered.
        /// </summary>
        private void menuItem_SaveAs_Click(object sender, System.EventArgs e)
        {
            // Unregistered users get an explanation instead of the dialog.
            if(!bRegistered)
            {
                MessageBox.Show("After registration, this will let you save a portfolio with a specific filename.\n\nHint: You can save a portfolio using the date as filename. Thus you can load and review intraday charts of that day later on.");
                return;
            }

            SaveAs();
        }

        /// <summary>
        /// Offers to save the current portfolio, then loads another one, replacing the data in
        /// StockData.
        /// </summary>
        private void menuItem_LoadAs_Click(object sender, System.EventArgs e)
        {
            if(!bRegistered)
            {
                MessageBox.Show("After registration, this will let you load a portfolio with intraday chart.\n\nHint: You can save a portfolio using the date as filename. Thus you can load and review intraday charts of that day later on.");
                return;
            }

            // Yes saves first, which may open Save As when there is no file yet. No discards the
            // current data, and Cancel leaves everything as it is.
            DialogResult dr=
                MessageBox.Show("Save the current portfolio and quote data?", "Save?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if(dr==DialogResult.Cancel) return;

            // Save's own Cancel does not stop the load that follows.
            if(dr==DialogResult.Yes) Save();

            if(openFileDialog.ShowDialog()== DialogResult.OK)
            {
                // On failure, PortfolioFile and the menu text keep pointing at the previous file.
                if(LoadData(openFileDialog.FileName))
                {
                    PortfolioFile=openFileDialog.FileName;
                    if(PortfolioFile.Length>0)
                    {
                        menuItem_Save.Text="Save \"" + FileName(PortfolioFile) + "\"";
                    }
                    else
                    {
                        menuItem_Save.Text="Save";
                    }

                    refresh();
                }
            }
        }

        /// <summary>
        /// Writes to PortfolioFile, or asks for a name through SaveAs when there is none yet.
        /// </summary>
        private void Save()
        {
            // With no file name, Save behaves exactly like Save As.
            if(PortfolioFile.Length==0)
            {
                SaveAs();
                return;
            }

            SaveData(PortfolioFile);
        }

        /// <summary>
        /// Writes the version marker 100 and then StockData's own data. It returns false after
        /// showing "Cannot save" if anything throws.
        /// </summary>
        private bool SaveData(string name)
        {
            FileStream fs=null;
            try
            {
                // FileMode.Create replaces an existing file completely, with a 20000-byte buffer.
                fs=new FileStream(name, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, 20000);
                BinaryWriter bw=new BinaryWriter(fs);

                // LoadData checks this marker first and rejects files that start with any other
                // number.
                bw.Write(100);
                StockData.write(bw);

                bw.Close();
                fs.Close();

                return true;
            }
            catch(Exception)
            {
                if(fs!=null) fs.Close();
                MessageBox.Show("Cannot save");
                return false;
            }
        }

        /// <summary>
        /// Reads a portfolio file into StockData while holding the list's lock, so the download
        /// thread cannot copy a half-loaded list.
        /// </summary>
        private bool LoadData(string name)
        {
            // The same lock guards ThreadProc's copy, adding symbols and clearing the portfolio.
            lock(StockData.stocks.SyncRoot)
            {
                FileStream fs=null;

                try
                {
                    fs=new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 20000);
                    BinaryReader br=new BinaryReader(fs);

                    // The file must start with the int 100 that SaveData writes first.
                    int ver=br.ReadInt32();
                    if(ver != 100)
                    {
                        MessageBox.Show("File not recognizable");
                        br.Close();
                        fs.Close();
                        return false;
                    }

                    StockData.read(br);

                    br.Close();
                    fs.Close();

                    return true;
                }
                catch(Exception)
                {
                    // When the file opened but reading failed, it is closed with no message. When
                    // opening itself failed, fs is still null and "Cannot read" is shown.
                    if(fs!=null) fs.Close();
                    else
                        MessageBox.Show("Cannot read " + name);

                    return false;
                }
            }
        }

        private void Alert_Menu_Popup(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Runs the same code as activating a list row, using the current selection.
        /// </summary>
        private void menuItem_Select_Click(object sender, System.EventArgs e)
        {
            SymbolListView_ItemActivate(sender, e);
        }

        /// <summary>
        /// Fills the settings dialog from the current values, shows it modally, and then applies
        /// the proxy fields it returns.
        /// </summary>
        private void menuItem_Settings_Click(object sender, System.EventArgs e)
        {
            SettingsForm f=new SettingsForm();
            f.ProxyServerEdit.Text=settings.GetString("ProxyServer");
            f.PortNumEdit.Text=settings.GetString("PortNum");
            f.UseProxyCheckBox.Checked=settings.GetBool("UseProxy");
            f.checkBox_RealtimeECN.Checked=bRealtimeECN;
            f.checkBox_SaveOnExit.Checked=bSaveOnExit;

            // Index 0 of the sign combo is plus and index 1 is minus. The second combo takes the
            // size, so -5 gives sign index 1 and offset index 5.
            if(Form1.TimeZoneOffset<0) f.comboBox_offset_sign.SelectedIndex=1;
            else f.comboBox_offset_sign.SelectedIndex=0;
            // The offset combo's index equals the number of hours, so its items must start at 0
            // and go up in steps of 1.
            f.comboBox_offset.SelectedIndex=Math.Abs(Form1.TimeZoneOffset);

            // The interval combo's index is the interval minus 1, so index 0 is 1 minute. Main
            // keeps QuoteInterval at least 1, so this is never negative.
            f.comboBox_Quote_Interval.SelectedIndex=QuoteInterval-1;
            
            // Blocks until the dialog closes; the values below are then read from its controls.
            f.ShowDialog();

            // Stored as text, so a port that isn't a number is still saved as typed.
            settings.SetValue("ProxyServer", f.ProxyServerEdit.Text);
            settings.SetValue("PortNum", f.PortNumEdit.Text);
            settings.SetValue("UseProxy", f.UseProxyCheckBox.Checked);

            // As at start, an empty server means no proxy and a port that is not a number reads as 0.
            if(f.UseProxyCheckBox.Checked && f.ProxyServerEdit.Text.Length>0)
            {
                // Replaces the process-wide proxy at once, so the next download already uses it.
                System.Net.GlobalProxySelection.Select = new WebProxy(f.ProxyServerEdit.Text, settings.GetInt("PortNum"));
            }
            else
            {
                // Switches to a direct connection when the proxy is off or has no server.
                System.Net.GlobalProxySelection.Select = System.Net.GlobalProxySelection.GetEmptyWebProxy();
            }

            f.Dispose();
            setting_form=null;

            // Redraws in case the dialog changed anything shown.
            refresh();
        }

        // Key Handling
        // The framework takes the arrow keys as dialog keys, and a focused control such as the
        // hidden symbol list as input keys, so they never reach Form1_KeyDown. While neither the
        // list nor the Add Symbol box is shown they are handed to it here, before any control sees them.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Intercepts only the four arrow keys. Every other key, and the arrows while the list
            // or the input box is visible, goes through normal processing.
            if(!SymbolListView.Visible && !PopupAddSymbol.Visible && (keyData==Keys.Left || keyData==Keys.Right || keyData==Keys.Up || keyData==Keys.Down))
            {
                Form1_KeyDown(this, new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Left and Right move a whole page of current_mode stocks, and Up and Down move one stock.
        /// Moves that would leave the list are refused or clamped.
        /// </summary>
        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch(e.KeyCode)
            {
                case Keys.Left:

                    // Clamped at 0 and then redrawn anyway. For example, in the four-stock view at
                    // current_idx 2, Left goes to 0.
                    current_idx -= current_mode;
                    if(current_idx<0) current_idx=0;
                    refresh();
                    break;
                case Keys.Right:
                    // Moves only if the new first stock exists. For example, with 5 stocks in the
                    // four-stock view, Right from 0 goes to 4, which shows stock 4 and three empty
                    // slots; a second Right is refused.
                    if(current_idx + current_mode < StockData.stocks.Count)
                    {
                        current_idx += current_mode;
                        refresh();
                    }
                    break;
                case Keys.Up:
                    // At the top of the list, the index goes back to 0 and nothing is redrawn.
                    current_idx--;
                    if(current_idx<0)
                    { 
                        current_idx=0;
                    }
                    else
                        refresh();
                    break;
                case Keys.Down:
                    // Refuses to move past the last stock.
                    if(current_idx+1 < StockData.stocks.Count)
                    {
                        current_idx++;
                        refresh();
                    }
                    break;
                default:
                    break;
            }

        }

        private void Form1_LostFocus(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// With auto-save, it saves before closing: a named portfolio silently, and an unnamed one
        /// only if the user agrees. It then writes the static options back to settings and disposes
        /// any open dialogs.
        /// </summary>
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(Form1.bSaveOnExit)
            {
                // An unnamed portfolio is saved only if the user agrees, which opens the Save As
                // dialog.
                if(PortfolioFile.Length==0)
                {
                    if(MessageBox.Show("Save the current portfolio and quote data before leaving?",
                        "Warning",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1)==DialogResult.Yes)
                    {
                        Save();
                    }
                }
                else
                {
                    // A named portfolio is written to its file without asking.
                    Save();
                }
            }

            // PortfolioFile is stored so that Form1_Load can reopen it on the next start when
            // auto-load is on.
            Form1.settings.SetValue("UseRealtimeECN", Form1.bRealtimeECN);
            Form1.settings.SetValue("Auto_Save_Load", Form1.bSaveOnExit);
            Form1.settings.SetValue("PortfolioFile", Form1.PortfolioFile);
            Form1.settings.SetValue("TimeZoneOffset", Form1.TimeZoneOffset);

            // Disposes any dialog forms that were left open.
            if(setting_form!=null)
                setting_form.Dispose();

            if(portfolio_form!=null)
                portfolio_form.Dispose();
        }

        /// <summary>
        /// Shows the inline input panel for a new symbol. This is available only when registered.
        /// </summary>
        private void menuItem_AddSymbol_Click(object sender, System.EventArgs e)
        {
            if(!bRegistered)
            {
                MessageBox.Show("After registration, this will let you add a symbol to the portfolio");
                return;
            }

            PopupAddSymbol.BringToFront();
            PopupAddSymbol.Visible=true;
        }

        /// <summary>
        /// Adds the typed symbol in upper case at the current position, refusing one already in the
        /// portfolio.
        /// </summary>
        private void InputOK_Click(object sender, System.EventArgs e)
        {
            // The popup is hidden before the check, so a duplicate closes it and leaves its text
            // box filled.
            PopupAddSymbol.Text="";
            PopupAddSymbol.Visible=false;

            // Stored symbols are upper case, so the comparison is made against the upper-cased
            // input.
            for(int i=0; i<StockData.stocks.Count; i++)
            {
                string inputTxt=InputSymbolBox.Text.ToUpper();

                if(inputTxt.Equals( ((RTDataCollection) StockData.stocks[i]).symbol ))
                {
                    MessageBox.Show("Symbol already in portfolio!");
                    return;
                }
            }

            // The new symbol is inserted at the current position, so it becomes the stock being
            // viewed; past the end of the list, it goes last. The duplicate check above compares in
            // upper case, as stored.
            if(current_idx>StockData.stocks.Count) current_idx=StockData.stocks.Count;
            lock(StockData.stocks.SyncRoot)
            {
                // Inserting at current_idx pushes the stock that was there one place down.
                StockData.stocks.Insert(current_idx, new RTDataCollection(InputSymbolBox.Text.ToUpper()));
            }
            // While quoting, it downloads at once so the new stock gets data without waiting for
            // the next interval.
            if(DownloadThread.EnableDownload)
            {
                cmd_Start();
            }

            refresh();
            // Cleared only after a successful add, ready for the next symbol.
            InputSymbolBox.Text="";
        }

        /// <summary>
        /// Hides the input panel and leaves the typed text in the box.
        /// </summary>
        private void InputCancel_Click(object sender, System.EventArgs e)
        {
            PopupAddSymbol.Text="";
            PopupAddSymbol.Visible=false;
        }

        /// <summary>
        /// Opens the portfolio editor modally, and then restarts downloading and redraws to pick up
        /// any changes.
        /// </summary>
        private void menuItem_EditPortfolio_Click(object sender, System.EventArgs e)
        {
            if(!bRegistered)
            {
                MessageBox.Show("After registration, this will let you edit the portfolio");
                return;
            }

            // The form is disposed after each use below, so a new one is created every time.
            if(portfolio_form == null)
                portfolio_form=new PortfolioForm();

            // prepare runs before the form is shown, so the editor starts from the current
            // portfolio.
            portfolio_form.prepare();

            portfolio_form.ShowDialog();

            // Disposed and cleared so that Form1_Closing does not dispose it a second time.
            portfolio_form.Dispose();
            portfolio_form=null;

            // While quoting, it downloads at once so that added stocks get data.
            if(DownloadThread.EnableDownload)
            {
                cmd_Start();
            }
            refresh();
        }

        private void menuItem_ClearData_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Offers to save the current portfolio and then empties it. Only available when
        /// registered.
        /// </summary>
        private void menuItem_NewPortfolio_Click(object sender, System.EventArgs e)
        {
            if(!bRegistered)
            {
                MessageBox.Show("After registration, a new portfolio can be created");
                return;
            }

            // Same Yes, No and Cancel choice as loading a portfolio.
            DialogResult dr=
                MessageBox.Show("Save the current portfolio and quote data?", "Save?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if(dr==DialogResult.Cancel) return;

            if(dr==DialogResult.Yes) Save();

            // The new portfolio has no file, so the next Save asks for a name.
            PortfolioFile="";	
            menuItem_Save.Text="Save";
            current_idx=0;
            // Cleared under the lock so that a running download's copy is taken either before or
            // after the clear, never partway through.
            lock(StockData.stocks.SyncRoot)
            {
                StockData.stocks.Clear();
            }
            refresh();
        }

        private void menuItem_Save_Click(object sender, System.EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Lists each character's code in upper-case hex, each followed by a colon. For example,
        /// "Ab" gives "41:62:".
        /// </summary>
        private static string Encode(string s)
        {
            int i;
            string r="";

            for(i=0; i<s.Length; i++)
            {
                // Concatenates the hex code of each character and a colon, so the result keeps a
                // trailing colon.
                r+=String.Format("{0:X}", ((int) s[i])) + ":";
            }

            return r;
        }

        /// <summary>
        /// Shows the owner name, its hex form and the registration state. When not yet registered,
        /// it checks the code typed into the dialog.
        /// </summary>
        private void menuItem_Registration_Click(object sender, System.EventArgs e)
        {
            // get Owner...
            string owner=Form1.GetOwner();

            // An empty owner name stops registration, since both derived codes come from it.
            if(owner.Length==0)
            {
                MessageBox.Show("System's Owner Information cannot be empty.\n\nPlease fill it in Start -> Settings -> Owner Information, before registration");
                return;
            }

            // The dialog is kept between uses, so its fields are reset below every time.
            if(reg_form==null)
                reg_form=new RegForm();

            // The hex form shows each character's code exactly.
            reg_form.textBox_OwnerName.Text=owner;
            reg_form.textBox_EncodedOwnerName.Text=Encode(owner);

            // A registered device shows the stored code as read-only. An unregistered one gets an
            // empty, editable box.
            if(bRegistered)
            {
                reg_form.label_Registered.Text="Registered";
                reg_form.textBox_Code.ReadOnly=true;
                reg_form.textBox_Code.Text=Form1.settings.GetString("RegistrationCode");

            }
            else
            {
                reg_form.label_Registered.Text="Not Registered";
                reg_form.textBox_Code.Text="";
                reg_form.textBox_Code.ReadOnly=false;	
            }

            // Modal; the code box is read once the dialog closes.
            reg_form.ShowDialog();

            // Already registered users skip the check, because their box was read-only.
            if(!bRegistered)
            {
                // if registration code is now filled, check it!
                string codeEntered=reg_form.textBox_Code.Text;
                // Accepts the same codes as Main: either value derived from the owner name, or the
                // fixed code before temp_key_expires.
                if(codeEntered.Equals(foo(owner)) || codeEntered.Equals(foo2(owner)) || (codeEntered.Equals("70785423") && DateTime.Now < temp_key_expires) )
                {
                    // Stored so that Main accepts it again at the next start.
                    Form1.settings.SetValue("RegistrationCode", reg_form.textBox_Code.Text);
                    // thank for registration
                    bRegistered=true;
                    MessageBox.Show("Thanks for your registration");
                }
                else
                {
                    MessageBox.Show("Registration error");
                }		
            }
        }

        /// <summary>
        /// After a confirmation that defaults to No, it sets Count to 0 on every stock. The current
        /// prices and other quote fields are left as they are.
        /// </summary>
        private void menuItem_ClearDataAll_Click(object sender, System.EventArgs e)
        {
            // Button2, which is No, is the default, so an accidental Enter keeps the data.
            if(MessageBox.Show
                ("Are you sure to clear all quote data for intraday chart?", 
                "Warning",
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question, 
                MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;

            for(int i=0; i<StockData.stocks.Count; i++)
            {
                RTDataCollection rdc=(RTDataCollection) StockData.stocks[i];
                // Only the series length is reset; current_price, the change and the other fields
                // stay.
                rdc.Count=0;
            }

            refresh();
        }

        /// <summary>
        /// Same as clearing all, but only for the selected stock.
        /// </summary>
        private void menuItem_ClearDataCurrent_Click(object sender, System.EventArgs e)
        {
            // Returns when no stock is selected, for example in an empty portfolio or with
            // current_idx past the end.
            if(current_idx >= StockData.stocks.Count)
                return;

            RTDataCollection rdc=(RTDataCollection) StockData.stocks[current_idx];
            if(MessageBox.Show
                ("Are you sure to clear the intraday chart of " + rdc.symbol + "?", 
                "Warning",
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question, 
                MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;
            // Resets only this stock's series; the other stocks keep theirs.
            rdc.Count=0;

            refresh();
        }

        private void menuItem_ClearData_Popup(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Runs each time the main menu opens, so "Clear intraday chart of" always names the
        /// current stock, or is disabled when there is none.
        /// </summary>
        private void menuItem1_Popup(object sender, System.EventArgs e)
        {
            // With no current stock, the item keeps its previous text but cannot be chosen.
            if(current_idx >= StockData.stocks.Count)
            {
                menuItem_ClearDataCurrent.Enabled=false;
                return;
            }

            menuItem_ClearDataCurrent.Enabled=true;

            RTDataCollection rdc=(RTDataCollection) StockData.stocks[current_idx];
            // The symbol is appended to the item's text every time the menu opens.
            menuItem_ClearDataCurrent.Text="Clear intraday chart of " + rdc.symbol;
        }
    }
}
