/*
 * Declares the COM interface through which managed code reads and changes labeling settings:
 * general and per-layer placement properties, label classes, barrier weights, the label engine,
 * dictionaries, key number groups, visibility, draft quality, annotation and dimension properties,
 * and annotation feature class creation. Most calls name their target by a repository or project
 * ID plus map and layer path strings. Structured settings cross as ICIMPayload objects or XML
 * strings, and a CIMPayloadFormat argument picks the payload encoding. Because the interface
 * derives from IUnknown, methods bind by vtable slot, so their order must match the native
 * declaration.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The GUID is the interface ID used when a COM object is cast to this interface; if the native
    /// object does not answer to it, the cast fails.
    /// </summary>
    [ComImport]
    [Guid("28304CE6-6E9D-4A5C-B763-100E86651666")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ILabelingService
    {
        /// <summary>
        /// Returns the map's general placement properties as a payload in the requested format;
        /// UpdateGeneralPlacementProperties takes a payload back for the same repository ID and map
        /// path.
        /// </summary>
        ICIMPayload QueryGeneralPlacementProperties(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            CIMPayloadFormat format);

        void UpdateGeneralPlacementProperties(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            ICIMPayload generalPlacementPropertiesPayload);

        /// <summary>
        /// The names come back as a SAFEARRAY of BSTR, marshalled to a managed string array, while
        /// QueryLayerLabelClassCollection returns the classes themselves as one payload.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] QueryLayerLabelClassNameCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath);

        ICIMPayload QueryLayerLabelClassCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            CIMPayloadFormat format);

        /// <summary>
        /// Selects one class of the layer by its name; the create, remove and rename methods below
        /// address classes the same way.
        /// </summary>
        ICIMPayload QueryLayerLabelClass(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string labelClassName,
            CIMPayloadFormat format);

        void UpdateLayerLabelClassCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            ICIMPayload labelClassesPayload);

        void CreateLayerLabelClass(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string labelClassName);

        /// <summary>
        /// Unlike CreateLayerLabelClass, which takes only a name, this also takes the class content
        /// as a payload and an integer position for it among the layer's classes.
        /// </summary>
        void AddLayerLabelClass(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string labelClassName,
            ICIMPayload labelClassPayload,
            int labelClassPosition);

        /// <summary>
        /// Several classes can be removed in one call by passing their names as a string array.
        /// </summary>
        void RemoveLayerLabelClass(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] labelClassNames);

        void RenameLayerLabelClass(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string oldLabelClassName,
            [MarshalAs(UnmanagedType.BStr)] string newLabelClassName);

        /// <summary>
        /// Names and insertion indices travel as two separate arrays; [In] on the names marks them
        /// as marshalled to the callee only, so no change to that array is copied back.
        /// </summary>
        void MoveLayerLabelClasses(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] [In] string[] labelClassNames,
            int[] insertionIndices);

        int QueryLayerBarrierWeight(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath);

        void UpdateLayerBarrierWeight(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            int weight);


        /// <summary>
        /// VariantBool marshals the result as a 16-bit VARIANT_BOOL, where true is -1, rather than
        /// a 4-byte BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryIsMaplexLabelEngine(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        /// <summary>
        /// Both the direction argument and the result cross as VARIANT_BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ChangeLabelEngine(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [In(), MarshalAs(UnmanagedType.VariantBool)] bool direction);

        /// <summary>
        /// Dictionaries move as XML strings: the file and table loaders return dictionary XML, and
        /// the two savers take it with a file path or a data connection XML string; none of these
        /// four takes a repository ID or map path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string LoadDictionaryFromFile(
            [MarshalAs(UnmanagedType.BStr)] string filePath);

        void SaveDictionaryToFile(
            [MarshalAs(UnmanagedType.BStr)] string filePath,
            [MarshalAs(UnmanagedType.BStr)] string dictionaryXml);

        [return: MarshalAs(UnmanagedType.BStr)]
        string LoadDictionaryFromTable(
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);

        void SaveDictionaryToTable(
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml,
            [MarshalAs(UnmanagedType.BStr)] string dictionaryXml);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryLabelVisibility(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath);

        void UpdateLabelVisibility(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [In(), MarshalAs(UnmanagedType.VariantBool)] bool labelVisibility);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryIsDraftQuality(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath);

        void UpdateIsDraftQuality(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [In(), MarshalAs(UnmanagedType.VariantBool)] bool draft);
       
        /// <summary>
        /// Whole collections cross as single XML strings, with the same query and update pairing
        /// for dictionary collections and for key number groups.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDictionaryCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath);

        void UpdateDictionaryCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string dictionaryCollectionXml);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryKeyNumberGroupCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath);

        void UpdateKeyNumberGroupCollection(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string keyNumberGroupCollectionXml);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryLabelClassVisibility(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string labelClassName);

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] QueryLabelRotationFieldNames(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] QueryLayerFieldNames(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// Sets one property of one label class; the value is marshalled as a VARIANT
        /// (UnmanagedType.Struct), so its managed type must be one that converts to a VARIANT.
        /// </summary>
        void UpdateLabelClassProperty(int projectID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string labelClassName,
            LabelClassProperty property,
            [MarshalAs(UnmanagedType.Struct)] object value);

        /// <summary>
        /// Batch form of UpdateLabelClassProperty: four arrays are passed, layer paths and class
        /// names as BSTR, properties as 32-bit integers (VT_I4) and values as VARIANTs.
        /// </summary>
        void UpdateLabelClassProperties(int projectID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] layerPaths,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] labelClassNames,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), In] LabelClassProperty[] properties,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] object[] values);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryAnnotationSymbols(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// Annotation and dimension properties come back as an INativePropertySet rather than a
        /// payload or XML, and UpdateAnnotationProperties sends such a set back for a data
        /// connection.
        /// </summary>
        INativePropertySet QueryAnnotationProperties(
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);
        void UpdateAnnotationProperties(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml,
            INativePropertySet properties);

        INativePropertySet QueryDimensionProperties([MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDefaultLabelExpression(
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);

        /// <summary>
        /// The three Create methods return default placement properties as strings without a
        /// repository or map; the two per-type variants vary only by LabelFeatureType.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateDefaultMaplexGeneralPlacementProperties();

        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateDefaultMaplexLabelPlacementProperties(ArcGIS.Core.CIM.LabelFeatureType featureType);

        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateDefaultStandardLabelPlacementProperties(ArcGIS.Core.CIM.LabelFeatureType featureType);

        /// <summary>
        /// Returns two strings through out parameters, each marshalled as a BSTR.
        /// </summary>
        void QueryCurrentCIMVersion([MarshalAs(UnmanagedType.BStr)] out string cimVersion, [MarshalAs(UnmanagedType.BStr)] out string build);

        // The annotation feature class creation that the create annotation class pane calls (MappingModule.Annotation).
        bool IsExistingDataset([MarshalAs(UnmanagedType.BStr)] string name,
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);

        /// <summary>
        /// Reports through two out parameters whether the name is valid and a suggested name; the
        /// out bool takes the COM interop default for Boolean, VARIANT_BOOL.
        /// </summary>
        void ValidateTableName([MarshalAs(UnmanagedType.BStr)] string name,
            [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml,
            out bool isValid,
            [MarshalAs(UnmanagedType.BStr)] out string suggestedName);

        /// <summary>
        /// Both arguments are passed by reference, so changes the callee makes to either structure
        /// are visible to the caller after the call.
        /// </summary>
        void CreateAnnoFeatureClass(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, ref CreateAnnoFeatureClassProps props);
    };
}
