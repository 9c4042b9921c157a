using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using Xunit;
using static MelreVan.Tests.Harness;

namespace MelreVan.Tests
{
	public class QuoteTests
	{
		/// <summary>
		/// Start quote (or Get instant quote), runs meanwhile while the request is out, then waits
		/// while the window takes the answer.
		/// </summary>
		static void StartQuote(Form1 form, Action meanwhile=null)
		{
			Call(form, "cmd_Start");
			if(meanwhile!=null) meanwhile();
			DateTime end=DateTime.Now.AddSeconds(20);
			while(DownloadThread.thread!=null && DateTime.Now<end)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Call(form, "cmd_Stop");
			Assert.Null(DownloadThread.thread);
		}

		[Fact]
		public void QuotesFetchedThroughTheProxyFillEveryStockInBothForms()
		{
			StartQuoteServer(
				"MSFT,Microsoft Corporation,7/19/2006,9:30am,22.50,+0.50,22.49,22.51,22.10,22.60,22.00,1000",
				"MSFT,Microsoft Corporation,7/19/2006,9:31am,22.60,+0.60,22.59,22.61,22.10,22.70,22.00,2000",
				"MSFT,Microsoft Corporation,7/19/2006,9:31am,22.70,+0.70,22.69,22.71,22.10,22.70,22.00,3000",
				"IBM,International Business Machines,7/19/2006,9:30am,76.00,-1.00,75.90,76.10,77.00,77.20,75.80,500");
			RTDataCollection missing=new RTDataCollection("NOPE");
			missing.current_price=5;
			Form1 form=StartMainWindow(new RTDataCollection("MSFT"), missing, new RTDataCollection("IBM"));
			try
			{
				Assert.True(Form1.bRealtimeECN);
				StartQuote(form);
				RTDataCollection msft=(RTDataCollection) StockData.stocks[0];
				Assert.Equal(22.5f, msft.current_price);
				Assert.Equal(0.5f, msft.today_change);
				Assert.Equal(2.27f, msft.today_change_per);
				Assert.Equal(22.49f, msft.current_bid);
				Assert.Equal(22.51f, msft.current_ask);
				Assert.Equal(22.1f, msft.today_open);
				Assert.Equal(22.6f, msft.today_high);
				Assert.Equal(22f, msft.today_low);
				Assert.Equal(1000, msft.today_vol);
				Assert.Equal(new DateTime(2006, 7, 19, 9, 30, 0), msft.last_trade_time);
				Assert.Equal("Microsoft Corporation", msft.stands_for);
				Assert.Equal(1, msft.Length);
				Assert.Equal("22.5", Harness.Get<System.Windows.Forms.Label>(form, "label1_price").Text);
				// The row of a symbol the service lacks leaves that stock as it was, and the rows
				// after it still reach their own stocks.
				Assert.Equal(5f, missing.current_price);
				Assert.Equal(0, missing.Length);
				Assert.Equal(76f, ((RTDataCollection) StockData.stocks[2]).current_price);

				Form1.bRealtimeECN=false;
				StartQuote(form);
				Assert.Equal(22.6f, msft.current_price);
				Assert.Equal(2, msft.Length);
				Assert.Equal(22.6f, msft[1].price);

				// A quote with the time of the latest sample replaces that sample's price.
				StartQuote(form);
				Assert.Equal(2, msft.Length);
				Assert.Equal(22.5f, msft[0].price);
				Assert.Equal(22.7f, msft[1].price);
			}
			finally { form.Dispose(); }
		}

		[Fact]
		public void QuotesReachTheStocksAskedForWhenThePortfolioIsLoadedDuringTheRequest()
		{
			int port=StartQuoteServer("MSFT,Microsoft Corporation,7/19/2006,9:30am,22.50,+0.50,22.49,22.51,22.10,22.60,22.00,1000");
			Form1 form=StartMainWindow(new RTDataCollection("ORCL"));
			string file=Path.GetTempFileName();
			try
			{
				Assert.True((bool) Call(form, "SaveData", file));
				RTDataCollection msft=new RTDataCollection("MSFT");
				StockData.stocks[0]=msft;
				// The stand-in answers one request at a time, so the program's request waits
				// while this connection is open.
				TcpClient hold=new TcpClient("127.0.0.1", port);
				FieldInfo symbols=typeof(Form1).GetField("symbols", BindingFlags.Static | BindingFlags.NonPublic);
				symbols.SetValue(null, null);
				StartQuote(form, delegate
				{
					while(symbols.GetValue(null)==null) System.Threading.Thread.Sleep(10);
					Assert.True((bool) Call(form, "LoadData", file));
					hold.Close();
				});
				Assert.Equal("ORCL", ((RTDataCollection) StockData.stocks[0]).symbol);
				Assert.Equal(0f, ((RTDataCollection) StockData.stocks[0]).current_price);
				Assert.Equal(22.5f, msft.current_price);
			}
			finally { form.Dispose(); File.Delete(file); }
		}

		[Fact]
		public void TradeTimesTakeAmPmAndRollOverMidnight_BadFieldsStayAsTheyWere()
		{
			StartQuoteServer(
				"AAA,A,7/19/2006,11:50pm,10.00,+0.10,9.90,10.10,9.80,10.20,9.70,100",
				"AAA,A,7/19/2006,12:05am,10.50,+0.60,N/A,10.60,9.80,10.60,9.70,200",
				"PMX,P,7/19/2006,1:30pm,1.00,0,1,1,1,1,1,1",
				"PMX,P,7/19/2006,12:10pm,1.00,0,1,1,1,1,1,1",
				"AMX,Q,7/19/2006,12:05am,1.00,0,1,1,1,1,1,1",
				"AMX,Q,7/19/2006,9:05,1.00,0,1,1,1,1,1,1");
			RTDataCollection a=new RTDataCollection("AAA"), pm=new RTDataCollection("PMX"), am=new RTDataCollection("AMX");
			Form1 form=StartMainWindow(a, pm, am);
			try
			{
				StartQuote(form);
				Assert.Equal(new DateTime(2006, 7, 19, 23, 50, 0), a.last_trade_time);
				Assert.Equal(new DateTime(2006, 7, 19, 13, 30, 0), pm.last_trade_time);
				Assert.Equal(new DateTime(2006, 7, 19, 0, 5, 0), am.last_trade_time);

				StartQuote(form);
				// 12:05am on the same date is more than 660 minutes back: it is the next day.
				Assert.Equal(new DateTime(2006, 7, 20, 0, 5, 0), a.last_trade_time);
				Assert.Equal(16, a.Length);
				Assert.Equal(10.5f, a.current_price);
				Assert.Equal(9.9f, a.current_bid);
				Assert.Equal(10.6f, a.current_ask);
				// 12:10pm stays 12, and a time without am or pm is taken as it is.
				Assert.Equal(new DateTime(2006, 7, 19, 12, 10, 0), pm.last_trade_time);
				Assert.Equal(new DateTime(2006, 7, 19, 9, 5, 0), am.last_trade_time);
			}
			finally { form.Dispose(); }
		}
	}
}
