/*
 * Describes a tree node with a parent, children, settable expanded and selected flags, a
 * dummy-child flag and a loading flag.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	public interface ITreeViewItemProvider
	{
		ObservableCollection<ITreeViewItemProvider> Children { get; }

		bool HasDummyChild { get; }

		bool IsExpanded { get; set; }

		bool IsSelected { get; set; }

		ITreeViewItemProvider Parent { get; }

		bool IsLoadingChildren { get; }
	}
}
