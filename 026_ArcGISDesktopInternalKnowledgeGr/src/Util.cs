/*
 * Holds one internal string constant that serves as a property filter variable placeholder.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

internal class Util
{
	internal const string placeholderForPropertyFilterVariableName = "ph_75d2a9b05d3e4b578582399c34243074";
}
