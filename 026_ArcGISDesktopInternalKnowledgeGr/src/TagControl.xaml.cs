/*
 * Lays out the items of TagsSource as tags in a single row and hides those that do not fit behind
 * an overflow button labelled "+N". CalculateSize measures every tag at unconstrained size and
 * keeps a running total of the widths. It collapses each tag whose total exceeds the space left
 * beside the overflow and clear buttons. The size is recalculated on resize, when item containers
 * finish generating, and after a tag is removed or all tags are cleared. Removals go through
 * BindingOperations.AccessCollection before the recalculation.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal partial class TagControl : UserControl
    {
        public TagControl()
        {
            InitializeComponent();

            // SizeChanged and the generator hook are attached only once tagList has loaded.
            tagList.Loaded += TagControl_Loaded;
        }

        private void TagControl_Loaded(object sender, RoutedEventArgs e)
        {
            SizeChanged += TagControl_SizeChanged;

            clearBtn.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            tagList.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        private void ItemContainerGenerator_StatusChanged(object sender, System.EventArgs e)
        {
            // Before containers exist, ContainerFromItem returns null and CalculateSize would skip
            // every tag, so it waits for ContainersGenerated.
            if (sender is ItemContainerGenerator generator && generator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                CalculateSize();
            }
        }

        private void TagControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateSize();
        }

        private void TagsSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Invoke runs CalculateSize on the control's own dispatcher thread, whichever thread
            // raised the change, and blocks until it finishes.
            Dispatcher.Invoke(new Action(delegate
            {
                CalculateSize();
            }));
        }

        /// <summary>
        /// There is no change callback, so assigning a new collection does not itself trigger a
        /// size recalculation.
        /// </summary>
        public static DependencyProperty TagsSourceProperty = DependencyProperty.Register("TagsSource", typeof(ObservableCollection<ITagItem>), typeof(TagControl), new PropertyMetadata(null));

        public ObservableCollection<ITagItem> TagsSource
        {
            get { return (ObservableCollection<ITagItem>)GetValue(TagsSourceProperty); }
            set { SetValue(TagsSourceProperty, value); }
        }

        /// <summary>
        /// The value is never read. Any change moves keyboard focus to the next element, while
        /// setting the same value does nothing.
        /// </summary>
        public static DependencyProperty ChangeTriggersSetFocusProperty = DependencyProperty.Register("ChangeTriggersSetFocus", typeof(int), typeof(TagControl), new PropertyMetadata(0, ChangeTriggersSetFocus_PropertyChanged));

        public int ChangeTriggersSetFocus
        {
            get { return (int)GetValue(ChangeTriggersSetFocusProperty); }
            set { SetValue(ChangeTriggersSetFocusProperty, value); }
        }

        private static void ChangeTriggersSetFocus_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TagControl control)
            {
                control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void RemoveTag(ITagItem tagItem)
        {
            // With write access set to true, AccessCollection takes any synchronization lock
            // registered for the collection before the removal runs.
            BindingOperations.AccessCollection(this.TagsSource, new Action(delegate
            {
                TagsSource?.Remove(tagItem);
            }), true);
            CalculateSize();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                RemoveTag(button.DataContext as ITagItem);
            }
            
        }

        private void closeButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Button button)
            {
                RemoveTag(button.DataContext as ITagItem);
            }
        }

        private void border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press as handled stops its routing, so a press on a tag border does not
            // reach the list's own mouse handling.
            e.Handled = true;
        }

        private void ClearAllButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed first because no tags remain hidden once the collection is
            // cleared.
            TagControlOverflowButton.IsPopupOpen = false;
            BindingOperations.AccessCollection(this.TagsSource, new Action(delegate
            {
                TagsSource?.Clear();
            }), true);
            this.CalculateSize();
        }

        internal void CalculateSize()
        {
            if (null == TagControlOverflowButton)
                return;

            // This is the width available for tags. For example, a docker 400 wide with an
            // overflow button of 30 and a clear button of 20 leaves 400 - 51 = 349.
            double dockerwidth = docker.ActualWidth - (TagControlOverflowButton.ActualWidth + clearBtn.ActualWidth + 1);
            double tagWidth = 0;
            bool updateMenuButton = false;
            int totalHiddenTags = 0;

            foreach (var item in tagList.Items)
            {
                // Items no longer in TagsSource are skipped and keep whatever visibility they had.
                if (!this.TagsSource.Contains(item as ITagItem))
                {
                    continue;
                }

                double _tagWidth = 0.0d;

                if (tagList.ItemContainerGenerator.ContainerFromItem(item) is ListBoxItem tag)
                {
                    // A collapsed element measures as zero wide, so it is shown again to get its
                    // real width.
                    if (tag.Visibility == Visibility.Collapsed)
                    {
                        tag.Visibility = Visibility.Visible;
                    }

                    tag.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                    _tagWidth = tag.DesiredSize.Width;
                    tagWidth += _tagWidth;

                    // Widths only add up, so once the total passes the limit every later tag is
                    // collapsed too. For example, widths 150, 150 and 100 against 349 give totals
                    // 150, 300 and 400, which collapses the third tag and shows "+1".
                    if (dockerwidth < tagWidth)
                    {
                        totalHiddenTags++;
                        tag.Visibility = Visibility.Collapsed;
                        TagControlOverflowButton.Visibility = Visibility.Visible;
                        updateMenuButton = true;
                    }
                    else
                    {
                        tag.Visibility = Visibility.Visible;
                    }

                }
            }
            if (updateMenuButton)
            {
                TagControlOverflowButton.Content = "+" + totalHiddenTags.ToString();
                // Keeps keyboard focus inside the popup while it stays open and its contents
                // change.
                if (TagControlOverflowButton.IsKeyboardFocusWithin && TagControlOverflowButton.IsPopupOpen)
                {
                    // If the popup is open, need to move focus into it.
                    if (TagControlOverflowButton.PopupContent is UIElement firstElement)
                    {                        
                        firstElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
            }
            else
            {
                // Focus is moved off the button before it is hidden. Hidden, unlike Collapsed,
                // keeps its layout slot, so its ActualWidth still counts in the reserved width.
                if (TagControlOverflowButton.IsKeyboardFocusWithin)
                    TagControlOverflowButton.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                TagControlOverflowButton.IsPopupOpen = false;
                TagControlOverflowButton.Visibility = Visibility.Hidden;
            }

        }
    }

}
