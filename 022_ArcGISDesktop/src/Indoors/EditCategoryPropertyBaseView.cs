/*
 * Abstract UserControl base for the category property edit views; it adds no members.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
    internal abstract class EditCategoryPropertyBaseView : UserControl
    {
        protected EditCategoryPropertyBaseView()
        {

        }
    }
}
