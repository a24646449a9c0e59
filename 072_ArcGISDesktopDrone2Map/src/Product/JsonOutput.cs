/*
 * Output of the JSON data type whose files default to the .json extension.
 */
namespace ArcGIS.Desktop.Drone2Map.Product;

internal class JsonOutput : ProjectOutput
{
	internal JsonOutput()
	{
		DataType = ProjectProductDataTypeEnum.Json;
		DefaultExtension = ".json";
	}
}
