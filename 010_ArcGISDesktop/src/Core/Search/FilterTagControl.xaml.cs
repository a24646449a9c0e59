/*
 * A WPF control shows filter tags from a bound collection of FilterItem and string pairs, hides
 * tags that do not fit the available width, and shows an overflow button labelled with the hidden
 * count. When the tag list loads, it records the width reserved for the overflow and clear buttons
 * and subscribes to the collection, so each change reruns the width calculation. Removing one tag
 * unchecks the FilterItem whose text matches it. Clearing all unchecks every item, empties the
 * collection and raises bubbling start and completed routed events around that work.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core.Search
{
    internal partial class FilterTagControl : UserControl
  {
        /// <summary>
        /// Registered with default metadata and no change callback, so the collection is hooked up
        /// only in the tag list's Loaded handler.
        /// </summary>
        public static DependencyProperty TagsSourceProperty =
          DependencyProperty.Register("TagsSource", typeof(ObservableCollection<Tuple<FilterItem, string>>), typeof(FilterTagControl), new PropertyMetadata());

        public FilterTagControl()
        {
            InitializeComponent();
            this.tagList.Loaded += FilterTagControl_Loaded;
        }

        /// <summary>
        /// Width kept free for the overflow and clear buttons plus one pixel. It is subtracted from
        /// the docker width to get the room left for tags, and it is refreshed at the end of each
        /// CalculateSize.
        /// </summary>
        double _hardWidth = 0;

    private void FilterTagControl_Loaded(object sender, RoutedEventArgs e)
        {
            //hard-code the width of the Tag control overflow button as we can't measure right away because the button is set to Collapsed
            _hardWidth = TagControlOverflowButton.ActualWidth + clearBtn.ActualWidth + 1;//slightly more than on the borderline

            if (this.TagsSource != null)
            {
                // Removing the handler before adding it keeps a single subscription if Loaded
                // fires more than once.
                this.TagsSource.CollectionChanged -= TagsSource_CollectionChanged;
                this.TagsSource.CollectionChanged += TagsSource_CollectionChanged;
            }
        }

        private void TagsSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            CalculateSize();
        }

        public ObservableCollection<Tuple<FilterItem, string>> TagsSource
        {
            get { return (ObservableCollection<Tuple<FilterItem, string>>)GetValue(TagsSourceProperty); }
            set { SetValue(TagsSourceProperty, value); }
        }

        public static readonly RoutedEvent ClearStartedEvent =
            EventManager.RegisterRoutedEvent("ClearStarted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FilterTagControl));
        public event RoutedEventHandler ClearStarted
        {
            add { AddHandler(ClearStartedEvent, value); }
            remove { RemoveHandler(ClearStartedEvent, value); }
        }
        /// <summary>
        /// Raises ClearStartedEvent before any item is unchecked.
        /// </summary>
        private void RaiseAllClearedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(ClearStartedEvent);
            RaiseEvent(args);
        }


        public static readonly RoutedEvent ClearCompletedEvent =
          EventManager.RegisterRoutedEvent("ClearCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FilterTagControl));
        public event RoutedEventHandler ClearCompleted
        {
            add { AddHandler(ClearCompletedEvent, value); }
            remove { RemoveHandler(ClearCompletedEvent, value); }
        }
        private void RaiseClearCompletedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(ClearCompletedEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Finds the "tagText" TextBlock in the tag's namescope and compares it with each item's
        /// trimmed DateRange or trimmed Name. Only the first match is unchecked, and the entry
        /// itself stays in TagsSource.
        /// </summary>
        private void RemoveTag(FrameworkElement parent)
        {
            if (parent != null)
            {
                var text = parent.FindName("tagText") as TextBlock;
                if (text == null)
                    return;
                
                // Iterating a copy keeps the loop valid if unchecking an item leads to TagsSource
                // changing.
                var tagDescList = TagsSource.ToArray();
                for (int i = 0; tagDescList != null && i < tagDescList.Count(); i++)
                {
                    var filterItem = tagDescList[i]?.Item1;

                    if (filterItem == null)
                        continue;

                    if ((filterItem.DateRange != null && filterItem.DateRange.Trim() == text.Text)
                       || (filterItem.Name?.Trim() == text.Text.Trim()))
                    {
                        filterItem.IsChecked = false;
                        break;
                    }
                }
            }
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // If the button's parent is not a Grid, parent is null and RemoveTag does nothing.
            var parent = (sender as Button).Parent as Grid;
            RemoveTag(parent);

        }

        private void closeButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Both this handler and Click call RemoveTag, and a second call only sets IsChecked to
            // false again, so running both gives the same result as one.
            var parent = (sender as Button).Parent as Grid;
            RemoveTag(parent);
        }

      private void border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
        // Marking the preview mouse-down handled stops it from routing further, including to the
        // list's own selection handling.
        e.Handled = true;
      }

      private void ClearAllButton_Click(object sender, RoutedEventArgs e)
      {
        RaiseAllClearedEvent();
        // The copy is needed because Clear below empties the collection, and items must be
        // unchecked before that.
        var itemsToClear = TagsSource.ToArray(); 

        // turn off checked state
        foreach (var tag in itemsToClear)
        {
          tag.Item1.IsChecked = false;
        }

        // clear tags
        TagsSource.Clear();
            
        RaiseClearCompletedEvent();
      }

        internal void CalculateSize()
        {
            // For a docker 400 wide with _hardWidth 81, tags get 319. Tags 150, 120 and 90 wide
            // give totals 150 and 270, which stay visible, and then 360, which is collapsed, so
            // the button reads "+1". Since the total only grows, every tag after the first
            // overflow is hidden too.
            double _softSize = this.docker.ActualWidth - _hardWidth;
            // calculate the total size of all the items in the ListBox
            double totalwidth = 0;
            double itemWidth = 0;
            bool showButtonSize = false;
            int remaining = 0;

            foreach (object c in this.tagList.Items)
            {
                itemWidth = 0;
                // Items with no generated container give null and are skipped, so they are neither
                // measured nor counted in remaining.
                ListBoxItem item = this.tagList.ItemContainerGenerator.ContainerFromItem(c) as ListBoxItem;
            
                if (item != null)
                {
                    if (item.Visibility == Visibility.Collapsed)
                        item.Visibility = Visibility.Visible;//collapsed items must be made visible to be able to measure
                    item.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    itemWidth = item.DesiredSize.Width;
                    totalwidth = totalwidth + itemWidth;
                    if (_softSize < totalwidth)
                    {
                        ++remaining;
                        item.Visibility = Visibility.Collapsed;
                        if (TagControlOverflowButton != null)
                        {//once we have an item that cannot fit into the actual size, then show the overflow button
                            TagControlOverflowButton.Visibility = Visibility.Visible;
                            showButtonSize = true;
                        }
                    }
                    else
                    {
                        item.Visibility = Visibility.Visible;
                    }
                }
            }
            if (showButtonSize && TagControlOverflowButton != null)
            {
                TagControlOverflowButton.Content = "+" + remaining.ToString();
            }
            else
            {//hide the overflow if it is not needed
                // Hidden, unlike Collapsed, keeps the button's layout slot, so its ActualWidth
                // stays usable for the next _hardWidth.
                TagControlOverflowButton.Visibility = Visibility.Hidden;
            }

            //calculate the hard-width
            _hardWidth = TagControlOverflowButton.ActualWidth + clearBtn.ActualWidth + 1;//slightly more than on the borderline
        }
    }
}
