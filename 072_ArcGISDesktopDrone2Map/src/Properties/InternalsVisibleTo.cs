using System.Runtime.CompilerServices;

// The tests call the application's internal start steps.
[assembly: InternalsVisibleTo("Tests")]
