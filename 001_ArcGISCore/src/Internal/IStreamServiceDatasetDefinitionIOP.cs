/*
 * Reads the archive and related-service settings of a native stream service dataset definition
 * through its handle: two layer URLs and a join field. It also reads an update interval and a
 * maximum feature age, which come back as plain ints with no unit in the signature.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("3C3C0DE6-A8CD-4084-AA16-E503488F6561")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IStreamServiceDatasetDefinitionIOP
  {
    string StreamServiceDatasetDefinition_GetArchiveFeatureServiceLayerURL(IntPtr datasetDefinitionHandle);
    int StreamServiceDatasetDefinition_GetArchiveUpdateInterval(IntPtr datasetDefinitionHandle);
    int StreamServiceDatasetDefinition_GetArchiveMaxmimumFeatureAge(IntPtr datasetDefinitionHandle);
    string StreamServiceDatasetDefinition_GetRelatedFeatureServiceLayerURL(IntPtr datasetDefinitionHandle);
    string StreamServiceDatasetDefinition_GetRelatedJoinField(IntPtr datasetDefinitionHandle);
  }
}
