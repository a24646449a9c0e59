/*
 * Supplies localized strings for a depth priority view. Each static property looks up one fixed
 * key through a single ResourceManager that is created lazily, using the calling thread's UI
 * culture, and then rewrites the product name to the running application's name. All properties
 * share that one manager, so the first property read creates it and later reads reuse it.
 */
using System;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.LocalResources
{
	class DepthPriorityViewRes
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// The manager is created on first use and kept in the static field, so every later
				// lookup, in any culture, goes through the same instance.
				if ((resourceMan == null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.DepthPriorityViewRes", typeof(DepthPriorityViewRes).Assembly);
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
            // Tokens are taken as find/replace pairs: for example, {"{0}", "Layer"} turns "Show
            // {0}" into "Show Layer". Every property below passes no tokens, so for them this loop
            // does not run.
            for (int i = 0; i < tokens.Length; i += 2) { s = s.Replace(tokens[i], tokens[i + 1]); }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try { s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName); }
                catch { }
            }
            return s;
        }
        public static string DepthPriorityHeader { get { return GetResourceString("DepthPriorityHeader"); } }
        public static string Description { get { return GetResourceString("Description"); } }
        public static string HelpTopicString { get { return GetResourceString("HelpTopicString"); } }
        public static string Layer3DHeader { get { return GetResourceString("Layer3DHeader"); } }
        public static string SortDescription { get { return GetResourceString("SortDescription"); } }
        public static string Title { get { return GetResourceString("Title"); } }
    }
}
