using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.Topology
{
  /// <summary>
  /// Sets up the description of an error that a new feature induces in the topology.
  /// </summary>
  public sealed class ErrorDescription
  {
    /// <summary>
    /// The extent describing the area to be validated.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Geometry.Envelope _extent;

    /// <summary>
    /// Set the described error type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ErrorType _errorType;

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorDescription"/> class.
    /// </summary>
    /// <param name="extent">The extent of the area to be validated.</param>
    /// <exception cref="ArgumentNullException">extent is null.</exception>
    public ErrorDescription(Geometry.Envelope extent)
    {
      // The extent is required and read-only, while the error type and rule can still be changed.
      GeodatabaseUtil.ThrowIfArgumentIsNull(extent, nameof(extent));

      _extent = extent;
      // The default is the widest type accepted by the setter's range check.
      _errorType = ErrorType.ErrorAndException;
    }

    /// <summary>
    /// Gets the extent representing the area to be validated.
    /// </summary>
    /// <value>
    /// The extent.
    /// </value>
    public Geometry.Envelope Extent
    {
      get { return _extent; }
    }

    /// <summary>
    /// Gets or sets the type of error in the topology that might be caused by the edit.
    /// </summary>
    /// <value>
    /// The type of the error.
    /// </value>
    /// <exception cref="System.ArgumentOutOfRangeException">value</exception>
    public ErrorType ErrorType
    {
      get
      {
        return _errorType;
      }
      set
      {
        // Only enum values that fall from ErrorOnly through ErrorAndException are accepted, so casting
        // an undefined number throws.
        if (value < ErrorType.ErrorOnly || value > ErrorType.ErrorAndException)
        {
          throw new ArgumentOutOfRangeException(nameof(value));
        }
        _errorType = value;
      }
    }

    /// <summary>
    /// Gets or sets the topology rule that, if not met, triggers the event.
    /// </summary>
    /// <value>
    /// The topology rule.
    /// </value>
    public TopologyRule TopologyRule { get; set; }
  }
}
