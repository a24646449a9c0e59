/*
 * Builds the one-line tree header for a network element. Convert asks QueryHeaderParts for the
 * OID, EID, elevation and adjacency parts and joins OID and EID with the default list delimiter.
 * When Verbose is set it also adds the element-type name and source name. It appends the elevation
 * part and wraps the result with the adjacency text only when each is present, then passes the
 * whole string through StringUtility.AdornBidirectionalPunctuation. QueryHeaderParts is public and
 * static, so other code can reuse the parts without a converter instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    [ValueConversion(typeof(NetworkDatasetElementViewModel), typeof(string))]
    public sealed class NetworkElementHeaderConverter : IValueConverter
    {
        public NetworkElementHeaderConverter()
        {
            Verbose = false;
        }

        /// <summary>
        /// Chooses the long header over the short one; the constructor sets it to false.
        /// </summary>
        public bool Verbose { get; set; }

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            var elt = value as NetworkDatasetElementViewModel;
            if (elt is null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Verbose is passed on, so the long header also labels each directed EID separately.
            QueryHeaderParts(elt, Verbose,
                             out string oidPart,
                             out string eidPart,
                             out string elevPart,
                             out string adjPart);

            var returnHeader = string.Empty;

            var delim = StringUtility.DefaultListDelimiter();

            if (Verbose)
            {
                // long format:
                // <element type localized name> <source name> <oidPart>, (<eidPart>), <elevPart>, <adjPart> ;
                string prefix = NAEnumConverter.NDElementTypeToLocalizedNameConverter.ElementTypeToLocalizedName(elt.ElementTypeNetworkQueryItem.ElementType, false);

                // The source name comes before the OID part. The whole text becomes the value half
                // of the label-and-value format, whose label is the element-type name.
                var prefixNameAndOIDs = 
                  $"{elt.SourceNetworkQueryItem.Name} {oidPart}{delim}{eidPart}";

                returnHeader = string.Format(NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_GenericHeaderLabelAndValuePairFormat2Arg,
                    prefix,
                    prefixNameAndOIDs);
            }
            else
            {
                // short format:
                // <oidPart>, <eidPart>, <elevPart>, <adjPart>
                returnHeader = $"{oidPart}{delim}{eidPart}";
            }



            // prep sequence with mandatory header.
            var returnHeaderParts = new List<string>(new[] { returnHeader });

            // add middle segments when unhidden
            if (!string.IsNullOrWhiteSpace(elevPart))
            {
                // Only the elevation part is optional here. The OID and EID text always leads, so
                // a blank elevation adds no stray delimiter.
                returnHeaderParts.Add(elevPart);
            }

            // Join those middle segments with delim
            returnHeader = string.Join(delim, returnHeaderParts);

            // add the adjacency type
            // Element oid 5 is adjacent to Edge oid 6 at its end
            if (!string.IsNullOrWhiteSpace(adjPart))
            {
                // This is applied after the join, so the adjacency text wraps the whole header,
                // elevation included.
                returnHeader = string.Format(NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_GenericItemAndSecondaryItemFormat2Arg, returnHeader, adjPart);
            }

            return StringUtility.AdornBidirectionalPunctuation(returnHeader);
        }

        /// <summary>
        /// Builds the OID, EID, elevation and adjacency parts of the header shown by <see cref="NetworkElementHeaderConverter"/> for a network element
        /// </summary>
        public static void QueryHeaderParts(
            NetworkDatasetElementViewModel networkElt,
            bool verbose,
            out string oidPart,
            out string eidPart,
            out string elevPart,
            out string adjPart)
        {
            var printFormatFs = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_GenericHeaderLabelAndValuePairFormat2Arg;
            var delim = StringUtility.DefaultListDelimiter();

            // OID segment (mandatory)
            var headOid = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_OID;
            // Every part is built with the same label-and-value format string, so its localized
            // layout decides how labels and values sit together.
            var oidInfo = string.Format(printFormatFs, headOid, networkElt.OID);
            var rangeDescriptor = networkElt.RangeDescription;
            // The range description is appended after a space only when it is not blank.
            oidPart = string.IsNullOrWhiteSpace(rangeDescriptor) ? oidInfo : (oidInfo + " " + rangeDescriptor);

            if (networkElt.ElementType == NDElementType.Edge)
            {
                var headDir = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_DirectedEIDs;
                var dirEids = networkElt.BaseDirectionalEID; // network element instance holder property.
                var eidAlong = dirEids;
                // Each edge has two directed EIDs, and the against EID is always the base plus
                // one. BaseDirectionalEID 10 gives along 10 and against 11; in the short form they
                // are joined by the delimiter inside parentheses.
                var eidAgainst = dirEids + 1;
                string alongPart;
                string againstPart;
                if (verbose)
                {
                    var down = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_DirectedEIDs_Along;
                    var up = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_DirectedEIDs_Against;

                    var formattedAlong = string.Format(printFormatFs, down, eidAlong);
                    var formattedAgainst = string.Format(printFormatFs, up, eidAgainst);

                    // Verbose mode labels each direction separately before joining them.
                    alongPart = formattedAlong + delim + formattedAgainst;
                }
                else
                {
                    alongPart = $"{eidAlong}{delim}{eidAgainst}";
                }
                var eidsPart = ("(" + alongPart + ")");
                eidPart = string.Format(printFormatFs, headDir, eidsPart);
            }
            else
            {
                var head = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_EID;
                // Any element type other than Edge shows a single EID with the plain EID label.
                eidPart = string.Format(printFormatFs, head, networkElt.EID);
            }

            // else empty
            elevPart = string.Empty;
            var elevation = networkElt.LogicalElevationDescription;
            if (!string.IsNullOrWhiteSpace(elevation))
            {
                var head = NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_HeaderPartLabel_Elev;
                // elevPart stays empty unless the element reports a non-blank elevation
                // description, and Convert relies on that to skip it.
                elevPart = string.Format(printFormatFs, head, elevation);
            }

            // else empty
            adjPart = string.Empty;
            if (networkElt.AdjacencyType != AdjacencyType.None)
            {
                // Skipping None avoids a lookup whose result would be empty anyway.
                adjPart = NetworkElementAdjacencyTypeToLocalizedDescriptionConverter.Convert(networkElt.AdjacencyType) ?? "";
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}
