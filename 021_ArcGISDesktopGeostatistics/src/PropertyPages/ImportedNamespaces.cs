// A namespace that SourceViewModel imports (a first-commit using line) but from which it uses no type, declared here,
// empty, so that the line compiles. To be dropped when the part that owns it declares a type in it.
namespace ArcGIS.Desktop.Internal.Framework.Dialogs { }
