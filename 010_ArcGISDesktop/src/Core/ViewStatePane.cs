using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Abstract implementation of a ViewState Pane
    /// </summary>
  public abstract class ViewStatePane : Pane
  {
    /// <summary>
    /// The CIM View
    /// </summary>
    protected CIMView _cimView;


    /// <summary>
    /// A CIM View
    /// </summary>
    /// <param name="cimView"></param>
    public ViewStatePane(CIMView cimView)      
    {
      // Stored as given; no null check is made here.
      _cimView = cimView;
    }

    /// <summary>
    /// Concrete implementations MUST override this property and return the _cimView.
    /// </summary>
    public abstract CIMView ViewState { get; }
  }
}
