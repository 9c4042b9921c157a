using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace MelreVan
{
	/// <summary>
	/// The program's settings: the defaults table, overlaid by the values saved in a file beside
	/// the executable, one key=value line per key. Each SetValue writes the file at once.
	/// </summary>
	public class Settings
	{
		private Hashtable values=new Hashtable();
		private string path=Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MelreVan.settings");

		public Settings(string[,] defaults)
		{
			for(int i=0; i<defaults.GetLength(0); i++)
			{
				values[defaults[i, 0]]=defaults[i, 1];
			}

			if(!File.Exists(path)) return;

			using(StreamReader sr=new StreamReader(path))
			{
				string line;
				while((line=sr.ReadLine())!=null)
				{
					int eq=line.IndexOf('=');
					if(eq>0) values[line.Substring(0, eq)]=line.Substring(eq+1);
				}
			}
		}

		public string GetString(string key)
		{
			string s=(string) values[key];
			return s==null ? "" : s;
		}

		public bool GetBool(string key)
		{
			return GetString(key).ToLower().Equals("true");
		}

		/// <summary>
		/// A value that is not a whole number, such as an empty port, reads as 0.
		/// </summary>
		public int GetInt(string key)
		{
			int n;
			return Int32.TryParse(GetString(key), out n) ? n : 0;
		}

		public void SetValue(string key, string value)
		{
			values[key]=value;

			using(StreamWriter sw=new StreamWriter(path, false))
			{
				foreach(DictionaryEntry de in values)
				{
					sw.WriteLine(de.Key + "=" + de.Value);
				}
			}
		}

		public void SetValue(string key, bool value)
		{
			SetValue(key, value ? "true" : "false");
		}

		public void SetValue(string key, int value)
		{
			SetValue(key, value.ToString());
		}
	}
}
