/*
 * Declares a COM interface for reading and writing an annotation feature through its native
 * handle: its graphic as XML text, annotation class ID, linked feature ID, status, and a graphic
 * outline handle. Members are called by declaration order.
 */
using ArcGIS.Core.Data;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Proxy/Stub IOP interface for IAnnotationFeature.
  /// </summary>
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("EDF29D77-70CC-42EB-BD8F-C9C530F5A9DF")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAnnotationFeatureIOP
  {
    String AnnotationFeature_GetGraphic(IntPtr annotationFeatureHandle);

    void AnnotationFeature_SetGraphic(IntPtr annotationFeatureHandle, String graphicXml);

    Int32 AnnotationFeature_GetAnnotationClassID(IntPtr annotationFeatureHandle);

    void AnnotationFeature_SetAnnotationClassID(IntPtr annotationFeatureHandle, Int64 annotationID);

    /// <summary>
    /// The linked feature ID travels as an Object, so the caller receives whatever type the native
    /// side marshals into it.
    /// </summary>
    Object AnnotationFeature_GetLinkedFeatureID(IntPtr annotationFeatureHandle);

    void AnnotationFeature_SetLinkedFeatureID(IntPtr annotationFeatureHandle, Object linkedFeatureID);

    AnnotationStatus AnnotationFeature_GetStatus(IntPtr annotationFeatureHandle);

    void AnnotationFeature_SetStatus(IntPtr annotationFeatureHandle, AnnotationStatus status);

    IntPtr AnnotationFeature_GetGraphicOutline(IntPtr annotationFeatureHandle);
  }
}
