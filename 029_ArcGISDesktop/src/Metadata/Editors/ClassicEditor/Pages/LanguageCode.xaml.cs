/*
 * Code-behind for a language code page whose ValidateCode handler turns a two-letter languageCode
 * value in the bound XML into its three-letter form, then refreshes the view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for LanguageCode.xaml
    /// </summary>
    internal partial class LanguageCode : EditorPage
    {
        public LanguageCode()
        {
            InitializeComponent();
        }
        public void ValidateCode(object sender, RoutedEventArgs e)
        {
            var element = Utils.GetDataContext(sender);
            var context = Utils.GetXmlDataContext(element);
            if (context != null)
            {
                // Only the first node is examined, because every path through the loop body ends
                // in break.
                foreach (var node in context)
                {
                    var attr = node.SelectSingleNode("languageCode/@value");
                    if (attr == null)
                        break;
                    var lang = attr.Value;
                    // Values that are not exactly two characters long, such as a code that is
                    // already three letters, are left unchanged.
                    if (2 != lang.Length)
                        break;
                    var code = LanguageConverter.GetThreeLetterCode(lang);
                    if (code == null)
                        break;

                    attr.Value = code;
                    CMEViewModel.UpdateDataContext(this);
                    break;
                }
            }
        }
    }
}
