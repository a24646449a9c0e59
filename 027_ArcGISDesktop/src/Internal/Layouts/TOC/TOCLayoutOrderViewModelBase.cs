/*
 * Shared base for the layout order views, holding a cache of element item view models that can be
 * taken back by element name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	internal abstract class TOCLayoutOrderViewModelBase : TOCLayoutViewModelBase
	{
		private List<TOCElementViewModel> _reorderedElementItems = new List<TOCElementViewModel>();

		public TOCLayoutOrderViewModelBase(LayoutViewInternal layoutView) : base(layoutView) { }

		internal TOCElementViewModel FindAndRemoveCachedElementItem(Element element)
		{
			// Matches on Name only and takes the first hit. The item is removed, so it is handed
			// out once; null means no cached item matched.
			var index = _reorderedElementItems.FindIndex(x => x.Element.Name == element.Name);
			if (index >= 0)
			{
				var elementItem = _reorderedElementItems[index];
				_reorderedElementItems.RemoveAt(index);
				return elementItem;
			}
			return null;
		}			
	}
}
