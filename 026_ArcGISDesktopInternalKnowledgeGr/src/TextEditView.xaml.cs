/*
 * Window code-behind that, once loaded, fills its text box with the initial text held by its
 * TextEditViewModel.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for TextEditView.xaml
    /// </summary>
    public partial class TextEditView : MetroWindow
    {
        public TextEditView()
        {
            InitializeComponent();
        }

        void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // Pastes the view model's initial text into _textBox with Utilities.PasteLongText;
                // any failure is swallowed and the box is left as it was.
                if (DataContext is TextEditViewModel dataContext)
                {
                    Utilities.PasteLongText(dataContext._initText, _textBox);
                }

            }
            catch
            {
            }
        }

    }
}
