/*
 * Shows a dimmed italic placeholder over a ComboBox whenever it has no text, by adding a nested
 * adorner to the ComboBox's adorner layer and removing it again. The adorner is built once when
 * the behavior attaches and is then kept in step through load, visibility, text and size events:
 * text and visibility decide whether it sits in the layer, and size sets how wide it may draw. The
 * behavior also closes the drop-down when a button named CreateNewFolderButton is clicked, moves
 * the caret to the end of the text when the drop-down opens, and selects all text when either of
 * two view model types raises SelectComboboxTextEvent. OnDetaching removes the six handlers added
 * in OnAttached and takes the adorner out of the layer.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Sharing.Views
{
    public class WatermarkBehavior : Behavior<ComboBox>
    {
        #region Fields

        /// <summary>
        /// Default placeholder text is "Watermark"; like the other three properties, it is read
        /// only once, in OnAttached, so changing it afterwards does not change what is drawn.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(WatermarkBehavior), new PropertyMetadata("Watermark"));

        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double),
            typeof(WatermarkBehavior), new PropertyMetadata(12d));

        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush),
            typeof(WatermarkBehavior), new PropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(string),
            typeof(WatermarkBehavior), new PropertyMetadata("Segoe UI"));
        #endregion Fields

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

        /// <summary>
        /// Single adorner instance reused for every add and remove, so each handler works on the
        /// same object.
        /// </summary>
        private WaterMarkAdorner adorner;
        #endregion Properties

        #region Methods

        protected override void OnAttached()
        {
            // Copies the current Text, FontSize, FontFamily and Foreground into the adorner's
            // read-only fields.
            adorner = new WaterMarkAdorner((UIElement)AssociatedObject, Text, FontSize, FontFamily,Foreground);
            AssociatedObject.Loaded += OnLoaded;
            AssociatedObject.IsVisibleChanged += OnVisibilityChanged;
            // TextChanged is a routed event from the editable TextBox inside the template, so it
            // is handled on the ComboBox rather than through a ComboBox event.
            AssociatedObject.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(ComboBox_TextChanged));
            AssociatedObject.SizeChanged += OnSizeChanged;
            //Open dropdown
            AssociatedObject.DropDownOpened += OnDropDownOpened;
             // OnClick New Folder Button, call method to close the drop down so we don't need to process this anymore
            AssociatedObject.AddHandler(Button.ClickEvent, new RoutedEventHandler(createnewbuttonclick));

        }

        /// <summary>
        /// Click bubbles up from any button inside the ComboBox, so the name check makes sure only
        /// CreateNewFolderButton closes the drop-down.
        /// </summary>
        private void createnewbuttonclick(object sender, RoutedEventArgs e)
        {
            var button = e.OriginalSource as Button;
            if (button == null)
                return;

            if (!"CreateNewFolderButton".Equals(button.Name))
                return;

            (sender as ComboBox).IsDropDownOpen = false;
        }

        private void OnDropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Looks up the editable TextBox by its template part name; if the template has
                // none, the resulting exception is caught and the caret is left where it was.
                var tb = ((ComboBox)sender).Template.FindName("PART_EditableTextBox",
                    (ComboBox)sender) as TextBox;
                tb.CaretIndex = tb.Text.Length;
            }
            catch
            {
                // ignored
            }

        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Keeps 12 pixels of the ComboBox width free: a width of 200 gives the text 188,
                // and any width of 12 or less sets MaxWidth to 0, which OnRender treats as drawing
                // nothing.
                if (AssociatedObject.ActualWidth <= 12)
                {
                    adorner.MaxWidth = 0;
                    return;
                }

                adorner.MaxWidth = AssociatedObject.ActualWidth - 12;
            }
            catch
            {
                // ignored
            }

        }

        private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(AssociatedObject as Visual);
                // Any change that adds more characters than it removes means the user typed or
                // pasted, so the watermark goes at once, before the current Text is checked.
                if (e.Changes.Count > 0)
                {
                    foreach (var change in e.Changes)
                    {
                        if (change.AddedLength - change.RemovedLength > 0)
                        {
                            adornerLayer.Remove(adorner);
                            return;
                        }
                    }
                }

                // Reached only when no change grew the text, for example a deletion; the watermark
                // returns only if the text is now empty.
                if (!string.IsNullOrEmpty(AssociatedObject.Text))
                {
                    adornerLayer.Remove(adorner);
                    return;
                }

                adornerLayer.Add(adorner);
            }
            catch
            {
                // ignored
            }

        }

        private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(AssociatedObject as Visual);
                if (adornerLayer == null)
                {
                    return;
                }

                // A hidden ComboBox never keeps the watermark; when it is visible again, the
                // watermark is only added back if the box is empty and not focused.
                if (!AssociatedObject.IsVisible)
                {
                    adornerLayer.Remove(adorner);
                    return;
                }

                if (string.IsNullOrEmpty(AssociatedObject.Text) &&
                    !AssociatedObject.IsFocused)
                {
                    adornerLayer.Add(adorner);
                }
            }
            catch
            {
                // ignored
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Subscribe to the SelectComboboxTextEvent event of the view model. Raised by the “Name:” because the baseName is discovered and set when the full path is set.
                if (AssociatedObject.DataContext is PackageViewModelBase)
                {
                    (AssociatedObject.DataContext as PackageViewModelBase).SelectComboboxTextEvent -= SelectComboboxText;
                    (AssociatedObject.DataContext as PackageViewModelBase).SelectComboboxTextEvent += SelectComboboxText;
                }
                else if (AssociatedObject.DataContext is RegisterPortalDataStoreViewModel)
                {
                    (AssociatedObject.DataContext as RegisterPortalDataStoreViewModel).SelectComboboxTextEvent -= SelectComboboxText;
                    (AssociatedObject.DataContext as RegisterPortalDataStoreViewModel).SelectComboboxTextEvent += SelectComboboxText;
                }

                // After subscribing, the watermark is shown only for a visible, unfocused, empty
                // ComboBox.
                if (!AssociatedObject.IsVisible)
                {
                    return;
                }
                if (AssociatedObject.IsFocused ||
                    !string.IsNullOrEmpty(AssociatedObject.Text))
                {
                    return;
                }

                AdornerLayer.GetAdornerLayer(AssociatedObject as Visual).Add(adorner);
            }
            catch
            {
                // ignored
            }
        }

        private void SelectComboboxText(object sender, EventArgs e)
        {
            try
            {
                // Focuses the editable TextBox and selects its whole text so the next keystroke
                // replaces it.
                var tb = AssociatedObject.Template.FindName("PART_EditableTextBox",
                    AssociatedObject) as TextBox;
                tb.Focus();
                tb.SelectAll();
            }
            catch
            {
                // ignored
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.IsVisibleChanged -= OnVisibilityChanged;
            // Removing with a new delegate instance works because delegates compare equal when
            // they share target and method.
            AssociatedObject.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(ComboBox_TextChanged));
            AssociatedObject.SizeChanged -= OnSizeChanged;
            AssociatedObject.DropDownOpened -= OnDropDownOpened;
            AssociatedObject.RemoveHandler(Button.ClickEvent, new RoutedEventHandler(createnewbuttonclick));
            // The null-conditional covers a ComboBox that is no longer in a tree with an adorner
            // layer.
            AdornerLayer.GetAdornerLayer(AssociatedObject as Visual)?.Remove(adorner);
            base.OnDetaching();
        }

        #endregion Methods

        #region Nested type: WaterMarkAdorner

        /// <summary>
        /// Draws the placeholder text in the top-left area of the adorned element, using style
        /// values fixed at construction.
        /// </summary>
        public class WaterMarkAdorner : Adorner
        {
            #region Fields

            private readonly string text;
            private readonly double fontSize;
            private readonly string fontFamily;
            private readonly Brush foreground;
            #endregion Fields

            #region Constructors

            public WaterMarkAdorner(UIElement element, string text,double fontsize,string font,Brush foreground) : base(element)
            {
                // Not hit-test visible, so clicks pass through the watermark to the ComboBox, and
                // 0.6 opacity dims it.
                IsHitTestVisible = false;
                Opacity = 0.6;
                this.text = text;
                this.fontSize = fontsize;
                this.fontFamily = font;
                this.foreground = foreground;
            }

            #endregion Constructors


            #region Methods

            protected override void OnRender(DrawingContext drawingContext)
            {
                if(MaxWidth == 0)
                {
                    return;
                }
                base.OnRender(drawingContext);
                // Single-line text limited to MaxWidth, so a long placeholder is cut off instead
                // of wrapping past the ComboBox.
                var watermark = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    new Typeface(fontFamily), fontSize, foreground)
                {
                    MaxTextWidth = MaxWidth,
                    MaxLineCount = 1
                };
                watermark.SetFontStyle(FontStyles.Italic);
                try
                {
                    //They are drawn the same way for both flow directions; however while in RTL flow, the initial transform is different to compensate for direction
                    if (drawingContext != null)
                    {
                        MatrixTransform rtlTransform = null;
                        if (Framework.FrameworkApplication.FlowDirection == FlowDirection.RightToLeft)
                        {
                            // Mirrors x as x' = -x + width + 14; for text 100 wide drawn from x =
                            // 6, the left edge maps to 108 and the right edge to 8, so the text
                            // still spans 100 pixels starting 8 from the left.
                            rtlTransform = new MatrixTransform(-1, 0, 0, 1, watermark.Width + 14, 0);
                        }
                        if (rtlTransform != null)
                        {
                            drawingContext.PushTransform(rtlTransform);
                        }
                        drawingContext.DrawText(watermark, new Point(6, 3));

                        // Pops only when a transform was pushed, so pushes and pops on the drawing
                        // context stay balanced.
                        if (rtlTransform != null)
                        {
                            drawingContext.Pop();
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }

            #endregion Methods
        }

        #endregion Nested type: WaterMarkAdorner
    }
}
