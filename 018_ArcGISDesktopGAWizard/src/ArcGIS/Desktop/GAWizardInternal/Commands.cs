/*
 * Opens the geostatistical wizard as a single window for the whole application and opens one
 * cross-validation window per layer, handling conflicts between the two. OpenWizard brings an
 * existing wizard forward, or asks before closing a cross-validation window for the same layer,
 * then shows a new window owned by the main window and subscribes W_Closing. The optional onOk
 * callback lives in one static field, so only the most recently opened wizard's callback is kept.
 * W_Closing runs it only when the wizard's view model reports completion, then clears it.
 */
using ArcGIS.Desktop.GAWizard;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Windows;

namespace ArcGIS.Desktop.GAWizardInternal
{
    public static class Commands
    {
        static Action _onOk;

        public static bool CanOpenWizard()
        {
            return GAWizardWindow._wizard == null;
        }
        public static Window OpenWizard(string layer_uri, Action onOk = null)
        {
            // Reusing the open wizard leaves _onOk unchanged, so the onOk passed to this call is
            // ignored.
            if (GAWizardWindow._wizard != null)
            {
                GAWizardWindow._wizard.Activate();
                GAWizardWindow._wizard.Focus();
                return GAWizardWindow._wizard;
            }
            var check = CrossValidationVewModel.check_window(layer_uri);
            if (check != null)
            {
                // Answering No opens nothing and returns null; Yes closes the cross-validation
                // window before the wizard opens.
                if (DialogManager.ShowMessageBox(ga_res.items["WIZARD_OPEN_CONFLICT_MSG"].name, "",
                  MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return null;
                check.Close();
            }
            Window w = new GAWizardWindow(layer_uri) { Owner = Application.Current.MainWindow };
            w.Show();
            w.Focus();
            w.Closing += W_Closing;
            // Stored after Show, replacing any earlier callback; it is read later by W_Closing.
            _onOk = onOk;
            return w;
        }

        static void W_Closing(object sender, EventArgs e)
        {
            var w = sender as GAWizardWindow;
            if (w == null)
                return;
            // Unsubscribing first makes the handler run at most once per window.
            w.Closing -= W_Closing;
            try
            {
                if (_onOk != null)
                {
                    // The completion flag is reached through two DataContext levels; if either is
                    // missing or another type, model is null and the callback is skipped.
                    var model = (w.DataContext as GAWizardCtrl)?.DataContext as wizard_vm;
                    if (model?.is_done == true)
                        _onOk.Invoke();
                }
            }
            catch
            {

            }
            // Cleared even when the callback throws, because the empty catch swallows the
            // exception and lets the window finish closing.
            _onOk = null;
        }

        public static void OpenCrossValadation(string layer_uri, string lyr_name)
        {
            // When can_edit reports false, the wizard is brought forward and the message is
            // formatted with lyr_name; no cross-validation window opens.
            if (GAWizardWindow.can_edit(layer_uri) == false)
            {
                GAWizardWindow._wizard.Activate();
                GAWizardWindow._wizard.Focus();

                DialogManager.ShowMessageBox(
                    string.Format(ga_res.items["CV_OPEN_CONFLICT_MSG"].name, lyr_name), "",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // An existing cross-validation window for this layer is reused rather than duplicated.
            var check = CrossValidationVewModel.check_window(layer_uri);
            if (check != null)
            {
                check.Activate();
                check.Focus();
                return;
            }
            CrossValidationVewModel.new_window(layer_uri, lyr_name);
        }
    }
}
