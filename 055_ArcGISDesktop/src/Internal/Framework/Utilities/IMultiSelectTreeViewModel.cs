/*
 * Gives a tree view model access to its TreeViewSelection.
 */
namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  public interface IMultiSelectTreeViewModel
  {
    TreeViewSelection ItemSelection { get; }
  }
}
