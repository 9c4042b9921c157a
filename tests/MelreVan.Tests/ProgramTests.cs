/*
 * Drives the program through Harness. Each test first sets Form1's static settings from the
 * defaults, fills StockData.stocks with the given stocks and shows a main window. The tests then
 * call private handlers by reflection, read the controls and check the settings file and the
 * shared stock list. Message boxes and other dialogs are answered by Harness's timer while an
 * action runs. Each form is disposed in a finally block, because the next test replaces the same
 * static state.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static MelreVan.Tests.Harness;

namespace MelreVan.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void MainWindowStartsWithToolbarAndOneStockView()
		{
			Form1 form=StartMainWindow(new RTDataCollection("MSFT"));
			try
			{
				ToolBar toolBar=Get<ToolBar>(form, "toolBar1");
				// The toolbar's image list is expected to hold 13 images.
				Assert.Equal(13, toolBar.ImageList.Images.Count);
				Assert.True(Get<Panel>(form, "Panel1").Visible);
				Assert.Equal("MSFT", Get<Label>(form, "label1_symbol").Text);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void ToolbarSitsBelowTheTopLineAndTheView()
		{
			RTDataCollection dow=new RTDataCollection("^DJI");
			// bOnTop puts this stock in the top line, so its stands_for and price show in the
			// first top labels.
			dow.bOnTop=true;
			dow.stands_for="Dow";
			dow.current_price=11000;
			Form1 form=StartMainWindow(new RTDataCollection("MSFT"), dow);
			try
			{
				ToolBar toolBar=Get<ToolBar>(form, "toolBar1");
				Assert.Equal(240, form.ClientSize.Width);
				Assert.Equal(268, toolBar.Top);
				// The toolbar's bottom edge meets the client area's bottom edge.
				Assert.Equal(form.ClientSize.Height, toolBar.Bottom);
				Assert.Equal(new System.Drawing.Rectangle(0, 0, 240, 24), Get<Panel>(form, "Top_Panel").Bounds);
				Assert.Equal("Dow", Get<Label[]>(form, "ll_index")[0].Text);
				Assert.Equal("11000", Get<Label[]>(form, "l_index")[0].Text);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void SettingsSetAreReadByTheNextStart()
		{
			// The file is deleted so that the first Settings starts from the defaults alone.
			File.Delete(Path.Combine(Dir, "MelreVan.settings"));
			Settings first=new Settings(SettingDefaults.Values);
			Assert.True(first.GetBool("UseRealtimeECN"));
			// PortNum's default does not parse as a whole number, so GetInt reads it as 0.
			Assert.Equal(0, first.GetInt("PortNum"));
			first.SetValue("UseRealtimeECN", false);
			first.SetValue("TimeZoneOffset", -5);
			// The value contains '=', but Settings splits each line at the first '=', so the key
			// stays "PortfolioFile" and the whole path comes back.
			first.SetValue("PortfolioFile", "/tmp/a=b.quote");

			Settings next=new Settings(SettingDefaults.Values);
			Assert.False(next.GetBool("UseRealtimeECN"));
			Assert.Equal(-5, next.GetInt("TimeZoneOffset"));
			Assert.Equal("/tmp/a=b.quote", next.GetString("PortfolioFile"));
			// QuoteInterval was never set, so its default "1" comes back, carried in the file
			// because each SetValue writes every key.
			Assert.Equal("1", next.GetString("QuoteInterval"));
		}

		[Fact]
		public void SavedPortfolioLoadsBackAndAForeignFileIsRefused()
		{
			RTDataCollection msft=new RTDataCollection("MSFT");
			msft.bOnTop=true;
			msft.stands_for="Microsoft";
			msft.current_price=22.5f;
			msft.last_trade_time=new DateTime(2006, 7, 19, 9, 31, 0);
			// This volume is larger than an int can hold, so it checks that the 64-bit value
			// survives the save.
			msft.today_vol=123456789012;
			msft.today_change_per=-0.25f;
			msft.Set(new DateTime(2006, 7, 19, 9, 30, 0), 22.4f);
			msft.Set(new DateTime(2006, 7, 19, 9, 32, 0), 22.5f);
			Form1 form=StartMainWindow(msft, new RTDataCollection("IBM"));
			string file=Path.GetTempFileName();
			try
			{
				Assert.True((bool) Call(form, "SaveData", file));
				// The list is cleared so that the assertions below can only pass if LoadData
				// filled it again from the file.
				StockData.stocks.Clear();
				Assert.True((bool) Call(form, "LoadData", file));

				Assert.Equal(2, StockData.stocks.Count);
				RTDataCollection back=(RTDataCollection) StockData.stocks[0];
				Assert.True(back.bOnTop);
				Assert.Equal("Microsoft", back.stands_for);
				Assert.Equal(22.5f, back.current_price);
				Assert.Equal(msft.last_trade_time, back.last_trade_time);
				Assert.Equal(123456789012, back.today_vol);
				Assert.Equal(-0.25f, back.today_change_per);
				// Three points are expected: one at the 9:31 last trade time, between the two that
				// were Set.
				Assert.Equal(3, back.Count);
				Assert.Equal(new DateTime(2006, 7, 19, 9, 31, 0), back[1].dt);
				Assert.Equal(22.5f, back[2].price);
				Assert.Equal("IBM", ((RTDataCollection) StockData.stocks[1]).symbol);

				// These bytes are not a saved portfolio. LoadData must refuse them with exactly
				// one message box and leave the two loaded stocks in place.
				File.WriteAllBytes(file, new byte[] { 99, 0, 0, 0, 0, 0, 0, 0 });
				bool loaded=true;
				Assert.Single(ClosingMessageBoxes(delegate { loaded=(bool) Call(form, "LoadData", file); }));
				Assert.False(loaded);
				Assert.Equal(2, StockData.stocks.Count);
			}
			finally { form.Dispose(); File.Delete(file); }
		}

		[Fact]
		public void RegistrationWithAWrongCodeEndsInAnErrorAndStoresNothing()
		{
			// The owner value is an 80-byte binary blob: the name as UTF-16 at the start, zeros
			// after it.
			byte[] value=new byte[80];
			System.Text.Encoding.Unicode.GetBytes("Ada Lovelace").CopyTo(value, 0);
			using(RegistryKey key=Microsoft.Win32.Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner"))
				key.SetValue("Owner", value, RegistryValueKind.Binary);
			Form1 form=StartMainWindow();
			try
			{
				string owner=null;
				// The dialog handler records the owner name the registration form shows, types a
				// wrong code and closes it. OK answers the message box that follows.
				ArrayList texts=ClosingMessageBoxes(delegate { Call(form, "menuItem_Registration_Click", null, EventArgs.Empty); }, DialogResult.OK, delegate(Form f)
				{
					RegForm reg=(RegForm) f;
					owner=reg.textBox_OwnerName.Text;
					reg.textBox_Code.Text="wrong";
					reg.Close();
				});
				Assert.Equal("Ada Lovelace", owner);
				Assert.Equal(new object[] { "Registration error" }, texts.ToArray());
				Assert.False(Form1.bRegistered);
				// A failed registration stores no code, so the settings still read an empty
				// string.
				Assert.Equal("", new Settings(SettingDefaults.Values).GetString("RegistrationCode"));

				// With the key gone, Registry.GetBytes returns null, and the only message box
				// expected is the empty-owner error.
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("ControlPanel\\Owner");
				texts=ClosingMessageBoxes(delegate { Call(form, "menuItem_Registration_Click", null, EventArgs.Empty); });
				Assert.StartsWith("System's Owner Information cannot be empty", (string) Assert.Single(texts));
			}
			finally
			{
				form.Dispose();
				// Passing false stops the cleanup from throwing when the test has already deleted
				// the key.
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("ControlPanel\\Owner", false);
			}
		}

		[Fact]
		public void ClearDataEmptiesTheCurrentChartOrAllCharts()
		{
			RTDataCollection[] stocks={ new RTDataCollection("MSFT"), new RTDataCollection("IBM"), new RTDataCollection("ORCL") };
			foreach(RTDataCollection rdc in stocks)
			{
				rdc.current_price=10;
				rdc.Set(new DateTime(2006, 7, 19, 9, 30, 0), 10);
			}
			Form1 form=StartMainWindow(stocks);
			try
			{
				// Right moves to the second stock, so clearing the current chart empties only that
				// one's points: counts 1, 0, 1.
				Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Right));
				ClosingMessageBoxes(delegate { Call(form, "menuItem_ClearDataCurrent_Click", null, EventArgs.Empty); }, DialogResult.Yes);
				Assert.Equal(new[] { 1, 0, 1 }, Array.ConvertAll(stocks, rdc => rdc.Count));

				ClosingMessageBoxes(delegate { Call(form, "menuItem_ClearDataAll_Click", null, EventArgs.Empty); }, DialogResult.Yes);
				Assert.Equal(new[] { 0, 0, 0 }, Array.ConvertAll(stocks, rdc => rdc.Count));
				// Clearing removes the chart points but keeps each current price.
				Assert.Equal(new[] { 10f, 10f, 10f }, Array.ConvertAll(stocks, rdc => rdc.current_price));
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void ClosingTheMainWindowSavesThePortfolioAndTheSettings()
		{
			string file=Path.GetTempFileName();
			RTDataCollection msft=new RTDataCollection("MSFT");
			msft.current_price=22.5f;
			Form1 form=StartMainWindow(msft);
			try
			{
				Form1.bSaveOnExit=true;
				Form1.bRealtimeECN=false;
				Form1.TimeZoneOffset=-5;
				Form1.PortfolioFile=file;
				// No message box may appear. The close itself must write both the settings and the
				// portfolio to PortfolioFile.
				Assert.Empty(ClosingMessageBoxes(delegate { form.Close(); }));

				Settings next=new Settings(SettingDefaults.Values);
				Assert.False(next.GetBool("UseRealtimeECN"));
				Assert.True(next.GetBool("Auto_Save_Load"));
				Assert.Equal(file, next.GetString("PortfolioFile"));
				Assert.Equal(-5, next.GetInt("TimeZoneOffset"));
				StockData.stocks.Clear();
				Assert.True((bool) Call(form, "LoadData", file));
				Assert.Equal(22.5f, ((RTDataCollection) Assert.Single(StockData.stocks)).current_price);
			}
			finally { form.Dispose(); File.Delete(file); }
		}

		[Fact]
		public void ClosingTheSettingsDialogPutsItsValuesIntoTheProgram()
		{
			Form1 form=StartMainWindow();
			// The window is disposed at once; it was only started to reset the settings file and
			// Form1's statics.
			form.Dispose();
			SettingsForm f=new SettingsForm();
			f.checkBox_RealtimeECN.Checked=false;
			f.checkBox_SaveOnExit.Checked=false;
			// Sign index 1 and hours index 5 give -5. Interval index 2 gives 3 minutes, which is
			// the only value the test also checks in the file.
			f.comboBox_offset_sign.SelectedIndex=1;
			f.comboBox_offset.SelectedIndex=5;
			f.comboBox_Quote_Interval.SelectedIndex=2;
			f.Show();
			f.Close();

			Assert.False(Form1.bRealtimeECN);
			Assert.False(Form1.bSaveOnExit);
			Assert.Equal(-5, Form1.TimeZoneOffset);
			Assert.Equal(3, Form1.QuoteInterval);
			Assert.Equal(3, new Settings(SettingDefaults.Values).GetInt("QuoteInterval"));

			// Use proxy with the port or the server left empty.
			form=StartMainWindow();
			try
			{
				// Covers two cases: proxy on with no port, and proxy on with no server. The
				// settings file must then hold exactly the port text that was typed, an empty one
				// included.
				foreach(string[] proxy in new[] { new[] { "127.0.0.1", "" }, new[] { "", "8080" } })
				{
					ClosingMessageBoxes(delegate { Call(form, "menuItem_Settings_Click", null, EventArgs.Empty); }, DialogResult.None, delegate(Form d)
					{
						SettingsForm s=(SettingsForm) d;
						s.UseProxyCheckBox.Checked=true;
						s.ProxyServerEdit.Text=proxy[0];
						s.PortNumEdit.Text=proxy[1];
						s.Close();
					});
					Assert.Equal(proxy[1], new Settings(SettingDefaults.Values).GetString("PortNum"));
				}
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void SymbolListShowsEverySymbolAndSelectsOne()
		{
			Form1 form=StartMainWindow(new RTDataCollection("MSFT"), new RTDataCollection("IBM"), new RTDataCollection("ORCL"));
			try
			{
				ListView list=Get<ListView>(form, "SymbolListView");
				Call(form, "cmd_SymbolList");
				Assert.True(list.Visible);
				Assert.True(list.Focused);
				Assert.Single(list.Columns);
				// The items follow the order of StockData.stocks.
				Assert.Equal(new[] { "MSFT", "IBM", "ORCL" }, new[] { list.Items[0].Text, list.Items[1].Text, list.Items[2].Text });

				list.Items[2].Selected=true;
				// Choosing an item hides the list and makes that stock the one shown.
				Call(form, "menuItem_Select_Click", null, EventArgs.Empty);
				Assert.False(list.Visible);
				Assert.Equal("ORCL", Get<Label>(form, "label1_symbol").Text);

				Call(form, "cmd_SymbolList");
				// cmd_SymbolList toggles the list, so two calls leave it hidden again.
				Call(form, "cmd_SymbolList");
				Assert.False(list.Visible);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void ArrowKeysPageThroughThePortfolioUnlessTheSymbolListIsShown()
		{
			Form1 form=StartMainWindow(new RTDataCollection("A"), new RTDataCollection("B"), new RTDataCollection("C"));
			try
			{
				// Sends the key through PreProcessMessage of whichever control has the focus, then
				// returns the resulting index.
				Func<Keys, int> press=delegate(Keys key)
				{
					// The key as the message loop hands it to the control that has the focus.
					Control focused=form.ActiveControl ?? form;
					Message m=Message.Create(focused.Handle, 0x100, (IntPtr) key, IntPtr.Zero);
					focused.PreProcessMessage(ref m);
					return Get<int>(form, "current_idx");
				};
				Get<ToolBar>(form, "toolBar1").Focus();
				// Right and Down both step forward and stop at the last index, 2. Up and Left step
				// back and stop at 0.
				Assert.Equal(1, press(Keys.Right));
				Assert.Equal(2, press(Keys.Down));
				Assert.Equal(2, press(Keys.Down));
				Assert.Equal("C", Get<Label>(form, "label1_symbol").Text);
				Assert.Equal(1, press(Keys.Up));
				Assert.Equal(0, press(Keys.Left));
				Assert.Equal(0, press(Keys.Up));

				Call(form, "cmd_Mode2");
				// In this mode, one Right from 0 reaches 2 and one Left from 2 reaches 0.
				Assert.Equal(2, press(Keys.Right));
				Assert.Equal(2, press(Keys.Right));
				Assert.Equal(0, press(Keys.Left));

				// A stock chosen from the list leaves the hidden list with the focus.
				Call(form, "cmd_Mode1");
				ListView list=Get<ListView>(form, "SymbolListView");
				Call(form, "cmd_SymbolList");
				// While the list is shown it takes the arrow key, so the index stays at 0.
				Assert.Equal(0, press(Keys.Down));
				list.Items[1].Selected=true;
				Call(form, "SymbolListView_ItemActivate", list, EventArgs.Empty);
				// After an item is activated, the hidden list still has the focus, yet arrows page
				// from the chosen index 1.
				Assert.Equal(2, press(Keys.Down));
				Assert.Equal(1, press(Keys.Up));
			}
			finally { form.Dispose(); }
		}
	}
}
