/*
 * Backs a string parameter control that picks style items through a browse dialog. The browse
 * command opens a dialog filtered for styles and collects the distinct, non-blank catalog paths of
 * the selected items. It sets Value for a single path or hands several paths to the host, and a
 * dropped string replaces Value.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Xml = System.Xml;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using Geoprocessing.Controls.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;

namespace Geoprocessing.Controls
{
    [ValueControlBase.gpControl("component/gpStyle.xaml")]
    internal sealed class gpStyle : gpString
    {
        public ICommand OnBrowseFiles => new RelayCommand(() => handle_browse_button(_host.add_many(null, null)), true);

        private void handle_browse_button(bool multi)
        {
            var env = new BrowseEnvironment("esri_browseDialogFilters_styles");
            env.Title = _typeXml.Element("displayname")?.Value ?? Resources.common_Browse;
            // The host's add_many(null, null) result is used as the flag that decides whether the
            // dialog allows multiple selection.
            env.IsMultipleSelect = _host.add_many(null, null);

            bool? isOK = BrowseDialog.ShowDialog(env);
            // A cancelled dialog (a null or false result) leaves the value unchanged.
            if (!isOK.HasValue || !isOK.Value)
                return;

            // Paths are compared case-insensitively, so two spellings that differ only in case
            // count once.
            var otherPaths = env.SelectedItems.OfType<IItemInternal>()
                .Select(it => it.ItemInfoValue.catalogPath)
                .Where(path => !String.IsNullOrWhiteSpace(path))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

            // No usable path does nothing, one path becomes this control's Value, and several go
            // to the host together with this control.
            switch (otherPaths.Length)
            {
                case 0:
                    return;
                case 1:
                    Value = otherPaths[0];
                    break;
                default:
                    _host.add_many(this, otherPaths);
                    break;
            }
        }

        protected override void OnDropValue(string str, int insertIndex)
        {
            // A dropped string replaces the whole value, and insertIndex is not used.
            Value = str;
        }
    }
}
