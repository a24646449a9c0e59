/*
 * Base for tray buttons on layout views: each property looks up the hosting LayoutViewInternal
 * through TrayUtils, and the button shows only where that lookup finds a view.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Layouts
{
	public abstract class LayoutTrayButton : TrayButton
	{
		internal LayoutViewInternal LayoutViewInternal
		{
			get
			{
				return ArcGIS.Desktop.Internal.Mapping.Controls.TrayUtils.GetView<LayoutViewInternal>(this);
			}
		}

		protected LayoutView LayoutView
		{
			get
			{
				// Null whenever the view lookup returns null, and Layout below behaves the same
				// way.
				return LayoutViewInternal?.ToLayoutView();
			}
		}

		protected Layout Layout
		{
			get
			{
				return LayoutViewInternal?.Layout;
			}
		}

		public override bool IsVisibleOnView()
		{
			return base.IsVisibleOnView() && LayoutViewInternal != null;
		}
	}
}
