using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace MelreVan
{
	/// <summary>
	/// Summary description for DownloadThread.
	/// </summary>
	public class DownloadThread
	{
		/// <summary>
		/// Shared static state: the download thread and a flag for whether downloading is enabled.
		/// </summary>
		public static Thread thread=null;
		public static bool EnableDownload=false;
	}
}
