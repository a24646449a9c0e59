/*
 * Defines an attached text property for a ListBox. Each change installs a predicate on the list's
 * collection view that keeps items whose due date, job ID, name or priority contain the text,
 * ignoring case. After filtering, the first visible item is selected if nothing was selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
    internal class ListBoxFilter
    {
        /// <summary>
        /// The property is registered under the name FilterText, which pairs with SetFilterText and
        /// GetFilterText. Its default is null, and every change runs FilterPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.RegisterAttached("FilterText", typeof(string), typeof(ListBoxFilter),
                        new UIPropertyMetadata(null, new PropertyChangedCallback(FilterPropertyChanged)));

        private static void FilterPropertyChanged(DependencyObject source,DependencyPropertyChangedEventArgs e)
        {
            var lb = source as ListBox;

            if (lb == null)
                return;            

            //Get the new filter text from the event
            string filterText = (string)e.NewValue;

            //Make sure the ItemsSource is set
            if (lb.ItemsSource != null)
            {
                //Clear the filter
                ((CollectionView)lb.ItemsSource).Filter = null;

                //Set it again
                ((CollectionView)lb.ItemsSource).Filter = new Predicate<object>((obj) =>
                                                    {
                    // The closure captures filterText, so each change installs a new predicate.
                    // ItemsSource must be a CollectionView for the casts above to succeed.
                    try
                    {
                        WorkerPaneItem wpi = obj as WorkerPaneItem;
                        // A null or empty filter shows every item. Example: the filter "12" keeps
                        // a job with ID 1234, or a job whose name contains "12".
                        if (string.IsNullOrEmpty(filterText))
                        {
                            return true;
                        }
                        if (wpi.DueDate.HasValue)
                        {
                            // The due date is matched against its default ToString text in the
                            // current culture, so part of the date or the time can match.
                            if ((wpi.DueDate.ToString()).IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                return true;
                            }
                        }
                        if (wpi.JobID.ToString().IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) > -1)
                        {
                            return true;
                        }
                        if (wpi.JobName != null )
                        {
                            if ((wpi.JobName).IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                return true;                           
                            }
                        }
                        if ( wpi.Priority != null)
                        {
                            if ((wpi.Priority).IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                return true;                           
                            }
                        }
                    }
                    catch(Exception)
                    {
                        //Do nothing
                    }
                    // Items that match nothing are hidden, and so are items that throw, such as a
                    // non-WorkerPaneItem under a non-empty filter.
                    return false;

                });
                try
                {
                    if (lb.SelectedItem == null)
                    {
                        // GetItemAt(0) throws ArgumentOutOfRangeException when the filter leaves
                        // no items; the catch then leaves the selection unset.
                        lb.SelectedItem = ((CollectionView)lb.ItemsSource).GetItemAt(0);
                    }

                }
                catch (ArgumentOutOfRangeException)
                {
                    //  nothing shows hence SelectedItem is not set
                }
            }
        }
        public static void SetFilterText(DependencyObject element, string value)
        {
            element.SetValue(FilterProperty, value);
        }
        public static string GetFilterText(DependencyObject element)
        {
            return element.GetValue(FilterProperty) as string;
        }
    }
}
