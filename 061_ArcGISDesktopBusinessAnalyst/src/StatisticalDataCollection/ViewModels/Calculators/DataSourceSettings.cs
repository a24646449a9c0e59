/*
 * Holds one settings row for each data source property, and each row is created only when its
 * property is first read, labelled with a string from SourceSettingsRes. Every getter caches its
 * row in a backing field, so repeated reads return the same instance and any value stored on that
 * row is kept. The calculator view model passed to the constructor is kept for the life of the
 * object.
 */
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Settings;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Settings.Row;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Calculators
{
	class DataSourceSettings
	{
        /// <summary>
        /// Each backing field stays null until its matching property is first read, and only that
        /// getter assigns it, so the object ever holds at most one row per setting.
        /// </summary>
        private StringValueRowViewModel _dataTypeSetting;
        private DataRowViewModel _dataSetting;
        private StringValueRowViewModel _featureClassSetting;
        private StringValueRowViewModel _featureDataSetSetting;
        private StringValueRowViewModel _geometryTypeSetting;
        private StringValueRowViewModel _coordinateSystemSetting;
        private StringValueRowViewModel _sdeUserSetting;
        private StringValueRowViewModel _sdeServerSetting;
        private StringValueRowViewModel _sdeInstanceSetting;
        private StringValueRowViewModel _sdeDatabasePlatrofmSetting;
        private StringValueRowViewModel _sdeAuthenticationMode;

        /// <summary>
        /// Only stores the calculator view model; no rows are built here, so the resource strings
        /// are not read until a row is requested.
        /// </summary>
        public DataSourceSettings(FetureLayerCalculatorViewModel calculatorViewModel)
		{
            CalculatorViewModel = calculatorViewModel;
        }

        public StringValueRowViewModel DataTypeSetting
        {
            // The ?? with assignment builds the row on the first get and returns the cached row
            // afterwards. For example, two reads of DataTypeSetting yield the same object, so a
            // value written through the first read is seen by the second.
            get { return _dataTypeSetting ?? (_dataTypeSetting = new StringValueRowViewModel(SourceSettingsRes.DataType_Label)); }
        }

        /// <summary>
        /// Unlike the others, this row is a DataRowViewModel, but it is built and cached the same
        /// way.
        /// </summary>
        public DataRowViewModel DataSetting
        {
            get { return _dataSetting ?? (_dataSetting = new DataRowViewModel(SourceSettingsRes.Data_Label)); }
        }

        public StringValueRowViewModel FeatureClassSetting
        {
            get { return _featureClassSetting ?? (_featureClassSetting = new StringValueRowViewModel(SourceSettingsRes.FeatureClass_Label)); }
        }

        public StringValueRowViewModel FeatureDataSetSetting
        {
            get { return _featureDataSetSetting ?? (_featureDataSetSetting = new StringValueRowViewModel(SourceSettingsRes.FeatureDataSet_Label)); }
        }

        public StringValueRowViewModel GeometryTypeSetting
        {
            get { return _geometryTypeSetting ?? (_geometryTypeSetting = new StringValueRowViewModel(SourceSettingsRes.GeometryType_Label)); }
        }

        public StringValueRowViewModel CoordinateSystemSetting
        {
            get { return _coordinateSystemSetting ?? (_coordinateSystemSetting = new StringValueRowViewModel(SourceSettingsRes.CoordinateSystem_Label)); }
        }

        /// <summary>
        /// The SDE rows from here through SdeAuthenticationMode follow the same pattern, each with
        /// its own resource label.
        /// </summary>
        public StringValueRowViewModel SdeUserSetting
        {
            get { return _sdeUserSetting ?? (_sdeUserSetting = new StringValueRowViewModel(SourceSettingsRes.SdeUser_Label)); }
        }

        public StringValueRowViewModel SdeServerSetting
        {
            get { return _sdeServerSetting ?? (_sdeServerSetting = new StringValueRowViewModel(SourceSettingsRes.SdeServer_Label)); }
        }

        public StringValueRowViewModel SdeInstanceSetting
        {
            get { return _sdeInstanceSetting ?? (_sdeInstanceSetting = new StringValueRowViewModel(SourceSettingsRes.SdeInstance_Label)); }
        }

        public StringValueRowViewModel SdeDatabasePlatrofmSetting
        {
            get { return _sdeDatabasePlatrofmSetting ?? (_sdeDatabasePlatrofmSetting = new StringValueRowViewModel(SourceSettingsRes.SdeDatabasePlatform_Label)); }
        }

        public StringValueRowViewModel SdeAuthenticationMode
        {
            get { return _sdeAuthenticationMode ?? (_sdeAuthenticationMode = new StringValueRowViewModel(SourceSettingsRes.SdeAuthenticationMode_Label)); }
        }

        /// <summary>
        /// As a get-only auto-property, it can be assigned only in the constructor.
        /// </summary>
        private FetureLayerCalculatorViewModel CalculatorViewModel { get;  }
    }
}
