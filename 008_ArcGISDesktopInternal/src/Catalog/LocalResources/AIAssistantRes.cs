/*
 * Supplies localized message strings about datasets, workspaces, the active map and the current
 * project. All of them come from one lazily created ResourceManager and are read in the current
 * thread's UI culture. Each public property passes its key with no tokens to GetResourceString.
 * That method looks up the text, applies any paired token replacements, and then substitutes the
 * running application's name for the whole phrase "ArcGIS Pro" when the name differs.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;

namespace ArcGIS.Desktop.Internal.Catalog.LocalResources
{
    class AIAssistantRes
    {
        /// <summary>
        /// Cached manager shared by every property; stays null until the ResourceManager getter
        /// first runs.
        /// </summary>
        private static ResourceManager resourceMan;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // Looks up embedded resources by this base name in the assembly that contains
                    // this class.
                    resourceMan = new ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.AIAssistantRes", typeof(AIAssistantRes).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string text = ResourceManager.GetString(key, culture);
            // Tokens are read in pairs, with the even index as the text to find and the next as
            // its replacement; for example {"{0}", "Roads"} turns "Found {0}" into "Found Roads".
            for (int i = 0; i < tokens.Length; i += 2)
            {
                text = text.Replace(tokens[i], tokens[i + 1]);
            }
            // Rebranding runs only when the host application's name is not "ArcGIS Pro", so the
            // stored text is otherwise returned as it is after token replacement.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    // The word boundaries keep the match to the whole phrase, so "ArcGIS
                    // Professional" stays unchanged; if the replace throws, the catch returns the
                    // token-replaced text without rebranding.
                    text = Regex.Replace(text, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            return text;
        }

        public static string AvailableDatasetsAre
        {
            // Every property passes an empty token array, so the token loop does nothing and only
            // rebranding can alter the stored text.
            get { return GetResourceString("AvailableDatasetsAre", Array.Empty<string>()); }
        }

        public static string AvailableWorkspacesAre
        {
            get { return GetResourceString("AvailableWorkspacesAre", Array.Empty<string>()); }
        }

        public static string CouldNotFind
        {
            get { return GetResourceString("CouldNotFind", Array.Empty<string>()); }
        }

        public static string DatasetsFound
        {
            get { return GetResourceString("DatasetsFound", Array.Empty<string>()); }
        }

        public static string NoActiveMap
        {
            get { return GetResourceString("NoActiveMap", Array.Empty<string>()); }
        }

        public static string NoCurrentProjectAvailable
        {
            get { return GetResourceString("NoCurrentProjectAvailable", Array.Empty<string>()); }
        }

        public static string NoDatasetsAvailable
        {
            get { return GetResourceString("NoDatasetsAvailable", Array.Empty<string>()); }
        }

        public static string NoWorkspaceAvailable
        {
            get { return GetResourceString("NoWorkspaceAvailable", Array.Empty<string>()); }
        }

        public static string NoWorkspacesAvailable
        {
            get { return GetResourceString("NoWorkspacesAvailable", Array.Empty<string>()); }
        }

        public static string WorkspacesFound
        {
            get { return GetResourceString("WorkspacesFound", Array.Empty<string>()); }
        }
    }
}
