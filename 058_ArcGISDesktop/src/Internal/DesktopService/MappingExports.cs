/*
 * Declares the managed side of a COM interop contract for mapping: COM-imported interfaces for
 * voxel layers, structs whose fields are marshaled to COM, and many enumerations whose numbers are
 * what actually gets passed or stored. The voxel interfaces form a tree. A volume exposes its
 * variables, slices and dynamic sections, and a variable exposes its statistics, legend groups and
 * isosurfaces. IVoxelLayerSync carries change notifications that address a layer by an integer id
 * plus map and layer paths. In the structs, strings are marshaled as BSTR and flagged bools as
 * VARIANT_BOOL, so field order, types and attributes fix the unmanaged layout.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown means each method is one vtable slot, in declaration
    /// order, after the three IUnknown slots. Inserting, removing or reordering a method, or
    /// changing a parameter type, makes the runtime call the wrong slot, so the list must match the
    /// COM definition exactly. The GUID is the interface id used by QueryInterface. EditorBrowsable
    /// Never only hides the type from IntelliSense.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("45705687-77B7-4EB2-99DF-C8FCA330C182")]
    internal interface IVoxelLayerSync
    {
        /// <summary>
        /// Passes four arrays in one call, so several isosurface items can change in one
        /// notification. The signature fixes no length relation between the arrays; matching them
        /// is left to the caller and the implementer.
        /// </summary>
        void OnIsosurfacePropertyChanged(int repositoryID, string mapPath, string layerPath, string[] variableNames, int[] itemIndices, VoxelIsosurfaceProperty[] properties, object[] values);

        /// <summary>
        /// Hands over the new isosurface as an IIsosurfaceInterop object, whereas static sections
        /// are created from XML strings further down.
        /// </summary>
        void OnIsosurfaceCreated(int repositoryID, string mapPath, string layerPath, IIsosurfaceInterop isosurfaceInterop);

        /// <summary>
        /// Same shape as OnIsosurfaceCreated, plus an int index that identifies which isosurface's
        /// definition was replaced.
        /// </summary>
        void OnIsosurfaceDefinitionUpdated(int repositoryID, string mapPath, string layerPath, int index, IIsosurfaceInterop isosurfaceInterop);

        /// <summary>
        /// Removal is keyed by parallel-looking arrays of variable names and item indices, so one
        /// call can remove isosurfaces across several variables.
        /// </summary>
        void OnIsosurfaceRemoved(int repositoryID, string mapPath, string layerPath, string[] variableNames, int[] itemIndices);

        /// <summary>
        /// Slices and dynamic sections share IVoxelPlaneInterop, so the same plane accessors serve
        /// both kinds.
        /// </summary>
        void OnVoxelSliceCreated(int repositoryID, string mapPath, string layerPath, int index, IVoxelPlaneInterop sliceInterop);
        /// <summary>
        /// The first parameter is named projectID here, as in the other Removed and
        /// SelectionChanged callbacks, while most methods say repositoryID. Parameter names do not
        /// affect COM binding; only position and type do. The index array lets several slices go in
        /// one call.
        /// </summary>
        void OnVoxelSliceRemoved(int projectID, string mapPath, string layerPath, int[] index);

        /// <summary>
        /// Unlike the isosurface variant, a single VoxelSliceProperty applies to every item in
        /// itemIndices, with one entry per item in values as far as the signature shows.
        /// </summary>
        void OnVoxelSlicePropertyChanged(int repositoryID, string mapPath, string layerPath, int[] itemIndices, VoxelSliceProperty property, object[] values);

        /// <summary>
        /// Carries the slice XML together with position, maxPosition, orientation and tilt as
        /// separate doubles, so a receiver need not parse the XML to read the plane placement.
        /// updateViaGUI is a bool parameter, which COM interop marshals as VARIANT_BOOL by default.
        /// </summary>
        void OnVoxelSliceUpdated(int repositoryID, string mapPath, string layerPath, int index, string voxelLayerSliceXml, bool updateViaGUI, double position, double maxPosition, double orientation, double tilt);
        void OnVoxelSliceSelectionChanged(int projectID, string mapPath, string layerPath, int currentSelectedSliceIndex);

        /// <summary>
        /// The new static section arrives as an XML string, not as an interop object.
        /// </summary>
        void OnVoxelStaticSectionCreated(int repositoryID, string mapPath, string layerPath, int index, string voxelLayerSectionXML);

        /// <summary>
        /// Follows the slice pattern: one property kind for all indexed items and an object array
        /// of values, each boxed and marshaled as a VARIANT.
        /// </summary>
        void OnVoxelStaticSectionPropertyChanged(int repositoryID, string mapPath, string layerPath, int[] itemIndices, VoxelStaticSectionProperty property, object[] values);

        void OnVoxelStaticSectionsRemoved(int projectID, string mapPath, string layerPath, int[] index);

        /// <summary>
        /// Bulk creation pairs each item index with one XML string; the two arrays are separate
        /// parameters, so their lengths are not tied by the signature.
        /// </summary>
        void OnVoxelStaticSectionsCreatedFromXml(int repositoryID, string mapPath, string layerPath, int[] itemIndices, string[] voxelStaticSectionXMLs);

        /// <summary>
        /// Dynamic sections are handed over through the same IVoxelPlaneInterop used for slices at
        /// creation.
        /// </summary>
        void OnVoxelDynamicSectionCreated(int repositoryID, string mapPath, string layerPath, int index, IVoxelPlaneInterop voxelDynamicSectionInterop);

        void OnVoxelDynamicSectionPropertyChanged(int repositoryID, string mapPath, string layerPath, int[] itemIndices, VoxelDynamicSectionProperty property, object[] values);

        void OnVoxelDynamicSectionsRemoved(int projectID, string mapPath, string layerPath, int[] index);

        /// <summary>
        /// Mirrors OnVoxelStaticSectionsCreatedFromXml for dynamic sections.
        /// </summary>
        void OnVoxelDynamicSectionsCreatedFromXml(int repositoryID, string mapPath, string layerPath, int[] itemIndices, string[] voxelDynamicSectionXMLs);

        void OnVoxelDynamicSectionSelectionChanged(int projectID, string mapPath, string layerPath, int currentSelectedDynamicSectionIndex);

        /// <summary>
        /// Has the same parameter list as OnVoxelSliceUpdated, so code handling both can share its
        /// unpacking of position, maxPosition, orientation and tilt.
        /// </summary>
        void OnVoxelDynamicSectionUpdated(int repositoryID, string mapPath, string layerPath, int index, string voxelDynamicSectionXML, bool updateViaGUI, double position, double maxPosition, double orientation, double tilt);

        /// <summary>
        /// Statistics are delivered per variable name as an IVoxelVariableStatisticsInterop object.
        /// </summary>
        void OnVoxelStatisticsUpdated(int repositoryID, string mapPath, string layerPath, string variable, IVoxelVariableStatisticsInterop variableStatisticsInterop);

        /// <summary>
        /// Unique values arrive as a string array of color XML and an int array of values, the same
        /// int type used for most frequent values in the statistics interface.
        /// </summary>
        void OnVoxelUniqueValuesAdded(int repositoryID, string mapPath, string layerPath, string variable, string[] colorXMLs, int[] values);

        /// <summary>
        /// This and the next two callbacks identify the layer by an int layerID instead of a layer
        /// path; OnVoxelStaticSectionDefinitionUpdated returns to the path form.
        /// </summary>
        void OnVoxelSliceEditToolChanged(int repositoryID, string mapPath, int layerID, VoxelEditTool tool);
        /// <summary>
        /// Reports two independent bool conditions in one call, so a receiver can see both at once
        /// rather than one per notification.
        /// </summary>
        void OnVoxelDrawStateChanged(int repositoryID, string mapPath, int layerID, bool invalidSpatialReference, bool invalidRenderingMode);
        /// <summary>
        /// Names a static section by index and adds a time index, matching the time index exposed
        /// by IVoxelStaticSectionInterop.
        /// </summary>
        void OnVoxelStaticSectionRasterUpdated(int repositoryID, string mapPath, int layerID, int index, int timeIndex);
        void OnVoxelStaticSectionDefinitionUpdated(int repositoryID, string mapPath, string layerPath, int index, string definitionXml);
    }

    /// <summary>
    /// Public, unlike the other voxel interfaces here, and bound by the same vtable-order rule.
    /// Every value is exposed as a Get/Set method pair rather than a C# property, so each accessor
    /// occupies its own slot in the order written.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("BAF7B11B-73C2-46FC-9008-3D30AC33800B")]
    public interface IVoxelPlaneInterop
    {
        /// <summary>
        /// Marshals the returned string as a BSTR; the runtime copies it into a managed string and
        /// frees the BSTR.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);

        bool GetVisible();
        void SetVisible(bool isVisible);

        /// <summary>
        /// WKSPointZ is passed and returned by value, so the caller receives a copy of the point
        /// struct.
        /// </summary>
        WKSPointZ GetPosition();
        void SetPosition(WKSPointZ position);

        WKSPointZ GetNormal();
        void SetNormal(WKSPointZ normal);

        /// <summary>
        /// The distance along the normal and its maximum are separate accessors, so a caller that
        /// moves the plane reads the maximum itself to stay in range.
        /// </summary>
        double GetDistanceAlongNormal();
        void SetDistanceAlongNormal(double distance);

        double GetMaxDistanceAlongNormal();
        void SetMaxDistanceAlongNormal(double maxPosition);

        double GetOrientation();
        void SetOrientation(double orientation);

        double GetTilt();
        void SetTilt(double tilt);

        /// <summary>
        /// Returns the id as a string, whereas IVoxelStaticSectionInterop and IVoxelVolumeInterop
        /// use an int GetID.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetId();
        void SetId(string id);
    }

    /// <summary>
    /// Static-section accessors. Besides geometry, they add an expanded state, a variable name, a
    /// raster URI and a time index. The slot order again follows declaration order.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("DAF008B9-A385-4771-8FF6-205658332392")]
    internal interface IVoxelStaticSectionInterop
    {
        int GetID();
        void SetID(int ID);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);

        /// <summary>
        /// SuppressMessage only silences the CA1720 naming rule in code analysis; it has no effect
        /// on marshaling or at run time.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        bool GetVisible();
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        void SetVisible(bool isVisible);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        bool GetExpanded();
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        void SetExpanded(bool isExpanded);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetVariable();
        void SetVariable(string variable);

        /// <summary>
        /// Position and normal are both WKSPointZ values; the interface does not state whether the
        /// normal is unit length.
        /// </summary>
        WKSPointZ GetPosition();
        void SetPosition(WKSPointZ position);

        WKSPointZ GetNormal();
        void SetNormal(WKSPointZ normal);

        /// <summary>
        /// The raster URI comes back as a BSTR and is set as a plain string parameter, which COM
        /// interop also marshals as BSTR by default.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetRasterURI();
        void SetRasterURI(string rasterURI);

        int GetTimeIndex();
        void SetTimeIndex(int timeIndex);
    }

    /// <summary>
    /// The Guid and InterfaceType attributes appear in a different order than on the other
    /// interfaces; attribute order has no effect.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("E2C35F71-37BE-4265-AC70-275FA9D37A67")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IVoxelVariableInterop
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDescription();
        void SetDescription(string description);

        /// <summary>
        /// Data type and precision use CIM enum types, which marshal as their underlying integers.
        /// </summary>
        ArcGIS.Core.Internal.CIM.VoxelVariableDataType GetDataType();
        void SetDataType(ArcGIS.Core.Internal.CIM.VoxelVariableDataType dataType);

        ArcGIS.Core.Internal.CIM.VoxelVariablePrecision GetPrecision();
        void SetPrecision(ArcGIS.Core.Internal.CIM.VoxelVariablePrecision precision);

        /// <summary>
        /// Three estimation doubles sit beside the single precision setting, one for each of low,
        /// medium and high, so all three can be read without changing GetPrecision.
        /// </summary>
        double GetLowPrecisionEstimation();
        void SetLowPrecisionEstimation(double precisionEstimation);

        double GetMediumPrecisionEstimation();
        void SetMediumPrecisionEstimation(double precisionEstimation);

        double GetHighPrecisionEstimation();
        void SetHighPrecisionEstimation(double precisionEstimation);

        /// <summary>
        /// Signature is a BSTR paired with an int version through separate accessors, so a caller
        /// that updates one must set the other itself.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSignature();
        void SetSignature(string signature);

        int GetSignatureVersion();
        void SetSignatureVersion(int signatureVersion);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetRenderer();
        void SetRenderer(string renderer);

        /// <summary>
        /// Returns a nested COM interface, so the statistics object is reached through this
        /// variable rather than passed by value.
        /// </summary>
        IVoxelVariableStatisticsInterop GetStatistics();
        void SetStatistics(IVoxelVariableStatisticsInterop statistics);

        /// <summary>
        /// The no-data value is a long next to a separate bool flag, so this interface reserves no
        /// long value to mean none.
        /// </summary>
        long GetNoDataValue();
        void SetNoDataValue(long noDataValue);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        bool GetHasNoDataValue();
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        void SetHasNoDataValue(bool hasNoDataValue);

        /// <summary>
        /// Legend groups and isosurfaces are exchanged as arrays of interface pointers.
        /// </summary>
        ILegendGroupInterop[] GetLegendGroups();
        void SetLegendGroups(ILegendGroupInterop[] groups);

        IIsosurfaceInterop[] GetIsosurfaces();
        void SetIsosurfaces(IIsosurfaceInterop[] isosurfaceInterops);

        /// <summary>
        /// Holds an int volume id alongside the variable's own data.
        /// </summary>
        int GetVolumeId();
        void SetVolumeId(int volumeId);

        /// <summary>
        /// The data unit is a free-form BSTR, not an enum.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDataUnit();
        void SetDataUnit(string dataUnit);
    }

    /// <summary>
    /// Statistics accessors: the overall minimum and maximum and a separate distribution minimum
    /// and maximum, mean, standard deviation, a distribution array, and most frequent values with
    /// their counts.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("A8C72EDA-6D59-415D-8D5C-939CD6EF5B7E")]
    internal interface IVoxelVariableStatisticsInterop
    {
        double GetMinimumValue();
        void SetMinimumValue(double minimumValue);

        double GetMaximumValue();
        void SetMaximumValue(double maximumValue);

        double GetDistributionMinimumValue();
        void SetDistributionMinimumValue(double distributionMinimumValue);

        double GetDistributionMaximumValue();
        void SetDistributionMaximumValue(double distributionMaximumValue);

        /// <summary>
        /// The distribution is a double array with its own minimum and maximum accessors, distinct
        /// from GetMinimumValue and GetMaximumValue.
        /// </summary>
        double[] GetDistribution();
        void SetDistribution(double[] distribution);

        double GetMean();
        void SetMean(double mean);

        double GetStandardDeviation();
        void SetStandardDeviation(double standardDeviation);

        /// <summary>
        /// Most frequent values are ints and their counts are longs, set through two separate
        /// accessors, so a count can exceed int.MaxValue and keeping the arrays aligned is up to
        /// the caller.
        /// </summary>
        int[] GetMostFrequentValues();
        void SetMostFrequentValues(int[] mostFrequentValues);

        long[] GetMostFrequentValuesCounts();
        void SetMostFrequentValuesCounts(long[] mostFrequentValuesCounts);
    }

    /// <summary>
    /// The volume is the root of the voxel tree: an int id, a name, a signature, and arrays of
    /// variables, variable profiles, dynamic sections and slices.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("34C897F9-23EB-4A44-8C3F-F713F67C457D")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IVoxelVolumeInterop
    {
        int GetID();
        void SetID(int id);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);

        /// <summary>
        /// Variables and variable profiles are both IVoxelVariableInterop arrays, so the same
        /// accessor set describes each.
        /// </summary>
        IVoxelVariableInterop[] GetVariables();
        void SetVariables(IVoxelVariableInterop[] variables);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSignature();
        void SetSignature(string signature);

        /// <summary>
        /// Dynamic sections and slices are both IVoxelPlaneInterop arrays, matching the plane
        /// objects passed by the create callbacks.
        /// </summary>
        IVoxelPlaneInterop[] GetDynamicSections();
        void SetDynamicSections(IVoxelPlaneInterop[] dynamicSectionInterops);

        IVoxelPlaneInterop[] GetSlices();
        void SetSlices(IVoxelPlaneInterop[] sliceInterops);

        IVoxelVariableInterop[] GetVariableProfiles();
        void SetVariableProfiles(IVoxelVariableInterop[] varibleProfiles);
    }

    /// <summary>
    /// Values 0 to 9 come in Time and Duration pairs for create, full update, partial update,
    /// recreate and drop; for example 4 is partial update time and 5 its duration.
    /// </summary>
    internal enum IndexUpdateInfo
    {
        esriIUICreateIndexTime = 0,
        esriIUICreateIndexDuration = 1,
        esriIUIFullIndexUpdateTime = 2,
        esriIUIFullIndexUpdateDuration = 3,
        esriIUIPartialIndexUpdateTime = 4,
        esriIUIPartialIndexUpdateDuration = 5,
        esriIUIRecreateIndexTime = 6,
        esriIUIRecreateIndexDuration = 7,
        esriIUIDropIndexTime = 8,
        esriIUIDropIndexDuration = 9,
        /// <summary>
        /// From 10 on, the members stand alone and no longer alternate Time and Duration.
        /// </summary>
        esriIUIIndexUpdateDuration = 10,
        esriIUIDefinitionModificationTime = 11,
        esriIUIUpdateIsConnectedTime = 12
    }

    /// <summary>
    /// A C# struct is sequentially laid out by default, so these six BSTR fields are marshaled in
    /// the order written and must not be reordered.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct LRSEventInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string FromMeasureFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ToMeasureFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string FromRouteIDFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ToRouteIDFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string FromDateFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ToDateFieldName;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct LRSRouteInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RouteIDFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string FromDateFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ToDateFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string TableConnectionXML;

        /// <summary>
        /// Gap calibration type and offset are carried as strings, so any numeric meaning has to be
        /// parsed by the reader.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string GapCalibrationType;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string GapCalibrationOffset;

        /// <summary>
        /// Units of measure are likewise a BSTR rather than an enum.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string UnitsOfMeasure;

        /// <summary>
        /// This array field has no MarshalAs attribute, so the runtime's default marshaling for an
        /// array field applies.
        /// </summary>
        public string[] EventNamesArray;
    }

    /// <summary>
    /// Zero is UnknownLayerType, so a default-initialized LayerInfo reports an unknown layer type.
    /// </summary>
    internal enum LayerDataSourceType
    {
        UnknownLayerType = 0,
        CadDataSourceType = 1,
        BimFileDataSourceType = 2
    }

    /// <summary>
    /// A Flags enum backed by a byte: the two bits combine, UsesBins | UsesClusters = 0x3, and at
    /// most eight flags fit.
    /// </summary>
    [System.Flags]
    public enum LayerHitResultFlags : byte
    {
        None = 0,
        UsesBins = 0x1,
        UsesClusters = 0x2,
    }

    /// <summary>
    /// Sequentially laid out: an int project id, two BSTR URIs and an enum that marshals as its
    /// underlying int.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct LayerInfo
    {
        public int ProjectID;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string MapURI;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string URI;

        public LayerDataSourceType LayerType;
    }

    /// <summary>
    /// Values are positional, from SymbolLegendGroup = 0 to EmptyLegendGroup = 6, so inserting a
    /// member shifts every later value.
    /// </summary>
    internal enum LegendGroupType
    {
        SymbolLegendGroup,
        SymbolDuplicatedByVisualVariableLegendGroup,
        TransparencyVisualVariableLegendGroup,
        ColorVisualVariableLegendGroup,
        SizeVisualVariableLegendGroup,
        RotationVisualVariableLegendGroup,
        EmptyLegendGroup
    }

    /// <summary>
    /// Positional values from ReadCached = 0 to Remultiply = 4.
    /// </summary>
    public enum LevelComputeMethod
    {
        ReadCached,
        ReadCachedOrRequery,
        RequeryFromData,
        RequeryFromDataNoRecache,
        Remultiply
    }

    /// <summary>
    /// This enumeration defines which property or collection to retrieve for a link chart entity.
    /// </summary>
    public enum LinkChartEntityProperty
    {
        /// <summary>
        /// The values do not follow declaration order: Expanded is 19 and LayerURI is 20, yet both
        /// come before KeyField. The numbers are the contract, so a new member needs an unused
        /// number, not the next position.
        /// </summary>
        /// <remarks>NodeSymbolReferenceXml: the other version's name of the node's override symbol (its symbol reference, as XML).</remarks>
        NodeSymbolReferenceXml = DrawingInfo_OverrideSymbol,
        /// <summary>
        /// Every number from 0 to 23 is taken, with 11 and 15 also reached through aliases, so the
        /// next free value is 24.
        /// </summary>
        Any = 0,
        Id = 1,
        Name = 2,
        LayerURI = 20,
        Expanded = 19,
        KeyField = 3,
        LabelFieldName = 4,
        NonSpatial = 5,
        KeyFields = 21,
        DrawingInfo_CollapseDuplicates = 6,
        DrawingInfo_ShowNodeFrames = 7,
        DrawingInfo_OverrideOverviewSymbolColor = 8,
        DrawingInfo_OverviewSymbolColor = 9,
        DrawingInfo_NodeSymbology = 10,
        /// <summary>
        /// NodeSymbolReferenceXml shares the value 11. C# resolves an enum initializer that refers
        /// to a later member, and with two names on one value, Enum.ToString and Enum.GetName may
        /// return either name, so compare values, not names.
        /// </summary>
        DrawingInfo_OverrideSymbol = 11,
        LabelingInfo_ShowLabels = 12,
        LabelingInfo_FontColor = 13,
        LabelingInfo_BackgroundColor = 14,
        /// <summary>
        /// LabelFontName shares the value 15, so the same caveat about name lookup applies.
        /// </summary>
        LabelingInfo_FontFamilyName = 15,
        LabelingInfo_FontStyleName = 16,
        LabelingInfo_FontType = 17,
        LabelingInfo_FontSize = 18,
        /// <remarks>LabelFontName: the other version's name of the labels' font family name.</remarks>
        LabelFontName = LabelingInfo_FontFamilyName,
        InvalidateSymbologyCache = 22,
        InvalidateNodeCache = 23
    }

    /// <summary>
    /// This enumeration defines which property or collection to retrieve for a link chart filter group.
    /// </summary>
    public enum LinkChartFilterGroupProperty
    {
        /// <summary>
        /// Positional values 0 to 5, with Filters = 5.
        /// </summary>
        Any,
        Id,
        Name,
        Description,
        Enabled,
        Filters
    }

    /// <summary>
    /// This enumeration defines which property or collection to retrieve for a link chart filter.
    /// </summary>
    public enum LinkChartFilterProperty
    {
        /// <summary>
        /// Positional values 0 to 14; for example FilterStage = 6 and PropertyFilter_DataType = 14.
        /// </summary>
        Any,
        Id,
        Name,
        Description,
        Enabled,
        IsExclusion,
        FilterStage,
        FilterType,
        FilterScope,
        TargetIds,
        ValueSetURI,
        ValueSet,
        FieldFilter_Field,
        FieldFilter_FieldType,
        PropertyFilter_DataType
    }

    /// <summary>
    /// Each member is a distinct bit, so filters combine; Entity | Geometry = 9 selects entities
    /// that have non-null geometry.
    /// </summary>
    [System.Flags]
    public enum LinkChartLayerFlag
    {
        None = 0, // No filtering.
        Entity = 1, // Entities only.
        Relationship = 2, // Relationships only.
        Group = 4, // Groups only.
        Geometry = 8, // Entities or Relationships that have non-null geometry.
        UtilityNetwork = 16, // Entities with UN association.
    }

    /// <summary>
    /// This enumeration defines which property or collection to retrieve for a link chart.
    /// </summary>
    public enum LinkChartProperty
    {
        /// <summary>
        /// The values 6 and 8 are not assigned, so a new member's number has to avoid every value
        /// listed here.
        /// </summary>
        Any = 0,
        GraphMLURI = 1,
        LayoutAlgorithm = 2,
        Locked = 3,
        InteractiveLayoutMode = 4,
        FilterByMinLinks = 5,
        MinLinks = 7,
        Viewport = 9,
        LinkChartFilterGroups = 10,
        InvalidateNodeCache = 11
    }

    /// <summary>
    /// This enumeration defines which property or collection to retrieve for a link chart relationship.
    /// </summary>
    public enum LinkChartRelationshipProperty
    {
        /// <summary>
        /// Every number from 0 to 24 is used and 14 also has the alias LabelFontName, so the next
        /// free value is 25. As with the entity enum, declaration order is not value order.
        /// </summary>
        Any = 0,
        Id = 1,
        Name = 2,
        Expanded = 19,
        SourceEntityId = 3,
        SourceBackingField = 4,
        TargetEntityId = 5,
        TargetBackingField = 6,
        DrawingInfo_ShowDirection = 7,
        DrawingInfo_LinkColor = 8,
        DrawingInfo_LinkWidth = 9,
        DrawingInfo_LinkDashStyle = 10,
        LabelingInfo_ShowLabels = 11,
        LabelingInfo_FontColor = 12,
        LabelingInfo_BackgroundColor = 13,
        LabelingInfo_FontFamilyName = 14,
        LabelingInfo_FontStyleName = 15,
        LabelingInfo_FontType = 16,
        LabelingInfo_FontSize = 17,
        /// <remarks>LabelFontName: the other version's name of the labels' font family name.</remarks>
        LabelFontName = LabelingInfo_FontFamilyName,
        LabelingInfo_LabelPlacement = 18,
        KeyType = 21,
        LabelingInfo_DefaultLabel = 20,
        MapMemberURI = 22,
        SourceEntityKeyField = 23,
        TargetEntityKeyField = 24,
    }

    /// <summary>
    /// Flags enum backed by uint with four single-bit members; None = 0 means no flag is set.
    /// </summary>
    [System.Flags]
    internal enum MapMemberInteropFlags : uint
    {
        None = 0,
        CatalogLayerTransients = 0x1,
        OutOfProcSource = 0x2,
        SubtypeValueMember = 0x4,
        KnowledgeGraphRelatedLayer = 0x8
    }

    /// <summary>
    /// Positional values from Layer = 0 to Timeline = 4.
    /// </summary>
    public enum MapMemberType
    {
        Layer,
        StandaloneTable,
        StandaloneVideo,
        LinkChart,
        Timeline
    }

    /// <summary>
    /// Holds information about a viewpoint for a map view (optionally with exploratory analysis symbology properties)
    /// </summary>
    public struct MapViewParameters
    {
        /// <summary>
        /// The viewpoint camera.
        /// </summary>
        public ArcGIS.Desktop.Mapping.CameraViewpoint viewPoint;
        /// <summary>
        /// Exploratory analysis symbology properties.
        /// </summary>
        public ArcGIS.Desktop.Internal.Mapping.esriBGLExploratoryAnalysisProps analysisProps;
    }

    /// <summary>
    /// Each value is an HRESULT. Bit 31 marks failure, the 0x0004 facility field is FACILITY_ITF,
    /// and the low 16 bits are the code. The literal exceeds int.MaxValue as a uint, so
    /// unchecked((int)...) reinterprets the bits: 0x80040201 becomes -2147220991, which is what
    /// COMException.HResult holds.
    /// </summary>
    public enum MappingErrorCodes
    {
        E_FAIL_MOVEMAPMEMBER = unchecked((int)0x80040201),
        E_FAIL_REMOVEMAPMEMBER = unchecked((int)0x80040202),
        E_MAP_NOTINREPOSITORY = unchecked((int)0x80040203),
        E_MAPMEMBER_NOTINREPOSITORY = unchecked((int)0x80040204),
        E_MAPMEMBER_NOTINCONTAINER = unchecked((int)0x80040205),
        E_INVALID_WEBMAP = unchecked((int)0x80040206),
        E_FAIL_TO_CREATE_URI_LAYER = unchecked((int)0x80040207),
        E_FAIL_TO_ADD_DATA = unchecked((int)0x80040208),
        E_FAIL_TO_COMPUTE_BINDVAR = unchecked((int)0x80040209),
        /// <summary>
        /// The values are hex, so 0x80040209 is followed by 0x8004020A, not 0x80040210; the next
        /// member takes 0x8004020A.
        /// </summary>
        E_MATERIALIZEDVIEW_INVALID_SQL_PARAMETER = unchecked((int)0x80040210),
        E_FAIL_TO_CREATE_REPLICA = unchecked((int)0x8004020A),
        E_FAIL_TO_SYNCHRONIZE_REPLICA = unchecked((int)0x8004020B),
        E_FAIL_ELEVATION_SOURCE_INVALID = unchecked((int)0x8004020C),
        E_FAIL_ELEVATION_SOURCE_EXISTS = unchecked((int)0x8004020D),
        E_INVALID_MOBILESCENE = unchecked((int)0x8004020E),
        /// <summary>
        /// From here on the codes are not contiguous and not in value order; 0x80042810 is declared
        /// before 0x8004280F, so check for an unused code before adding one.
        /// </summary>
        E_FAIL_QUERYCLASS_INVALIDSRID = unchecked((int)0x80042810),
        E_FAIL_QUERYCLASS_NULLGEOMETRY = unchecked((int)0x8004280F),
        E_FAIL_QUERYDESCRIPTION_OIDFIELDSMISSING = unchecked((int)0x80042808),
        E_VERSION_BEING_EDITED = unchecked((int)0x8004110D),
        E_SERIALIZATION_LOCK_IN_PROGRESS = unchecked((int)0x800432F4),
        E_LOCK_CONFLICT = unchecked((int)0x8004022D),
        E_MS_PROVIDER_NOT_REGISTERED = unchecked((int)0x80043063),
        E_EXCEL_READING_TIMEOUT = unchecked((int)0x80043067),
        E_FAIL_ELEVATION_SOURCE_UNKNOWN_SR = unchecked((int)0x80043017),
        E_GRAPHIC_ELEMENT_COUNT_LIMIT_REACHED = unchecked((int)0x80043018),
        E_GRAPHIC_ELEMENT_SIZE_LIMIT_REACHED = unchecked((int)0x80043019),
        E_FAIL_ELEVATION_SOURCE_INVALID_RASTERBANDS = unchecked((int)0x8004301B),
        E_PICTURE_ELEMENT_SIZE_LIMIT_REACHED = unchecked((int)0x8004301E),
        // Appended: the map's layer limit reached (the layout exception translator reads it; no file gives its number).
        esriIMappingLayerLimit = unchecked((int)0x8004301F),
        // Appended: the presentation's limits (its element count, its element storage, a picture's size): the presentation
        // reads them by these names; they stand for the graphic element limits above, which the engine raises for the page graphics.
        PresentationVariableReachMaximum = E_GRAPHIC_ELEMENT_COUNT_LIMIT_REACHED,
        /// <summary>
        /// This alias shares its value with E_GRAPHIC_ELEMENT_SIZE_LIMIT_REACHED, and the alias on
        /// the next line shares with E_PICTURE_ELEMENT_SIZE_LIMIT_REACHED. Converting the value to
        /// a name may yield either member.
        /// </summary>
        PresentationVariableReachSizeLimit = E_GRAPHIC_ELEMENT_SIZE_LIMIT_REACHED,
        PresentationPictureSizeExceeded = E_PICTURE_ELEMENT_SIZE_LIMIT_REACHED,
    }

    /// <summary>
    /// Explicit values 0 to 3.
    /// </summary>
    internal enum MosaicSubLayerType
    {
        Boundary = 0,
        Footprint = 1,
        Image = 2,
        Seamline = 3
    }

    internal enum NetworkEdgeConnectivityPolicy
    {
        /// <summary>
        /// Zero is esriNECPAnyVertex, so a default-initialized value means any vertex.
        /// </summary>
        esriNECPAnyVertex = 0,
        esriNECPEndVertex = 1
    }

    /// <summary>
    /// Explicit values 0 to 7, so the declaration order could change without changing any value.
    /// </summary>
    internal enum NetworkSourceType
    {
        esriNSTNetworkSource = 0,
        esriNSTSystemJunction = 1,
        esriNSTJunctionFeature = 2,
        esriNSTEdgeFeature = 3,
        esriNSTTurnFeature = 4,
        esriNSTJunction = 5,
        esriNSTEdge = 6,
        esriNSTAssociation = 7,
    }

    internal enum OIErrorCode
    {
        /// <summary>
        /// HRESULTs in the same FACILITY_ITF layout as MappingErrorCodes, with codes 0xF001 to
        /// 0xF006 in their own range.
        /// </summary>
        InCorrectCamoriLength = unchecked((int)0x8004F001),
        MissingField = unchecked((int)0x8004F002),
        EmptyField = unchecked((int)0x8004F003),
        MissingFeatureAttachment = unchecked((int)0x8004F004),
        SequenceNavigationNextFeatureNotFound = unchecked((int)0x8004F005),
        TriangulatedMeasurementVertexMismatch = unchecked((int)0x8004F006),
    }

    internal enum PastePropertiesResult
    {
        /// <summary>
        /// Success is 0, so a default-initialized result reads as success.
        /// </summary>
        Success,
        Error_TypeMismatch,
        Error_GeometryMismatch,
        Error_Other,
    }

    /// <summary>
    /// Each target is one bit, Symbology = 1 up to VisibilityRange = 256, so targets combine with
    /// bitwise OR. There is no Flags attribute and no zero member, so a combination such as
    /// Symbology | Labeling formats as 3 in ToString.
    /// </summary>
    internal enum PastePropertiesTarget : uint
    {
        Symbology = (1 << 0),
        Labeling = (1 << 1),
        Popups = (1 << 2),
        DisplayFilters = (1 << 3),
        Fields = (1 << 4),
        Charts = (1 << 5),
        DefQueries = (1 << 6),
        DisplayExpression = (1 << 7),
        VisibilityRange = (1 << 8),
        /// <summary>
        /// 0xFFFF sets bits 0 to 15, covering the nine defined bits and seven unassigned ones, so a
        /// bit test against All succeeds for any target up to 1 &lt;&lt; 15.
        /// </summary>
        All = 0xFFFF
    }

    /// <summary>
    /// Count to StdDev are numbered 0 to 5 explicitly; the FloodSim members continue positionally,
    /// FloodSim_Width = 6 through FloodSim_CurrentAmount = 14.
    /// </summary>
    internal enum PopupFieldFunction
    {
        Count = 0,
        Min = 1,
        Max = 2,
        Sum = 3,
        Mean = 4,
        StdDev = 5,
        FloodSim_Width,
        FloodSim_Height,
        FloodSim_Length,
        FloodSim_Area,
        FloodSim_Diameter,
        FloodSim_Slope,
        FloodSim_CurrentFlowRate,
        FloodSim_MaximumIntake,
        FloodSim_CurrentAmount
    }

    /// <summary>
    /// Sequentially laid out. VariantBool makes each bool a 16-bit VARIANT_BOOL (-1 true, 0 false),
    /// whereas a struct bool field without it marshals as a 4-byte BOOL, so removing the attribute
    /// changes the layout.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public struct PopupInfoDescription
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string popupInfoXml;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string defaultPopupInfoXml;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool isEnabled;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string displayField;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string subtypeField;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool usesPopupFields;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool supportsExpressions;
    }

    /// <summary>
    /// Defines the various cardinality of the popup related records
    /// </summary>
    public enum PopupRelateCardinality
    {
        /// <summary>
        /// Positional values 0 to 2.
        /// </summary>
        OneToOne,
        OneToMany,
        ManyToMany,
    }

    /// <summary>
    /// The popup themes
    /// </summary>
    public enum PopupTheme
    {
        /// <summary>
        /// The classic theme.
        /// </summary>
        Classic,
        /// <summary>
        /// The light theme.
        /// </summary>
        Light,
        /// <summary>
        /// The dark theme.
        /// </summary>
        Dark
    }

    /// <summary>
    /// Sequentially laid out: strings as BSTR, bools as VARIANT_BOOL, an enum as its underlying
    /// int, and an interface-typed field passed as a COM interface pointer, so field order must
    /// match the unmanaged struct.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct QueryUniqueValueArgs
    {
        public int repositoryID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string mapURI;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string layerURI;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string colorRampXML;
        /// <summary>
        /// The three value fields are separate BSTRs, not an array; an expression and its alias
        /// follow.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string valueFieldOne;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string valueFieldTwo;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string valueFieldThree;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string expression;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string expressionAlias;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string updatedIdentifierGUID;
        public double scale;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool generateAllValues;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool generateCounts;
        public ArcGIS.Desktop.Internal.Mapping.RendererTarget target;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool regenerateSymbols;
        /// <summary>
        /// The payload is an interface reference, so the struct holds a COM pointer rather than a
        /// copy of the renderer data.
        /// </summary>
        public ICIMPayload rendererPayload;
    }

    /// <summary>
    /// Three angles, three scales, then two WKSPointZ values laid out inline in that order.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct RSTProperties
    {
        public double xAngle;
        public double yAngle;
        public double zAngle;
        public double xScale;
        public double yScale;
        public double zScale;
        public WKSPointZ translation;
        public WKSPointZ pivotPoint;
    }

    /// <summary>
    /// Numbering starts at 1, so default(RuleType) is 0, which is not a named member; a check for
    /// unset values has to test for 0 explicitly.
    /// </summary>
    internal enum RuleType
    {
        Attribute = 1,
        EdgeConnectivity = 2,
        JunctionConnectivity = 3,
        Spatial = 4,
        Relationship = 5,
        Topology = 6,
        AttributeConnectivityRule = 7,
    }

    internal enum SceneLayerPackageType
    {
        /// <summary>
        /// Undefined is -1, not 0, so a default-initialized value is Object3D rather than
        /// Undefined.
        /// </summary>
        Undefined = -1,
        Object3D = 0,
        Point = 1,
        IntegratedMesh = 2,
        PointCloud = 3,
        Building = 4
    }

    /// <summary>
    /// Each renderer is one bit (Simple = 1 up to BivariateChoropleth = 1 &lt;&lt; 14 = 16384), so
    /// sets combine: Simple | UniqueValue = 3. There is no Flags attribute, so combined values
    /// format as numbers.
    /// </summary>
    public enum SupportedRenderers
    {
        None = 0,
        Simple = 1 << 0,
        UniqueValue = 1 << 1,
        GraduatedColors = 1 << 2,

        GraduatedSymbols = 1 << 3,
        Proportional = 1 << 4,
        DotDensity = 1 << 5,

        ChartPie = 1 << 6,
        ChartBar = 1 << 7,
        ChartStacked = 1 << 8,

        Rule = 1 << 9,

        Representation = 1 << 10,

        Dictionary = 1 << 11,
        HeatMap = 1 << 12,

        UnclassedChoropleth = 1 << 13,
        BivariateChoropleth = 1 << 14,

        /// <summary>
        /// int.MaxValue sets bits 0 to 30, so All contains every defined renderer and any later one
        /// up to 1 &lt;&lt; 30.
        /// </summary>
        All = int.MaxValue  // all renderers
    }

    internal enum SurfaceZsStatusInterop
    {
        /// <summary>
        /// Ok is 0, so a default-initialized status reads as Ok.
        /// </summary>
        Ok = 0,
        NoSource = 1,
        Cancelled = 2,
        OutsideDomain = 3,
        CalculationError = 4,
        InvalidState = 5,
    }

    internal enum TierDefinition
    {
        /// <summary>
        /// Explicit values 0 to 2, with esriTDNone at 0.
        /// </summary>
        esriTDNone = 0,
        esriTDHierarchical = 1,
        esriTDPartitioned = 2
    }

    internal enum TierTopologyType
    {
        /// <summary>
        /// Starts at 1, so 0 is not a named member.
        /// </summary>
        esriTTTRadial = 1,
        esriTTTMesh = 2
    }

    internal enum TrajectorySubLayerType
    {
        /// <summary>
        /// Explicit values 0 and 1.
        /// </summary>
        Footprint = 0,
        Point = 1
    }

    /// <summary>
    /// Specifies the various UniqueValue renderer generation modes
    /// </summary>
    public enum UniqueValueGenerationMode
    {
        /// <summary>
        /// No unique value renderer generation
        /// </summary>
        None,

        /// <summary>
        /// Static generation
        /// </summary>
        Static,

        /// <summary>
        /// Dynamic generation
        /// </summary>
        Dynamic,

        /// <summary>
        /// Generation as the layer's service does it by default (a scene layer without a feature service)
        /// </summary>
        Default
    }

    /// <summary>
    /// Positional values 0 to 6, with Renderer = 0 the default and SizeVisualVariable_AllAxes = 6.
    /// </summary>
    public enum UseClassBreaksPropertiesFrom
    {
        /// <summary>
        /// Use the data type and whether the values are min and max as is.
        /// </summary>
        Renderer,
        /// <summary>
        /// The data type and whether the values are min and max are set from a color visual variable in the class breaks renderer.
        /// </summary>
        ColorVisualVariable,
        /// <summary>
        /// The data type and whether the values are min and max are set from a size visual variable in the class breaks renderer, using the visualization target: Height.
        /// </summary>
        SizeVisualVariable_HeightAxis,
        /// <summary>
        /// The data type and whether the values are min and max are set from a size visual variable in the class breaks renderer, using the visualization target: Width.
        /// </summary>
        SizeVisualVariable_WidthAxis,
        /// <summary>
        /// The data type and whether the values are min and max are set from a size visual variable in the class breaks renderer, using the visualization target: Depth.
        /// </summary>
        SizeVisualVariable_DepthAxis,
        /// <summary>
        /// The data type and whether the values are min and max are set from a size visual variable in the class breaks renderer, using the visualization targets: Width and Depth.
        /// </summary>
        SizeVisualVariable_WidthAndDepthAxes,
        /// <summary>
        /// The data type and whether the values are min and max are set from a size visual variable in the class breaks renderer, using the visualization targets: Width, Depth and Height.
        /// </summary>
        SizeVisualVariable_AllAxes
    }

    internal enum UtilityNetworkAssociationType
    {
        /// <summary>
        /// Starts at 1, so 0 is not a named association type.
        /// </summary>
        esriUNATJunctionJunctionConnectivity = 1,
        esriUNATContainment = 2,
        esriUNATAttachment = 3,
    }

    internal enum UtilityNetworkFeatureClassUsageType
    {
        /// <summary>
        /// Explicit values 0 to 11, from esriUNFCUTDevice = 0 to esriUNFCUTStructureEdgeObject =
        /// 11.
        /// </summary>
        esriUNFCUTDevice = 0,
        esriUNFCUTJunction = 1,
        esriUNFCUTLine = 2,
        esriUNFCUTAssembly = 3,
        esriUNFCUTSubnetLine = 4,
        esriUNFCUTStructureJunction = 5,
        esriUNFCUTStructureLine = 6,
        esriUNFCUTStructureBoundary = 7,
        esriUNFCUTJunctionObject = 8,
        esriUNFCUTEdgeObject = 9,
        esriUNFCUTStructureJunctionObject = 10,
        esriUNFCUTStructureEdgeObject = 11
    }
}
