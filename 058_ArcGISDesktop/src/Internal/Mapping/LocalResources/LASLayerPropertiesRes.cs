using System;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.LocalResources
{
	class LASLayerPropertiesRes
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((resourceMan == null))
				{
					// The base name must match the embedded resource, and its namespace differs
					// from this class's.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LASLayerPropertiesRes", typeof(LASLayerPropertiesRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string s = ResourceManager.GetString(key, culture);
            // Tokens are find/replace pairs applied before the product name swap, so ("{0}",
            // "ArcGIS Pro") turns "{0}" into "ArcGIS Pro", which the regex below then renames too.
            for (int i = 0; i < tokens.Length; i += 2) { s = s.Replace(tokens[i], tokens[i + 1]); }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // The word boundaries match only the whole phrase, so "ArcGIS Professional" stays
                // as is.
                try { s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName); }
                catch { }
            }
            return s;
        }
        public static string UnitCentimeter { get { return GetResourceString("UnitCentimeter"); } }
        public static string UnitDecimeter { get { return GetResourceString("UnitDecimeter"); } }
        public static string UnitFeet { get { return GetResourceString("UnitFeet"); } }
        public static string UnitInch { get { return GetResourceString("UnitInch"); } }
        public static string UnitMeters { get { return GetResourceString("UnitMeters"); } }
        public static string UnitYard { get { return GetResourceString("UnitYard"); } }
	}
}
