/*
 * Declares a COM interface, matched to its native counterpart by GUID with IUnknown layout, whose
 * methods report label class changes on layers: full set replacement, property edits, creation,
 * removal, renaming, moves, and annotation feature class property changes.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("8AA13329-25DD-4587-8A97-37D482BAEAE5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface _ILabelingServiceCallback
    {
        /// <summary>
        /// Because the interface is IUnknown-based, declaration order sets each method's vtable
        /// slot, so reordering or inserting methods would break calls.
        /// </summary>
        void OnLayerLabelClassesChanged(int repositoryID, int layerid, string layerpath, ILabelClassPropertySet[] labelClasses);
        void OnLabelClassPropertiesChanged(int repositoryID, string[] layerPaths, string[] labelClassNames, LabelClassProperty[] properties, object[] values);
        void OnLabelClassCreated(int repositoryID, int layerid, string layerPath, ILabelClassPropertySet[] labelClasses, string labelClassName);
        void OnLabelClassRemoved(int repositoryID, int layerid, string layerPath, string[] labelClassNames);
        void OnLabelClassRenamed(int repositoryID, int layerid, string layerPath, string labelClassName, string newLabelClassName);
        void OnLabelClassMoved(int repositoryID, int layerid, string layerPath, string[] labelClassNames, int[] insertionIndices);
        void OnAnnotationFeatureClassPropertiesChanged(int repositoryID, int layerID, string annotationLayerPath);
    }
}
