using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using System;
using Unit = ArcGIS.Core.Geometry.Unit;

namespace ArcGIS.Desktop.Mapping
{


  /// <summary>
  /// Represents the creation parameters to create a new elevation source.
  /// </summary>
  public class ElevationSourceDefinition
  {
    /// <summary>
    /// Instantiates a new instance of the ElevationSourceDefinition class. Use this to create a new ElevationSourceDefinition.
    /// </summary>
    public ElevationSourceDefinition()
    {
      // Defaults give a visible source with the resource label name, meters as the vertical unit
      // and a fresh identifier.
      Name = Resources.SourceLabel;
      Visibility = true;
      VerticalUnit = DefaultVerticalUnit;
      // The "N" format gives 32 hex digits without hyphens.
      ElevationSourceID = Guid.NewGuid().ToString("N");
    }

    #region Public API

    /// <summary>
    /// The default elevation source vertical unit.
    /// </summary>
    /// <returns>
    /// A <see cref="ArcGIS.Core.Geometry.Unit"/>
    /// </returns>
    public static readonly Unit DefaultVerticalUnit = LinearUnit.Meters;

    /// <summary>
    /// Get or sets the vertical unit.
    /// </summary>
    /// <returns>
    /// A <see cref="ArcGIS.Core.Geometry.Unit"/>
    /// </returns>
    public Unit VerticalUnit { get; set; }

    /// <summary>
    /// Gets or sets the elevation source visibility.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Boolean"/>
    /// </returns>
    public bool Visibility { get; set; }

    /// <summary>
    /// Gets or sets the elevation source name.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/>
    /// </returns>
    public string Name { get; set; }

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <remarks>
    /// Not intended for external consumption.
    /// </remarks>
    internal string ElevationSourceID { get; set; }

    /// <summary>
    /// Gets or sets the elevation source data connection.
    /// </summary>
    /// <returns>
    /// A class derived from <see cref="ArcGIS.Core.CIM.CIMDataConnection"/>.
    /// </returns>
    public CIMDataConnection DataConnection { get; set; }

    /// <summary>
    /// Gets or sets the metadata URI.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/>.
    /// </returns>
    public string MetadataURI { get; set; }

    /// <summary>
    /// Determines if an uri can be used to acquire a data connection class.
    /// </summary>
    /// <param name="uri">The uri.</param>
    /// <returns>
    /// True if a data connection can be created otherwise false.
    /// </returns>
    public bool CanSetDataConnectionFromUri(Uri uri)
    {
      // Throws unless called on the thread that Interop.ThrowOnWrongThread requires, so callers
      // normally wrap this in QueuedTask.Run.
      Interop.ThrowOnWrongThread();

      // A null result means the uri cannot be turned into a data connection; this check gives no
      // reason for the failure.
      return MappingModule.Internal.GetDataConnectionForURI(uri) != null;
    }

    /// <summary>
    /// Sets the elevation source data connection from an input uri. 
    /// </summary>
    /// <param name="uri">The uri.</param>
    public void SetDataConnectionFromUri(Uri uri)
    {
      // Same thread rule as CanSetDataConnectionFromUri.
      Interop.ThrowOnWrongThread();

      var dc = MappingModule.Internal.GetDataConnectionForURI(uri);
      // DataConnection is left unchanged when the uri is rejected.
      if (dc == null)
        throw new ArgumentException(@"Uri cannot be used as a data connection", nameof(uri));
      DataConnection = dc;
    }

    /// <summary>
    /// Converts the definition into its corresponding CIM object.
    /// </summary>
    /// <returns>
    /// The CIM object instance.
    /// </returns>
    public CIMElevationSource ToCIM()
    {
      // Values are passed through without checks; a definition with a null name or unit yields CIM
      // with the same gaps, which FixCIM can fill.
      return new CIMElevationSource()
      {
        Name = Name,
        VerticalUnit = VerticalUnit,
        Visibility = Visibility,
        ElevationSourceID = ElevationSourceID,
        MetadataURI = MetadataURI,
        DataConnection = DataConnection,
      };
    }

    /// <summary>
    /// Converts a CIM object to a definition.
    /// </summary>
    /// <param name="cimsource">The cim source.</param>
    /// <returns>
    /// The ElevationSourceDefinition instance.
    /// </returns>
    public static ElevationSourceDefinition FromCIM(CIMElevationSource cimsource)
    {
      // Keeps the stored identifier instead of the fresh one made by the constructor, so a round
      // trip through ToCIM keeps the same ID.
      return new ElevationSourceDefinition()
      {
        Name = cimsource.Name,
        Visibility = cimsource.Visibility,
        VerticalUnit = cimsource.VerticalUnit,
        ElevationSourceID = cimsource.ElevationSourceID,
        MetadataURI = cimsource.MetadataURI,
        DataConnection = cimsource.DataConnection
      };
    }

    /// <summary>
    /// Sets missing parameters (Name, ElevationSourceID and VerticalUnit) to their defaults.
    /// </summary>
    /// <param name="source">The source.</param>
    internal static void FixCIM(CIMElevationSource source)
    {
      // Empty and null are both treated as missing, so an empty name is replaced with the label.
      if (string.IsNullOrEmpty(source.Name))
        source.Name = Resources.SourceLabel;
      if (string.IsNullOrEmpty(source.ElevationSourceID))
        source.ElevationSourceID = Guid.NewGuid().ToString("N");

      // Only a null unit is replaced; an existing unit is kept as it is.
      if (source.VerticalUnit == null)
        source.VerticalUnit = DefaultVerticalUnit;
    }


    #endregion

  }
}
