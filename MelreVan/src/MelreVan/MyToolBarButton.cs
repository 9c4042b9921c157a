using System.Windows.Forms;
namespace MelreVan
{
	/// <summary>
	/// Summary description for MyToolBarButton.
	/// </summary>
	public class MyToolBarButton:ToolBarButton
	{
		/// <summary>
		/// Adds nothing to ToolBarButton yet.
		/// </summary>
		public MyToolBarButton()
		{
		}
	}
}
