using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// The field map properties dialog's view model: a second field map over the same parameter and
    /// host, whose rows the dialog edits. The field map reads its rows back when DialogResult is set.
    /// </summary>
    internal class gpFieldMapPropVM : gpFieldMap
    {
        public gpFieldMapPropVM(gpFieldMap parent, IValueEdit host)
        {
            bind(host);
            // The reset command hands "#reset" to the host at once, so the field map must read
            // the host's value again even when the dialog is cancelled.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Value) && Value == "#reset")
                    wasReset = true;
            };
        }

        /// <summary>Set by the dialog's OK button.</summary>
        public bool DialogResult { get; set; }

        internal bool wasReset { get; private set; }
    }
}
