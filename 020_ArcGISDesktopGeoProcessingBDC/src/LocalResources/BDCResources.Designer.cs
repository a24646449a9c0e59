namespace ArcGIS.Desktop.GeoProcessing.BDC.LocalResources {
    using System;
    using System.Reflection;
    using ArcGIS.Desktop.Internal.Framework;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class BDCResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.GeoProcessing.BDC.LocalResources.BDCResources", typeof(BDCResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string x = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                x = x.Replace(tokens[i], tokens[i + 1]);
            }
            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    x = System.Text.RegularExpressions.Regex.Replace(x, "\\bArcGIS Pro\\b", FrameworkApplication.AppName);
                }
                catch (Exception)
                {
                }
            }
            return x;
        }
        /// <summary>
        ///   Looks up a localized string similar to Add Field.
        /// </summary>
        public static string BDC_AddField {
            get {
                return GetResourceString("BDC_AddField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BigDataConnection File.
        /// </summary>
        public static string BDC_BigDataConnectionFile {
            get {
                return GetResourceString("BDC_BigDataConnectionFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Create Connection.
        /// </summary>
        public static string BDC_btn_createConnection {
            get {
                return GetResourceString("BDC_btn_createConnection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discover and Load Datasets.
        /// </summary>
        public static string BDC_btn_tooltip_discover {
            get {
                return GetResourceString("BDC_btn_tooltip_discover");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string BDC_ConfigurePage_Filter {
            get {
                return GetResourceString("BDC_ConfigurePage_Filter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string BDC_ConfigurePage_Name {
            get {
                return GetResourceString("BDC_ConfigurePage_Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string BDC_CopyDataset {
            get {
                return GetResourceString("BDC_CopyDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut.
        /// </summary>
        public static string BDC_CutDataset {
            get {
                return GetResourceString("BDC_CutDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dataset Properties.
        /// </summary>
        public static string BDC_DatasetProperties {
            get {
                return GetResourceString("BDC_DatasetProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Datasets.
        /// </summary>
        public static string BDC_Datasets {
            get {
                return GetResourceString("BDC_Datasets");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Folder.
        /// </summary>
        public static string BDC_DataSourceFolder {
            get {
                return GetResourceString("BDC_DataSourceFolder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binary.
        /// </summary>
        public static string BDC_DataType_Binary {
            get {
                return GetResourceString("BDC_DataType_Binary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ESRIBlob.
        /// </summary>
        public static string BDC_DataType_Blob {
            get {
                return GetResourceString("BDC_DataType_Blob");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string BDC_DataType_Date {
            get {
                return GetResourceString("BDC_DataType_Date");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double.
        /// </summary>
        public static string BDC_DataType_Double {
            get {
                return GetResourceString("BDC_DataType_Double");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Float.
        /// </summary>
        public static string BDC_DataType_Float {
            get {
                return GetResourceString("BDC_DataType_Float");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long.
        /// </summary>
        public static string BDC_DataType_Long {
            get {
                return GetResourceString("BDC_DataType_Long");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short.
        /// </summary>
        public static string BDC_DataType_Short {
            get {
                return GetResourceString("BDC_DataType_Short");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String.
        /// </summary>
        public static string BDC_DataType_String {
            get {
                return GetResourceString("BDC_DataType_String");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string BDC_DataType_Unknown {
            get {
                return GetResourceString("BDC_DataType_Unknown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string BDC_Delete {
            get {
                return GetResourceString("BDC_Delete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate..
        /// </summary>
        public static string BDC_Duplicate {
            get {
                return GetResourceString("BDC_Duplicate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate field name: {0}.
        /// </summary>
        public static string BDC_DuplicateFieldName {
            get {
                return GetResourceString("BDC_DuplicateFieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate Name.
        /// </summary>
        public static string BDC_DuplicateName {
            get {
                return GetResourceString("BDC_DuplicateName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Dataset Fields...
        /// </summary>
        public static string BDC_Edit {
            get {
                return GetResourceString("BDC_Edit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Time Fields.
        /// </summary>
        public static string BDC_EndTimeFields {
            get {
                return GetResourceString("BDC_EndTimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For field {0} both field and format values are required..
        /// </summary>
        public static string BDC_Error_BothFieldFormatValuesRequired {
            get {
                return GetResourceString("BDC_Error_BothFieldFormatValuesRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A dataset with the specified name already exists..
        /// </summary>
        public static string BDC_Error_DatasetNameAlreadyExists {
            get {
                return GetResourceString("BDC_Error_DatasetNameAlreadyExists");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Source Folder has no subfolders..
        /// </summary>
        public static string BDC_Error_DatasourceFolder_NoSubFolders {
            get {
                return GetResourceString("BDC_Error_DatasourceFolder_NoSubFolders");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} does not exist in the dataset..
        /// </summary>
        public static string BDC_Error_DoesnExistsInTheDataset {
            get {
                return GetResourceString("BDC_Error_DoesnExistsInTheDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only 1 dataset can be duplicate at a time..
        /// </summary>
        public static string BDC_Error_DuplicateOneDatasetAtATime {
            get {
                return GetResourceString("BDC_Error_DuplicateOneDatasetAtATime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while creating the BigDataConnection. Possible Reasons:&lt;br/&gt;&lt;p&gt;&lt;li&gt;The BigDataConnection name is in use by another dataset.&lt;/li&gt;&lt;li&gt;The folder where the BigDataConnection is stored already contains a file with the BigDataConnection name.&lt;/li&gt;&lt;li&gt;The output storage location doesn&apos;t hsve sufficient storage.&lt;/li&gt;&lt;/p&gt;..
        /// </summary>
        public static string BDC_Error_ErrorWhileCreatingBDC {
            get {
                return GetResourceString("BDC_Error_ErrorWhileCreatingBDC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while removing the dataset from the BigDataConnection..
        /// </summary>
        public static string BDC_Error_ErrorWhileDeletingDataset {
            get {
                return GetResourceString("BDC_Error_ErrorWhileDeletingDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while duplicating the dataset..
        /// </summary>
        public static string BDC_Error_ErrorWhileDuplicatingDataset {
            get {
                return GetResourceString("BDC_Error_ErrorWhileDuplicatingDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while previewing the dataset..
        /// </summary>
        public static string BDC_Error_ErrorWhilePreviewingDataset {
            get {
                return GetResourceString("BDC_Error_ErrorWhilePreviewingDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while updating the BigDataConnection..
        /// </summary>
        public static string BDC_Error_ErrorWhileUpdatingBDC {
            get {
                return GetResourceString("BDC_Error_ErrorWhileUpdatingBDC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred refreshing dataset list..
        /// </summary>
        public static string BDC_Error_ErrorWhileSyncingDatasets {
            get {
                return GetResourceString("BDC_Error_ErrorWhileSyncingDatasets");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while opening the dataset properties..
        /// </summary>
        public static string BDC_Error_ErrorWhileOpeningDatasetProperties {
            get {
                return GetResourceString("BDC_Error_ErrorWhileOpeningDatasetProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esri Shapefile do not contain fields of type Binary..
        /// </summary>
        public static string BDC_Error_EsriShape_NoBinaryFields {
            get {
                return GetResourceString("BDC_Error_EsriShape_NoBinaryFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify a valid Name..
        /// </summary>
        public static string BDC_Error_FieldNameRequired {
            get {
                return GetResourceString("BDC_Error_FieldNameRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field is required..
        /// </summary>
        public static string BDC_Error_FieldRequired {
            get {
                return GetResourceString("BDC_Error_FieldRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file doesn&apos;t exist or it is inaccesible. Please Sync to discover the newly added dataset..
        /// </summary>
        public static string BDC_Error_FileNotExistsInaccessible {
            get {
                return GetResourceString("BDC_Error_FileNotExistsInaccessible");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name must not contain any characters found in: \ / : * ? &lt; &gt; | &apos; &quot;.
        /// </summary>
        public static string BDC_Error_InvalidCharacters {
            get {
                return GetResourceString("BDC_Error_InvalidCharacters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name must not contain consecutive dots (.), must not start or end with a dot (.)..
        /// </summary>
        public static string BDC_Error_InvalidPath {
            get {
                return GetResourceString("BDC_Error_InvalidPath");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dataset must be selected to view this page..
        /// </summary>
        public static string BDC_Error_MustSelectDataset {
            get {
                return GetResourceString("BDC_Error_MustSelectDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name is empty. Please specify a valid Name..
        /// </summary>
        public static string BDC_Error_NameIsEmpty {
            get {
                return GetResourceString("BDC_Error_NameIsEmpty");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name is required..
        /// </summary>
        public static string BDC_Error_NameRequired {
            get {
                return GetResourceString("BDC_Error_NameRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No dataset found. Please return to the previous page to verify the connection settings..
        /// </summary>
        public static string BDC_Error_NoDatasetDiscoveredReturnToPageConnect {
            get {
                return GetResourceString("BDC_Error_NoDatasetDiscoveredReturnToPageConnect");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No dataset selected..
        /// </summary>
        public static string BDC_Error_NoDatasetSelected {
            get {
                return GetResourceString("BDC_Error_NoDatasetSelected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No datasets found in the selected Source Folder or does not have read access..
        /// </summary>
        public static string BDC_Error_NoDatasetsFound {
            get {
                return GetResourceString("BDC_Error_NoDatasetsFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one time field is required..
        /// </summary>
        public static string BDC_Error_OneValueRequired {
            get {
                return GetResourceString("BDC_Error_OneValueRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a geometry field..
        /// </summary>
        public static string BDC_Error_SelectGeometryField {
            get {
                return GetResourceString("BDC_Error_SelectGeometryField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a geometry format type..
        /// </summary>
        public static string BDC_Error_SelectGeometryFormatType {
            get {
                return GetResourceString("BDC_Error_SelectGeometryFormatType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must select at least one dataset to continue..
        /// </summary>
        public static string BDC_Error_SelectOneDataset {
            get {
                return GetResourceString("BDC_Error_SelectOneDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For field {0} time format is required..
        /// </summary>
        public static string BDC_Error_TimeFormatRequired {
            get {
                return GetResourceString("BDC_Error_TimeFormatRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} does not exist in the dataset..
        /// </summary>
        public static string BDC_Error_ValueDoesntExistsInList {
            get {
                return GetResourceString("BDC_Error_ValueDoesntExistsInList");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate field name: {0}. Please select a different or enter a new field name..
        /// </summary>
        public static string BDC_Error_DuplicateFieldName {
            get {
                return GetResourceString("BDC_Error_DuplicateFieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate format combination. Please select a different date or time format..
        /// </summary>
        public static string BDC_Error_DuplicateCombination {
            get {
                return GetResourceString("BDC_Error_DuplicateCombination");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WKB do not have any Binary or ByteArray Field Type in its Fields..
        /// </summary>
        public static string BDC_Error_WKB_NoBinaryFields {
            get {
                return GetResourceString("BDC_Error_WKB_NoBinaryFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WKT, GeoJSON and EsriJSON do not contain String Fields.
        /// </summary>
        public static string BDC_Error_WKT_GeoJSON_EsriJSON_NoStringFields {
            get {
                return GetResourceString("BDC_Error_WKT_GeoJSON_EsriJSON_NoStringFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XY are required..
        /// </summary>
        public static string BDC_Error_XYRequired {
            get {
                return GetResourceString("BDC_Error_XYRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XYZ geometry type does not contain string or numeric fields..
        /// </summary>
        public static string BDC_Error_XYZ_NoStringNumericFields {
            get {
                return GetResourceString("BDC_Error_XYZ_NoStringNumericFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No dataset found in the selected file.
        ///
        ///Does file + &apos;&apos; or folder include a dataset with shapefile, text delimited or JSON information embedded.
        ///Please select another input file which contains one of the above..
        /// </summary>
        public static string BDC_Error_NoDatasetFoundInFile {
            get {
                return GetResourceString("BDC_Error_NoDatasetFoundInFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Dataset {0} does not exist in the selected source folder or is not supported.
        ///Please select another source folder and retry..
        /// </summary>
        public static string BDC_Error_DatasetDoesntExistOrNotSupported {
            get {
                return GetResourceString("BDC_Error_DatasetDoesntExistOrNotSupported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EsriJSON.
        /// </summary>
        public static string BDC_EsriJSON {
            get {
                return GetResourceString("BDC_EsriJSON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        public static string BDC_Field {
            get {
                return GetResourceString("BDC_Field");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string BDC_FieldColumn_Name {
            get {
                return GetResourceString("BDC_FieldColumn_Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string BDC_FieldColumn_Type {
            get {
                return GetResourceString("BDC_FieldColumn_Type");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        public static string BDC_FieldColumn_Visible {
            get {
                return GetResourceString("BDC_FieldColumn_Visible");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Delimiter.
        /// </summary>
        public static string BDC_FieldDelimiter {
            get {
                return GetResourceString("BDC_FieldDelimiter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields.
        /// </summary>
        public static string BDC_Fields {
            get {
                return GetResourceString("BDC_Fields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source File.
        /// </summary>
        public static string BDC_File {
            get {
                return GetResourceString("BDC_File");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Encoding.
        /// </summary>
        public static string BDC_FileEncoding {
            get {
                return GetResourceString("BDC_FileEncoding");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Extensions.
        /// </summary>
        public static string BDC_FileExtension {
            get {
                return GetResourceString("BDC_FileExtension");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string BDC_Filter {
            get {
                return GetResourceString("BDC_Filter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GeoJSON.
        /// </summary>
        public static string BDC_GeoJSON {
            get {
                return GetResourceString("BDC_GeoJSON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string BDC_Geometry {
            get {
                return GetResourceString("BDC_Geometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Field.
        /// </summary>
        public static string BDC_GeometryField {
            get {
                return GetResourceString("BDC_GeometryField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Fields.
        /// </summary>
        public static string BDC_GeometryFields {
            get {
                return GetResourceString("BDC_GeometryFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Format Type.
        /// </summary>
        public static string BDC_GeometryFormatType {
            get {
                return GetResourceString("BDC_GeometryFormatType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry Type.
        /// </summary>
        public static string BDC_GeometryType {
            get {
                return GetResourceString("BDC_GeometryType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string BDC_GeometryType_None {
            get {
                return GetResourceString("BDC_GeometryType_None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string BDC_GeometryType_Point {
            get {
                return GetResourceString("BDC_GeometryType_Point");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon.
        /// </summary>
        public static string BDC_GeometryType_Polygon {
            get {
                return GetResourceString("BDC_GeometryType_Polygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polyline.
        /// </summary>
        public static string BDC_GeometryType_Polyline {
            get {
                return GetResourceString("BDC_GeometryType_Polyline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Give a name to your new BigDataConnection.
        /// </summary>
        public static string BDC_GiveBigDataConnectionName {
            get {
                return GetResourceString("BDC_GiveBigDataConnectionName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File has a header row.
        /// </summary>
        public static string BDC_HasHeaderRow {
            get {
                return GetResourceString("BDC_HasHeaderRow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the folder which contains all data sources, which can act as a source for BigDataConnections. It is a novel  form where you store all potential datasources which can be consumed as bigdataconnections.
        /// </summary>
        public static string BDC_Info_DataSourceFolder {
            get {
                return GetResourceString("BDC_Info_DataSourceFolder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional. Add fields for the end time for each dataset..
        /// </summary>
        public static string BDC_Info_EndTimeFields {
            get {
                return GetResourceString("BDC_Info_EndTimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about Dataset Fields.
        /// </summary>
        public static string BDC_Info_LearnMoreDatasetFields {
            get {
                return GetResourceString("BDC_Info_LearnMoreDatasetFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about file fields.
        /// </summary>
        public static string BDC_Info_LearnMoreFileFields {
            get {
                return GetResourceString("BDC_Info_LearnMoreFileFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about filter fields.
        /// </summary>
        public static string BDC_Info_LearnMoreFilterFields {
            get {
                return GetResourceString("BDC_Info_LearnMoreFilterFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about geometry fields.
        /// </summary>
        public static string BDC_Info_LearnMoreGeometryFields {
            get {
                return GetResourceString("BDC_Info_LearnMoreGeometryFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about time fields.
        /// </summary>
        public static string BDC_Info_LearnMoreTimeFields {
            get {
                return GetResourceString("BDC_Info_LearnMoreTimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up the localized help link for start and end time fields.
        /// </summary>
        public static string BDC_Info_StartEndTimeFields_HelpLink {
            get {
                return GetResourceString("BDC_Info_StartEndTimeFields_HelpLink");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional. Add fields for the start time for each dataset..
        /// </summary>
        public static string BDC_Info_StartTimeFields {
            get {
                return GetResourceString("BDC_Info_StartTimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Field Format represents the construct on how the value resides in the respective field. Eg. WKB field may contain Long values for Time Stamp. For this the format till the field level is required.
        ///For field with string type values can contain date times, long values or a single digit (1 for Sunday, 2 for Monday and likewise..) and so on. For such cases it is required to provide the Format or Delim format of the values in the field..
        /// </summary>
        public static string BDC_Info_TimeFieldsFormat {
            get {
                return GetResourceString("BDC_Info_TimeFieldsFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview only prioritizes and shows first 10 rows of the dataset. Optionally other filters can be specified please see the filter tooltip for filter query samples.
        ///The dataset itself maybe large hence only a few rows are viewed for quick browse and analysis..
        /// </summary>
        public static string BDC_Info__PreviewOnly10RowsMax {
            get {
                return GetResourceString("BDC_Info__PreviewOnly10RowsMax");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Fields Available.
        /// </summary>
        public static string BDC_NoFieldAvailable {
            get {
                return GetResourceString("BDC_NoFieldAvailable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Location.
        /// </summary>
        public static string BDC_OutputLocation {
            get {
                return GetResourceString("BDC_OutputLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        public static string BDC_PasteDataset {
            get {
                return GetResourceString("BDC_PasteDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string BDC_Preview {
            get {
                return GetResourceString("BDC_Preview");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dataset Preview.
        /// </summary>
        public static string BDC_PreviewDataset {
            get {
                return GetResourceString("BDC_PreviewDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string BDC_Properties {
            get {
                return GetResourceString("BDC_Properties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quote Character.
        /// </summary>
        public static string BDC_QuoteCharacter {
            get {
                return GetResourceString("BDC_QuoteCharacter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record Terminator.
        /// </summary>
        public static string BDC_RecordTerminator {
            get {
                return GetResourceString("BDC_RecordTerminator");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string BDC_Remove {
            get {
                return GetResourceString("BDC_Remove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Field.
        /// </summary>
        public static string BDC_RemoveField {
            get {
                return GetResourceString("BDC_RemoveField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a dataset to preview, edit the its properties or exclude from the connection before continuing..
        /// </summary>
        public static string BDC_SelectDataset {
            get {
                return GetResourceString("BDC_SelectDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Folder.
        /// </summary>
        public static string BDC_SourceFolder {
            get {
                return GetResourceString("BDC_SourceFolder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Reference.
        /// </summary>
        public static string BDC_SpatialReference {
            get {
                return GetResourceString("BDC_SpatialReference");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify Source Folder.
        /// </summary>
        public static string BDC_SpecifySourceFolder {
            get {
                return GetResourceString("BDC_SpecifySourceFolder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify Source of Data.
        /// </summary>
        public static string BDC_SpecifySourceOfData {
            get {
                return GetResourceString("BDC_SpecifySourceOfData");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Time Fields.
        /// </summary>
        public static string BDC_StartTimeFields {
            get {
                return GetResourceString("BDC_StartTimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Field {0} is invalid. Please verify the format and try again..
        /// </summary>
        public static string BDC_TheField {
            get {
                return GetResourceString("BDC_TheField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string BDC_Time {
            get {
                return GetResourceString("BDC_Time");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        public static string BDC_TimeColumn_Field {
            get {
                return GetResourceString("BDC_TimeColumn_Field");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Format.
        /// </summary>
        public static string BDC_TimeColumn_Format {
            get {
                return GetResourceString("BDC_TimeColumn_Format");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EndTime Fields.
        /// </summary>
        public static string BDC_TimeFields {
            get {
                return GetResourceString("BDC_TimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Format.
        /// </summary>
        public static string BDC_TimeFormat {
            get {
                return GetResourceString("BDC_TimeFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Type.
        /// </summary>
        public static string BDC_TimeType {
            get {
                return GetResourceString("BDC_TimeType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instant.
        /// </summary>
        public static string BDC_TimeType_Instant {
            get {
                return GetResourceString("BDC_TimeType_Instant");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval.
        /// </summary>
        public static string BDC_TimeType_Interval {
            get {
                return GetResourceString("BDC_TimeType_Interval");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string BDC_TimeType_None {
            get {
                return GetResourceString("BDC_TimeType_None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Zone.
        /// </summary>
        public static string BDC_TimeZone {
            get {
                return GetResourceString("BDC_TimeZone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected dataset(s) will be deleted from the bigdataconnection. Continue with Delete?.
        /// </summary>
        public static string BDC_Warning_Message_DeleteDataset {
            get {
                return GetResourceString("BDC_Warning_Message_DeleteDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output File {0} Exists. Do you wish to overwrite the file?.
        /// </summary>
        public static string BDC_Warning_Message_OverwriteFile {
            get {
                return GetResourceString("BDC_Warning_Message_OverwriteFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please note as the dataset type is shapefile, changing field(s) column names will not have the updated values in the output shapefile..
        /// </summary>
        public static string BDC_Warning_ShapefileCantModifyGeometry {
            get {
                return GetResourceString("BDC_Warning_ShapefileCantModifyGeometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Exists. Overwrite?.
        /// </summary>
        public static string BDC_Warning_Title_OverwriteFile {
            get {
                return GetResourceString("BDC_Warning_Title_OverwriteFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Dataset.
        /// </summary>
        public static string BDC_Warning_Title_RemoveDataset {
            get {
                return GetResourceString("BDC_Warning_Title_RemoveDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WKB.
        /// </summary>
        public static string BDC_WKB {
            get {
                return GetResourceString("BDC_WKB");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WKT.
        /// </summary>
        public static string BDC_WKT {
            get {
                return GetResourceString("BDC_WKT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        public static string BDC_XField {
            get {
                return GetResourceString("BDC_XField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XYZ.
        /// </summary>
        public static string BDC_XYZ {
            get {
                return GetResourceString("BDC_XYZ");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        public static string BDC_YField {
            get {
                return GetResourceString("BDC_YField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z.
        /// </summary>
        public static string BDC_ZField {
            get {
                return GetResourceString("BDC_ZField");
            }
        }
        
        public static string BDC_Navigation_ConnectYourData {
            get {
                return GetResourceString("BDC_Navigation_ConnectYourData");
            }
        }
        
        public static string BDC_Navigation_ConfigureYourDatasets {
            get {
                return GetResourceString("BDC_Navigation_ConfigureYourDatasets");
            }
        }
        
        public static string BDC_Navigation_ReviewYourConnection {
            get {
                return GetResourceString("BDC_Navigation_ReviewYourConnection");
            }
        }
        
        public static string BDC_Navigation_Error_NameAndSourceMustBeDefined {
            get {
                return GetResourceString("BDC_Navigation_Error_NameAndSourceMustBeDefined");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse....
        /// </summary>
        public static string BDC_Browse {
            get {
                return GetResourceString("BDC_Browse");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide valid Data Source Path..
        /// </summary>
        public static string BDC_Error_ValidDataSourcePathRequired {
            get {
                return GetResourceString("BDC_Error_ValidDataSourcePathRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string BDC_Error {
            get {
                return GetResourceString("BDC_Error");
            }
        }
    }
}
