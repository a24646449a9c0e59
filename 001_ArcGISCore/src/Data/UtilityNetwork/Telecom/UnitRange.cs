using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// The unit range class.
  /// </summary>
  public sealed class UnitRange
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="UnitRange"/> class.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <param name="isGap">if set to <c>true</c> [is gap].</param>
    /// <param name="firstUnit">The first unit.</param>
    /// <param name="lastUnit">The last unit.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnitRange(UnitIdentifier content, bool isGap, short? firstUnit, short? lastUnit)
    {
      // Content is null only for gaps; for content ranges it names the plan or element that fills
      // the units.
      Content = content;
      IsGap = isGap;
      // Null units here stand for the -1 value that the native query returns.
      FirstUnit = firstUnit;
      LastUnit = lastUnit;
    }

    /// <summary>
    /// Gets the content.
    /// </summary>
    /// <value>
    /// The content.
    /// </value>
    public UnitIdentifier Content { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is gap.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is gap; otherwise, <c>false</c>.
    /// </value>
    public bool IsGap { get; }

    /// <summary>
    /// Gets the first unit.
    /// </summary>
    /// <value>
    /// The first unit.
    /// </value>
    public short? FirstUnit { get; }

    /// <summary>
    /// Gets the last unit.
    /// </summary>
    /// <value>
    /// The last unit.
    /// </value>
    public short? LastUnit { get; }
  }
}
