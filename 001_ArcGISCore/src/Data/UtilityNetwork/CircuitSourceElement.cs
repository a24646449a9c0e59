namespace ArcGIS.Core.Data.UtilityNetwork;

using System;
using System.ComponentModel;

/// <summary>
/// Defines an element of network topology associated with a circuit source.
/// </summary>
internal sealed class CircuitSourceElement
{
  /// <summary>
  /// Built only from inside the library; the values are stored as given, with no check for null
  /// names or an empty global ID.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal CircuitSourceElement(
    string circuitName,
    int circuitLevel,
    Guid sourceGlobalID,
    string sourceSubtypeName,
    string sourceClassName)
  {
    // Each property has a private setter, so after this constructor the element never changes from
    // outside the class.
    CircuitName = circuitName;
    CircuitLevel = circuitLevel;
    SourceGlobalID = sourceGlobalID;
    SourceSubtypeName = sourceSubtypeName;
    SourceClassName = sourceClassName;
  }

  /// <summary>
  /// Gets the name of the circuit.
  /// </summary>
  public string CircuitName
  {
    get; private set;
  }

  /// <summary>
  /// Gets the depth of the circuit tree to which this element belongs.
  /// </summary>
  public int CircuitLevel
  {
    get; private set;
  }

  /// <summary>
  /// Gets the global ID of the source asset.
  /// </summary>
  public Guid SourceGlobalID
  {
    get; private set;
  }

  /// <summary>
  /// Gets the name of the subtype of the source asset.
  /// </summary>
  public string SourceSubtypeName
  {
    get; private set;
  }

  /// <summary>
  /// Gets the name of the feature class of the source asset.
  /// </summary>
  public string SourceClassName
  {
    get; private set;
  }
}
