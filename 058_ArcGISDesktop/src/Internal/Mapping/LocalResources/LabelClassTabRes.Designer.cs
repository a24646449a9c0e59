namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LabelClassTabRes {

        private static global::System.Resources.ResourceManager resourceMan;
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LabelClassTabRes", typeof(LabelClassTabRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, cultureInfo);

            for (int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore
                    // Just leave the original string as is
                }
            }

            return val;
        }

        public static string Cancel
        {
            get { return GetResourceString("Cancel"); }
        }

        public static string ComplexExpressionString
        {
            get { return GetResourceString("ComplexExpressionString"); }
        }

        public static string CreateNewLabelClassMessage
        {
            get { return GetResourceString("CreateNewLabelClassMessage"); }
        }

        public static string CreateNewLabelClassPlaceholder
        {
            get { return GetResourceString("CreateNewLabelClassPlaceholder"); }
        }

        public static string CreateNewLabelClassTitle
        {
            get { return GetResourceString("CreateNewLabelClassTitle"); }
        }

        public static string ErrorCannotRemoveLastLabelClass
        {
            get { return GetResourceString("ErrorCannotRemoveLastLabelClass"); }
        }

        public static string ErrorDuplicateLabelClassName
        {
            get { return GetResourceString("ErrorDuplicateLabelClassName"); }
        }

        public static string ErrorLabelClassDoesNotExist
        {
            get { return GetResourceString("ErrorLabelClassDoesNotExist"); }
        }

        public static string ErrorNoLabelClassSelected
        {
            get { return GetResourceString("ErrorNoLabelClassSelected"); }
        }

        public static string MultipleValuesString
        {
            get { return GetResourceString("MultipleValuesString"); }
        }

        public static string OK
        {
            get { return GetResourceString("OK"); }
        }

        public static string RemoveLabelClassTitle
        {
            get { return GetResourceString("RemoveLabelClassTitle"); }
        }

        public static string RenameLabelClassMessage
        {
            get { return GetResourceString("RenameLabelClassMessage"); }
        }

        public static string RenameLabelClassTitle
        {
            get { return GetResourceString("RenameLabelClassTitle"); }
        }

    }
}
