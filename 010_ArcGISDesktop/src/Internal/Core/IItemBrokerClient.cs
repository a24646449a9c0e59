using ArcGIS.Desktop.Core;

using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Receives item graph change notifications from the broker.
	/// </summary>
	internal interface IItemBrokerClient
	{
		/// <summary>
		/// Item has been added to a parent at the specified index. Optionally span in the direction of the index.
		/// <para/>
		/// Browse filtering is applied by the implementor.
		/// </summary>
		void OnItemsAdded(GraphItem parent, GraphItem[] children, int index = -1, bool bBrowsingFilesMode = false);

		/// <summary>
		/// Items were removed.
		/// </summary>
		void OnItemsRemoved(GraphItem[] children);

		/// <summary>
		/// A parent changed their children.
		/// <para/>
		/// Explicit filtering is not applied here. It must be applied by the implementer.
		/// </summary>
		void OnChildrenRefreshed(GraphItem parent, GraphItem[] children);

		/// <summary>
		/// A parent cleared or refreshed their children.
		/// <para/>
		/// Explicit filtering is not applied here. It must be applied by the implementer.
		/// </summary>
		void OnChildrenCleared(GraphItem parent);

		/// <summary>
		/// Something reloaded itself.
		/// <para/>
		/// Explicit filtering is not applied here. It must be applied by the implementer if desired.
		/// </summary>
		void OnReload(GraphItem item);

		/// <summary>
		/// The rest are single-item callbacks; OnTypeIDChanged also has a batch form.
		/// </summary>
		void OnRenamed(GraphItem item);

		void OnRenamedAlias(GraphItem item);

		void OnCut(GraphItem item);

		void OnClearCutMode(GraphItem item);

		void OnReset(GraphItem item);

		void OnRefresh(GraphItem item);

		void OnRefreshPortal(GraphItem item);

		void OnItemDefaulted(GraphItem item);

		void OnItemPersisted(GraphItem item);

		void OnItemNowInvalid(GraphItem item);

		void OnItemInfoUpdated(GraphItem item);

		void OnImageUpdated(GraphItem item);

		/// <summary>
		/// The sortOnly overload says whether only the ordering changed, unlike the one-argument
		/// form.
		/// </summary>
		void OnItemLoaded(GraphItem item, bool sortOnly);
		void OnItemPartiallyLoaded(GraphItem item);

		void OnClearRename(GraphItem item);

		void OnTypeIDChanged(GraphItem item);
		void OnTypeIDChanged(List<GraphItem> items);

		void OnItemLoaded(GraphItem item);
	}
}
