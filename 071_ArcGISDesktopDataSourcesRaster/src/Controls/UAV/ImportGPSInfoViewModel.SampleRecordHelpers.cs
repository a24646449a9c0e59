/*
 * Splits GPS text lines using the current orientation delimiter settings, and sets the value of a
 * named field item in a sample record collection.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private string[] SplitGPSLine(string line)
        {
            return SplitLine(line, OrientationParameters.Delimiter, OrientationParameters.ConsecutiveDelimiters);
        }

        private void UpdateValueInCollection(ObservableCollection<object> collection, string fieldName, object value)
        {
            // A null collection, an empty field name or no matching item leaves the collection
            // unchanged, with no error.
            if (collection == null || string.IsNullOrEmpty(fieldName))
                return;

            dynamic item = GetItemFromCollection(collection, fieldName);
            if (item == null)
                return;

            // Because the item is dynamic, the Value member is resolved at runtime.
            item.Value = value;
        }
    }
}
