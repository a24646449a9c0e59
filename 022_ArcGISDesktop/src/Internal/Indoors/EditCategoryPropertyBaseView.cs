/*
 * Abstract UserControl base shared by the category property editor views.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Indoors
{
    internal abstract class EditCategoryPropertyBaseView : System.Windows.Controls.UserControl
    {
    }
}
