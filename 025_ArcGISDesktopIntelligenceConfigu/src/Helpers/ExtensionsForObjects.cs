/*
 * Converts a value to a DateTime; a DateTime is returned unchanged, and anything else has its text
 * parsed with an exact format in the current culture.
 */
using System;
using System.Globalization;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForObjects
	{
		internal static DateTime ToDateTime(this Object obj, string format)
		{   
			if (obj is DateTime)
				return (DateTime)obj;

			DateTime dt;
			DateTime.TryParseExact(obj.ToString(), format, 
				CultureInfo.CurrentCulture, DateTimeStyles.None, out dt);
			// A failed parse leaves dt at default(DateTime), which is returned with no error.
			return dt;
		}


	}
}
