/*
 * Base for folder outputs, with no project-name prefix on the output name.
 */
namespace ArcGIS.Desktop.Drone2Map.Product;

internal abstract class FolderOutput : ProjectOutput
{
	protected FolderOutput()
	{
		PrependProjectNameToOutput = false;
		DataType = ProjectProductDataTypeEnum.Folder;
	}
}
