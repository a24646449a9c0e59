using System.ComponentModel;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Represents subnetwork controller for the subnetwork.
  /// </summary>
  public sealed class SubnetworkController
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Element _element;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _name;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isDeleted;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _description;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _notes;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal SubnetworkController(Element element, string name, bool isDeleted, string description, string notes)
    {
      // The element is required, while the name, description and notes may be null.
      GeodatabaseUtil.ThrowIfArgumentIsNull(element, nameof(element));

      // The controller is an immutable snapshot of one subnetworks-table row, taken when it was
      // read.
      _element = element;
      _name = name;
      _isDeleted = isDeleted;
      _description = description;
      _notes = notes;
    }

    #region Properties

    /// <summary>
    /// Gets the network element for the subnetwork controller.
    /// </summary>
    public Element Element
    {
      get
      {
        return _element;
      }
    }

    /// <summary>
    /// Gets the name for the subnetwork controller.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the subnetwork controller has been deleted.
    /// </summary>
    public bool IsDeleted
    {
      get
      {
        return _isDeleted;
      }
    }

    /// <summary>
    /// Gets the description for the subnetwork controller.
    /// </summary>
    public string Description
    {
      get
      {
        return _description;
      }
    }

    /// <summary>
    /// Gets the notes attribute for the subnetwork controller.
    /// </summary>
    public string Notes
    {
      get
      {
        return _notes;
      }
    }

    #endregion
  }
}
