/*
 * Scrolls a data grid to whichever object is assigned to the TargetObject attached property. Four
 * known item types are passed straight to ScrollIntoView. Any other non-null value is looked up as
 * a row container at Loaded dispatcher priority and brought into view.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class DataGridScrollIntoViewBehavior
    {
        #region Fields

        /// <summary>
        /// The change callback fires only when the value differs from the current one, so assigning
        /// the same target again does not scroll.
        /// </summary>
        private static readonly DependencyProperty TargetObjectProperty =
            DependencyProperty.RegisterAttached("TargetObject",
            typeof(object),
            typeof(DataGridScrollIntoViewBehavior),
            new PropertyMetadata(false,
                new PropertyChangedCallback(OnTargetObjectPropertyChanged)));
        #endregion

        #region Event Handling

        internal static void SetTargetObject(DependencyObject dp, object value)
        {
            dp.SetValue(TargetObjectProperty, value);
        }

        internal static object GetTargetObject(DependencyObject dp)
        {
            return dp.GetValue(TargetObjectProperty);
        }

        private static void OnTargetObjectPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dp as DataGrid;
            if (dataGrid == null)
            {
                return;
            }

            // Each type is tried in turn, and the first match scrolls and returns. This lets
            // ScrollIntoView realize rows that virtualization has not generated yet.
            QueryResultDataColumn dataContext = e.NewValue as QueryResultDataColumn;
            if (dataContext != null)
            {
                dataGrid.ScrollIntoView(dataContext);
                return;
            }

            InstanceProperty instanceProperty = e.NewValue as InstanceProperty;
            if (instanceProperty != null)
            {
                dataGrid.ScrollIntoView(instanceProperty);
                return;
            }

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'TypePropertyInfo' is unsupported on: 'macos', 'ios', 'maccatalyst', 'tvos'
			DataModelling.TypePropertyInfo typeProperty = e.NewValue as DataModelling.TypePropertyInfo;
			if (typeProperty != null)
			{
				dataGrid.ScrollIntoView(typeProperty);
				return;
			}

			DataModelling.TypeIndexInfo typeIndex = e.NewValue as DataModelling.TypeIndexInfo;
			if (typeIndex != null)
			{
				dataGrid.ScrollIntoView(typeIndex);
				return;
			}
#pragma warning restore CA1416

			// Null clears the target without scrolling.
			if (e.NewValue != null)
            {
                dataGrid.Dispatcher.InvokeAsync(() =>
                {
                    // ContainerFromItem returns null when the item's row has not been generated,
                    // for example when it is virtualized off-screen. In that case nothing is
                    // scrolled.
                    if (dataGrid.ItemContainerGenerator.ContainerFromItem(e.NewValue) is FrameworkElement container)
                    {
                        container.BringIntoView();
                    }

                }, System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }
        #endregion
    }
}
