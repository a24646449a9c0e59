using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation
{
    /// <summary>
    /// Static helper class to handle routing help button clicks to the appropriate help page, based
    /// on the type of property page currently displayed.
    /// </summary>
    public static class NALayerPropertySheetHelpTopicsManager
    {
        /// <summary>
        /// Built lazily on first read of HelpUrisByType and then reused; the null check is not
        /// locked, so two threads racing on first access may each build a map.
        /// </summary>
        private static Dictionary<Type, Uri> _helpUrisByType;

        internal static Dictionary<Type, Uri> HelpUrisByType
        {
            get
            {
                if (_helpUrisByType == null)
                {
                    // Topic ids are kept as strings and turned into relative Uris, so each id must
                    // be a valid relative Uri or the Uri constructor throws on first access.
                    _helpUrisByType = new Dictionary<Type, string>
                    {
                        {typeof (NALayerTravelModePropertyPage), "120001117"}
                    }
                    //Map the help topic ids to relative Uris
                    .ToDictionary(p => p.Key, p => new Uri(p.Value, UriKind.Relative));
                }
                return _helpUrisByType;
            }
        }

        /// <summary>
        /// A type with no entry in the map is passed through unchanged to HelpTopicsManager.
        /// </summary>
        public static void ShowContextualHelp(Type contextualType, bool supportOverride)
        {
            HelpTopicsManager.ShowContextualHelp(contextualType, supportOverride, HelpUrisByType);
        }
    }
}
