/*
 * Holds two change-notifying flags for a locator, one for whether it is a container and one for
 * whether it is valid, with setters going through SetProperty.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class LocatorProps : PropertyChangedBase
  {
    /// <summary>
    /// Defaults to not a container and valid.
    /// </summary>
    public LocatorProps() : this(false, true) { }

    public LocatorProps(bool isContainer, bool isValid)
    {
      _isContainer = isContainer;
      _isValid = isValid;
    }

    private bool _isContainer;
    internal bool IsContainer
    {
      get { return _isContainer; }
      set { SetProperty(ref _isContainer, value, () => IsContainer); }
    }

    private bool _isValid;
    internal bool IsValid
    {
      get { return _isValid; }
      set { SetProperty(ref _isValid, value, () => IsValid); }
    }
	}
}
