using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Represents a scaling applied on a fixed scale map (MSS or local grid)
	/// </summary>
	public class ScaleVariation
	{
		/// <summary>
		/// A user-defined unique identifier for this scale variation
		/// </summary>
		public string key;

		/// <summary>
		/// The CIM width of the marker need to reach appropriate scale
		/// </summary>
		public double scale;

		/// <summary>
		///  Size in converted units of the preview swatch, hosted in a self-adjusting square
		/// </summary>
		public double size;

		/// <summary>
		/// Constructor
		/// </summary>
		public ScaleVariation(string key_, double scale_, double size_)
		{
			// Fields are copied as given. Nothing here checks that the key is unique, so callers
			// must keep keys distinct.
			key = key_;
			scale = scale_;
			size = size_;
		}
	}
}
