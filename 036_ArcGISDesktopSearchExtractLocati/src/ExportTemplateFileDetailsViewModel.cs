namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// How the files a template names go into its exported file: a copy of each file it names, by
    /// default, and nothing for a file it does not name.
    /// </summary>
    class ExportTemplateFileDetailsViewModel : OKDialogViewModelBase
    {
        public ExportTemplateFileDetailsViewModel(SettingsTemplate st)
        {
            Template = st;
            _includeCAFile = string.IsNullOrEmpty(st.CustomAttributesActiveFile) ? FileInTemplate.includeNothing : FileInTemplate.includeCopy;
            _includeCLFile = string.IsNullOrEmpty(st.CustomLocationsActiveFile) ? FileInTemplate.includeNothing : FileInTemplate.includeCopy;
        }

        public SettingsTemplate Template { get; }

        private FileInTemplate _includeCAFile;
        public FileInTemplate IncludeCAFile
        {
            get { return _includeCAFile; }
            set { SetProperty(ref _includeCAFile, value, nameof(IncludeCAFile)); }
        }

        private FileInTemplate _includeCLFile;
        public FileInTemplate IncludeCLFile
        {
            get { return _includeCLFile; }
            set { SetProperty(ref _includeCLFile, value, nameof(IncludeCLFile)); }
        }
    }
}
