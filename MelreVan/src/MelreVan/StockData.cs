/*
 * Keeps an in-memory, minute-by-minute price history for each symbol and saves it in a binary
 * format. StockData holds a static list of RTDataCollection objects. Each collection stores quote
 * fields and a fixed array of per-minute RTDataType samples. Set carries the last price forward
 * over skipped minutes, restarts the history after long gaps, and overwrites an earlier sample
 * when a time is not newer. Each read consumes fields in exactly the order the matching write
 * emits them.
 */
using System;
using System.IO;
using System.Collections;
namespace MelreVan
{
	public struct RTDataType
	{
		public DateTime dt;
		public float price;

		/// <summary>
		/// Writes the time as Int64 ticks, then the price; read restores them in that order.
		/// </summary>
		public void write(BinaryWriter bw)
		{
			bw.Write(dt.Ticks);
			bw.Write(price);
		}

		public void read(BinaryReader br)
		{
			dt=new DateTime(br.ReadInt64());
			price=br.ReadSingle();
		}

	}
	public class RTDataCollection
	{
		public bool bOnTop=false;

		public string symbol;
		public string stands_for="";

		public float current_price=0;
		public DateTime last_trade_time=DateTime.MinValue;
		public float current_bid=0;
		public float current_ask=0;

		public float today_open=0;
		public float today_high=0;
		public float today_low=0;
		public Int64 today_vol=0;
		public float today_change=0;
		public float today_change_per=0;

		public int Count=0;
		public int startIndex=0;
		public static int MAX_MINUTES=780;
		/// <summary>
		/// Has one slot per minute counted from collection[0].dt; Set restarts the history rather
		/// than run past this size.
		/// </summary>
		public RTDataType[] collection=new RTDataType[MAX_MINUTES];

		public void write(BinaryWriter bw)
		{
			bw.Write(bOnTop);
			bw.Write(symbol);
			bw.Write(stands_for);

			bw.Write(current_price);
			bw.Write(last_trade_time.Ticks);
			bw.Write(current_bid);
			bw.Write(current_ask);

			bw.Write(today_open);
			bw.Write(today_high);
			bw.Write(today_low);
			bw.Write(today_vol);
			bw.Write(today_change);
			bw.Write(today_change_per);

			// Only the first Count samples follow, so read learns how many to load from this
			// value.
			bw.Write(Count);
			bw.Write(startIndex);
			for(int i=0;i<Count;i++)
			{
				collection[i].write(bw);
			}
		}

		public void read(BinaryReader br)
		{
			bOnTop=br.ReadBoolean();
			symbol=br.ReadString();
			stands_for=br.ReadString();

			current_price=br.ReadSingle();
			last_trade_time=new DateTime(br.ReadInt64());
			current_bid=br.ReadSingle();
			current_ask=br.ReadSingle();

			today_open=br.ReadSingle();
			today_high=br.ReadSingle();
			today_low=br.ReadSingle();
			today_vol=br.ReadInt64();
			today_change=br.ReadSingle();
			today_change_per=br.ReadSingle();

			Count=br.ReadInt32();
			startIndex=br.ReadInt32();
			for(int i=0;i<Count;i++)
			{
				collection[i].read(br);
			}
		}

		public RTDataCollection()
		{
		}
		public RTDataCollection(string s)
		{
			symbol=s;
		}
		public override string ToString()
		{
			return symbol;
		}
		/// <summary>
		/// Offsets the index by startIndex; a negative position clamps to the first sample.
		/// </summary>
		public RTDataType this[int index]
		{
			get{
				int n=startIndex+index;
				if (n < 0) return collection[0];
				return collection[n];
			}
		}
		public int Length
		{
			get{
				return Count-startIndex;
			}
		}
		public void Set(DateTime dt,float p)
		{
			// Locks on the collection instance, so concurrent updates to one symbol are
			// serialized.
			lock(this)
			{				
				if (Count == 0)
				{
					collection[0].dt=dt;
					collection[0].price=p;
					Count = 1;
					return;
				}
				if (collection[Count - 1].dt < dt)
				{
					// A gap of more than 660 minutes since the last sample is taken as a new session
					// and the history restarts.
					int diff=(int)((dt.Ticks-collection[Count-1].dt.Ticks)/TimeSpan.TicksPerMinute);
					if (diff >660)
					{
						Count = 0;
						Set(dt,p);
						return;
					}
					DateTime start=collection[0].dt;
					diff=(int)((dt.Ticks-start.Ticks)/TimeSpan.TicksPerMinute);
					
					// Example: a first sample at 9:30 followed by an update at 22:30 spans 780
					// minutes and restarts the history.
					if (diff >= MAX_MINUTES)
					{
						Count = 0;
						Set(dt,p);
						return;
					}

					start=collection[Count- 1].dt;
					// Example: last sample 10:00 at 5, update 10:03 at 6 fills 10:01 and 10:02 at
					// 5, stores 10:03 at 6, and adds 3 to Count; an update within the same minute
					// gives 0 and changes nothing.
					int newdiff=(int)((dt.Ticks-start.Ticks)/TimeSpan.TicksPerMinute);
					for(int i=0;i<newdiff;i++)
					{
						collection[Count+i].dt=start.AddMinutes(i+1);
						collection[Count+i].price=collection[Count-1].price;
					}
					if (newdiff > 0)
						collection[Count+newdiff-1].price=p;
					Count+=newdiff;
				}
				else
				{
					//note: adjust value backwards
					int i=Count-1;
					// Finds the latest sample at or before dt. If none is found, the update is
					// ignored.
					for(;i>=0;i--)
					{
						if (collection[i].dt <= dt) break;
					}
					if (i >= 0)
					{
						collection[i].price=p;
					}
				}
			}	
			return;
		}
	}
	
	/// <summary>
	/// summary description for StockData
	/// </summary>
	public class StockData
	{
		/// <summary>
		/// Untyped list whose items are cast to RTDataCollection in write and read.
		/// </summary>
		public static ArrayList stocks = new ArrayList();

		public static void write(BinaryWriter bw)
		{
			bw.Write(stocks.Count);
			for(int i=0;i<stocks.Count;i++)
			{
				((RTDataCollection) stocks[i]).write(bw);
			}
		}

		public static void read(BinaryReader br)
		{
			int stocksCount = br.ReadInt32();
			// Replaces the whole list with the collections stored in the stream.
			stocks.Clear();
			for(int k=0;k<stocksCount;k++)
			{
				stocks.Add(new RTDataCollection());
				((RTDataCollection) stocks[k]).read(br);
			}
		}
	}
}
