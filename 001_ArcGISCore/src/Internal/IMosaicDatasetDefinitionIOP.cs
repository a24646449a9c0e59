/*
 * Declares a one-method COM interface that returns the referenced flag of a mosaic dataset
 * definition handle as a bool.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("F506A66A-CA30-4112-90AC-93EA448B8084")]
internal interface IMosaicDatasetDefinitionIOP
{
    bool MosaicDatasetDefinition_GetReferenced(IntPtr mosaicDatasetDefinitionHandle);

}
