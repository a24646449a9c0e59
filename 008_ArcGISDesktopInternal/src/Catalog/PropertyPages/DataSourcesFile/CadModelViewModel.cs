using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	/// <summary>
	/// Read-only view of one model of a CAD file, as the model page lists them.
	/// </summary>
	internal class CadModelViewModel : PropertyChangedBase
	{
		public CadModelViewModel(CadModel model)
		{
			Name = model.Name;
			Description = model.Description;
			IsActive = model.IsActive;
			Is3D = model.Is3D;
			Type = model.Type;
			UnitsName = model.UnitsName;
		}

		public string Name { get; }

		public string Description { get; }

		public bool IsActive { get; }

		public bool Is3D { get; }

		public CadModelType Type { get; }

		public string UnitsName { get; }
	}
}
