/*
 * Declares a COM interface whose slots read an annotation feature class definition through its
 * native handle: reference scale and unit, symbol and update flags, version, and several settings
 * returned as strings. Calls are dispatched by declaration order, not by name, so adding or
 * reordering members shifts every later slot.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Proxy/Stub IOP interface for IAnnotationFeatureClassDefintion.
  /// </summary>
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("B0D61F06-C610-472D-A241-82D2F360E77F")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAnnotationFeatureClassDefintionIOP
  {
    double AnnotationFeatureClassDefinition_GetReferenceScale(IntPtr annotationFeatureClassDefintionHandle);

    String AnnotationFeatureClassDefinition_GetReferenceScaleUnit(IntPtr annotationFeatureClassDefinitionHandle);

    Boolean AnnotationFeatureClassDefinition_IsSymbolIDRequired(IntPtr annotationFeatureClassDefinitionHandle);

    Boolean AnnotationFeatureCLassDefinition_AreSymbolOverridesAllowed(IntPtr annotationFeatureClassDefinitionHandle);

    Boolean AnnotationFeatureCLassDefinition_IsAutoCreate(IntPtr annotationFeatureClassDefinitionHandle);

    Boolean AnnotationFeatureCLassDefinition_IsUpdatedOnShapeChange(IntPtr annotationFeatureClassDefinitionHandle);

    /// <summary>
    /// Symbols, label classes and general placement properties each come back as a single string,
    /// and the caller does the parsing.
    /// </summary>
    String AnnotationFeatureClassDefinition_GetSymbols(IntPtr annotationFeatureClassDefinitionHandle);

    Int16 AnnotationFeatureCLassDefinition_GetVersion(IntPtr annotationFeatureClassDefinitionHandle);

    String AnnotationFeatureClassDefinition_GetLabelClasses(IntPtr annotationFeatureClassDefinitionHandle);

    String AnnotationFeatureClassDefinition_GetGeneralPlacementProperties(IntPtr annotationFeatureClassDefinitionHandle);


    /// <summary>
    /// Takes a workspace handle as well as the definition handle, and returns another native
    /// handle.
    /// </summary>
    IntPtr AnnotationFeatureClassDefinition_GetLinkedFeatureClassDefinition(
      IntPtr annotationFeatureClassDefinitionHandle, 
      IntPtr workspaceHandle);
  }
}
