using System.Runtime.CompilerServices;

// The program's assemblies that override the framework's "protected internal" members as
// "protected internal" (the core module and the second application) see its internals, and so do
// the tests. Every other assembly overrides them as "protected".
[assembly: InternalsVisibleTo("ArcGIS.Desktop.Core")]
[assembly: InternalsVisibleTo("ArcGIS.Desktop.Drone2Map")]
[assembly: InternalsVisibleTo("Tests")]
