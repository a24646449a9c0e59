/*
 * Shows faint italic placeholder text over a ComboBox while its text is empty, through a WPF
 * behavior that adds or removes an adorner on the combo box's adorner layer. OnAttached builds a
 * single adorner from the dependency property values at that moment, then subscribes to load,
 * visibility, text-change, size, drop-down and button-click events. Every handler shares that
 * adorner instance, so changing Text, FontSize, Foreground or FontFamily after attaching does not
 * reach it. Size changes set the adorner's MaxWidth, which its render step uses to limit or skip
 * the text. OnDetaching unsubscribes the same handlers and takes the adorner off the layer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Core
{
  internal class WatermarkBehavior : Behavior<ComboBox>
  {
    /// <summary>
    /// The one adorner built in OnAttached; every handler adds or removes this same instance.
    /// </summary>
    private WaterMarkAdorner adorner;
    /// <summary>
    /// These four values are read only once, when OnAttached passes them to the adorner's
    /// constructor.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(WatermarkBehavior), new PropertyMetadata("Watermark"));
    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(WatermarkBehavior), new PropertyMetadata(12.0));
    public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(WatermarkBehavior), new PropertyMetadata(Brushes.Black));
    public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(string), typeof(WatermarkBehavior), new PropertyMetadata("Segoe UI"));

    public string Text
    {
      get
      {
        return (string) this.GetValue(WatermarkBehavior.TextProperty);
      }
      set
      {
        this.SetValue(WatermarkBehavior.TextProperty, (object) value);
      }
    }

    public double FontSize
    {
      get
      {
        return (double) this.GetValue(WatermarkBehavior.FontSizeProperty);
      }
      set
      {
        this.SetValue(WatermarkBehavior.FontSizeProperty, (object) value);
      }
    }

    public Brush Foreground
    {
      get
      {
        return (Brush) this.GetValue(WatermarkBehavior.ForegroundProperty);
      }
      set
      {
        this.SetValue(WatermarkBehavior.ForegroundProperty, (object) value);
      }
    }

    public string FontFamily
    {
      get
      {
        return (string) this.GetValue(WatermarkBehavior.FontFamilyProperty);
      }
      set
      {
        this.SetValue(WatermarkBehavior.FontFamilyProperty, (object) value);
      }
    }

    protected override void OnAttached()
    {
      // Created before any event subscription, so no handler can run while the adorner is still
      // null.
      this.adorner = new WatermarkBehavior.WaterMarkAdorner((UIElement) this.AssociatedObject, this.Text, this.FontSize, this.FontFamily, this.Foreground);
      this.AssociatedObject.Loaded += new RoutedEventHandler(this.OnLoaded);
      this.AssociatedObject.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.OnVisibilityChanged);
      // TextChanged is a routed TextBoxBase event raised by the editable text box inside the combo
      // box's template, so it is caught with AddHandler on the combo box.
      this.AssociatedObject.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(this.ComboBox_TextChanged));
      this.AssociatedObject.SizeChanged += new SizeChangedEventHandler(this.OnSizeChanged);
      this.AssociatedObject.DropDownOpened += new EventHandler(this.OnDropDownOpened);
      // Click bubbles up from any button inside the control; the handler filters by name.
      this.AssociatedObject.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.createnewbuttonclick));
    }

    private void createnewbuttonclick(object sender, RoutedEventArgs e)
    {
      Button button = e.OriginalSource as Button;
      // Only a button named CreateNewFolderButton closes the drop-down; every other click is
      // ignored.
      if (button == null || !"CreateNewFolderButton".Equals(button.Name))
        return;
      this.AssociatedObject.IsDropDownOpen = false;
    }

    private void OnDropDownOpened(object sender, EventArgs e)
    {
      try
      {
        // Puts the caret at the end of the text when the list opens; if the template has no such
        // part, the cast or member access throws and the empty catch ignores it.
        TextBox templateChild = (TextBox) (sender as ComboBox).Template.FindName("PART_EditableTextBox", sender as ComboBox);
        templateChild.CaretIndex = templateChild.Text.Length;
      }
      catch
      {
      }
    }

    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      try
      {
        // Leaves 12 units of margin: a width of 200 gives MaxWidth 188, while a width of 10 gives
        // 0, which makes OnRender draw nothing.
        if (this.AssociatedObject.ActualWidth <= 12.0)
          this.adorner.MaxWidth = 0.0;
        else
          this.adorner.MaxWidth = this.AssociatedObject.ActualWidth - 12.0;
      }
      catch
      {
      }
    }

    private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((Visual) this.AssociatedObject);
        if (e.Changes.Count > 0)
        {
          // Any change that adds more characters than it removes hides the watermark at once;
          // typing one character has added 1 and removed 0.
          foreach (TextChange change in e.Changes)
          {
            if (change.AddedLength - change.RemovedLength > 0)
            {
              adornerLayer.Remove((Adorner) this.adorner);
              return;
            }
          }
        }
        // Deletions and same-length replacements fall through to here, where the full text decides
        // whether the watermark shows.
        if (!string.IsNullOrEmpty(this.AssociatedObject.Text))
          adornerLayer.Remove((Adorner) this.adorner);
        else
          adornerLayer.Add((Adorner) this.adorner);
      }
      catch
      {
      }
    }

    private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      try
      {
        AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((Visual) this.AssociatedObject);
        // The element may have no adorner layer above it, for example before it is in a visual
        // tree.
        if (adornerLayer == null)
          return;
        // Hidden removes the watermark; shown with empty text and no focus adds it back.
        if (!this.AssociatedObject.IsVisible)
          adornerLayer.Remove((Adorner) this.adorner);
        else if (string.IsNullOrEmpty(this.AssociatedObject.Text) && !this.AssociatedObject.IsFocused)
          adornerLayer.Add((Adorner) this.adorner);
      }
      catch
      {
      }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      try
      {
        // A control loaded while hidden gets its watermark later, from OnVisibilityChanged when it
        // becomes visible.
        if (!this.AssociatedObject.IsVisible)
          return;
        if (!this.AssociatedObject.IsFocused && string.IsNullOrEmpty(this.AssociatedObject.Text))
          AdornerLayer.GetAdornerLayer((Visual) this.AssociatedObject).Add((Adorner) this.adorner);
      }
      catch
      {
      }
    }

    private void SelectComboboxText(object sender, EventArgs e)
    {
      try
      {
        TextBox templateChild = (TextBox) this.AssociatedObject.Template.FindName("PART_EditableTextBox", (FrameworkElement) this.AssociatedObject);
        templateChild.Focus();
        templateChild.SelectAll();
      }
      catch
      {
      }
    }

    protected override void OnDetaching()
    {
      this.AssociatedObject.Loaded -= new RoutedEventHandler(this.OnLoaded);
      this.AssociatedObject.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(this.OnVisibilityChanged);
      this.AssociatedObject.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(this.ComboBox_TextChanged));
      this.AssociatedObject.SizeChanged -= new SizeChangedEventHandler(this.OnSizeChanged);
      this.AssociatedObject.DropDownOpened -= new EventHandler(this.OnDropDownOpened);
      this.AssociatedObject.RemoveHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.createnewbuttonclick));
      // Takes the adorner off the layer so it does not stay drawn after the behavior is removed.
      AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((Visual) this.AssociatedObject);
      if (adornerLayer != null)
        adornerLayer.Remove((Adorner) this.adorner);
      base.OnDetaching();
    }

    /// <summary>
    /// Draws the placeholder text over the adorned element, using copies of the values it was given
    /// at construction.
    /// </summary>
    internal class WaterMarkAdorner : Adorner
    {
      private string text;
      private double fontSize;
      private string fontFamily;
      private Brush foreground;

      public WaterMarkAdorner(UIElement element, string text, double fontsize, string font, Brush foreground)
        : base(element)
      {
        // Not hit-testable, so clicks reach the combo box beneath; opacity 0.6 makes the text
        // faint.
        this.IsHitTestVisible = false;
        this.Opacity = 0.6;
        this.text = text;
        this.fontSize = fontsize;
        this.fontFamily = font;
        this.foreground = foreground;
      }

      protected override void OnRender(DrawingContext drawingContext)
      {
        // OnSizeChanged sets 0 when the combo box is 12 units wide or less; nothing is drawn then.
        if (this.MaxWidth == 0.0)
          return;
        base.OnRender(drawingContext);
        FormattedText formattedText = new FormattedText(this.text, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(this.fontFamily), this.fontSize, this.foreground);
        formattedText.MaxTextWidth = this.MaxWidth;
        // Keeps the text on one line, limited to MaxWidth.
        formattedText.MaxLineCount = 1;
        formattedText.SetFontStyle(FontStyles.Italic);
        try
        {
          if (drawingContext == null)
            return;
          MatrixTransform matrixTransform = (MatrixTransform) null;
          // Mirrors x as x' = w + 14 − x, where w is the text width: text drawn from 6 to 6+w (for
          // example 6 to 106 with w = 100) lands from w+8 down to 8 (108 down to 8).
          if (FrameworkApplication.FlowDirection == FlowDirection.RightToLeft)
            matrixTransform = new MatrixTransform(-1.0, 0.0, 0.0, 1.0, formattedText.Width + 14.0, 0.0);
          if (matrixTransform != null)
            drawingContext.PushTransform((Transform) matrixTransform);
          // The offset of 6 across and 3 down sets the text inside the control's edge.
          drawingContext.DrawText(formattedText, new Point(6.0, 3.0));
          // Pop is only called after a matching push, so the drawing context's transform stack
          // stays balanced.
          if (matrixTransform == null)
            return;
          drawingContext.Pop();
        }
        catch
        {
        }
      }
    }
  }
}
