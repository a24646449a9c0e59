/*
 * Validates text typed into WPF bindings with two rules. HistoryGDBTextBoxValidationRule asks
 * TaskHistory.GDBExists whether the typed geodatabase exists and blocks until that check finishes.
 * NumericTextBoxValidationRule parses the text as a double and checks it against an inclusive
 * Min–Max range. Both rules return a valid result with no error content when the input passes.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    #region Validation Rules
    class HistoryGDBTextBoxValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // A null value skips the existence check and counts as valid.
            if (value != null)
            {
                ValidationResult msg = null;
                // Wait for the continuation so msg reflects the existence check before it is
                // checked below.
                TaskHistory.GDBExists(value.ToString()).ContinueWith(task =>
                {
                    // A false result means the geodatabase was not found, and the error message
                    // embeds the typed text.
                    if (!task.Result)
                        msg = new ValidationResult(false, string.Format(ProjectSettingsViewRes.GDBDoesNotExistMsg, value.ToString()));
                }).Wait();
                if (msg != null)
                    return msg;
            }
            return new ValidationResult(true, null);
        }
    }

    class NumericTextBoxValidationRule : ValidationRule
    {
        public double Min { get; set; }    
        public double Max { get; set; }

        public NumericTextBoxValidationRule()
        {
            Min = double.MinValue;
            Max = double.MaxValue;
        }

        public override ValidationResult Validate(object value,
         System.Globalization.CultureInfo cultureInfo)
        {
            // Empty text leaves ratio at 0, which is still checked against the range. For example,
            // with Min 1 and Max 10 an empty box fails.
            double ratio = 0;
            // A null or non-string value throws inside the try, from the cast or from Length. It
            // is reported as illegal characters, followed by the exception message.
            try
            {
                if (((string)value).Length > 0)
                    ratio = double.Parse((String)value);
            }
            catch (Exception e)
            {
                return new ValidationResult(false,
                  "Illegal characters or " + e.Message);
            }

            // Both bounds are inclusive. The constructor defaults admit every finite double.
            if ((ratio < Min) || (ratio > Max))
            {
                return new ValidationResult(false,
                  "Please enter value in the range: " + Min.ToString() +
                  " - " + Max.ToString() + ".");
            }

            return new ValidationResult(true, null);
        }
    }
    #endregion Validation Rules
}
