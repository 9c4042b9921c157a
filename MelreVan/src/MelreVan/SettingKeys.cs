/*
 * Names the nine keys of the settings store as string constants. SettingDefaults.Values gives each
 * key a default, with the key in column 0 and its default string in column 1.
 */
namespace MelreVan
{
	/// <summary>
	/// Summary description for SettingKeys.
	/// </summary>
	public class SettingKeys
	{
		// key values for SettingKeys File
		public const string UseRealtimeECN		= "UseRealtimeECN";
		public const string Auto_Save_Load		= "Auto_Save_Load";
		public const string TimeZoneOffset		= "TimeZoneOffset";
		public const string QuoteInterval		= "QuoteInterval";
		public const string PortfolioFile		= "PortfolioFile";
		public const string RegistrationCode	= "RegistrationCode";
		public const string UseProxy			= "UseProxy";
		public const string ProxyServer		= "ProxyServer";
		public const string PortNum			= "PortNum";
	}

	/// <summary>
	/// Summary description for SettingDefaults.
	/// </summary>
	public class SettingDefaults
	{
		
		/// <summary>
		/// Rows follow their own order, not the order of SettingKeys. Every key appears exactly
		/// once, and booleans and numbers are stored as text, so readers must parse them.
		/// </summary>
		public static string[,] Values =
		{
			{SettingKeys.UseRealtimeECN,	"true"},
			{SettingKeys.Auto_Save_Load,	"true"},
			{SettingKeys.PortfolioFile,		""},
			{SettingKeys.TimeZoneOffset,	"0"},
			{SettingKeys.QuoteInterval,		"1"},
			{SettingKeys.RegistrationCode,	""},
			{SettingKeys.UseProxy,			"false"},
			{SettingKeys.ProxyServer,		""},
			{SettingKeys.PortNum,			""}
		};
	}
}
