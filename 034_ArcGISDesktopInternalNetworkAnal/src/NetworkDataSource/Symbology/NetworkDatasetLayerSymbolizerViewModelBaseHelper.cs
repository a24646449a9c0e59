/*
 * Supports a symbology view model for network dataset layers in two ways: it opens a symbol picker
 * for one legend entry, and it picks the renderer that matches this helper's assignment type out
 * of an array. The picker path checks the legend class, maps its symbol type to a style item type,
 * finds the selected layer's content provider, loads the current symbol XML, shows the picker and
 * then resets the legend selection. Failures on that path are written to the trace instead of
 * reaching the caller. The parameterless constructor leaves both fields null, so the assignment
 * type stays null and the view model must be set through the property.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
    internal sealed class NetworkDatasetLayerSymbolizerViewModelBaseHelper
    {
        /// <summary>
        /// Only read, by QueryCIMNetworkDatasetRenderer, which turns it into a renderer target
        /// index; there is no setter, so only the two-argument constructor gives it a value.
        /// </summary>
        string _ndRendererAssignmentType;
        SymbolizerViewModelBase _symbolizerVMBase;

        public NetworkDatasetLayerSymbolizerViewModelBaseHelper(string ndRendererAssignmentType, SymbolizerViewModelBase symbolizerVMBase)
        {
            _ndRendererAssignmentType = ndRendererAssignmentType;
            _symbolizerVMBase = symbolizerVMBase;
        }

        public NetworkDatasetLayerSymbolizerViewModelBaseHelper() { }

        public string RendererAssignmentType
        {
            get { return _ndRendererAssignmentType; }
        }

        public SymbolizerViewModelBase SymbolizerViewModelBase
        {
            get { return _symbolizerVMBase; }
            set { _symbolizerVMBase = value; }
        }

        /// <summary>
        /// Returns quietly when the legend class can't be edited, when its symbol type is not
        /// Point, Line, Polygon or Text, or when no view model is set. Other failures are thrown
        /// inside the try and end in the catch, so the returned task never faults from them.
        /// </summary>
        internal async Task ShowSymbolPickerAsync(LegendClass selectedLegendClass)
        {
            try
            {
                Layer selectedLayer;
                NetworkDatasetLayer selectedNetworkDatasetLayer;
                NetworkDatasetLayerSymbologyContentProvider ndsSymbologyContentProvider;
                string symbolXml;
                List<string> symbolXmls;
                StyleItemType styleItemType;
                if (selectedLegendClass == null)
                {
                    throw new Exception("legend class is null");
                }

                if (!selectedLegendClass.CanEditSymbol)
                {
                    return;
                }

                string symbolType = ((IInternalLegendClass)selectedLegendClass).SymbolType;
                if (string.IsNullOrEmpty(symbolType))
                {
                    throw new Exception("symbol type is null");
                }

                // Any symbol type other than the four cases below keeps Unknown, and the check
                // after the switch returns without opening the picker.
                styleItemType = StyleItemType.Unknown;
                switch (symbolType)
                {
                    case "Point":
                        styleItemType = StyleItemType.PointSymbol;
                        break;

                    case "Line":
                        styleItemType = StyleItemType.LineSymbol;
                        break;

                    case "Polygon":
                        styleItemType = StyleItemType.PolygonSymbol;
                        break;

                    case "Text":
                        styleItemType = StyleItemType.TextSymbol;
                        break;
                }

                if (styleItemType == StyleItemType.Unknown)
                {
                    return;
                }

                if (_symbolizerVMBase == null)
                {
                    return;
                }
                selectedLayer = _symbolizerVMBase.SelectedLayer;
                // The as-cast gives null for any other kind of layer, and that case is reported
                // the same way as a missing selection.
                selectedNetworkDatasetLayer = selectedLayer as NetworkDatasetLayer;
                if (selectedNetworkDatasetLayer == null)
                {
                    throw new Exception("network dataset layer not selected");
                }

                ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
                if (ndsSymbologyContentProvider == null)
                {
                    throw new Exception("symbology pane content provider is null");
                }

                // Loads the entry's current symbol first so the picker opens on it; -1 and
                // RendererTarget.Default are passed as they stand.
                symbolXml = await ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule.MappingInternal.QueryLayerSymbolAsync(InternalProjectExtensions.GetID(Project.Current), selectedNetworkDatasetLayer.Map.URI, selectedNetworkDatasetLayer.URI, selectedLegendClass.GroupIndex, selectedLegendClass.ClassIndex, -1, RendererTarget.Default, Progressor.None);
                if (string.IsNullOrEmpty(symbolXml))
                {
                    throw new Exception("symbol xml is null");
                }
                // The picker takes a list, and here it holds just the one current symbol.
                symbolXmls = new List<string>
                {
                    symbolXml
                };
                // The view model is passed through an as-cast, so if it does not implement
                // ISymbolApply the picker receives null.
                await ndsSymbologyContentProvider.ShowSymbolPickerPage(_symbolizerVMBase as ISymbolApply, styleItemType, selectedNetworkDatasetLayer.Map.DefaultViewingMode, symbolXmls);
                // Runs only after the picker task has completed, so the legend selection is
                // refreshed once the page returns; -1 is passed as it stands.
                _symbolizerVMBase.ResetSelectedLegendClass(selectedLegendClass, -1);
                return;
            }
            catch (Exception exc)
            {
                // Catches every exception, including the ones thrown above, and traces only the
                // message, not the stack.
                Trace.WriteLine("--- NetworkDatasetLayerSymbolizerViewModelBaseHelper::ShowSymbolPickerAsync ---");
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Converts the assignment type to a renderer target and uses its integer value as an array
        /// index. The entry there is returned only if it is null or a T. For example, a target of 2
        /// with three entries returns entry 2 and sets the index to 2, while two entries return
        /// null with the index left at -1. A null slot also returns null, but with a valid index,
        /// so the index is what tells an empty slot from no match.
        /// </summary>
        public CIMNetworkDatasetRenderer QueryCIMNetworkDatasetRenderer<T>(CIMNetworkDatasetRenderer[] ndRendererArray, out int rendererTargetIndex)
        {
            rendererTargetIndex = -1;

            int nextIndex = (int)NetworkDatasetLayerUtils.GetRendererTargetOfRendererAssignmentType(RendererAssignmentType);
            // A null array counts as length 0, so no index passes the check.
            if (nextIndex >= 0 && nextIndex < (ndRendererArray?.Length ?? 0))
            {
                CIMNetworkDatasetRenderer currValue = ndRendererArray[nextIndex];
                if (currValue == null || currValue is T)
                {
                    rendererTargetIndex = nextIndex;
                    return currValue;
                }
            }

            return null;
        }
    }
}
