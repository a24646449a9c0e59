namespace ArcGIS.Desktop.LocationReferencing
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AddCalibrationPointViewRes
    {

        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.AddCalibrationPointViewRes", typeof(AddCalibrationPointViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            string value = ResourceManager.GetString(key, Culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }

        public static string CalibrationConfigurationError
        {
            get
            {
                return ResourceManager.GetString("CalibrationConfigurationError", Culture);
            }
        }
        public static string ExceptionMessage
        {
            get
            {
                return ResourceManager.GetString("ExceptionMessage", Culture);
            }
        }
        public static string NonMonotonicError
        {
            get
            {
                return ResourceManager.GetString("NonMonotonicError", Culture);
            }
        }
        public static string PreventMeasureGapMessage
        {
            get
            {
                return ResourceManager.GetString("PreventMeasureGapMessage", Culture);
            }
        }
        public static string ProceedWithNonMonotonicYesNo
        {
            get
            {
                return ResourceManager.GetString("ProceedWithNonMonotonicYesNo", Culture);
            }
        }
        public static string RetireExistingCalibrationPoint
        {
            get
            {
                return ResourceManager.GetString("RetireExistingCalibrationPoint", Culture);
            }
        }
        public static string UpdatingCalibrationConfiguration
        {
            get
            {
                return ResourceManager.GetString("UpdatingCalibrationConfiguration", Culture);
            }
        }
    }
}
