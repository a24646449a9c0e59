using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Meant for a using block around changes that lose a container's element selection (elements moved between groups, items made
  /// again): the names selected at the start are selected again at the end, those of them that the container still holds, when the
  /// selection is not the same by then.
  /// </summary>
  internal sealed class PreserveSelection : IDisposable
  {
    private readonly IElementContainer _container;
    private readonly string[] _selectedNames;

    internal PreserveSelection(IElementContainer container)
    {
      _container = container;
      _selectedNames = (container as IElementContainerInternal)?.SelectedElementNames ?? new string[0];
    }

    public void Dispose()
    {
      if (_container is not IElementContainerInternal containerInternal)
        return;
      var current = containerInternal.SelectedElementNames ?? new string[0];
      if (current.SequenceEqual(_selectedNames))
        return;
      var names = _selectedNames.Where(name => _container.FindElement(name, true) != null).ToArray();
      containerInternal.SelectElements(names, true, true);
    }
  }
}
