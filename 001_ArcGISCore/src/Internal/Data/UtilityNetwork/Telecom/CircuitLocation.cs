using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a location in a utility network where a <c>Circuit</c> exists, or will exist.
  /// </summary>
  public sealed class CircuitLocation
  {
    /// <summary>
    /// Creates an instance of the <see cref="CircuitLocation" /> class struct.
    /// </summary>
    /// <param name="element">The element that represents the location.</param>
    /// <remarks>
    /// If the input class is a <see cref="TelecomElement"/> it will be unit-aware, otherwise the first and last units will be set to 1.
    /// </remarks>
    public CircuitLocation(Element element)
    {
      // A null element throws here, before the type test.
      NetworkSource = element.NetworkSource;
      GlobalID = element.GlobalID;
      // Only telecom elements carry unit ranges; any other element is treated as the single unit
      // 1, so FirstUnit and LastUnit both become 1.
      TelecomElement telecomElement = element as TelecomElement;
      if (telecomElement != null)
      {
        FirstUnit = telecomElement.FirstUnit;
        LastUnit = telecomElement.LastUnit;
      }
      else
      {
        FirstUnit = LastUnit = 1;
      }
    }

    /// <summary>
    /// Creates an instance of the <see cref="CircuitLocation" /> class struct.
    /// </summary>
    /// <param name="networkSource">The network source the element being referenced resides in.</param>
    /// <param name="globalID">The global ID of the element being referenced.</param>
    /// <param name="firstUnit">The first connected unit, used when <paramref name="networkSource"/> describes a telecom line.</param>
    /// <param name="lastUnit">The last connected unit, used when <paramref name="networkSource"/> describes a telecom line.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CircuitLocation(NetworkSource networkSource, Guid globalID, short firstUnit, short lastUnit)
    {
      // No range check is made; FirstUnit greater than LastUnit is passed through as given.
      NetworkSource = networkSource;
      GlobalID = globalID;
      FirstUnit = firstUnit;
      LastUnit = lastUnit;
    }

    /// <summary>
    /// The network source the element being referenced resides in.
    /// </summary>
    public NetworkSource NetworkSource { get; }

    /// <summary>
    /// The global ID of the element being referenced.
    /// </summary>
    public Guid GlobalID { get; }

    /// <summary>
    /// The first connected unit when the <see cref="NetworkSource"/> describes a telecom line.
    /// </summary>
    public short FirstUnit { get; set; }

    /// <summary>
    /// The last connected unit when the <see cref="NetworkSource"/> describes a telecom line.
    /// </summary>
    public short LastUnit { get; set; }
  }
}
