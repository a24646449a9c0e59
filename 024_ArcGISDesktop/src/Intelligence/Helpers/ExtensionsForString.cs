/*
 * String extensions that resolve URI strings to an open map pane, a link chart or a timeline, map
 * field-picker values to empty strings, and recase text. The link-chart and timeline lookups share
 * one path: a whitespace and CIMPATH guard, a thread check, then a scan of the internal mapping
 * module's maps where the first match wins. Null or blank input gives null or an empty string.
 */
using System;
using System.Linq;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForString
    {
        /// <summary>
        /// Checks to see if this URI is a CIM link to a presentation framework element.
        /// </summary>
        /// <returns>'true' if it is a Cim link. 'false' otherwise</returns>
        public static bool IsCIMPATH(this string value)
        {
            // A case-sensitive substring test, so the marker may appear anywhere. The value must
            // be non-null, which the two URI lookups ensure with their whitespace check.
            return value.Contains("CIMPATH=");
        }

        public static IMapPane GetMapPaneFromURI(this string mapURI)
        {
            if (string.IsNullOrWhiteSpace(mapURI))
                return null;
            // Only panes under the map pane ID are searched. The first one whose ContentID equals
            // the URI exactly is returned, and a match that isn't an IMapPane yields null.
            return FrameworkApplication.Panes.Find("esri_mapping_mapPane").FirstOrDefault(p => p.ContentID.Equals(mapURI)) as IMapPane;
        }

        public static string ConvertFieldPickerNoneToEmptyString(this string field)
        {
            var retVal = field ?? string.Empty;
            // Null first becomes empty, and the picker's "none" placeholder also becomes empty;
            // any other value passes through unchanged.
            retVal = string.Equals(ArcGIS.Desktop.Internal.Mapping.CommonControls.FieldsPickerProperties.NoneString, retVal) ? string.Empty : retVal;
            return retVal;
        }

        public static string ConvertFieldPickerFieldToEmptyString(this string field, string fieldToFind)
        {
            var retVal = field ?? string.Empty;
            // For example, field "X" with fieldToFind "X" gives empty.
            retVal = string.Equals(fieldToFind, retVal) ? string.Empty : retVal;
            return retVal;
        }

        /// <summary>
        /// Get a LinkChart from a CIM Uri
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns the LinkChart formed from the URI. Otherwise returns null</returns>
        public static ArcGIS.Desktop.Internal.Mapping.LinkChart GetLinkChartFromURI(this string value)
        {
            if (string.IsNullOrWhiteSpace(value) || !value.IsCIMPATH())
                return null;

            // This runs after the string guards, so an invalid URI returns null without reaching
            // the thread check.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            ArcGIS.Desktop.Internal.Mapping.LinkChart retVal = null;

            var intMappingMod = Common.Modules.InternalMappingModule;
            if (intMappingMod == null)
                return null;
            // Maps are scanned in module order and the loop stops at the first non-null result; if
            // nothing matches, retVal stays null.
            foreach (Map map in intMappingMod.Maps)
            {
                retVal = ((ArcGIS.Desktop.Internal.Mapping.IInternalMap)map)?.FindLinkChart(value);
                if (retVal != null)
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Get a Timeline from a CIM Uri
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns the Timeline formed from the URI. Otherwise returns null</returns>
        public static ArcGIS.Desktop.Internal.Mapping.Timeline GetTimelineFromURI(this string value)
        {
            if (string.IsNullOrWhiteSpace(value) || !value.IsCIMPATH())
                return null;

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            ArcGIS.Desktop.Internal.Mapping.Timeline retVal = null;

            var intMappingMod = Common.Modules.InternalMappingModule;
            if (intMappingMod == null)
                return null;
            foreach (Map map in intMappingMod.Maps)
            {
                retVal = ((ArcGIS.Desktop.Internal.Mapping.IInternalMap)map)?.FindTimeline(value);
                if (retVal != null)
                    break;
            }

            return retVal;
        }

        public static string ToFirstLetterUpper(this String str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return String.Empty;

            // The whole string is lowercased before its first character is raised. For example,
            // "hELLO wORLD" becomes "Hello world", and " abc" stays " abc".
            var charArray = str.ToLower().ToCharArray();
            charArray[0] = char.ToUpper(charArray[0]);

            return new string(charArray);
        }

    }
}
