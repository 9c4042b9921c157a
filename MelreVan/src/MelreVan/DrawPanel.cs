/*
 * Shows the latest quote of one stock in a WinForms panel. PanelMode2 pairs the text fields with
 * its own Chart and with News and Scale buttons, while PanelMode4 shows the same text fields alone
 * on a narrower panel. Both build their controls by hand in the constructor. When refresh is
 * called, it reads the quote fields from an RTDataCollection and writes rounded, signed text into
 * the value labels. PanelMode2 takes that collection from chart.collection and PanelMode4 from its
 * own public field, and both blank the values when it is null. PanelMode2's buttons check the
 * shared Form1.bRegistered flag before they act.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ColorControls;
namespace MelreVan
{
	/// <summary>
	/// Wide panel that shows the quote fields on the left and its own mini chart on the right, with
	/// News and Scale buttons.
	/// </summary>
	public class PanelMode2 : System.Windows.Forms.Panel
	{
		/// <summary>
		/// The ll_ labels hold fixed captions set once in my_init, and the l_ labels hold the
		/// values that refresh rewrites on each call.
		/// </summary>
		Label	ll_vol;
		Label	l_vol;
		Label   l_change;
		Label	ll_change;
		Label   l_low;
		Label	ll_low;
		Label   l_high;
		Label	ll_high;
		Label   l_price;
		Label   l_symbol;
		Label	ll_LastTradeTime;
		Label	l_LastTradeTime;
	
		ColorButton NewsButton;
		ColorButton ScaleButton;
		/// <summary>
		/// Public so the owner can assign chart.collection. Both refresh and NewsButton_Click treat
		/// a null collection as "no stock".
		/// </summary>
		public Chart chart;
		
		public PanelMode2()
		{
			// The chart is created before the labels so it is parented first. Its bounds sit to
			// the right of the 126-pixel text column.
			chart=new Chart(); //this new one is for Panel this.chart,not for Form.chart
			chart.Bounds=new Rectangle(126,4,110,96);
			chart.Parent=this;
			InitializeComponent();
			my_init();
		}
		/// <summary>
		/// Builds the labels and buttons by hand. Each label row is 16 pixels high: high at 40, low
		/// at 56, change at 72, volume at 88 and last trade at 104.
		/// </summary>
		protected void my_init()
		{
			this.ll_vol=new Label();
			this.l_vol=new Label();
			this.l_change=new Label();
			this.ll_change=new Label();
			this.l_low=new Label();
			this.ll_low=new Label();
			this.l_high=new Label();
			this.ll_high=new Label();
			this.l_price=new Label();
			this.l_symbol=new Label();
			this.ll_LastTradeTime=new Label();
			this.l_LastTradeTime=new Label();

			this.NewsButton=new ColorButton();
			this.ScaleButton=new ColorButton();
			
			NewsButton.Parent = this;
			ScaleButton.Parent = this;

			ll_vol.Parent = this;
			l_vol.Parent = this;
			l_change.Parent = this;
			ll_change.Parent = this;
			l_low.Parent = this;
			ll_low.Parent = this;
			l_high.Parent = this;
			ll_high.Parent = this;
			l_price.Parent = this;
			l_symbol.Parent = this;
			ll_LastTradeTime.Parent = this;
			l_LastTradeTime.Parent = this;

			ll_vol.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			ll_vol.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			// Captions sit in a column starting at x 0, and the values start at x 40, so a 40-wide
			// caption ends exactly where its value begins. The Low and High captions are only 32
			// wide.
			ll_vol.Bounds = new System.Drawing.Rectangle(0, 88 ,40, 16);
			ll_vol.Text = "Volume";

			l_vol.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			l_vol.ForeColor = System.Drawing.Color.White;
			l_vol.Bounds=new Rectangle(40,88 ,86,16);

			l_change.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			l_change.ForeColor = System.Drawing.Color.White;
			l_change.Bounds=new Rectangle(40,72,86,16);

			ll_change.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			ll_change.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_change.Bounds = new System.Drawing.Rectangle(0, 72, 40, 16);
			ll_change.Text = "Change";
			

			l_low.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			l_low.ForeColor = System.Drawing.Color.White;
			l_low.Bounds=new Rectangle(40,56 ,86,16);

			ll_low.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			ll_low.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_low.Bounds = new System.Drawing.Rectangle(0, 56,32,16);
			ll_low.Text = "Low";

			l_high.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			l_high.ForeColor = System.Drawing.Color.White;
			l_high.Bounds=new Rectangle(40,40 ,86,16);

			ll_high.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			ll_high.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_high.Bounds = new System.Drawing.Rectangle(0, 40,32,16);
			ll_high.Text = "High";

			// The symbol and price are both 108 wide from x 8 and centred, so they stay inside the
			// 126-pixel text column to the left of the chart.
			l_price.Font = new Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
			l_price.ForeColor = System.Drawing.Color.Lime;
			l_price.Bounds = new System.Drawing.Rectangle(8, 17, 108, 24);
			l_price.TextAlign = System.Drawing.ContentAlignment.TopCenter;

			l_symbol.Font = new Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
			l_symbol.ForeColor = System.Drawing.Color.White;
			l_symbol.Bounds = new System.Drawing.Rectangle(8, 0, 108, 24);
			l_symbol.TextAlign = System.Drawing.ContentAlignment.TopCenter;

			ll_LastTradeTime.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			ll_LastTradeTime.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_LastTradeTime.Bounds = new System.Drawing.Rectangle(0, 104 ,52, 16);
			ll_LastTradeTime.Text = "Last Trade";

			l_LastTradeTime.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			l_LastTradeTime.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			// The value starts at x 52, right after the 52-pixel "Last Trade" caption, instead of
			// at the x 40 used by the other rows.
			l_LastTradeTime.Bounds = new System.Drawing.Rectangle(52,104,48,16);

			this.NewsButton.Font =new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			// The two buttons sit side by side along the bottom right, with Scale at x 179 to 207
			// and News at x 208 to 236. Their top edge at y 100 is the chart's bottom edge, 4+96.
			this.NewsButton.Bounds=new System.Drawing.Rectangle(208 ,100 ,28 ,14);
			NewsButton.NormalBorderColor=Color.Black;
			NewsButton.NormalBtnColor=Color.FromArgb(255, 128, 0);//orange
			NewsButton.NormalTxtColor=Color.Black;
			NewsButton.PushedBorderColor=Color.Black;
			NewsButton.PushedBtnColor=Color.Black;
			NewsButton.PushedTxtColor=Color.Gold;
			NewsButton.Text="News";
			NewsButton.Click+=new System.EventHandler(this.NewsButton_Click);
			
			this.ScaleButton.Font =new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			this.ScaleButton.Bounds=new System.Drawing.Rectangle(179 ,100 , 28, 14);
			ScaleButton.NormalBorderColor=Color.Black;
			ScaleButton.NormalBtnColor=Color.FromArgb(255, 128, 0);//orange
			ScaleButton.NormalTxtColor=Color.Black;
			ScaleButton.PushedBorderColor=Color.Black;
			ScaleButton.PushedBtnColor=Color.Black;
			ScaleButton.PushedTxtColor=Color.Gold;
			ScaleButton.Text="Scale";
			ScaleButton.Click+=new System.EventHandler(this.ScaleButton_Click);
		}
		
		/// <summary>
		/// Sets the background and the fixed 238x118 size. The chart (126+110) and the News button
		/// (208+28) both end at x 236, inside that width.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor=System.Drawing.Color.FromArgb(32, 32, 32);
			this.Size=new System.Drawing.Size(238, 118); 
		}
		
		// News Start **************************************************************************
		private void NewsButton_Click(object sender, System.EventArgs e)
		{
			// Unregistered users only get a message, and no process is started.
			if (Form1.bRegistered==false)
			{
				MessageBox.Show("After registration, this will show you the news for this stock.");
				return ;
			}

			// A panel with no stock assigned has no symbol to look up.
			if (chart.collection==null) return;
			
			// The symbol is appended to the query string as it stands. The return value of
			// CreateProcess and the contents of pInfo are not examined afterward.
			Form1.ProcessInfo pInfo = new Form1.ProcessInfo();
			// Starts Internet Explorer on the news page for the symbol through the CreateProcess
			// wrapper declared in Form1.
			Form1.CreateProcess(			
				"iexplore.exe", "http://finance.yahoo.com/q/h?s="+chart.collection.symbol, IntPtr.Zero, IntPtr.Zero,
				0, 0, IntPtr.Zero,
				IntPtr.Zero, new byte[128], pInfo);
		}

		// Refresh Start**********************************************************************

		public void refresh()
		{
			// The panel reads its stock from the chart, so assigning chart.collection selects what
			// is shown.
			RTDataCollection stock=chart.collection;
			// A null stock clears only the value labels and leaves the captions. The chart is
			// still invalidated and updated, so it repaints for the null stock as well.
			if (stock==null) 
			{
				l_symbol.Text="";
				l_price.Text="";
				l_high.Text="";					
				l_low.Text="";					
				l_change.Text="";				
				l_vol.Text="";					
				l_LastTradeTime.Text="";					
				chart.Invalidate();
				chart.Update();
				return;
			}

			l_symbol.Text=stock.symbol;
			// Math.Round on a float widens it to double, and the string drops trailing zeros. For
			// example, 12.3456f is shown as 12.346 and 12.5f as 12.5, not 12.500.
			l_price.Text=""+Math.Round(stock.current_price,3);
			l_high.Text=""+Math.Round(stock.today_high,3);					
			l_low.Text=""+Math.Round(stock.today_low,3);					
			// The colour follows the sign of the raw change before any rounding. A change of
			// 0.0004 is therefore coloured Lime, even though its text rounds to 0 and reads "+0,
			// ...".
			if (stock.today_change > 0)
			{
				l_change.ForeColor=System.Drawing.Color.Lime;
			}
			else if (stock.today_change<0)
			{
				l_change.ForeColor=System.Drawing.Color.Red;
			}
			else
			{
				l_change.ForeColor=System.Drawing.Color.White;
			}
			
			// Rounds to 3 decimals, then to 1 decimal once the absolute change reaches 100. For
			// example 123.456 is shown as 123.5.
			float today_change=(float)Math.Round(stock.today_change,3);
			if (Math.Abs(today_change) >= 100.0f)
			{
				today_change=(float)Math.Round(today_change,1); 
			}
			// The percentage always gets one decimal. Math.Round rounds halves to even by default,
			// so 2.36 shows as 2.4 but 2.25 shows as 2.2.
			float today_change_per=(float)Math.Round(stock.today_change_per,1);

			// Only a positive change gets a "+" sign. A negative value already carries its own
			// "-".
			if (stock.today_change > 0)
			{
				// For a change of 1.5 and 0.8 percent, the text is "+1.5, +0.8%". For -1.5 and
				// -0.8 it is "-1.5, -0.8%", and a zero change reads "0, 0%" in white.
				l_change.Text="+"+today_change+", +"+today_change_per+"%";
			}
			else
			{
				l_change.Text=""+today_change+", "+today_change_per+"%";
			}
			// The "#,###" format prints an empty string for a volume of zero.
			l_vol.Text=""+String.Format("{0:#,###}",stock.today_vol);
			// MinValue means no trade time has been received yet. Otherwise the time is shifted by
			// Form1.TimeZoneOffset hours before it is shown.
			if (stock.last_trade_time!=DateTime.MinValue)
			{
				// ToShortTimeString follows the current culture. With an offset of -3, a stored
				// time of 16:00 is shown as the short form of 13:00.
				l_LastTradeTime.Text=stock.last_trade_time.AddHours(Form1.TimeZoneOffset).ToShortTimeString();
			}
			else
			{
				l_LastTradeTime.Text="";
			}
			// Update forces the repaint to happen now instead of waiting for the message loop.
			chart.Invalidate();
			chart.Update();
		}
		
		// Scale Start
		private void ScaleButton_Click(object sender, System.EventArgs e)
		{
			// This is the same registration gate as the News button, so an unregistered user only
			// sees a message and the scale flag is left unchanged.
			if (Form1.bRegistered==false)
			{
				MessageBox.Show("After registration, this will let you hide/show scale lines");
				return ;
			}

			// Toggles scale lines and redraws at once.
			chart.bDrawScale=!chart.bDrawScale;
			chart.Invalidate();
			chart.Update();
		}
	}

	/// <summary>
	/// Narrow panel with the same text fields but no chart or buttons. The stock is set directly
	/// through the collection field.
	/// </summary>
	public class PanelMode4 : System.Windows.Forms.Panel
	{
		/// <summary>
		/// This is the same label set as PanelMode2, with every column shifted 8 pixels to the
		/// right because there is no chart beside it.
		/// </summary>
		Label	ll_vol;
		Label	l_vol;
		Label   l_change;
		Label	ll_change;
		Label   l_low;
		Label	ll_low;
		Label   l_high;
		Label	ll_high;
		Label   l_price;
		Label   l_symbol;
		Label	ll_LastTradeTime;
		Label	l_LastTradeTime;
		
		/// <summary>
		/// Must be assigned before refresh is called. Unlike PanelMode2, the stock is held here
		/// because the panel has no chart to hold it.
		/// </summary>
		public RTDataCollection collection;
		public PanelMode4()
		{
			// InitializeComponent runs before my_init, as in PanelMode2, so the panel's colour and
			// 116x118 size are set before the labels are added.
			InitializeComponent();
			my_init();
		}
		protected void my_init()
		{
			this.ll_vol=new Label();
			this.l_vol=new Label();
			this.l_change=new Label();
			this.ll_change=new Label();
			this.l_low=new Label();
			this.ll_low=new Label();
			this.l_high=new Label();
			this.ll_high=new Label();
			this.l_price=new Label();
			this.l_symbol=new Label();
			this.ll_LastTradeTime=new Label();
			this.l_LastTradeTime=new Label();

			ll_vol.Parent = this;
			l_vol.Parent = this;
			l_change.Parent = this;
			ll_change.Parent = this;
			l_low.Parent = this;
			ll_low.Parent = this;
			l_high.Parent = this;
			ll_high.Parent = this;
			l_price.Parent = this;
			l_symbol.Parent = this;
			ll_LastTradeTime.Parent = this;
			l_LastTradeTime.Parent = this;

			// Captions here use Arial Narrow, and the value labels below use regular weight rather
			// than the bold used in PanelMode2.
			ll_vol.Font = new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			ll_vol.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_vol.Bounds = new System.Drawing.Rectangle(8, 88, 40, 16);
			ll_vol.Text = "Volume";

			l_vol.Font =new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			l_vol.ForeColor = System.Drawing.Color.White;
			l_vol.Bounds=new Rectangle(48, 88, 86, 16);

			l_change.Font =new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			l_change.ForeColor = System.Drawing.Color.White;
			l_change.Bounds=new Rectangle(48, 72, 86, 16);

			ll_change.Font =new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			ll_change.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_change.Bounds = new System.Drawing.Rectangle(8, 72, 40, 16);
			ll_change.Text = "Change";

			l_low.Font =new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			l_low.ForeColor = System.Drawing.Color.White;
			l_low.Bounds=new Rectangle(48, 56, 86, 16);
			ll_low.Font =new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			ll_low.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_low.Bounds = new System.Drawing.Rectangle(8, 56, 32, 16);
			ll_low.Text = "Low";

			l_high.Font =new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			l_high.ForeColor = System.Drawing.Color.White;
			l_high.Bounds=new Rectangle(48, 40, 86, 16);
			ll_high.Font =new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			ll_high.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_high.Bounds = new System.Drawing.Rectangle(8, 40, 32, 16);
			ll_high.Text = "High";

			l_price.Font = new Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
			l_price.ForeColor = System.Drawing.Color.Lime;
			l_price.Bounds = new System.Drawing.Rectangle(8, 17, 108, 24);
			l_price.TextAlign = System.Drawing.ContentAlignment.TopCenter;

			l_symbol.Font = new Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
			l_symbol.ForeColor = System.Drawing.Color.White;
			l_symbol.Bounds = new System.Drawing.Rectangle(8, 0, 108, 24);
			l_symbol.TextAlign = System.Drawing.ContentAlignment.TopCenter;

			ll_LastTradeTime.Font =new Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
			ll_LastTradeTime.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			ll_LastTradeTime.Bounds = new System.Drawing.Rectangle(8, 104, 52, 16);
			ll_LastTradeTime.Text = "Last Trade";

			l_LastTradeTime.Font =new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			l_LastTradeTime.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			// Starts at x 60, which is the caption's left edge of 8 plus its width of 52.
			l_LastTradeTime.Bounds = new System.Drawing.Rectangle(60, 104, 48, 16);
		}
		
		private void InitializeComponent()
		{
			this.BackColor=System.Drawing.Color.MidnightBlue;
			this.Size=new System.Drawing.Size(116, 118);
		}

		/// <summary>
		/// Same formatting rules as PanelMode2.refresh. Keep the two in step when changing either.
		/// </summary>
		public void refresh()
		{
			// Reads the field once into a local variable, so the null check and the later reads
			// all use the same object even if the field is reassigned.
			RTDataCollection stock=collection;
			if (stock==null)
			{
				l_symbol.Text="";
				l_price.Text="";
				l_high.Text="";					
				l_low.Text="";					
				l_change.Text="";				
				l_vol.Text="";					
				l_LastTradeTime.Text="";					
				// There is no chart to repaint here, so a null stock simply leaves every value
				// label empty.
				return;
			}
			
			l_symbol.Text=stock.symbol;
			l_price.Text=""+Math.Round(stock.current_price,3);
			l_high.Text=""+Math.Round(stock.today_high,3);					
			l_low.Text=""+Math.Round(stock.today_low,3);					
			if (stock.today_change > 0)
			{
				l_change.ForeColor=System.Drawing.Color.Lime;
			}
			else if (stock.today_change<0)
			{
				l_change.ForeColor=System.Drawing.Color.Red;
			}
			else
			{
				l_change.ForeColor=System.Drawing.Color.White;
			}
			
			float today_change=(float)Math.Round(stock.today_change,3);
			if (Math.Abs(today_change) >= 100.0f)
			{
				today_change=(float)Math.Round(today_change,1);
			}
			float today_change_per=(float)Math.Round(stock.today_change_per,1);

			if (stock.today_change > 0)
			{
				l_change.Text="+"+today_change+", +"+today_change_per+"%";
			}
			else
			{
				l_change.Text=""+today_change+", "+today_change_per+"%";
			}
			// The group separator comes from the current culture. For example, 1234567 becomes
			// "1,234,567" under en-US, and zero gives an empty string.
			l_vol.Text=""+String.Format("{0:#,###}",stock.today_vol);
			if (stock.last_trade_time!=DateTime.MinValue)
			{
				// Uses the same Form1.TimeZoneOffset shift as PanelMode2, so both panels show the
				// same clock time for a given trade.
				l_LastTradeTime.Text=stock.last_trade_time.AddHours(Form1.TimeZoneOffset).ToShortTimeString();
			}
			else
			{
				l_LastTradeTime.Text="";
			}
		}
	}
}
