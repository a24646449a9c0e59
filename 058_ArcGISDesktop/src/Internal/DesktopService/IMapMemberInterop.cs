/*
 * Declares COM interfaces for passing map members, layers and legend content between managed and
 * native code. IMapMemberInterop carries a CIM payload, an insertion index and flags;
 * ILayerInterop repeats those members and adds group layer path, sublayers, map scale, subtables,
 * color profiles, metadata, an object reference, validation rules and associated layers.
 * ILegendGroupInterop holds a heading and an array of ILegendClassInterop, each exposing labels,
 * image buffers as raw native pointers and scale- and color-settings-dependent variants of those
 * images. Since each interface derives from IUnknown, methods bind by vtable slot, so added or
 * reordered members must match the native declaration.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    #region IMapMemberInterop
    [ComImport]
    [Guid("E77B96EB-A0B1-468C-A9B5-52333148D70E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface IMapMemberInterop
    {
        ICIMPayload GetPayload();
        void SetPayload(ICIMPayload payload);

        int GetInsertionIndex();
        void SetInsertionIndex(int index);

        MapMemberInteropFlags GetFlags();
        void SetFlags(MapMemberInteropFlags flags);
    };

    /// <summary>
    /// ILayerInterop does not inherit IMapMemberInterop but redeclares its first six methods, so
    /// reaching one from the other needs a separate cast, that is a QueryInterface.
    /// </summary>
    [ComImport]
    [Guid("C41E3536-5FDF-4D99-AED8-C0F85A307AFC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ILayerInterop
    {
        ICIMPayload GetPayload();
        void SetPayload(ICIMPayload payload);

        int GetInsertionIndex();
        void SetInsertionIndex(int index);

        MapMemberInteropFlags GetFlags();
        void SetFlags(MapMemberInteropFlags flags);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetGroupLayerPath();
        void SetGroupLayerPath([MarshalAs(UnmanagedType.BStr)] string path);

        /// <summary>
        /// Sublayers nest as ILayerInterop arrays, so a group layer can be passed as a tree in one
        /// object; the setter sends a SAFEARRAY of IUnknown pointers.
        /// </summary>
        ILayerInterop[] GetSublayers();
        void SetSublayers([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ILayerInterop[] sublayers);

        double GetMapScale();
        void SetMapScale(double scale);

        /// <summary>
        /// Subtables are plain map members, typed as IMapMemberInterop rather than ILayerInterop.
        /// </summary>
        IMapMemberInterop[] GetSubtables();
        void SetSubtables([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IMapMemberInterop[] subtables);

        /// <summary>
        /// The out strings carry no MarshalAs, and in COM interop a string defaults to BSTR, the
        /// same as the setter declares.
        /// </summary>
        void GetSourceColorProfiles(out string rgbProfile, out string cmykProfile);
        void SetSourceColorProfiles([MarshalAs(UnmanagedType.BStr)] string rgbProfile, [MarshalAs(UnmanagedType.BStr)] string cmykProfile);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMetadata();
        void SetMetadata([MarshalAs(UnmanagedType.BStr)] string metadata);

        /// <summary>
        /// The object reference is a pair of a URI and an XML string, read and written together.
        /// </summary>
        void GetObjectReference(out string uri, out string xml);
        void SetObjectReference([MarshalAs(UnmanagedType.BStr)] string uri, [MarshalAs(UnmanagedType.BStr)] string xml);

        /// <summary>The attribute (validation) rules that travel with the layer, as XML.</summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetValidationRulesXML();
        void SetValidationRulesXML([MarshalAs(UnmanagedType.BStr)] string xml);

        /// <summary>The layers that go with the layer (inserted with it into the same group).</summary>
        ILayerInterop[] GetAssociatedLayers();
        void SetAssociatedLayers([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ILayerInterop[] layers);
    };

    [ComImport]
    [Guid("26C312D3-C52E-4D4E-8343-C70D8FB6C42C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ILegendClassInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLabel();
        void SetLabel([MarshalAs(UnmanagedType.BStr)] string label);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription();
        void SetDescription([MarshalAs(UnmanagedType.BStr)] string description);

        /// <summary>
        /// The image comes as a raw native pointer plus a separate size from GetBufferSize; the two
        /// calls go together, and to get a managed byte array a caller copies from the pointer with
        /// that size, for example with Marshal.Copy.
        /// </summary>
        IntPtr GetBuffer();
        int GetBufferSize();

        bool GetIsColorRamp();
        void SetIsColorRamp(bool colorRamp);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMinLabel();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMaxLabel();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSymbolType();
        void SetSymbolType([MarshalAs(UnmanagedType.BStr)] string symbolType);

        bool GetCanEditSymbol();
        void SetCanEditSymbol(bool canEditSymbol);

        bool GetCanEditLabel();
        void SetCanEditLabel(bool canEditLabel);

        int GetGroupIndex();
        void SetGroupIndex(int groupIndex);

        int GetClassIndex();
        void SetClassIndex(int groupIndex);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetColorXML();
        void SetColorXML([MarshalAs(UnmanagedType.BStr)] string xml);

        /// <summary>
        /// Scale-dependent variants are enumerated by count and index; each returns its own index,
        /// a scale range and another pointer and size pair.
        /// </summary>
        int GetScaleDependentLegendClassCount();
        void GetScaleDependentLegendClass(int index, 
            out int outIndex,
            out double minScale,
            out double maxScale,
            out IntPtr buffer,
            out int bufferSize);

        /// <summary>
        /// This count takes a scale index, so these images are nested under each scale-dependent
        /// class and are then fetched with both indices through GetScaleAndCMDependentLegendClass.
        /// </summary>
        int GetScaleDependentAndCmDependentLegendClassCount(int index);

        void GetScaleAndCMDependentLegendClass(int scaleIndex,
             int cmIndex,
            [MarshalAs(UnmanagedType.BStr)] out string colorSettingsKey,
            out IntPtr buffer,
            out int bufferSize);

        bool GetVisible();
        void SetVisible(bool visible);

        bool GetIsSymbolLegend();
        ICIMPayload GetSymbolPayload();
        ICIMPayload GetColorRampPayload();

        /// <summary>
        /// Labels and label positions come as two arrays; GetLegendLabelStrategy and
        /// GetLegendOrientation return bivariate grid legend settings.
        /// </summary>
        string[] GetLabels();
        
        double[] GetLabelPositions();

        ArcGIS.Core.CIM.BivariateGridLegendLabelStrategy GetLegendLabelStrategy();
        ArcGIS.Core.CIM.BivariateGridLegendOrientationType GetLegendOrientation();

        /// <summary>
        /// Color-settings images follow the same count-then-index pattern, each paired with a color
        /// settings key string.
        /// </summary>
        int GetLegendClassImagesByColorSettingsCount();

        void GetLegendClassImageByColorSettings(int index,
            [MarshalAs(UnmanagedType.BStr)] out string colorSettingsKey,
            out IntPtr buffer,
            out int bufferSize);
    }

    [ComImport]
    [Guid("554643BB-D931-410D-A61B-7D60FE94D4CB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ILegendGroupInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetHeading();
        void SetHeading([MarshalAs(UnmanagedType.BStr)] string heading);

        /// <summary>
        /// A group owns its classes as an array; the setter marshals them as a SAFEARRAY of
        /// IUnknown pointers.
        /// </summary>
        ILegendClassInterop[] GetLegendClasses();
        void SetLegendClasses([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ILegendClassInterop[] legendClasses);

        LegendGroupType GetLegendGroupType();
        void SetLegendGroupType(LegendGroupType legendGroupType);

        /// <summary>
        /// The renderer target and its name are read-only here, with no setters declared.
        /// </summary>
        ArcGIS.Desktop.Internal.Mapping.RendererTarget GetRendererTarget();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRendererTargetName();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVariableName();
        void SetVariableName([MarshalAs(UnmanagedType.BStr)] string variableName);

        /// <summary>
        /// Returns whether selection by legend class is supported and also reports, through two out
        /// flags, whether normalization and an expression are present.
        /// </summary>
        bool SupportsSelectByLegendClass(out bool hasNormalization, out bool hasExpression);
    };
    #endregion
}
