namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  using System.Windows.Documents;
  using System.Globalization;
  using Framework;
  using System;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Media;
  using System.Collections.Generic;
  using System.Linq;
  using Microsoft.Xaml.Behaviors;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;

  /// <summary>
  /// A Watermark behavior to attach to any <see cref="UIElement"/> which can have children
  /// (e.g. <see cref="TextBoxBase"/>, <see cref="ItemsControl"/>, etc. )
  /// </summary>
  public class WatermarkBehavior<T> : Behavior<T> where T : UIElement 
  {
    #region Fields

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
      nameof(Text), typeof(string), typeof(WatermarkBehavior<T>),
      new PropertyMetadata("Watermark")
    );

    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
      nameof(FontSize), typeof(double), typeof(WatermarkBehavior<T>),
      new PropertyMetadata(12d)
    );

    public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register(
      nameof(FontStyle), typeof(System.Windows.FontStyle), typeof(WatermarkBehavior<T>),
      new PropertyMetadata(FontStyles.Italic)
    );

    public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
      nameof(Foreground), typeof(Brush), typeof(WatermarkBehavior<T>),
      new PropertyMetadata(Brushes.White)
    );

    public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register(
      nameof(FontFamily), typeof(string), typeof(WatermarkBehavior<T>),
      new PropertyMetadata("Segoe UI")
    );

    public static readonly DependencyProperty ShowWatermarkProperty = DependencyProperty.Register(
      nameof(ShowWatermark), typeof(bool), typeof(WatermarkBehavior<T>),
      new PropertyMetadata(true)
    );

    /// <summary>
    /// Maps each item container generator to its <see cref="ItemsControl"/>.
    /// </summary>
    private Dictionary<object, ItemsControl> _itemsControls;

    #endregion //Fields

    #region Properties

    public string Text
    {
      get { return (string) GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    public double FontSize
    {
      get { return (double) GetValue(FontSizeProperty); }
      set { SetValue(FontSizeProperty, value); }
    }

    public System.Windows.FontStyle FontStyle
    {
      get { return (System.Windows.FontStyle) GetValue(FontStyleProperty); }
      set { SetValue(FontStyleProperty, value); }
    }

    public Brush Foreground
    {
      get { return (Brush) GetValue(ForegroundProperty); }
      set { SetValue(ForegroundProperty, value); }
    }

    public string FontFamily
    {
      get { return (string) GetValue(FontFamilyProperty); }
      set { SetValue(FontFamilyProperty, value); }
    }

    public bool ShowWatermark
    {
      get { return (bool)GetValue(ShowWatermarkProperty); }
      set { SetValue(ShowWatermarkProperty, value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Removes the watermark adorner.
    /// </summary>
    /// <param name="control">The control.</param>
    protected void RemoveWatermark(UIElement control)
    {
      FindWatermarkAdorner(control, delegate(AdornerLayer layer, Adorner adorner)
      {
        if (layer != null && adorner is WatermarkAdorner)
        {
          // Hidden before removal so the hint disappears at once even if the layer keeps the
          // adorner briefly.
          adorner.Visibility = Visibility.Hidden;
          layer.Remove(adorner);
        }
      });
    }

    private static void FindWatermarkAdorner(UIElement control, Action<AdornerLayer, Adorner> afterFind)
    {
      AdornerLayer layer = AdornerLayer.GetAdornerLayer(control);

      if (layer != null)
      {
        // Only the first watermark adorner is used; AddWatermark reuses an existing one so a
        // control normally carries at most one.
        WatermarkAdorner adorner = layer.GetAdorners(control)?.OfType<WatermarkAdorner>().FirstOrDefault();
        afterFind?.Invoke(layer, adorner);
      }
    }

    protected void AddWatermark(UIElement control)
    {
      FindWatermarkAdorner(control, delegate(AdornerLayer layer, Adorner adorner)
      {
         // If the adorner already exists, enable it.
        if (adorner is WatermarkAdorner)
        {
          adorner.Visibility = Visibility.Visible;
        }
         // Otherwise, construct and add the adorner and make sure it is visible.
        else
        {
          // layer is never null here because FindWatermarkAdorner only calls back when a layer
          // exists; without an adorner layer no hint is shown at all.
          layer?.Add(ConstructWatermarkAdorner(control));
        }
      });
    }

     /// <summary>
     /// Determines whether the watermark should be added to the specified control or not.
     /// </summary>
     /// <param name="control">The control.</param>
    protected virtual bool ShouldAddWatermark(UIElement control)
    {
      // ShowWatermark false suppresses adding, which makes ShowOrRemove remove any existing hint.
      if (control == null || !ShowWatermark)
        return false;

       // Special case for Combobox which has both Text & SelectedItem 
       // E.g. If SelectedItem is non-empty, Text will always be non-empty 
      if (control is ComboBox)
        return string.IsNullOrWhiteSpace(((ComboBox)control).Text);

      if (control is TextBox)
        return string.IsNullOrWhiteSpace(((TextBox)control).Text);

      if (control is ItemsControl)
        return ((ItemsControl)control).Items.Count == 0;

      return false;
    }

    protected void ShowOrRemove(UIElement control)
    {
      if (control == null)
        return;
     
       // Show watermark
      if (ShouldAddWatermark(control))
      {
        AddWatermark(control);
      }
       // Hide watermark
      else
      {
        RemoveWatermark(control);
      }
    }


    /// <summary>
    /// Called when the behavior is attached to its object.
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();

      if (AssociatedObject is FrameworkElement control)
      {
        SetEventHandlers(control);
      }
    }

     /// <summary>
     /// Sets the event handlers.
     /// </summary>
     /// <param name="control">The control.</param>
    protected virtual void SetEventHandlers(FrameworkElement control)
    {
      control.Loaded += Default_Control_Loaded;
      switch (control)
      {
        
           // Handle combo-box and text-box
        case TextBox _:
        case ComboBox _:

          control.GotKeyboardFocus += Default_Control_GotKeyboardFocus;
          // Losing focus reuses the Loaded handler, which only ever adds the hint; it never
          // removes one.
          control.LostKeyboardFocus += Default_Control_Loaded;
          if (!(control is ComboBox))
          {


            ((TextBox)control).TextChanged += Default_Control_GotKeyboardFocus;
          }
          break;

        case ItemsControl control1:
          // A ComboBox already matched the case above, so this guard keeps it from also being
          // tracked as a plain items control.
          if (control is ComboBox)
          {
            break;
          }

          var itemsControl = control1;
          itemsControl.ItemContainerGenerator.ItemsChanged += Default_ItemsChanged;
          // Keyed by the generator because ItemsChanged reports the generator as sender; attaching
          // twice to the same control would throw on the duplicate key.
          ItemsControls.Add(itemsControl.ItemContainerGenerator, itemsControl);

          // For non-bindable items that change using Insert/RemoveItem
          DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty,
            itemsControl.GetType()).AddValueChanged(
            itemsControl, Default_ItemsSourceChanged);
          itemsControl.Loaded += ItemsControl_Loaded;
          itemsControl.Unloaded += ItemsControl_Unloaded;
          break;
      }
    }

    /// <summary>
    /// Created on first use so behaviors on text boxes never allocate the map.
    /// </summary>
    private Dictionary<object, ItemsControl> ItemsControls => _itemsControls ?? (_itemsControls = new Dictionary<object, ItemsControl>());

    #endregion //Methods

    #region Event Handlers

    /// <summary>
    /// Called when control gets focus
    /// </summary>
    protected void Default_Control_GotKeyboardFocus(object sender, RoutedEventArgs e)
    {
      ShowOrRemove((UIElement)sender);
    }

    /// <summary>
    /// Called when control is loaded or loses focus.
    /// </summary>
    protected void Default_Control_Loaded(object sender, RoutedEventArgs e)
    {
      // (Conditionally) Add watermark
      var control = (UIElement)sender;

      // Loaded only adds the hint, so a control that loads with content keeps none until a later
      // change.
      if (ShouldAddWatermark(control))
      {
        AddWatermark(control);
      }
    }

     /// <summary>
     /// Called when the items source changes.
     /// </summary>
     /// <param name="sender">The sender.</param>
    protected void Default_ItemsSourceChanged(object sender, EventArgs e)
    {
      var itemsControl = (ItemsControl)sender;

      if (itemsControl == null)
        return;

      // Clearing ItemsSource shows the hint right away when enabled; otherwise the item count
      // decides.
      if (itemsControl.ItemsSource == null && ShowWatermark)
        AddWatermark(itemsControl);
      else
        ShowOrRemove(itemsControl);
    }

    /// <summary>
    /// Called when items are inserted into control
    /// </summary>
    protected void Default_ItemsChanged(object sender, ItemsChangedEventArgs e)
    {
      // Unknown senders are ignored, so only generators registered in SetEventHandlers trigger
      // updates.
      if (ItemsControls.TryGetValue(sender, out var itemsControl))
      {
        ShowOrRemove(itemsControl);
      }
    }

    private void ItemsControl_Unloaded(object sender, RoutedEventArgs e)
    {
      DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty,
        sender.GetType()).RemoveValueChanged(sender, Default_ItemsSourceChanged);
    }

    private void ItemsControl_Loaded(object sender, RoutedEventArgs e)
    {
      ItemsControl_Unloaded(sender, e);
      DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty,
        sender.GetType()).AddValueChanged(sender, Default_ItemsSourceChanged);
    }

    #endregion //Event Handlers

    #region Adorner Construction

    private static FlowDirection FrameworkFlowDirection => ArcGIS.Desktop.Framework.FrameworkApplication.FlowDirection;

    private WatermarkAdorner ConstructWatermarkAdorner(UIElement element)
    {
      // The adorner is given copies of every style value because it cannot resolve them from the
      // behavior through the element tree.
      return new WatermarkAdorner(element, Text, FontSize, FontStyle, FontFamily, Foreground, FrameworkFlowDirection);
    }

    internal class WatermarkAdorner : Adorner
    {
 // Magic Lengths based on the annotation layer
      const double MagicMaxMaxWidth = 3.57913940666666E+06; 
   private string Text { get; }

      private double FontSize { get; }

      private string FontFamily { get; }

      private Brush Foreground { get; }

      private System.Windows.FontStyle FontStyle { get; }

      public WatermarkAdorner(UIElement element,
     // Pass in all necessary data ...
     // (prevents breaking other behaviors, since Adorners are not part of Logical/Visual tree)
      string text, double fontsize, System.Windows.FontStyle fontStyle, 
     string font, Brush foreground, FlowDirection flowDirection = FlowDirection.LeftToRight)
      : base(element)
      {
        // Not hit-testable so clicks and typing pass through the hint to the control beneath.
        IsHitTestVisible = false;
        Opacity = 0.6;
        Text = text;
        FontSize = fontsize;
        FontStyle = fontStyle;
        FontFamily = font;
        Foreground = foreground;
        base.FlowDirection = flowDirection;
      }

      protected override void OnRender(DrawingContext drawingContext)
      {
        var maxWidth = MaxWidth;
        // MaxWidth is infinite unless set, and FormattedText rejects a non-finite or non-positive
        // MaxTextWidth, so zero or less draws nothing and larger values are capped below.
        if (maxWidth <= 0) return;
        if (maxWidth > MagicMaxMaxWidth)
          maxWidth = MagicMaxMaxWidth;

        base.OnRender(drawingContext);

        // Formatted left-to-right on purpose; right-to-left is handled by the transform below
        // rather than by FormattedText, and MaxLineCount 1 keeps the hint on a single line.
        FormattedText formattedText = new FormattedText(Text, CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight, new Typeface(FontFamily), FontSize, Foreground)
        {
          MaxTextWidth = maxWidth,
          MaxLineCount = 1,
        };

        formattedText.SetFontStyle(FontStyle);

        // Any formatting or drawing failure is swallowed so a hint text can never break rendering
        // of the host control.
        try
        {

           // Necessary to do the following to trick the formattedText to treat FlowDirection.RightToLeft correctly ...
          MatrixTransform matrixTransform = null;
          if (base.FlowDirection == FlowDirection.RightToLeft)
          {
           // extra wide just to be safe
            var txtWidth = formattedText.Width + 14d;

           // Flip the Text around
            matrixTransform = new MatrixTransform(-1, 0, 0, 1, txtWidth, 0);
          }

          if (matrixTransform != null)
            drawingContext.PushTransform(matrixTransform);
          drawingContext.DrawText(formattedText, new Point(6, 3));
          // Pop must pair with the PushTransform above, otherwise later drawing on this context
          // would stay mirrored.
          if (matrixTransform != null)
            drawingContext.Pop();

        }
        catch { }
      }
    }

    #endregion //Adorner
  }

}
