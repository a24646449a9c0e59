/*
 * Defines the contracts for configuring a color-coded layer: the renderer kind, and parameters for
 * graduated-colors, graduated-symbols and bivariate renderers. It also describes the layer's
 * current properties, its levels of detail, groups of levels and its area of interest.
 * Classification methods, standard deviation multipliers and bivariate grid options are typed with
 * enums from the namespaces in scope, while colour ramps cross as XML strings. Every string here
 * is marshaled as a BSTR and every array as a SAFEARRAY. The properties and info structs are
 * ComVisible, while the three renderer-parameter structs carry no such attribute.
 */
using System;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum BusinessFilterType
    {
        SingleValue = 0,
        RangeBased
    }

    /// <summary>
    /// Members run from 0 to 3 in this order, and CCLProperties.RendererType carries one of them as
    /// an integer, so new members belong at the end.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum CCLRendererType
    {
        UniqueValueRenderer,
        GraduatedColorsRenderer,
        GraduatedSymbolsRenderer,
        BivariateColorsRenderer
    }

    /// <summary>
    /// Parameters for a graduated-colors renderer: a classification method, the number of classes,
    /// the colour ramp as an XML string and a standard deviation multiplier. Fields without
    /// MarshalAs use default marshaling, so the int crosses as a 32-bit integer and the enums as
    /// their underlying type.
    /// </summary>
    public struct CCLGraduatedColorsParameters
    {
        public ClassificationMethod Method;

        public int NumberOfClasses;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ColorRampXML;

        public StandardDeviationMultiplier StandardDeviationMultiplier;
    }

    /// <summary>
    /// Graduated-symbol parameters add a size range from MinSize to MaxSize and a template colour
    /// XML beside the ramp; both sizes are 8-byte doubles under default marshaling.
    /// </summary>
    public struct CCLGraduatedSymbolsParameters
    {
        public int NumberOfClasses;
        public double MinSize;
        public double MaxSize;
        public ClassificationMethod Method;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ColorRampXML;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string TemplateColorXML;

        public StandardDeviationMultiplier StandardDeviationMultiplier;
    }

    /// <summary>
    /// Bivariate parameters choose a grid size, a legend orientation and a classification method,
    /// with a single colour ramp XML.
    /// </summary>
    public struct CCLBivariateRendererParameters
    {
        public BivariateGridSizeOption GridSize;
        public BivariateGridLegendOrientationType Orientation;
        public ClassificationMethod Method;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ColorRampXML;
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct CCLProperties
    {
        /// <summary>
        /// IsValid, CanRepair and the other bool flags in this struct are VARIANT_BOOLs, 2 bytes
        /// wide with -1 for true, as COM clients expect.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool IsValid;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool CanRepair;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool SecondaryVariableSupported;
        public CCLRendererType RendererType;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PrimaryVariable;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SecondaryVariable;
        public BABoundaryMode BoundaryMode;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool IsHexagonsAvailable;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool MatchLayerSymbology;
        public BAHistogramSubsetSelectionMethod HistogramSubsetSelectionMethod;
        public double HistogramSubsetSelectionValue;
        /// <summary>
        /// The primary variable's value (a segment): its id, name and title, and whether the
        /// names of segments are shown with them; the colour ramp's name.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PrimaryValueID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PrimaryValueName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PrimaryValueTitle;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool IncludeSegmentNames;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ColorRamp;
    }

    /// <summary>
    /// Describes one level of detail: its id and names, an admin level string, a SAFEARRAY of URI
    /// strings, a scale range from MinScale to MaxScale, a Disabled flag and a status.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct CCLLevelOfDetailInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string LayerId;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string LayerName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SingularName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PluralName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string AdminLevel;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray)]
        public string[] URIs;
        public double MinScale;
        public double MaxScale;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool Disabled;
        public BAColorCodedLayerLODStatus Status;
    }

    /// <summary>
    /// Describes a named group of levels. Levels is a SAFEARRAY of strings, while IsDefault and
    /// IsAutoScalingAvailable are VARIANT_BOOL flags.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct CCLLevelsGroupInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string GroupId;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string GroupName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Description;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool IsDefault;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray)]
        public string[] Levels;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool IsAutoScalingAvailable;
    }

    /// <summary>
    /// Describes an area of interest. Type picks StdGeo, Layer, FeatureClass, GPValue or Extent,
    /// and the three BSTR strings give its name, layer and geography id.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct CCLAreaOfInterestInfo
    {
        public AreaOfInterestType Type;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Name;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Layer;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string GeographyId;
    }
}
