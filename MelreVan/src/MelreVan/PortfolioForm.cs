/*
 * Lets the user edit the shared stock list StockData.stocks through a three-column list view,
 * where they can add a symbol, delete or move rows, and mark rows for top-line display. prepare
 * rebuilds the rows from StockData.stocks and replaces the blank placeholder rows that
 * InitializeComponent adds. After that, each handler uses a row index directly as an index into
 * StockData.stocks, so the view and the shared list must keep the same order and length. Every
 * insert or removal on the shared list is done inside a lock on its SyncRoot, next to the matching
 * change to the view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelreVan
{
	/// <summary>
	/// Form for editing the portfolio of stock symbols.
	/// </summary>
	public class PortfolioForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button_MoveUp;
		private System.Windows.Forms.Button button_MoveDown;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button button_Add;
		


        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.TextBox textBox_Symbol;
        private System.Windows.Forms.Label ll_symbol;
        private System.Windows.Forms.Label ll_CompanyName;
        /// <summary>
        /// Row i of this view stands for StockData.stocks[i]; column 0 holds "*" when that entry's
        /// bOnTop is set, column 1 the symbol and column 2 the stands_for text.
        /// </summary>
        private System.Windows.Forms.ListView list_Portfolio;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItem_DisplayOnTop;
        private System.Windows.Forms.MenuItem menuItem_NO_DisplayOnTop;
        private System.Windows.Forms.MenuItem menuItem_Delete;
        private System.Windows.Forms.TextBox textBox_stands_for;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label1;

		public PortfolioForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			
			base.Dispose( disposing );
		}

		    #region Windows Form Designer generated code
		    /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem.ListViewSubItem listViewItem_SubItem17 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
            System.Windows.Forms.ListViewItem.ListViewSubItem listViewItem_SubItem18 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
            System.Windows.Forms.ListViewItem.ListViewSubItem listViewItem_SubItem19 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
            this.button_MoveUp = new System.Windows.Forms.Button();
            this.button_MoveDown = new System.Windows.Forms.Button();
            this.list_Portfolio = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem_Delete = new System.Windows.Forms.MenuItem();
            this.menuItem_DisplayOnTop = new System.Windows.Forms.MenuItem();
            this.menuItem_NO_DisplayOnTop = new System.Windows.Forms.MenuItem();
            this.button_Add = new System.Windows.Forms.Button();
            this.textBox_Symbol = new System.Windows.Forms.TextBox();
            this.ll_symbol = new System.Windows.Forms.Label();
            this.ll_CompanyName = new System.Windows.Forms.Label();
            this.textBox_stands_for = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label1 = new System.Windows.Forms.Label();
            // 
            // button_MoveUp
            // 
            this.button_MoveUp.Location = new System.Drawing.Point(0, 49);
            this.button_MoveUp.Size = new System.Drawing.Size(64, 24);
            this.button_MoveUp.Text = "Move Up";
            this.button_MoveUp.Click += new System.EventHandler(this.button_MoveUp_Click);
            // 
            // button_MoveDown
            // 
            this.button_MoveDown.Location = new System.Drawing.Point(64, 49);
            this.button_MoveDown.Size = new System.Drawing.Size(80, 24);
            this.button_MoveDown.Text = "Move Down";
            this.button_MoveDown.Click += new System.EventHandler(this.button_MoveDown_Click);
            // 
            // list_Portfolio
            // 
            this.list_Portfolio.Columns.Add(this.columnHeader1);
            this.list_Portfolio.Columns.Add(this.columnHeader2);
            this.list_Portfolio.Columns.Add(this.columnHeader3);
            this.list_Portfolio.ContextMenu = this.contextMenu1;
            this.list_Portfolio.FullRowSelect = true;
            this.list_Portfolio.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem4.Text = "";
            listViewItem5.Text = "";
            listViewItem6.Text = "";
            listViewItem_SubItem17.Text = "";
            listViewItem_SubItem18.Text = "";
            listViewItem_SubItem19.Text = "";
            listViewItem7.SubItems.Add(listViewItem_SubItem17);
            listViewItem7.SubItems.Add(listViewItem_SubItem18);
            listViewItem7.SubItems.Add(listViewItem_SubItem19);
            listViewItem7.Text = "";
            this.list_Portfolio.Items.Add(listViewItem4);
            this.list_Portfolio.Items.Add(listViewItem5);
            this.list_Portfolio.Items.Add(listViewItem6);
            this.list_Portfolio.Items.Add(listViewItem7);
            this.list_Portfolio.Location = new System.Drawing.Point(0, 72);
            this.list_Portfolio.Size = new System.Drawing.Size(240, 196);
            this.list_Portfolio.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "OnTop";
            this.columnHeader1.Width = 50;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Symbol";
            this.columnHeader2.Width = 72;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Company name, etc";
            this.columnHeader3.Width = 132;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.menuItem_Delete);
            this.contextMenu1.MenuItems.Add(this.menuItem_DisplayOnTop);
            this.contextMenu1.MenuItems.Add(this.menuItem_NO_DisplayOnTop);
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItem_Delete
            // 
            this.menuItem_Delete.Text = "Delete";
            this.menuItem_Delete.Click += new System.EventHandler(this.menuItem_Delete_Click);
            // 
            // menuItem_DisplayOnTop
            // 
            this.menuItem_DisplayOnTop.Text = "Display on the screen\'s top line";
            this.menuItem_DisplayOnTop.Click += new System.EventHandler(this.menuItem_DisplayOnTop_Click);
            // 
            // menuItem_NO_DisplayOnTop
            // 
            this.menuItem_NO_DisplayOnTop.Text = "Don\'t display on top line";
            this.menuItem_NO_DisplayOnTop.Click += new System.EventHandler(this.menuItem_NO_DisplayOnTop_Click);
            // 
            // button_Add
            // 
            this.button_Add.Location = new System.Drawing.Point(128, 1);
            this.button_Add.Size = new System.Drawing.Size(40, 20);
            this.button_Add.Text = "Add";
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // textBox_Symbol
            // 
            this.textBox_Symbol.Location = new System.Drawing.Point(48, 2);
            this.textBox_Symbol.Size = new System.Drawing.Size(64, 20);
            this.textBox_Symbol.Text = "";
            // 
            // ll_symbol
            // 
            this.ll_symbol.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.ll_symbol.Location = new System.Drawing.Point(0, 2);
            this.ll_symbol.Size = new System.Drawing.Size(40, 16);
            this.ll_symbol.Text = "Symbol";
            // 
            // ll_CompanyName
            // 
            this.ll_CompanyName.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.ll_CompanyName.Location = new System.Drawing.Point(0, 26);
            this.ll_CompanyName.Size = new System.Drawing.Size(48, 16);
            this.ll_CompanyName.Text = "Stands for";
            // 
            // textBox_stands_for
            // 
            this.textBox_stands_for.Location = new System.Drawing.Point(48, 26);
            this.textBox_stands_for.Size = new System.Drawing.Size(104, 20);
            this.textBox_stands_for.Text = "";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(158, 21);
            this.label1.Size = new System.Drawing.Size(82, 26);
            this.label1.Text = "(optional) auto lookup if blank";
            // 
            // PortfolioForm
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(240, 246);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_stands_for);
            this.Controls.Add(this.ll_CompanyName);
            this.Controls.Add(this.ll_symbol);
            this.Controls.Add(this.textBox_Symbol);
            this.Controls.Add(this.button_Add);
            this.Controls.Add(this.list_Portfolio);
            this.Controls.Add(this.button_MoveDown);
            this.Controls.Add(this.button_MoveUp);
            this.Menu = this.mainMenu1;
            this.Text = "PortfolioForm";

        }

		#endregion
        /// <summary>
        /// Clears every row, including the four blank designer rows, then adds one row per
        /// StockData.stocks entry in list order so row indexes line up with list indexes.
        /// </summary>
        public void prepare()
        {
            list_Portfolio.Items.Clear();

            for (int i = 0; i < StockData.stocks.Count; i++)
            {
                RTDataCollection rtdata = (RTDataCollection)StockData.stocks[i];
                string onTop = "";
                if (rtdata.bOnTop == true)
                    onTop = "*";
                ListViewItem li = new ListViewItem(new string[] { onTop, rtdata.symbol, rtdata.stands_for });
                list_Portfolio.Items.Add(li);
            }

        }

        private void menuItem_DisplayOnTop_Click(object sender, System.EventArgs e)
        {
            if (list_Portfolio.FocusedItem == null)
            {
                return;
            }

            // The focused row's index doubles as the index into StockData.stocks; the flag and the
            // "*" marker are both set so model and view agree.
            int j = list_Portfolio.FocusedItem.Index;

            ((RTDataCollection)StockData.stocks[j]).bOnTop = true;

            list_Portfolio.Items[j].SubItems[0].Text = "*";
        }

        private void menuItem_NO_DisplayOnTop_Click(object sender, System.EventArgs e)
        {
            if (list_Portfolio.FocusedItem == null)
            {
                return;
            }
            int j = list_Portfolio.FocusedItem.Index;
            ((RTDataCollection)StockData.stocks[j]).bOnTop = false;
            list_Portfolio.Items[j].SubItems[0].Text = "";

        }

        private void menuItem_Delete_Click(object sender, System.EventArgs e)
        {
            if (list_Portfolio.FocusedItem == null)
            {
                return;
            }

            int j = list_Portfolio.FocusedItem.Index;

            // The shared entry is removed under the lock before its row, so the two stay
            // index-aligned.
            lock (StockData.stocks.SyncRoot)
            {
                StockData.stocks.RemoveAt(j);
            }

            list_Portfolio.Items.RemoveAt(j);

            // Invalidate followed by Update repaints the list at once instead of waiting for the
            // next paint message.
            list_Portfolio.Invalidate();
            list_Portfolio.Update();

        }

        /// <summary>
        /// Same removal as the Delete menu command, but it warns when nothing is selected and does
        /// not force a repaint.
        /// </summary>
        private void button_Remove_Click(object sender, System.EventArgs e)
        {
            if (list_Portfolio.FocusedItem == null)
            {
                MessageBox.Show("Please select the item to remove");
                return;

            }
            int j = list_Portfolio.FocusedItem.Index;

            lock (StockData.stocks.SyncRoot)
            {
                StockData.stocks.RemoveAt(j);
            }

            list_Portfolio.Items.RemoveAt(j);
        }

        private void button_Add_Click(object sender, System.EventArgs e)
        {

            if (textBox_Symbol.Text.Length == 0)
            {
                MessageBox.Show("Please input your symbol in the text field");
                return;
            }

            // New entries go at the end by default; with a row focused they go before it, e.g.
            // with 3 rows and row 1 focused, j = 1 and old rows 1 and 2 become 2 and 3.
            int j = StockData.stocks.Count;



            if (list_Portfolio.FocusedItem != null)
            {
                j = list_Portfolio.FocusedItem.Index;
            }





            // Symbols are stored upper-cased, so a typed "^dji" still matches the "^DJI" check
            // below.
            RTDataCollection rtdata = new RTDataCollection(textBox_Symbol.Text.ToUpper());

            rtdata.stands_for = this.textBox_stands_for.Text;

            // Only a blank description for these two index symbols is filled in; a typed
            // description is kept.
            if (rtdata.symbol.Equals("^IXIC") && rtdata.stands_for.Length == 0)
            {
                rtdata.stands_for = "Nasdaq";
            }

            if (rtdata.symbol.Equals("^DJI") && rtdata.stands_for.Length == 0)
            {
                rtdata.stands_for = "Dow";
            }




            lock (StockData.stocks.SyncRoot)
            {
                StockData.stocks.Insert(j, rtdata);
            }



            list_Portfolio.Items.Insert(j, new ListViewItem(new string[] { "", rtdata.symbol, rtdata.stands_for }));

            this.textBox_Symbol.Text = "";
            this.textBox_stands_for.Text = "";



        }

        private void button_MoveUp_Click(object sender, System.EventArgs e)
        {

            if (list_Portfolio.FocusedItem == null)
            {
                MessageBox.Show("Please choose an item");
                return;
            }

            int j = list_Portfolio.FocusedItem.Index;
            if (j == 0)
            {
                return;
            }

            // BeginUpdate and EndUpdate hold back repainting so the brief state with a duplicated
            // row is not drawn.
            list_Portfolio.BeginUpdate();

            ListViewItem li;
            // Copies the row above, not the focused one: the copy goes below the focused row and
            // the original above is removed, so the focused row object stays and keeps focus for
            // repeated clicks. For A,B,C with B focused (j = 1): inserting A' at 2 gives A,B,A',C;
            // removing at 0 gives B,A',C.
            li = new ListViewItem(
                new string[] { list_Portfolio.Items[j - 1].SubItems[0].Text,
								 list_Portfolio.Items[j - 1].SubItems[1].Text,
								 list_Portfolio.Items[j - 1].SubItems[2].Text });


            list_Portfolio.Items.Insert(j + 1, li);
            list_Portfolio.Items.RemoveAt(j - 1);

            list_Portfolio.EndUpdate();

            lock (StockData.stocks.SyncRoot)
            {
                // Same swap on the shared list: for [A,B,C] and j = 1, inserting B at 0 gives
                // [B,A,B,C]; removing at 2 gives [B,A,C].
                StockData.stocks.Insert(j - 1, StockData.stocks[j]);
                StockData.stocks.RemoveAt(j + 1);
            }




        }

        private void button_MoveDown_Click(object sender, System.EventArgs e)
        {
            if (list_Portfolio.FocusedItem == null)
            {
                MessageBox.Show("Please choose an item");
                return;
            }

            int j = list_Portfolio.FocusedItem.Index;

            // The last row cannot move down; the bound uses StockData.stocks.Count, which equals
            // the row count while the lists are in step.
            if (j == StockData.stocks.Count - 1)
            {
                return;
            }




            list_Portfolio.BeginUpdate();


            ListViewItem li;
            // Mirrors the move up: a copy of the row below goes above the focused row and the
            // original below is removed, so focus stays put. For A,B,C with A focused (j = 0):
            // inserting B' at 0 gives B',A,B,C; removing at 2 gives B',A,C.
            li = new ListViewItem(
                new string[] {
								 list_Portfolio.Items[j + 1].SubItems[0].Text,
								 list_Portfolio.Items[j + 1].SubItems[1].Text,
								 list_Portfolio.Items[j + 1].SubItems[2].Text });


            list_Portfolio.Items.Insert(j, li);
            list_Portfolio.Items.RemoveAt(j + 2);

            list_Portfolio.EndUpdate();


            lock (StockData.stocks.SyncRoot)
            {
                // For [A,B,C] and j = 0, inserting A at 2 gives [A,B,A,C]; removing at 0 gives
                // [B,A,C].
                StockData.stocks.Insert(j + 2, StockData.stocks[j]);
                StockData.stocks.RemoveAt(j);


            }





        }

        private void contextMenu1_Popup(object sender, System.EventArgs e)
        {

        }








	}
}
