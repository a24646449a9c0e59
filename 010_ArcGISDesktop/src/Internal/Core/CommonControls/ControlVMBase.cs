using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>The base of the common controls' view models (a number or location box, a map drop-down): the parent told of
  /// changes and the parent's property that the control edits.</summary>
  public abstract class ControlVMBase : PropertyChangedBase
  {
    protected IControlParent _parent;
    protected string _propName;

    protected ControlVMBase(IControlParent parent, string propName)
    {
      _parent = parent;
      _propName = propName;
    }

    /// <summary>The error text of the property, empty when it is valid; the base finds no error.</summary>
    protected virtual Task<string> ValidatePropertyAsync(string propertyName) => Task.FromResult(string.Empty);
  }
}
