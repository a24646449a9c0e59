using System;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// The wizard's window: one at a time (_wizard), showing the wizard control of a layer (or a
    /// new wizard); it closes when the wizard asks and disposes the wizard then.
    /// </summary>
    internal sealed class GAWizardWindow : MetroWindow
    {
        /// <summary>The open wizard window; null when none is open.</summary>
        internal static GAWizardWindow _wizard;

        readonly string _layer_uri;

        internal GAWizardWindow(string layer_uri)
        {
            _layer_uri = layer_uri;
            var ctrl = new GAWizardCtrl(layer_uri);
            Content = ctrl;
            DataContext = ctrl;
            var vm = ctrl.DataContext as wizard_vm;
            if (vm != null)
            {
                Title = vm.Title1;
                vm.RequestClose += (s, e) => Close();
            }
            _wizard = this;
        }

        internal string layer_uri => _layer_uri;

        /// <summary>False while the open wizard edits the layer at uri.</summary>
        internal static bool can_edit(string layer_uri)
        {
            return _wizard == null || string.IsNullOrEmpty(layer_uri) || !string.Equals(_wizard._layer_uri, layer_uri, StringComparison.OrdinalIgnoreCase);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (_wizard == this)
                _wizard = null;
            ((DataContext as GAWizardCtrl)?.DataContext as wizard_vm)?.Dispose();
        }
    }
}
