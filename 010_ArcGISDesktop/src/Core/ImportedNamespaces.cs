// A namespace that a file of this part imports (a first-commit using line) but from which it uses no type; the catalog
// part (008, above this one) holds its types. Declared here, empty, so that the using line compiles (an empty namespace
// is not written into the assembly).
namespace ArcGIS.Desktop.Internal.Catalog.Dialogs { }
