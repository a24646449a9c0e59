/*
 * A color editor that builds EffectColorEditorVM instances instead of the default view model, by
 * giving ColorEditorControl a factory delegate in the constructor. When the data context changes,
 * it looks for an enclosing EffectSettingsView. If the new context is an EffectColorEditorVM, it
 * wires in the preview callback and the effect manager taken from that view's
 * EffectSettingsViewModel.
 */
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Windows;
using CT = ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
    /// <summary>
    /// Calls EffectColorEditorVM instead of ColorEditorVM on create.
    /// </summary>
    internal class EffectColorEditor : ColorEditor
    {
        protected static ColorEditorVM CreateColorEditorVM(ArcGIS.Core.CIM.CIMColor color, Action action)
        {
            return new EffectColorEditorVM(color, action);
        }
        /// <summary>
        /// An instance field that wraps the static factory so it can be assigned as a delegate.
        /// </summary>
        protected Func<ArcGIS.Core.CIM.CIMColor, Action, CT.ColorEditorVM> _createColorEditorVMAction = (color, action) =>
        {
            return CreateColorEditorVM(color, action);
        };

        public EffectColorEditor(ArcGIS.Core.CIM.CIMColor cimColor)
            : base(cimColor)
        {
            ColorEditorControl.CreateColorEditorVMAction = _createColorEditorVMAction;

            DataContextChanged += EffectColorEditor_DataContextChanged;
        }

        #region Protected Methods

        private void EffectColorEditor_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var settingsView = Utilities.GetParentOfType<EffectSettingsView>(this);
            // Outside an EffectSettingsView, the editor view model is left unwired.
            if (settingsView == null)
                return;

            var EditorVM = this.DataContext as EffectColorEditorVM;
            if (EditorVM == null)
                return;
            EditorVM.OnColorChangePreview = OnColorChangePreview;

            // If the settings view's context isn't an EffectSettingsViewModel, the
            // null-conditional sets EffectManager to null.
            var effectsManager = (settingsView.DataContext as EffectSettingsViewModel)?.EffectManager;
            EditorVM.EffectManager = effectsManager;
        }

        protected void OnColorChangePreview(ArcGIS.Core.CIM.CIMColor color)
        {
        }

        #endregion
    }
}
