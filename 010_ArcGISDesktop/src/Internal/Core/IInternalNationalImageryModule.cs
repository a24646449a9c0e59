/*
 * Declares asynchronous image support data queries keyed by a data connection XML string,
 * optionally with a path, plus IGEOLO parsing and bounding box clearing.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalNationalImageryModule
	{
		Task<bool> HasImageSupportDataAsync(string dataConnectionXml);
		Task<string> GetImageSupportDataAsync(string dataConnectionXml);
		Task<string> GetImageSupportDataByPathAsync(string dataConnectionXml, string path);
		Task<string> ParseIgeoloAsync(string icords, string igeolo);
		Task ClearBoundingBoxesAsync();
	}
}
