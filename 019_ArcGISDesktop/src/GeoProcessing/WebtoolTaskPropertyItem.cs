/*
 * Adds an enabled flag to a task property item, with every change routed through the base
 * SetProperty helper.
 */
using System.Dynamic;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.GeoProcessing
{
    public class WebtoolTaskPropertyItem : TaskPropertyItem
    {
        public bool IsItemEnabled
        {
            get { return isItemEnabled; }
            set
            {
                SetProperty(ref isItemEnabled, value, () => IsItemEnabled);
            }
        }
        /// <summary>
        /// Items start enabled until the setter assigns false.
        /// </summary>
        private bool isItemEnabled = true;
    }
}
