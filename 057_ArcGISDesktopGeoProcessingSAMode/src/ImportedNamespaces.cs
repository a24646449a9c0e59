// The namespaces that the summarize pages' files import (first-commit using lines) but from which no file of the build
// uses a type: each is declared here, empty, so that those using lines compile (an empty namespace is not written into
// the assembly). To be dropped when the part that owns a namespace declares a type in it.
namespace ArcGIS.Core.Internal.CIM.Conversion { }
namespace ArcGIS.Desktop.Internal.Mapping.Commands { }
namespace ArcGIS.Desktop.Internal.Mapping.EditingTemplate { }
namespace ArcGIS.Desktop.Internal.Mapping.MapPane { }
// Imported by the compare parameters panel's tabs (ParametersComparisonViewModel.cs, held), which use no type of them.
namespace ArcGIS.Desktop.GeoProcessing.SAModels.Translations.ObjectWrappers { }
namespace ArcGIS.Desktop.GeoProcessing.SAModels.Translations.ObjectWrappers.Geoprocessing { }
// Imported by SAModelsUtil's pieces and LocateParameters, which use no type of them.
namespace ArcGIS.Desktop.Internal.Framework.Events { }
namespace ArcGIS.Desktop.Internal.Layouts.Animations { }
namespace ArcGIS.Desktop.Internal.Layouts.State { }
namespace ArcGIS.Desktop.Internal.Mapping.Text { }
namespace ArcGIS.Desktop.Internal.Catalog.Dataset { }
namespace ArcGIS.Desktop.Internal.Mapping.Extensions.Metadata.Editor { }
namespace ArcGIS.Desktop.Internal.Mapping.Geoprocessing { }
namespace ArcGIS.Desktop.Internal.Mapping.Help { }
namespace ArcGIS.Desktop.Internal.GeoProcessing.Utilities { }
namespace ArcGIS.Desktop.Internal.Sharing.Utilities { }
namespace WpfColorFontDialog { }
// Imported by SACompareUtil.SaveComparisonResult.cs, which uses no type of them.
namespace ArcGIS.Desktop.GeoProcessing.ToolParameters { }
namespace ArcGIS.Desktop.Internal.Geoprocessing.Hosting { }
namespace ArcGIS.Desktop.GeoProcessing.SAModels.FieldManager { }
