/*
 * Serves localized text for a description view: copy-warning text, headers, metadata-source
 * options and copy-data-source entries for layers, link charts, tables, timelines and video. Every
 * property forwards its own key to one private lookup. That lookup reads the string from a shared
 * ResourceManager in the current UI culture, applies optional token pairs and swaps the product
 * name for the host application's name. No string is cached, so each read repeats the lookup and
 * follows the culture in effect at that moment.
 */
using System;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.LocalResources
{
    class DescriptionViewRes
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // The base name and this class's assembly select the embedded resource set.
                    // Strings for the requested culture are resolved from it through the
                    // ResourceManager's usual culture fallback.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.DescriptionViewRes", typeof(DescriptionViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call rather than stored, so switching the thread's UI
            // culture changes the language of the next property read.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string s = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) { s = s.Replace(tokens[i], tokens[i + 1]); }
            // When the host is not named "ArcGIS Pro", only whole-word matches are replaced. With
            // an app name of "Studio", "Open in ArcGIS Pro" becomes "Open in Studio", while
            // "ArcGIS Professional" stays unchanged because no word boundary follows "Pro".
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try { s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName); }
                catch { }
            }
            return s;
        }
        public static string CopyDataSourceMD_Layer { get { return GetResourceString("CopyDataSourceMD_Layer"); } }
        public static string CopyDataSourceMD_LinkChart { get { return GetResourceString("CopyDataSourceMD_LinkChart"); } }
        public static string CopyDataSourceMD_Table { get { return GetResourceString("CopyDataSourceMD_Table"); } }
        public static string CopyDataSourceMD_Timeline { get { return GetResourceString("CopyDataSourceMD_Timeline"); } }
        public static string CopyDataSourceMD_Video { get { return GetResourceString("CopyDataSourceMD_Video"); } }
        public static string CopyWarningMessage { get { return GetResourceString("CopyWarningMessage"); } }
        public static string CopyWarningTitle { get { return GetResourceString("CopyWarningTitle"); } }
        public static string CreditsHeader { get { return GetResourceString("CreditsHeader"); } }
        public static string DeleteThumbnailHeader { get { return GetResourceString("DeleteThumbnailHeader"); } }
        public static string DescriptionHeader { get { return GetResourceString("DescriptionHeader"); } }
        public static string GenerateThumbnailHeader { get { return GetResourceString("GenerateThumbnailHeader"); } }
        /// <summary>
        /// The Source option has no CopyDataSourceMD counterpart; the other five kinds appear in
        /// both groups.
        /// </summary>
        public static string MetadataSourceOption_Layer { get { return GetResourceString("MetadataSourceOption_Layer"); } }
        public static string MetadataSourceOption_LinkChart { get { return GetResourceString("MetadataSourceOption_LinkChart"); } }
        public static string MetadataSourceOption_Source { get { return GetResourceString("MetadataSourceOption_Source"); } }
        public static string MetadataSourceOption_Table { get { return GetResourceString("MetadataSourceOption_Table"); } }
        public static string MetadataSourceOption_Timeline { get { return GetResourceString("MetadataSourceOption_Timeline"); } }
        public static string MetadataSourceOption_Video { get { return GetResourceString("MetadataSourceOption_Video"); } }
        public static string SummaryHeader { get { return GetResourceString("SummaryHeader"); } }
        public static string TagsHeader { get { return GetResourceString("TagsHeader"); } }
        public static string TitleHeader { get { return GetResourceString("TitleHeader"); } }
        public static string UseLimitationsHeader { get { return GetResourceString("UseLimitationsHeader"); } }
    }
}
