using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// Edits the callouts of one kind of the selected labels (or of a chart's leader line) together: the
  /// page that handed them over is told after each change, as the callouts are changed in place.
  /// </summary>
  internal abstract class CalloutViewModel<T> : ViewModelBase, ISymbolUpdate where T : CIMCallout
  {
    protected readonly ISymbologyCalloutUpdated _parent;
    /// <summary>The callouts of this kind, in the order they were handed over.</summary>
    protected readonly List<T> _callouts;

    protected CalloutViewModel(ISymbologyCalloutUpdated parent, List<CIMCallout> callouts)
    {
      _parent = parent;
      _callouts = callouts?.OfType<T>().ToList() ?? new List<T>();
    }

    public bool HasCallout => _callouts.Count > 0;

    public abstract Task InitializeAsync();

    protected void UpdateParent()
    {
      _parent?.CalloutUpdated();
    }

    public abstract void DelayUpdateSymbols();

    public abstract void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller);
  }
}
