/*
 * Holds the three S-58 error manager file paths, the IENC regional rule and the clip flag, and
 * stores them as one semicolon-separated string in the application Settings. The constructor loads
 * that string through ReadSettings, and SaveSettings writes it back in the same field order. The
 * indexer checks a single path property, and IsValid combines those checks for all three paths.
 */
using System;
using System.IO;
using ArcGIS.Desktop.Internal.Maritime.Properties;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    class S58ErrorManagerOptionsModel
    {
        string _productConfigFile = "";
        string _scaminConfigFile = "";
        string _ignoreListFile = "";
        IENCRegionRules _regionalRule = IENCRegionRules.US;
        bool _clipAtM_CSCL = false;

        public string ProductConfigFile
        {
            get { return _productConfigFile; }
            set { _productConfigFile = value; }
        }
        public string ScaminConfigFile
        {
            get { return _scaminConfigFile; }
            set { _scaminConfigFile = value; }
        }
        public string IgnoreListFile
        {
            get { return _ignoreListFile; }
            set { _ignoreListFile = value; }
        }
        public IENCRegionRules IENCRegionRule
        {
            get { return _regionalRule; }
            set { _regionalRule = value; }
        }
        public bool ClipAtM_CSCL
        {
            get { return _clipAtM_CSCL; }
            set { _clipAtM_CSCL = value; }
        }

        public S58ErrorManagerOptionsModel()
        {
          this.ReadSettings();
        }

        public void SaveSettings()
        {
            // Fields are joined in the fixed order that ReadSettings splits them back. The enum
            // writes its name and the bool writes True or False, for example
            // "a.xml;;b.txt;EU;False".
            var settings = $"{_productConfigFile};{_scaminConfigFile};{_ignoreListFile};{_regionalRule};{_clipAtM_CSCL}";
            Settings.Default.S58ErrorManagerOptions = settings;
            Settings.Default.Save();
        }

        public void ReadSettings()
        {            
            var settings = Settings.Default.S58ErrorManagerOptions;
            // Null or empty stored text leaves every field at its current value, which after
            // construction means the field initialisers.
            if (null != settings && 0 < settings.Length)
            {
                var values = settings.Split(';');
                // Each field is taken only if it is present, and the enum and bool only if they
                // parse. A shorter string such as "a.xml;b.xml" sets two paths and keeps the US
                // and false defaults.
                if (0 < values.Length) this.ProductConfigFile = values[0];
                if (1 < values.Length) this.ScaminConfigFile = values[1];
                if (2 < values.Length) this.IgnoreListFile = values[2];
                if (3 < values.Length && Enum.TryParse(values[3], out IENCRegionRules ienc)) this.IENCRegionRule = ienc;
                if (4 < values.Length && Boolean.TryParse(values[4], out bool bb)) this.ClipAtM_CSCL = bb;
            }
        }

        public bool IsValid()
        {
          // Valid only when all three path checks return empty, that is, when each path is either
          // blank or names an existing file.
          bool valid = string.Empty == this["ProductConfigFile"] && string.Empty == this["ScaminConfigFile"] && string.Empty == this["IgnoreListFile"];
          return valid;
        }
        public string Error
        {
          get
          {
            return string.Empty;
          }
        }

        public string this[string columnName]
        {
          get
          {
            // Returns "error" for a known path property that is set but names no existing file.
            // Blank paths and any other column name yield an empty string.
            if ("ProductConfigFile" == columnName)
            {
              if (!string.IsNullOrEmpty(this.ProductConfigFile) && !File.Exists(this.ProductConfigFile))
                return "error";
            }
            else if ("ScaminConfigFile" == columnName)
            {
              if (!string.IsNullOrEmpty(this.ScaminConfigFile) && !File.Exists(this.ScaminConfigFile))
                return "error";
            }
            else if ("IgnoreListFile" == columnName)
            {
              if (!string.IsNullOrEmpty(this.IgnoreListFile) && !File.Exists(this.IgnoreListFile))
                return "error";
            }
            return string.Empty;
          }
        }
    }
}
