// The coordinate system spatial filter provider imports the namespace ArcGIS.Desktop.Geoprocessing, which holds
// nothing here. It is declared empty so that the import compiles: an empty namespace is not written to the
// assembly, so the parts above, whose calls Geoprocessing.ExecuteToolAsync etc. reach 010's Geoprocessing class
// by that name, don't see a namespace of that name that would hide the class. Inside this part it does hide it:
// a file here that calls the class by its short name takes a using alias to it inside its namespace block.
namespace ArcGIS.Desktop.Geoprocessing
{
}
