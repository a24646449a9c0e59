using System;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The main window's quick access toolbar keeper.</summary>
  public partial class FrameworkWindow
  {
    private QATHelper _qatHelper;

    /// <summary>Keeps the quick access toolbar (shared with other running instances through a property set of the native framework).</summary>
    internal QATHelper QATHelper
    {
      get
      {
        if (_qatHelper == null)
        {
          InterApplicationPropertySet propertySet = null;
          try
          {
            propertySet = new InterApplicationPropertySet("QAT");
          }
          catch (DllNotFoundException)
          {
            // Without the native framework the toolbar is kept by this instance only.
          }
          _qatHelper = new QATHelper(propertySet);
        }
        return _qatHelper;
      }
    }
  }
}
