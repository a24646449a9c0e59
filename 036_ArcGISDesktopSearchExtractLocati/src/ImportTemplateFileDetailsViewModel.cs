/*
 * Backs a dialog that confirms importing a settings template together with up to two companion
 * files, one with the .lxtca extension and one with .lxtgaz. The constructor stores the template
 * and builds a target path for each companion that was requested. A non-empty path marks that
 * companion as present. The dialog can then toggle inclusion, edit the names and set validity
 * flags, and CanOnOK combines these to decide whether OK is allowed.
 */
using System;
using System.IO;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class ImportTemplateFileDetailsViewModel : OKDialogViewModelBase
    {
        public ImportTemplateFileDetailsViewModel(string templateFileName, SettingsTemplate st,
                                                    string fileName_CA, bool importCA,
                                                    string fileName_CL, bool importCL)
        {
            this.Template = st;
            // If Path.GetFileName throws, the short name stays null, but the full name below is
            // still stored.
            try
            {
                TemplateFileNameShort = Path.GetFileName(templateFileName);
            }
            catch { }
            TemplateFileNameFull = templateFileName;

            if (importCA)
                CAFileName = getValidFullPathName(fileName_CA, ExtractLocationsRes.SaveAsLocateXTCustomAttributesFile, ".lxtca", st.Name);
            // This must follow the assignment above. When importCA is false, CAFileName stays
            // null, so CAPresent is false and IncludeCAFile then always reads false.
            CAPresent = (string.IsNullOrEmpty(CAFileName) == false);

            if (importCL)
                CLFileName = getValidFullPathName(fileName_CL, ExtractLocationsRes.SaveAsLocateXTCustomLocationsFile, ".lxtgaz", st.Name);
            CLPresent = (string.IsNullOrEmpty(CLFileName) == false);
        }

        /// <summary>
        /// The name comes from fullPathIn, forced to requiredExtension. It is placed in its own
        /// folder if that folder exists, otherwise in the saved path for savedPathTitle or in My
        /// Documents. Any exception, including one from a null fullPathIn, falls back to
        /// backupFileName (or the default resource name) in My Documents. Either way the result
        /// goes through Utils.MakeUniqueFileName_ParentheticalNumbers.
        /// </summary>
        private string getValidFullPathName(string fullPathIn, string savedPathTitle, string requiredExtension, string backupFileName)
        {
            // Shared between CA and CL.
            string fileNameShort = null;
            string directory = null;
            try
            {
                string fullPathName = Path.GetFullPath(fullPathIn);
                // Example: for C:\Data\places.txt and .lxtca, if the valid-name step leaves
                // places.txt as it is, the extension change below gives places.lxtca.
                fileNameShort = Utils.MakeValidFileName(Path.GetFileName(fullPathName));
                // Make sure extension is correct.
                fileNameShort = Path.ChangeExtension(fileNameShort, requiredExtension);

                directory = Path.GetDirectoryName(fullPathName);
                // A missing folder is replaced, not created.
                if (Directory.Exists(directory) == false)
                    directory = Utils.getSavedPath(savedPathTitle) ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            catch
            {
                fileNameShort = string.IsNullOrEmpty(backupFileName) ? ExtractLocationsRes.DefaultFileName : Utils.MakeValidFileName(backupFileName);
                // Make sure extension is correct.
                fileNameShort = Path.ChangeExtension(fileNameShort, requiredExtension);
                directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            return Utils.MakeUniqueFileName_ParentheticalNumbers(Path.Combine(directory, fileNameShort));
        }

        public SettingsTemplate Template { get; private set; }
        public string TemplateFileNameShort { get; private set; }
        public string TemplateFileNameFull { get; private set; }

        /// <summary>
        /// Each side reduces to "not (present and included and invalid)". For example, CAPresent
        /// true, IncludeCAFile true and CAValid false make the first side false, so OK is refused
        /// whatever the CL side holds.
        /// </summary>
        public override bool CanOnOK()
        {
            return ((CAPresent && IncludeCAFile && CAValid) || (CAPresent && (IncludeCAFile == false)) || (CAPresent == false))
                && (((CLPresent && IncludeCLFile && CLValid) || (CLPresent && (IncludeCLFile == false)) || (CLPresent == false)));
        }

        public bool CAPresent { get; private set; }
        private bool _caValid = true;
        public bool CAValid
        {
            get { return _caValid; }
            set { this.SetProperty(ref _caValid, value, "CAValid"); }
        }
        private string _caFileName;
        public string CAFileName
        {
            get { return _caFileName; }
            set { this.SetProperty(ref _caFileName, value, "CAFileName"); }
        }
        private bool _includeCAFile = true;
        public bool IncludeCAFile
        {
            get
            {
                // Absence overrides the stored choice, so a companion that is not present never
                // reads as included, even though the field starts true.
                if (this.CAPresent == false)
                    return false;
                return _includeCAFile;
            }
            set { this.SetProperty(ref _includeCAFile, value, "IncludeCAFile"); }
        }


        public bool CLPresent { get; private set; }
        private bool _clValid = true;
        public bool CLValid
        {
            get { return _clValid; }
            set { this.SetProperty(ref _clValid, value, "CLValid"); }
        }
        private string _clFileName;
        public string CLFileName
        {
            get { return _clFileName; }
            set { this.SetProperty(ref _clFileName, value, "CLFileName"); }
        }
        private bool _includeCLFile = true;
        public bool IncludeCLFile
        {
            get
            {

                // Same rule as IncludeCAFile.
                if (this.CLPresent == false)
                    return false;
                return _includeCLFile;
            }
            set { this.SetProperty(ref _includeCLFile, value, "IncludeCLFile"); }
        }
    }
}
