using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary> Represents a selector that provides logic for choosing a <see cref="DataTemplate"/>. </summary>
    public sealed class DataTemplateSelectorForNALayerFactoryAndDataSourceItems : DataTemplateSelector
    {
        /// <summary>  Gets or sets the value used to define the visual appearance of an object. </summary>
        public DataTemplate ActiveNDDataSourceValueTemplate { get; set; }

        /// <summary>  Gets or sets the value used to define the visual appearance of an object. </summary>
        public DataTemplate NALayerOfSolveTypeFactoryTemplate { get; set; }

        /// <summary> Called when retrieving a template to use for a data object. </summary>
        /// <param name="item"> A data object for which to retrieve a template. </param>
        /// <param name="container"> The container that the returned template should be used with. </param>
        /// <returns>
        /// The template that can be applied to the specified data object.  If no template is available,
        /// the return value will be <c>null</c>.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item gets no template, so WPF falls back to its default presentation.
            if (item == null)
            {
                return null;
            }
            // Type checks are exclusive; any other item type also yields null, so a new gallery
            // item type needs its own template property and branch here.
            if (item is ActiveNDDataSourceValueGalleryItem)
            {
                return ActiveNDDataSourceValueTemplate;
            }
            if (item is NALayerOfSolveTypeFactoryGalleryItem)
            {
                return NALayerOfSolveTypeFactoryTemplate;
            }

            // Returning null rather than calling the base selector leaves unmatched items without
            // a template.
            return null;
        }
    }
}
