using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Products.Docking
{
	/// <summary>The names of the docking library's string resources.</summary>
	public enum SRName
	{
		NextPane,
	}

	/// <summary>The docking library's string resources; the host may replace any of them with its own text.</summary>
	public static class SR
	{
		private static readonly Dictionary<SRName, string> Strings = new Dictionary<SRName, string>
		{
			[SRName.NextPane] = "Next pane",
		};

		private static readonly Dictionary<SRName, string> CustomStrings = new Dictionary<SRName, string>();

		/// <summary>Returns the host's text for the named resource if it set one, else the library's own.</summary>
		public static string GetString(SRName name)
		{
			lock (CustomStrings)
			{
				if (CustomStrings.TryGetValue(name, out var custom))
					return custom;
			}
			return Strings.TryGetValue(name, out var text) ? text : name.ToString();
		}

		/// <summary>Sets the host's text for the resource named by <paramref name="name"/>, an <see cref="SRName"/> member name; null restores the library's own.</summary>
		public static void SetCustomString(string name, string value)
		{
			if (!Enum.TryParse(name, false, out SRName srName))
				throw new ArgumentException($"The string resource name '{name}' is not valid.", nameof(name));
			lock (CustomStrings)
			{
				if (value == null)
					CustomStrings.Remove(srName);
				else
					CustomStrings[srName] = value;
			}
		}
	}
}
