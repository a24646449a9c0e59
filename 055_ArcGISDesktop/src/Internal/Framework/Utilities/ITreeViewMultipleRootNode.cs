/*
 * Tree root that joins root-node state handling with multi-selection and exposes read-only
 * children.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  public interface ITreeViewMultipleRootNode : ITreeViewRootNode, IMultiSelectTreeViewModel
  {
    ReadOnlyObservableCollection<TreeViewItemViewModel> Children { get; }
  }
}
