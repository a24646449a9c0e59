using QuaneniaSoftware.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// Interaction logic for TypeFilterTagControl.xaml
  /// </summary>
  internal partial class TypeFilterTagControl : System.Windows.Controls.UserControl
  {

    #region DepedencyProperties
    /// <summary>
    /// Using a DependencyProperty as the backing store for TagsSource.  This enables animation, styling, binding, etc...
    /// </summary>
    public static DependencyProperty TagsSourceProperty =
        DependencyProperty.Register("TagsSource", typeof(ObservableCollection<TypeFilterInfoModel>), 
            typeof(TypeFilterTagControl), new PropertyMetadata());

    /// <summary>
    /// Using a DependencyProperty as the backing store for HasItems.  This enables animation, styling, binding, etc...
    /// </summary>
    public static DependencyProperty HasItemsProperty =
        DependencyProperty.Register("HasItems", typeof(bool), typeof(TypeFilterTagControl), new PropertyMetadata(false));

    #endregion

    public TypeFilterTagControl()
    {
      InitializeComponent();
      this.tagList.Loaded += FilterTagControl_Loaded;
    }

    #region RoutedEvents

    /// <summary>
    /// Raised when the Clear All button will be clicked.
    /// </summary>
    public static readonly RoutedEvent ClearStartedEvent = EventManager.RegisterRoutedEvent("ClearStarted", RoutingStrategy.Bubble,
    typeof(RoutedEventHandler), typeof(TypeFilterTagControl));

    /// <summary>
    /// Occurs when the Clear All button has been clicked.
    /// </summary>
    public event RoutedEventHandler ClearStarted
    {
      add { AddHandler(ClearStartedEvent, value); }
      remove { RemoveHandler(ClearStartedEvent, value); }
    }

    // This method raises the ClearStarted event
    void RaiseAllClearedEvent()
    {
      RoutedEventArgs args = new RoutedEventArgs(ClearStartedEvent);
      RaiseEvent(args);
    }

    /// <summary>
    /// Raised when the Clear All button is clicked.
    /// </summary>
    public static readonly RoutedEvent ClearCompletedEvent = EventManager.RegisterRoutedEvent("ClearCompleted", RoutingStrategy.Bubble,
    typeof(RoutedEventHandler), typeof(TypeFilterTagControl));

    /// <summary>
    /// Occurs when the the Clear All button has been clicked.
    /// </summary>
    public event RoutedEventHandler ClearCompleted
    {
      add { AddHandler(ClearCompletedEvent, value); }
      remove { RemoveHandler(ClearCompletedEvent, value); }
    }

    // This method raises the ClearCompleted event
    void RaiseClearCompletedEvent()
    {
      RoutedEventArgs args = new RoutedEventArgs(ClearCompletedEvent);
      RaiseEvent(args);
    }
    #endregion RoutedEvents

    #region PrivateFields

    private double _hardWidth = 0.0;

    #endregion

    #region Public Properties

    /// <summary>
    /// A collection of user-defined items to be added into the TagControl. The TagsSource 
    /// property is a DependencyProperty so that other control can bind to it.
    /// </summary>
    public ObservableCollection<TypeFilterInfoModel> TagsSource
    {
      get { return (ObservableCollection<TypeFilterInfoModel>)GetValue(TagsSourceProperty); }
      set { SetValue(TagsSourceProperty, value); }
    }

    /// <summary>
    /// Indicates whether the TagControl has any item in TagsSource collection.
    /// </summary>
    public bool HasItems
    {
      get { return (bool)GetValue(HasItemsProperty); }
      set { SetValue(HasItemsProperty, value); }
    }

    #endregion Public Properties

    #region eventHandlers
    private void FilterTagControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Taken when the list loads, before any tag is measured. The CollectionChanged handler is
      // attached only if TagsSource is already set by then; a collection assigned later does not
      // trigger a relayout.
      this._hardWidth = this.TagControlOverflowButton.ActualWidth + this.clearBtn.ActualWidth + 1.0;
      if (this.TagsSource != null)
      {
        this.TagsSource.CollectionChanged -= TagsSource_CollectionChanged;
        this.TagsSource.CollectionChanged += TagsSource_CollectionChanged;
      }
    }

    private void TagsSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      //just refresh the layout
      RefreshLayout();
    }
    /// <summary>
    /// a common method to remove the tag from the collection
    /// </summary>
    /// <param name="parent">this is the parent grid that contains the tag name and the close button</param>
    private void RemoveTag(FrameworkElement parent)
    {
      if (parent != null)
      {
        //find the element that store the data name
        if (parent.FindName("tagText") is System.Windows.Controls.TextBlock nameBlock)
        {
          // Tags are matched by display name, so with duplicate names the first match is the one
          // removed.
          TypeFilterInfoModel tappedTag = this.TagsSource.FirstOrDefault(tag => tag.Name == nameBlock.Text);
          if (tappedTag != null)
          {
            // The tag is deselected before removal so the model's selection state agrees with the
            // strip once it leaves the collection.
            tappedTag.IsSelected = false;
            this.TagsSource.Remove(tappedTag);
          }
        }
      }
    }

    private void closeButton_Click(object sender, RoutedEventArgs e)
    {
      // The button sits directly inside the template's Grid, and FindName on that Grid resolves
      // the template's "tagText" block.
      System.Windows.Controls.Grid parent = (sender as System.Windows.Controls.Button).Parent as System.Windows.Controls.Grid;
      RemoveTag(parent);
    }

    /// <summary>
    /// For some random reason the click is being blocked from ever calling the
    /// button click event and instead this event is firing and submitting the search
    /// therefore we need to catch it instead with the mouse up here
    /// </summary>
    private void closeButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      System.Windows.Controls.Grid parent = (sender as System.Windows.Controls.Button).Parent as System.Windows.Controls.Grid;
      // If both this and the Click handler run for one press, the second RemoveTag call finds no
      // tag with that name and does nothing.
      RemoveTag(parent);
    }

    private void border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Marking the press handled inside a tag stops it from reaching the surrounding controls.
      e.Handled = true;
    }

    private void ClearAllButton_Click(object sender, RoutedEventArgs e)
    {
      // ClearStarted is raised before any tag changes, so listeners see the full set.
      RaiseAllClearedEvent();

      // The collection is copied first, so every tag is deselected before Clear raises a single
      // reset notification.
      foreach (var tag in TagsSource.ToArray())
      {
        tag.IsSelected = false;
      }

      TagsSource.Clear();
      // Raised only after the collection is empty and the layout has been refreshed by
      // CollectionChanged.
      RaiseClearCompletedEvent();
    }
    #endregion eventHandlers

    #region Layout calculation

    //find out the max number of tags that can fit in place
    //if any tag max is larger than the remain available space
    //then the last set of tags will be put behind the overflow button
    internal void CalculateSize()
    {
      // Space left for tags after the overflow button and Clear All are reserved. Example: docker
      // 400, button 30, Clear All 60 gives 400 - 91 = 309.
      double docker_width = this.docker.ActualWidth - _hardWidth;
      double cum_actual_width = 0.0;
      //status bar
      bool status = false;
      int hidden_tag = 0;
      foreach (var item in this.tagList.Items)
      {
        double actual_width = 0.0;
        // Items whose container has not been generated yet are skipped, adding neither width nor a
        // hidden count.
        if (this.tagList.ItemContainerGenerator.ContainerFromItem(item) is ListBoxItem lct)
        {
          //if the item is hidden, we need to turn visibility back on and then
          //get the actual width
          if (lct.Visibility == Visibility.Collapsed)
          {
            // A collapsed container measures to zero width, so it is made visible before
            // measuring.
            lct.Visibility = Visibility.Visible;
          }
          //the way it works wpf does not actually calculate actual width until it paints it
          lct.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
          actual_width = lct.DesiredSize.Width;
          cum_actual_width += actual_width;

          // Once the running total passes the limit, every later tag is hidden too, so hidden tags
          // are always the tail of the list. Example: widths 120, 150, 80 against 309 hide only
          // the third, giving "+1".
          if (docker_width < cum_actual_width)
          {
            //1.if this is the first time and width is enough, then we have to turn it on
            //2.if width is not enough, then we have to turn it off
            hidden_tag += 1;
            lct.Visibility = Visibility.Collapsed;
            if (this.TagControlOverflowButton != null)
            {
              this.TagControlOverflowButton.Visibility = Visibility.Visible;
              status = true;
            }
          }
          else
          {
            //2.if width is enough, we need to turn it back one in case it was turn off
            lct.Visibility = Visibility.Visible;
          }
        }
      }

      //want to make it back to visible when the overflow button width remain unchange
      if (status && this.TagControlOverflowButton != null)
      {
        this.TagControlOverflowButton.Content = "+" + hidden_tag.ToString();
      }
      else
      {
        this.TagControlOverflowButton.Visibility = Visibility.Hidden;
      }
      // The reserve is re-read after every pass so the next pass sees the button's width with its
      // current "+N" text, plus one pixel of slack.
      this._hardWidth = this.TagControlOverflowButton.ActualWidth + this.clearBtn.ActualWidth + 1.0;
    }

    /// <summary>
    /// Manually refresh layout
    /// </summary>
    /// <remarks>Just to make sure</remarks>
    public void RefreshLayout()
    {
      CalculateSize();
      // Drives the Clear All button's visibility; a null source counts as empty.
      HasItems = TagsSource != null && TagsSource.Count > 0;
    }

    #endregion
  }
}
