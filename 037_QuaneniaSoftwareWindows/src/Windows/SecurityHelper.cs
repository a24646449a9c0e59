namespace QuaneniaSoftware.Windows
{
	/// <summary>Facts about the code's trust.</summary>
	internal static class SecurityHelper
	{
		/// <summary>Gets whether the code runs in full trust; .NET has no partial trust, so it always does.</summary>
		public static bool IsFullTrust => true;
	}
}
