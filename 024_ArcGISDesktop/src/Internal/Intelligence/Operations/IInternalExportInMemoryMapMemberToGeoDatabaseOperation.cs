using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Operations
{
  /// <summary>
  /// This type is internal.
  /// </summary>
    public interface IInternalExportInMemoryMapMemberToGeoDatabaseOperation
    {
        /// <summary>
        /// The map member to export
        /// </summary>
        MapMember MapMember { get; }

        /// <summary>
        /// The geodatabase path
        /// </summary>
      string ExportedFeatureClassPath { get; }

        /// <summary>
        /// CIM Layer Data Connection XReference XML string
        /// </summary>
        string ExportedCIMDataConnectionXML { get; }
    }
}
