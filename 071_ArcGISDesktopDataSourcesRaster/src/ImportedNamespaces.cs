// A namespace that the fiducial editor's model imports (a first-commit alias line, OMDM) but from which it uses no type:
// declared here, empty, so that the line compiles (an empty namespace is not written into the assembly). To be dropped
// when a part declares a type in it.
namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping.DataModel { }
