/*
 * Tree root that activates and deactivates named states and reports focus and ancestor-expansion
 * flags.
 */
namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  public interface ITreeViewRootNode : IMultiSelectTreeViewModel
  {
    void ActivateState(string state);

    void DeactivateState(string state);

    bool HasSeperateFocus { get; }

    bool ExpandAncestors { get; }
  }
}
