// The namespace that Commands.2.cs and Analyst3DPane.cs import and that holds no type in any part of the program
// (the files use none of it; their using lines stay): declared here, empty, so that the imports resolve.
namespace ArcGIS.Desktop.Internal.Mapping.Utility { }
