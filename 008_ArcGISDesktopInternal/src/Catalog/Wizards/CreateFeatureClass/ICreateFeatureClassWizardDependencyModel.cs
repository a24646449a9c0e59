/*
 * Asynchronous contract that a create-feature-class wizard calls for its back-end work. It builds
 * spatial reference property sets from a horizontal factory code or WKT plus a vertical code or
 * WKT, or reads one from a project item. It runs creation as geoprocessing calls that return an
 * IGPResult. It also supplies the coordinate system picker's providers and reads a field set from
 * a project item through the table wizard's model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
    public interface ICreateFeatureClassWizardDependencyModel 
    {
        Task<INativePropertySet> GetDefaultSpatialReferencePropertySet(int factoryCode, string wkt,
          int verticalCoordinateSystemFactorCode, string zwkt);

        /// <summary>
        /// The resolution and domain arguments default to -1, and those defaults are filled in at
        /// each call site. Only the Z and M minimum domains have a companion flag,
        /// isMinZDomainDefined and isMinMDomainDefined, and each flag defaults to false. A caller
        /// can therefore pass a minimum while leaving it marked as undefined.
        /// </summary>
        Task<INativePropertySet> GetUpdatedSpatialReferencePropertySet(
          int factoryCode, string wkt, int verticalCoordinateSystemFactorCode, string zwkt,
          double xyResolution = -1, double zResolution = -1, double minZDomain = -1, bool isMinZDomainDefined = false, double mResolution = -1,
          double minMDomain = -1, bool isMinMDomainDefined = false);

        Task<INativePropertySet> GetDatasetSpatialReferencePropertySet(ArcGIS.Desktop.Core.Item projectItem);

        Task<IGPResult> CreateFeatureClass(string outputPath,
                                           string name,
                                           string alias,
                                           string geometryType,
                                           bool hasMValues,
                                           bool hasZValues,
                                           string coordinateSystemWKT,
                                           IEnumerable<KeyValuePair<string, string>> environments,
                                           string databaseConfigurationKeyword,
                                           bool updateCatalog,
                                           bool addToMap,
                                           bool has64BitOid);

        /// <summary>
        /// Same inputs as CreateFeatureClass except that there is no alias and no has64BitOid flag.
        /// </summary>
        Task<IGPResult> CreateUnregisteredFeatureClass(string outputPath,
                                           string name,
                                           string geometryType,
                                           bool hasMValues,
                                           bool hasZValues,
                                           string coordinateSystemWKT,
                                           IEnumerable<KeyValuePair<string, string>> environments,
                                           string databaseConfigurationKeyword,
                                           bool updateCatalog,
                                           bool addToMap);

        /// <summary>
        /// The tuple order is fixed: Item1 is the systems provider, Item2 the custom projection
        /// provider and Item3 the filter provider.
        /// </summary>
        Tuple<ICoordinateSystemsProvider, ICustomProjectionProvider ,ICoordinateSystemFilterProvider> GetCoordinateSystemPickerLayerProperties();

        Task<INativePropertySet> GetFieldSetFromProjectItem(CreateStandaloneTableWizardModel tableWizardModel, ArcGIS.Desktop.Core.Item projectItem);
    }
}
