/*
 * Supplies localized strings from an embedded resource table, looked up by key in the current
 * thread's UI culture. Each public property passes its own key to GetResourceString, which creates
 * the ResourceManager on first use, applies optional token replacements, and then swaps whole-word
 * "ArcGIS Pro" for the running application's name when the two differ.
 */
using System.Resources;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources
{
	internal class Analyst3DRes
	{
		private static ResourceManager resourceMan;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		private static ResourceManager ResourceManager
		{
			get
			{
				// Created on the first lookup and reused by all later ones.
				if (resourceMan == null)
					resourceMan = new ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.Analyst3DRes", typeof(Analyst3DRes).Assembly);
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens)
		{
			var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			string s = ResourceManager.GetString(key, culture);
			// Tokens are read as search/replacement pairs, e.g. ("{0}", "5") turns "Count {0}"
			// into "Count 5"; the properties below pass none.
			for (int i = 0; i < tokens.Length; i += 2)
				s = s.Replace(tokens[i], tokens[i + 1]);

			if (FrameworkApplication.AppName != "ArcGIS Pro")
			{
				try
				{
					// The word boundaries leave longer words such as "ArcGIS Professional"
					// unchanged.
					s = Regex.Replace(s, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
				}
				catch { }// if something goes wrong - just return the original
			}
			return s;
		}

		public static string Error_CannotConnectToDatabase
		{
			// The lookup runs on every read, so a change of UI culture shows on the next access.
			get { return GetResourceString("Error_CannotConnectToDatabase"); }
		}

		public static string Error_UnsupportedDataType
		{
			get { return GetResourceString("Error_UnsupportedDataType"); }
		}

		public static string Exception_RetrievingProperties
		{
			get { return GetResourceString("Exception_RetrievingProperties"); }
		}

		public static string LearnMoreAboutLASDatasetStatistics
		{
			get { return GetResourceString("LearnMoreAboutLASDatasetStatistics"); }
		}

		public static string Name_Label
		{
			get { return GetResourceString("Name_Label"); }
		}

		public static string No
		{
			get { return GetResourceString("No"); }
		}

		public static string StatisticsMissingOrOutOfDate
		{
			get { return GetResourceString("StatisticsMissingOrOutOfDate"); }
		}

		public static string Yes
		{
			get { return GetResourceString("Yes"); }
		}

	}
}
