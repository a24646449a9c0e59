/*
 * Holds an Item together with a GraphItem list. The Item can be replaced through its setter. The
 * list reference is fixed at construction, so callers fill it in place.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	internal class CachedItem
	{
		#region Fields

		private Item _item;
		private List<GraphItem> _graphItems;

		#endregion

		#region Properties

		internal Item Item
		{
			get => _item;

			set => _item = value;
		}

		internal List<GraphItem> GraphItems
		{
			get => _graphItems;
		}

		#endregion

		#region Constructors

		internal CachedItem(Item item)
		{
			_item = item;
			_graphItems = new List<GraphItem>();
		}

		#endregion
	}
}
