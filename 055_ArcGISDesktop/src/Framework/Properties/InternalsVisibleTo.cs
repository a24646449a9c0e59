using System.Runtime.CompilerServices;

// The program's assemblies that override the framework's "protected internal" members as
// "protected internal" (the core module and the second application) see its internals, and so do
// the tests, and the intelligence parts' common library, which reads the framework's registry
// settings. Every other assembly overrides them as "protected".
[assembly: InternalsVisibleTo("ArcGIS.Desktop.Core")]
[assembly: InternalsVisibleTo("ArcGIS.Desktop.Drone2Map")]
[assembly: InternalsVisibleTo("ArcGIS.Desktop.Intelligence.Common")]
[assembly: InternalsVisibleTo("Tests")]
