// Namespaces that the part's own imports name (the module's usings) but whose types no file of the
// part holds; declared here so that the imports resolve. ArcGIS.Desktop.Internal.Mapping.Utilities is
// 058's static class: its namespace here makes the module's using-namespace line bind (the part reaches
// the class through the "mapping" alias). ArcGIS.Desktop.BusinessAnalyst.ServiceContracts is the one
// the data collection API imports; the files that name the global ServiceContracts alias it inside
// their namespaces.
namespace ArcGIS.Desktop.BusinessAnalyst.Controls.Subscription { }
namespace ArcGIS.Desktop.BusinessAnalyst.Controls.TargetGroupList { }
namespace ArcGIS.Desktop.Foundation { }
namespace ArcGIS.Desktop.Internal.Mapping.Utilities { }
namespace ArcGIS.Desktop.BusinessAnalyst.ServiceContracts { }
// Imported by the data browser's custom data pages (MyCustomDataPageViewModel, SharedCustomDataPageViewModel,
// CustomDataSubCategoryPageViewModel), which use no type of them.
namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Commands { }
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common.DataCollection { }
namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Actions { }
// Imported by the site suitability view model, which uses no type of it.
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.ViewModels { }
// Imported by the analysis gallery (BusinessAnalysisGalleryCtrl), which uses no type of them.
namespace ArcGIS.Desktop.BusinessAnalyst.ImportWizard.Views { }
namespace ArcGIS.Desktop.BusinessAnalyst.ReportDataShelper { }
namespace ArcGIS.Desktop.BusinessAnalyst.Utilities { }
namespace ArcGIS.Desktop.BusinessAnalyst.Solutions.TargetMarketing.Common { }
namespace ArcGIS.Desktop.Internal.Core.LicenseProvider { }
namespace ArcGIS.Desktop.Internal.Core.LicenseProviderConstants { }
// Imported by the variable list edit button (EditVariableListButton), which uses no type of it.
namespace ArcGIS.Desktop.BusinessAnalyst.Extensions { }
// Imported by the calculators' data source settings (DataSourceSettings), whose rows stand in its .Row namespace.
namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Settings { }
// Imported by the colour-coded layer's symbology view model, which uses no type of them.
namespace ArcGIS.Desktop.BusinessAnalyst.ReportGenerator.Shared.ReportGenerator.Controls { }
// 058 declares it empty, which an assembly does not carry over.
namespace ArcGIS.Desktop.Internal.Mapping.Commands { }
