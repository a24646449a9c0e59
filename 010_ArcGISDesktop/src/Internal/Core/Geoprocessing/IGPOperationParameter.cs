/*
 * A read-only view of a parameter: its tag, whether it is optional, and a single or multiple
 * value.
 */
namespace ArcGIS.Desktop.Internal.Core.Geoprocessing
{
	public interface IGPOperationParameter
	{
		string Tag
		{
			get;
		}

		bool Optional
		{
			get;
		}

		bool HasValue
		{
			get;
		}

		bool HasMultiValue
		{
			get;
		}

		string GetValueString();

		string[] GetMultiValue();
	}
}
