using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;

namespace QuaneniaSoftware.Windows.Themes
{
    /// <summary>
    /// Provides a <see cref="DataTemplateSelector"/> that chooses an appropriate <see cref="DataTemplate"/> for the title in the title bar.
    /// </summary>
    public class WindowChromeTitleBarHeaderTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowChromeTitleBarHeaderTemplateSelector"/> class.
        /// </summary>
        public WindowChromeTitleBarHeaderTemplateSelector()
        {
            // Parsed once per selector. A replacement can be assigned later through
            // DefaultStringTemplate.
            this.DefaultStringTemplate = CreateDefaultStringTemplate();
        }

        /// <summary>
        /// Creates and returns the default template for <see cref="String"/> values.
        /// </summary>
        /// <returns>The default template for <see cref="String"/> values.</returns>
        private static DataTemplate CreateDefaultStringTemplate()
        {
            // The Border is tagged as the title bar through WindowChrome.ElementKind. The
            // TextBlock ignores hit testing so mouse input reaches that Border, and long titles
            // are trimmed with an ellipsis.
            var xaml = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
	xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
	xmlns:themes=""http://schemas.quaneniasoftware.com/winfx/xaml/themes"">
	<Border themes:WindowChrome.ElementKind=""TitleBar"">
		<TextBlock Margin=""0,2"" Text=""{Binding}"" IsHitTestVisible=""False""
			FontWeight=""{DynamicResource {x:Static themes:AssetResourceKeys.WindowTitleBarFontWeightKey}}""
			TextTrimming=""CharacterEllipsis"" RenderOptions.ClearTypeHint=""Enabled"" VerticalAlignment=""Center"" />
	</Border>
        </DataTemplate>";

            DataTemplate result = null;
            using (var stringReader = new StringReader(xaml))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    // The as cast leaves result null if the markup does not produce a
                    // DataTemplate.
                    result = XamlReader.Load(xmlReader) as DataTemplate;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets or sets the default <see cref="DataTemplate"/> to use when the <see cref="DataTemplateSelector.SelectTemplate(Object,DependencyObject)"/> method is called and the <see cref="ContentControl.Content"/> property is a <see cref="String"/>.
        /// </summary>
        /// <value>The default <see cref="DataTemplate"/> to use when the <see cref="DataTemplateSelector.SelectTemplate(Object,DependencyObject)"/> method is called and the <see cref="ContentControl.Content"/> property is a <see cref="String"/>.</value>
        public DataTemplate DefaultStringTemplate { get; set; }

        /// <summary>
        /// Selects the appropriate <see cref="DataTemplate"/> to use.
        /// </summary>
        /// <param name="item">The data content that has a template to choose.</param>
        /// <param name="container">The container.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only strings get a template. Any other item, including null, returns null.
            if (item is string)
                return this.DefaultStringTemplate;

            return null;
        }
    }
}
