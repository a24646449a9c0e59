namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The functions that a Python element script calls to read values: another attribute of the
	/// element (as the element script view model finds them, ".AttributeValueByName(name)") and a
	/// parameter ("ParameterValueByName(name)").
	/// </summary>
	internal static class PythonElementScriptEvaluatorParser
	{
		internal const string GetAttrFnName = "AttributeValueByName";
		internal const string GetParamFnName = "ParameterValueByName";
	}
}
