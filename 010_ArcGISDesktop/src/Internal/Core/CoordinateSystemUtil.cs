using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.SystemCore;
using System;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.Core
{
	public static class CoordinateSystemUtil
	{

		internal static string ParseString(object src)
		{
			if (src is string)
				return src as string;
			else if (src != null)
				return src.ToString();

			return string.Empty;
		}

		/// <summary>
		/// Returns 0 for null, for unparsable text and for boxed types other than double such as
		/// int. Parsing uses the current culture.
		/// </summary>
		internal static double ParseDouble(object src)
		{
			if (src is double)
				return (double)src;
			else
			{
				string str = src as string;
				if (str != null)
				{
					double res = 0;
					if (Double.TryParse(str, out res))
						return res;
				}
			}
			return 0;
		}

		/// <summary>
		/// Helper for showing the browse dialog
		/// It wraps up the BrowseDialog and restores the keyboard focus afterwards
		/// </summary>
		public static bool? ShowDialog(BrowseEnvironment browseEnv)
		{
			// The element is captured before the modal dialog, so focus can go back to it
			// afterwards.
			var elem = System.Windows.Input.Keyboard.FocusedElement;
			var diagRes = BrowseDialog.ShowDialog(browseEnv);
			//Need to manually reset the Keyboard focus on return
			if (elem != null)
				elem.Focus();
			return diagRes;
		}

		/// <summary>
		/// Only these two well-known IDs are accepted, so any other geographic system returns
		/// false.
		/// </summary>
		public static bool IsGcsValidForGlobalScene(int wkid)
		{
			return wkid == 4326 || wkid == 4490; //WGS84, CGCS2000
		}

	}
}
