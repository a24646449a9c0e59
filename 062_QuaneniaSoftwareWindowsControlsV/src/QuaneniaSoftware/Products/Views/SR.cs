using System.Collections.Generic;

namespace QuaneniaSoftware.Products.Views
{
	/// <summary>The names of the views library's string resources.</summary>
	public enum SRName
	{
		ExScrollOffsetCannotBeNaN,
	}

	/// <summary>The views library's string resources.</summary>
	internal static class SR
	{
		private static readonly Dictionary<SRName, string> Strings = new Dictionary<SRName, string>
		{
			[SRName.ExScrollOffsetCannotBeNaN] = "The scroll offset {0} cannot be NaN.",
		};

		/// <summary>Returns the string of the named resource.</summary>
		public static string GetString(SRName name) => Strings.TryGetValue(name, out var text) ? text : name.ToString();

		/// <summary>Returns the string of the named resource with the arguments put in.</summary>
		public static string GetString(SRName name, params object[] args) => string.Format(System.Globalization.CultureInfo.CurrentCulture, GetString(name), args);
	}
}
