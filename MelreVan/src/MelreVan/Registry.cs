namespace MelreVan
{
	/// <summary>
	/// The device's registry calls that the program makes, over Microsoft.Win32.Registry.
	/// </summary>
	public class Registry
	{
		public enum RootKey
		{
			CurrentUser
		}

		/// <summary>
		/// Returns the bytes of a binary value, or null when the key or the value is missing.
		/// </summary>
		public static byte[] GetBytes(RootKey root, string keyName, string valueName)
		{
			using(Microsoft.Win32.RegistryKey key=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName.TrimStart('\\')))
			{
				if(key==null) return null;
				return key.GetValue(valueName) as byte[];
			}
		}
	}
}
