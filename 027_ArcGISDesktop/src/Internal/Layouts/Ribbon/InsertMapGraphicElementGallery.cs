using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	/// <summary>
	/// Generates gallery items with icons from code
	/// </summary>
	internal class InsertMapGraphicElementGallery : InsertElementGalleryBase
	{
		/// <summary>
		/// Map context: the gallery includes the auto text tool.
		/// </summary>
		public InsertMapGraphicElementGallery() : base(true)
		{}
	}
}
