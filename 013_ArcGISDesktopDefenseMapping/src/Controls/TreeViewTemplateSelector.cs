using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DefenseMapping.ViewModels;

namespace ArcGIS.Desktop.DefenseMapping.Controls
{
    /// <summary>
    /// This class is used for selecting item templates at runtime in TreeView, Lists or ContentControls.
    /// Currently it is only used for TreeViewObjectViewModel, but can be extended for different items.
    /// </summary>
    class TreeViewTemplateSelector : DataTemplateSelector
    {
        //Override this method from DataTemplateSelector class
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a TreeViewObjectViewModel gets null, which makes WPF fall back
            // to its default template lookup.
            var dataContext = item as TreeViewObjectViewModel;
            if (dataContext != null)
            {
                // A null Children collection is treated the same as an empty one, so leaf items
                // never show an expander.
                if(dataContext.Children!=null && dataContext.Children.Count()>0)//Hide expander icon when there are no children
                    return ParentTemplate;//Show Expander
                return ChildTemplate;//Hide Expander
            }
            return null;
        }
        /// <summary>
        /// Both templates are assigned in XAML, and a template left unset comes back as null.
        /// </summary>
        public DataTemplate ParentTemplate { get; set; }
        public DataTemplate ChildTemplate { get; set; }
    }
}
