/*
 * Validates a binding group by asking its first item, if it implements IDataErrorInfo, for the
 * error on its Value property. A non-empty message fails validation with that text.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo.Converters
{
    internal class PropertyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Expects the value to be a BindingGroup with at least one item.
            IDataErrorInfo dei = ((value as System.Windows.Data.BindingGroup).Items[0]) as IDataErrorInfo;
            if (dei != null)
            {
                string error = dei["Value"] as string;
                if (!string.IsNullOrEmpty(error))
                {
                    return new ValidationResult(false, error);
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
