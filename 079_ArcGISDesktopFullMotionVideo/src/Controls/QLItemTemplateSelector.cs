/*
 * Chooses which of three data templates renders a quick launch item by testing the item's runtime
 * type. The templates are assigned from outside through the three properties, and an item of any
 * other type gets no template (null).
 */
using ArcGIS.Desktop.FullMotionVideo.QuickLaunch;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
    /// <summary>
    /// A quick launch Item template selector
    /// </summary>
    internal class QLItemTemplateSelector : DataTemplateSelector
    {
        #region DataTemplates

        /// <summary>
        /// QLButtonModel Template
        /// </summary>
        public DataTemplate ButtonTemplate { get; set; }

        /// <summary>
        /// QLToggleModel Template
        /// </summary>
        public DataTemplate ToggleTemplate { get; set; }

        /// <summary>
        /// QLPaletteModel Template
        /// </summary>
        public DataTemplate PaletteTemplate { get; set; }

        #endregion DataTemplates

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The checks run palette, then toggle, then button, so if the palette or toggle model
            // derives from the button model, it still gets its own template instead of the button
            // one.
            if (item is QLPaletteModel)
                return PaletteTemplate;

            if (item is QLToggleModel)
                return ToggleTemplate;

            if (item is QLButtonModel)
                return ButtonTemplate;

            return null;
        }
    }
}
