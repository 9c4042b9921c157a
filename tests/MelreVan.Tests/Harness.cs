using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MelreVan;
using Xunit;

// The tests share the program's static state (StockData.stocks, Form1's settings), so they run
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelreVan.Tests
{
	/// <summary>
	/// Starts the program's parts as Form1.Main joins them, and reaches its private members.
	/// </summary>
	static class Harness
	{
		public static string Dir=Path.GetDirectoryName(typeof(Form1).Assembly.Location);

		/// <summary>
		/// What Main does before Application.Run, from the defaults alone, then the main window,
		/// shown so that its Load runs.
		/// </summary>
		public static Form1 StartMainWindow(params RTDataCollection[] stocks)
		{
			File.Delete(Path.Combine(Dir, "MelreVan.settings"));
			Form1.settings=new Settings(SettingDefaults.Values);
			Form1.bRealtimeECN=Form1.settings.GetBool("UseRealtimeECN");
			Form1.bSaveOnExit=Form1.settings.GetBool("Auto_Save_Load");
			Form1.TimeZoneOffset=Form1.settings.GetInt("TimeZoneOffset");
			Form1.QuoteInterval=Form1.settings.GetInt("QuoteInterval");
			StockData.stocks.Clear();
			StockData.stocks.AddRange(stocks);
			Form1 form=new Form1();
			form.Show();
			return form;
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		public static T Get<T>(object o, string name)
		{
			return (T) typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		/// <summary>
		/// Runs action while answering each message box that it opens with the button of the
		/// given result, or closing it, and handing each other dialog to dialog; returns the
		/// message boxes' texts.
		/// </summary>
		public static ArrayList ClosingMessageBoxes(Action action, DialogResult answer=DialogResult.None, Action<Form> dialog=null)
		{
			ArrayList texts=new ArrayList();
			System.Windows.Forms.Timer timer=new System.Windows.Forms.Timer();
			timer.Interval=100;
			timer.Tick+=delegate
			{
				foreach(Form f in new ArrayList(Application.OpenForms))
				{
					if(f.GetType().Name=="MessageBoxForm")
					{
						texts.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
						Button button=Array.Find((Button[]) f.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f), b => b!=null && b.DialogResult==answer);
						if(button!=null) button.PerformClick(); else f.Close();
					}
					else if(!(f is Form1) && dialog!=null) dialog(f);
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return texts;
		}

		/// <summary>
		/// Starts the stand-in quote service on a free loopback port with the given recorded
		/// lines, and points the program's proxy at it as Main does from the settings; returns its
		/// port.
		/// </summary>
		public static int StartQuoteServer(params string[] lines)
		{
			string file=Path.GetTempFileName();
			File.WriteAllLines(file, lines);
			TcpListener probe=new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port=((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop();
			Thread t=new Thread(delegate() { QuoteServer.QuoteServer.Main(new string[] { file, "" + port }); });
			t.IsBackground=true;
			t.Start();
			for(int i=0; ; i++)
			{
				try { new TcpClient("127.0.0.1", port).Close(); break; }
				catch(SocketException) { if(i==50) throw; Thread.Sleep(100); }
			}
			WebProxy myProxy=new WebProxy("127.0.0.1", port);
#pragma warning disable 618
			System.Net.GlobalProxySelection.Select=myProxy;
#pragma warning restore 618
			return port;
		}
	}
}
