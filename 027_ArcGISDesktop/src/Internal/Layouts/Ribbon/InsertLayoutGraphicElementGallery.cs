using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	/// <summary>
	/// Generates gallery items with icons from code
	/// </summary>
	internal class InsertLayoutGraphicElementGallery : InsertElementGalleryBase
	{
		/// <summary>
		/// Layout context: the gallery leaves out the auto text tool.
		/// </summary>
		public InsertLayoutGraphicElementGallery() : base(false)
		{}
	}
}
