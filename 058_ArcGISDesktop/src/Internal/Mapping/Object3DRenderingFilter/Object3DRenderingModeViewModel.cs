/*
 * Wraps one Object3DRenderingMode as a bindable list item, adding a display name, tooltip, image
 * and automation ID. Each property setter goes through SetProperty so bound views are notified,
 * and only Name can be changed after construction.
 */
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
	public class Object3DRenderingModeViewModel : PropertyChangedBase
	{
		private string _automationID;
		private ImageSource _image;
		private string _name;
		private string _tooltip;
		public readonly Object3DRenderingMode Object3DRenderingMode;

		public Object3DRenderingModeViewModel(Object3DRenderingMode object3DRenderingMode, string name, string tooltip, ImageSource image)
		{
			// The ID is built from the enum value's string form, so each mode gets its own stable
			// automation ID whatever its display name is.
			AutomationID = $"Object3DRenderingMode_{object3DRenderingMode}";
			Image = image;
			Name = name;
			Tooltip = tooltip;

			// This field is readonly, so it identifies the item's mode for its whole life, while
			// Name can still be renamed.
			Object3DRenderingMode = object3DRenderingMode;
		}

		public string AutomationID { get => _automationID; private set => SetProperty(ref _automationID, value); }

		public ImageSource Image { get => _image; private set => SetProperty(ref _image, value); }

		public string Name { get => _name; set => SetProperty(ref _name, value); }

		public string Tooltip { get => _tooltip; private set => SetProperty(ref _tooltip, value); }
	}
}
