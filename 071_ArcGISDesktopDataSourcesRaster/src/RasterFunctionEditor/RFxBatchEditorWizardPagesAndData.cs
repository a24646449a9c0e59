/*
 * Holds the state shared across the pages of the raster function batch editor wizard, along with
 * the search results it shows. RFxBatchEditorWizardData fixes the mosaic layer and selected object
 * IDs at construction. The edit method, search method, selected search result and dataset tags go
 * through the base class's GetValue/SetValue store, while the rest are plain properties.
 * SearchResult gathers object IDs under one item path and raster function identity, and ToModel
 * turns it into the service model.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using INativePropertySet = ArcGIS.Desktop.Internal.DesktopService.INativePropertySet;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal interface IRFxBatchEditorWizardData : DataSourcesRaster.Controls.IWizardData
    {
        HybridLayerWrapper MosaicLayer { get; }

        IReadOnlyList<int> SelectedOIDs { get; }

        Internal.DesktopService.esriRFxBatchEditMethod EditMethod { get; set; }

        Internal.DesktopService.esriRFxBatchSearchMethod SearchMethod { get; set; }

        SearchResult SelectedSearchResult { get; set; }

        bool InsertAboveTopMostRFx { get; set; }

        string RFxChainToInsert { get; set; }

        string RFTForBatchUpdate { get; set; }

        string[] PropsAndArgsForBatchUpdate { get; set; }

        string[] InputDatasetTags { get; set; }

        string TagOfDatasetToRetain { get; set; }

        INativePropertySet RFxRegistry { get; set; }
    }

    internal class RFxBatchEditorWizardData : DataSourcesRaster.Controls.BasicWizardData, IRFxBatchEditorWizardData
    {
        readonly HybridLayerWrapper _layer;
        readonly IReadOnlyList<int> _selectedOIDs;

        /// <summary>
        /// The layer and the OID list reference are kept exactly as passed in.
        /// </summary>
        public RFxBatchEditorWizardData(HybridLayerWrapper layer, IReadOnlyList<int> selectedOIDs) : base(nameof(RFxBatchEditorWizardData), 1)
        {
            _layer = layer;
            _selectedOIDs = selectedOIDs;
        }

        public HybridLayerWrapper MosaicLayer => _layer;

        public IReadOnlyList<int> SelectedOIDs => _selectedOIDs;

        public Internal.DesktopService.esriRFxBatchEditMethod EditMethod
        {
            get
            {
                // The enum is stored in its string form, and an unset value reads as an empty
                // string. ConvertToEnum receives -1 cast to the enum as its fallback.
                string methodStr = GetValue<Internal.DesktopService.esriRFxBatchEditMethod>(() => EditMethod, "") as string;
                return methodStr.ConvertToEnum<Internal.DesktopService.esriRFxBatchEditMethod>((Internal.DesktopService.esriRFxBatchEditMethod)(-1));
            }
            set
            {
                string ret = EnumXtension.ConvertToString(value);
                SetValue<Internal.DesktopService.esriRFxBatchEditMethod>(() => EditMethod, ret);
            }
        }

        public Internal.DesktopService.esriRFxBatchSearchMethod SearchMethod
        {
            get
            {
                // This is stored and read back the same way as EditMethod.
                string methodStr = GetValue<Internal.DesktopService.esriRFxBatchSearchMethod>(() => SearchMethod, "") as string;
                return methodStr.ConvertToEnum<Internal.DesktopService.esriRFxBatchSearchMethod>((Internal.DesktopService.esriRFxBatchSearchMethod)(-1));
            }
            set
            {
                string ret = EnumXtension.ConvertToString(value);
                SetValue<Internal.DesktopService.esriRFxBatchSearchMethod>(() => SearchMethod, ret);
            }
        }

        public SearchResult SelectedSearchResult
        {
            get => (SearchResult)GetValue<SearchResult>(() => SelectedSearchResult, null);
            set => SetValue<SearchResult>(() => SelectedSearchResult, value);
        }

        /// <summary>
        /// This and the following auto-properties live only on this object, not in the base class
        /// value store.
        /// </summary>
        public bool InsertAboveTopMostRFx { get; set; }

        public string RFxChainToInsert { get; set; } = string.Empty;

        public string RFTForBatchUpdate { get; set; } = string.Empty;

        public string[] PropsAndArgsForBatchUpdate { get; set; }

        public string[] InputDatasetTags
        {
            get { return GetValue<string[]>(() => InputDatasetTags, null) as string[]; }
            set { SetValue<string[]>(() => InputDatasetTags, value); }
        }

        public string TagOfDatasetToRetain { get; set; } = string.Empty;

        public INativePropertySet RFxRegistry { get; set; }
    }

    /// <summary>
    /// A result is identified by the four strings compared in IsEqual. Object IDs found for the
    /// same result build up in OIDs.
    /// </summary>
    internal class SearchResult : Framework.Contracts.ViewModelBase
    {
        public SearchResult(string itemPath, int oid, string uri, string clsid, string typeName)
        {
            ItemPath = itemPath;
            URI = uri;
            CLSID = clsid;
            TypeName = typeName;
            // OIDs is backed by a List<int>, so OIDList can cast it back and add to it while
            // callers see only a read-only view.
            OIDs = new List<int>();
            OIDList.Add(oid);
        }

        public bool IsEqual(string itemPath, string uri, string clsid, string typeName)
        {
            // String == is ordinal and case-sensitive, so two nulls match and a case difference
            // counts as a mismatch.
            return itemPath == ItemPath && uri == URI && clsid == CLSID && typeName == TypeName;
        }

        public void AddOID(int oid)
        {
            // Duplicates are ignored through a linear Contains check. Example: a result created
            // with OID 7 keeps one entry after AddOID(7) and has two after AddOID(9).
            if (OIDList.Contains(oid))
                return;
            OIDList.Add(oid);
            // Info displays the count, so its change is raised whenever an ID is added.
            NotifyPropertyChanged("Info");
        }

        public Internal.DesktopService.BatchEditorSearchResult ToModel()
        {
            // Null identity strings become empty strings in the model. ItemPath is passed as is,
            // and OIDs become a new array.
            return new Internal.DesktopService.BatchEditorSearchResult()
            {
                ItemPath = ItemPath,
                ObjectIDs = OIDs.ToArray(),
                RFxURI = URI ?? string.Empty,
                RFxCLSID = CLSID ?? string.Empty,
                RFxTypeName = TypeName ?? string.Empty
            };
        }

        IList<int> OIDList => OIDs as IList<int>;

        public string ItemPath { get; private set; }

        public string URI { get; private set; }

        public string CLSID { get; private set; }

        public string TypeName { get; private set; }

        public IReadOnlyList<int> OIDs { get; private set; }

        public string Info => string.Format(LocalResources.RasterResources.TotalOccurancesOfSearchResultItem, OIDs.Count);

        /// <summary>
        /// This is true only when URI, CLSID and TypeName are all non-blank.
        /// </summary>
        public bool IsRFxItem => string.IsNullOrWhiteSpace(URI) == false && string.IsNullOrWhiteSpace(CLSID) == false && string.IsNullOrWhiteSpace(TypeName) == false;
    }
}
