// Stand-in for the quote service that the program once called, which no longer exists. It plays
// back recorded quotes from a CSV file to the program's requests, which reach it through the
// program's own proxy setting (Settings: Use proxy, server 127.0.0.1, this port).
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace QuoteServer
{
	/// <summary>
	/// Answers "GET http://host/d/quotes.csv?f=...&s=... HTTP/1.0" with one CSV line per
	/// requested symbol, its fields in the order of f=.
	/// </summary>
	public class QuoteServer
	{
		// Columns of a recorded line in the quotes file.
		const int SYMBOL=0, NAME=1, DATE=2, TIME=3, LAST=4, CHANGE=5, BID=6, ASK=7, OPEN=8, HIGH=9, LOW=10, VOLUME=11;

		// symbol -> ArrayList of string[] recorded lines, in time order
		Hashtable quotes=new Hashtable();
		// symbol -> index of the line that the next request gets
		Hashtable next=new Hashtable();

		/// <summary>
		/// Usage: QuoteServer.exe quotes.csv port
		/// </summary>
		public static void Main(string[] args)
		{
			if(args.Length<2)
			{
				Console.WriteLine("usage: mono QuoteServer.exe <quotes.csv> <port>");
				return;
			}
			QuoteServer server=new QuoteServer(args[0]);
			server.Run(Convert.ToInt32(args[1]));
		}

		public QuoteServer(string file)
		{
			foreach(string line in File.ReadAllLines(file))
			{
				if(line.Trim().Length==0) continue;
				string[] f=line.Split(',');
				for(int i=0; i<f.Length; i++) f[i]=f[i].Trim().Trim('"');
				string symbol=f[SYMBOL].ToUpper();
				if(quotes[symbol]==null)
				{
					quotes[symbol]=new ArrayList();
					next[symbol]=0;
				}
				((ArrayList) quotes[symbol]).Add(f);
			}
		}

		public void Run(int port)
		{
			TcpListener listener=new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("QuoteServer listening on 127.0.0.1:" + port);
			while(true)
			{
				using(TcpClient client=listener.AcceptTcpClient())
				{
					try
					{
						Serve(client.GetStream());
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				}
			}
		}

		void Serve(NetworkStream stream)
		{
			StreamReader sr=new StreamReader(stream, Encoding.ASCII);
			string requestLine=sr.ReadLine();
			string header;
			while((header=sr.ReadLine())!=null && header.Length>0) { }

			string body=Answer(requestLine);
			byte[] bytes=Encoding.ASCII.GetBytes(body);
			string head="HTTP/1.0 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes=Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
			Console.WriteLine(requestLine);
		}

		string Answer(string requestLine)
		{
			// "GET <url> HTTP/1.0": the url's query holds f= and s=.
			string[] parts=requestLine.Split(' ');
			string url=parts.Length>1 ? parts[1] : "";
			int q=url.IndexOf('?');
			string symbols="", fields="";
			if(q>=0)
			{
				foreach(string pair in url.Substring(q+1).Split('&'))
				{
					if(pair.StartsWith("s=")) symbols=pair.Substring(2);
					if(pair.StartsWith("f=")) fields=pair.Substring(2);
				}
			}

			ArrayList tags=new ArrayList();
			for(int i=0; i<fields.Length; i++)
			{
				if(i+1<fields.Length && Char.IsDigit(fields[i+1]))
				{
					tags.Add(fields.Substring(i, 2));
					i++;
				}
				else
					tags.Add(fields.Substring(i, 1));
			}

			StringBuilder sb=new StringBuilder();
			foreach(string s in symbols.Split(',', '+'))
			{
				string symbol=Uri.UnescapeDataString(s).ToUpper();
				if(symbol.Length==0) continue;
				string[] rec=NextLine(symbol);
				for(int i=0; i<tags.Count; i++)
				{
					if(i>0) sb.Append(',');
					sb.Append(Field(symbol, rec, (string) tags[i]));
				}
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		// Moves the symbol to its next recorded line; past the last one, the last repeats.
		string[] NextLine(string symbol)
		{
			ArrayList lines=(ArrayList) quotes[symbol];
			if(lines==null) return null;
			int n=(int) next[symbol];
			if(n<lines.Count-1) next[symbol]=n+1;
			return (string[]) lines[n];
		}

		static string Field(string symbol, string[] rec, string tag)
		{
			if(tag=="s") return "\"" + symbol + "\"";
			// A symbol that the file lacks answers N/A in every other field.
			if(rec==null) return "N/A";
			switch(tag)
			{
				case "l1": case "l9": return Column(rec, LAST);
				case "c1": case "c6": return Column(rec, CHANGE);
				case "b": case "b1": return Column(rec, BID);
				case "a": case "a3": return Column(rec, ASK);
				case "o": return Column(rec, OPEN);
				case "h": return Column(rec, HIGH);
				case "g": return Column(rec, LOW);
				case "v": return Column(rec, VOLUME);
				case "d1": return "\"" + Column(rec, DATE) + "\"";
				case "t1": case "t5": return "\"" + Column(rec, TIME) + "\"";
				case "n": return "\"" + Column(rec, NAME) + "\"";
				default: return "N/A";
			}
		}

		static string Column(string[] rec, int i)
		{
			return i<rec.Length && rec[i].Length>0 ? rec[i] : "N/A";
		}
	}
}
