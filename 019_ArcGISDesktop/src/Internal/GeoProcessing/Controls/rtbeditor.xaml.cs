/*
 * Rich text editor that reads formatted text from InText and writes it back through OutText.
 * InText is parsed as XML into document blocks, or appended as plain text when parsing fails. Each
 * user edit serializes the document and pushes it through the OutText binding. A template toolbar
 * mirrors caret formatting, and a popup edits hyperlinks through a datax object until Apply builds
 * the link and pushes the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using ArcGIS.Desktop.Core;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

using System.Xml;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  public partial class rtbEditor : RichTextBox
  {
    public static readonly DependencyProperty InTextProperty = DependencyProperty.RegisterAttached("InText", typeof(string), typeof(rtbEditor),
                                                        new UIPropertyMetadata(null, new PropertyChangedCallback(InTextPropertyChanged)));
    public string InText
    {
      get { return (string)GetValue(InTextProperty); }
      set { SetValue(InTextProperty, value); }
    }
    internal static void InTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var ctrl = d as rtbEditor;
      // Skipped while _modifyed is set, that is, between a text change and its push through
      // update_source.
      if (ctrl != null && ctrl._modifyed == false)
      {
        try
        {
          ctrl.Document.Blocks.Clear();
          var text = (e.NewValue as string);
          if (text != null && (!String.IsNullOrEmpty(text)))
          {
            System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Parse(text);
            ctrl.Document.Blocks.AddRange(xdoc.convert(doc.Root));
          }
          ctrl._modifyed = false;
        }
        catch
        {
          // Input that is not XML, such as plain text, makes Parse throw; the raw string is then
          // shown unformatted in the already cleared document.
          var text = (e.NewValue as string);
          if (text != null)
            ctrl.AppendText(text);
          ctrl._modifyed = false;
        }
      }
    }
    public static readonly DependencyProperty OutTextProperty =
                DependencyProperty.RegisterAttached("OutText", typeof(string), typeof(rtbEditor), new FrameworkPropertyMetadata());
    public string OutText
    {
      get { return (string)GetValue(OutTextProperty); }
      set
      {
      }
    }

    /// <summary>
    /// Popup state: hp_link raises property change notification, _hp_ctrl is set when an existing
    /// link is edited, and start and end are set only when a new link will be created.
    /// </summary>
    public class datax : ViewModelBase
    {
      private string _hp_link;
      public string hp_link
      {
        get { return _hp_link; }
        set { SetProperty(ref _hp_link, value, nameof(hp_link)); }
      }
      public Hyperlink _hp_ctrl;
      public TextPointer start;
      public TextPointer end;
    }

    /// <summary>
    /// Each access builds a new RelayCommand; the command parameter must be the rtbEditor itself,
    /// and any other value makes CanExecute false and Execute a no-op.
    /// </summary>
    public static ICommand OnHyperlinkCommand
    {
      get
      {
        return new RelayCommand(new Action<object>((o) => { (o as rtbEditor)?.HyperlinkCommand_Execute(); }), (o) => { return (o as rtbEditor)?.HyperlinkCommand_CanExecute() == true; }, true, true);
      }
    }
    public static ICommand OnClearCommand
    {
      get
      {
        return new RelayCommand(new Action<object>((o) => { (o as rtbEditor)?.ClearCommand_Execute(); }), (o) => { return (o as rtbEditor)?.ClearCommand_CanExecute() == true; }, true, true);
      }
    }

    /// <summary>
    /// Set by OnTextChanged and OnApply, and cleared by update_source once OutText is written and
    /// again after InText loads; InTextPropertyChanged ignores new input while it is set.
    /// </summary>
    private bool _modifyed = false;
    public rtbEditor()
    {
      this.InitializeComponent();
      // FindResource throws if the brush key is missing from the application resources.
      this.CaretBrush = (Application.Current.FindResource("Esri_Gray155") as SolidColorBrush);
    }
    /// <summary>
    /// Cleared while a hyperlink is built, so the resulting text changes neither mark the editor
    /// modified nor push OutText.
    /// </summary>
    private bool _canModify = true;
    private string toOutput()
    {
      var text = new TextRange(this.Document.ContentStart, this.Document.ContentEnd).Text.TrimEnd();
      if (String.IsNullOrWhiteSpace(text))
        return String.Empty;
      var xml = xdoc.document2xdoc(this.Document).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
      var prefix = "<xdoc><p><span>"; var suffix = "</span></p></xdoc>";
      // Bare text is returned when the markup is one paragraph holding one span whose content
      // equals the text: "abc" gives <xdoc><p><span>abc</span></p></xdoc> and returns abc, while
      // "a&b" is escaped to a&amp;b, fails the comparison and returns the markup.
      if (xml.StartsWith(prefix) && xml.EndsWith(suffix) && xml.Substring(prefix.Length, xml.Length - prefix.Length - suffix.Length) == text)
        return text;
      return xml;
    }
    private void update_source()
    {
      if (_modifyed)
      {
        var xml = toOutput();
        this.SetValue(OutTextProperty, xml);
        _modifyed = false;
        try
        {
          // Without a binding the expression is null and the resulting exception is swallowed;
          // UpdateSource pushes OutText regardless of the binding's update trigger.
          BindingExpression expression = this.GetBindingExpression(OutTextProperty);
          string bindedProperty = expression.ResolvedSourcePropertyName;
          expression.UpdateSource();
        }
        catch { }
      }
    }
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
      // Returning early also skips base.OnTextChanged, so TextChanged is not raised while a
      // hyperlink is being built.
      if (!_canModify)
        return;
      base.OnTextChanged(e);
      _modifyed = true;
      this.update_source();
    }

    #region simple tool bar
    /// <summary>
    /// Climbs the enclosing inlines: an inline's ElementStart lies in its parent, so each call
    /// moves one level out, and reaching a Paragraph or other non-inline parent ends the walk with
    /// false.
    /// </summary>
    static bool isBold(in TextPointer tp)
    {
      if (tp != null && tp.Parent is Inline)
      {
        if (FontWeights.Bold.Equals((tp.Parent as Inline).FontWeight))
          return true;
        return isBold((tp.Parent as Inline).ElementStart);
      }
      return false;
    }
    static bool isItalic(in TextPointer tp)
    {
      if (tp != null && tp.Parent is Inline)
      {
        if (FontStyles.Italic.Equals((tp.Parent as Inline).FontStyle))
          return true;
        return isItalic((tp.Parent as Inline).ElementStart);
      }
      return false;
    }

    static bool isUnderline(in TextPointer tp)
    {
      if (tp != null && tp.Parent is Inline)
      {
        var pr = (tp.Parent as Inline);
        if (pr.TextDecorations?.Any(it => it.Location.Equals(TextDecorationLocation.Underline)) == true)
          return true;
        return isUnderline(pr.ElementStart);
      }
      return false;
    }
    /// <summary>
    /// Unlike the other walks, this one also climbs through blocks, so a caret anywhere inside a
    /// List or ListItem counts as bulleted; reaching the FlowDocument gives a null pointer and
    /// false.
    /// </summary>
    static bool isBullets(in TextPointer tp)
    {
      if (tp == null)
        return false;
      var div = (tp.Parent as Inline);
      if (div != null)
        return isBullets(div.ElementStart);
      if (tp.Parent is ListItem)
        return true;
      if (tp.Parent is List)
        return true;
      var blockStart = (tp.Parent as Block)?.ElementStart;
      return isBullets(blockStart);
    }

    private void SynchronizeWith(object sender, RoutedEventArgs e)
    {
      if (Template.FindName("toggleBold", this) is ToggleButton tt)
      {
        // GetPropertyValue yields DependencyProperty.UnsetValue when the selection mixes values;
        // that compares unequal, so the caret walk then decides.
        tt.IsChecked = System.Windows.FontWeights.Bold.Equals(this.Selection.GetPropertyValue(TextElement.FontWeightProperty));
        if (tt.IsChecked != true)
          tt.IsChecked = isBold(this.CaretPosition);
      }
      if (Template.FindName("toggleItalic", this) is ToggleButton ti)
      {
        ti.IsChecked = FontStyles.Italic.Equals(this.Selection.GetPropertyValue(TextElement.FontStyleProperty));
        if (ti.IsChecked != true)
          ti.IsChecked = isItalic(this.CaretPosition);
      }
      if (Template.FindName("toggleUnderline", this) is ToggleButton tu)
      {
        var underline = false;
        var deco = this.Selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection;
        if (deco != null && deco.Any(it => it.Location.Equals(TextDecorationLocation.Underline)))
          underline = true;
        if (!underline)
          underline = isUnderline(this.CaretPosition);
        tu.IsChecked = underline;
      }

      if (Template.FindName("toggleBullets", this) is ToggleButton tb)
      {
        tb.IsChecked = isBullets(this.CaretPosition);
      }
    }
    private bool HyperlinkCommand_CanExecute()
    {
      // A non-empty selection can become a new link; with an empty selection, the caret must
      // already be inside a hyperlink for the command to edit it.
      if (!this.Selection.IsEmpty)
        return true;
      return find_Hyperlink(this.CaretPosition) != null;
    }
    static Hyperlink find_Hyperlink(in TextPointer tp)
    {
      if (tp != null && tp.Parent is Inline)
      {
        var pr = (tp.Parent as Inline);
        if (pr is Hyperlink)
          return (Hyperlink)pr;
        return find_Hyperlink(pr.ElementStart);
      }
      return null;
    }
    private void on_popup_close(object s, EventArgs e)
    {
      var popup = (s as Popup);
      if (popup == null)
        return;
      base.Focus();
      var d = (popup.Child as ContentControl).Content as datax;
      if (d == null)
        return;
      // An empty address acts only on an existing link, clearing formatting properties over its
      // range; an empty address with no existing link changes nothing.
      if (!String.IsNullOrEmpty(d.hp_link))
      {
        Uri uri = null;
        try { uri = new Uri(d.hp_link); }
        catch { }
        try
        {
          if (uri == null) uri = new Uri("https://" + d.hp_link);
          var link = d._hp_ctrl;
          _canModify = false;
          if (link == null)
          {
            new TextRange(d.start, d.end).ClearAllProperties();
            link = new Hyperlink(d.start, d.end);
          }
          link.NavigateUri = uri;
          link.ToolTip = new System.Windows.Controls.ToolTip() { Content = new System.Windows.Documents.Run(link.NavigateUri.ToString()) };
          _canModify = true;
        }
        catch { _canModify = true; }
      }
      else if (d._hp_ctrl != null)
        new TextRange(d._hp_ctrl.ElementStart, d._hp_ctrl.ElementEnd).ClearAllProperties();
    }
    private void HyperlinkCommand_Execute()
    {
      try
      {
        var pop = Template.FindName("hyperlink_editor_pop", this) as Popup;
        if (pop != null)
        {
          var d = new datax();
          // Only the hyperlink under the caret, if any, is edited.
          var hp = find_Hyperlink(this.CaretPosition);
          // Inside a link, the popup edits that link and the selection is widened to cover it;
          // otherwise the current selection range is kept for a new link.
          if (hp != null)
          {
            d.hp_link = hp.NavigateUri.ToString();
            d._hp_ctrl = hp;
            this.Selection.Select(hp.ElementStart, hp.ElementEnd);
          }
          else
          {
            d.start = this.Selection.Start;
            d.end = this.Selection.End;
          }
          var contentControl = pop.Child as ContentControl;
          if (contentControl != null)
            contentControl.Content = d;
          pop.IsOpen = true;
        }
      }
      catch
      {
      }
    }
    private bool ClearCommand_CanExecute()
    {
      return !this.Selection.IsEmpty;
    }
    private void ClearCommand_Execute()
    {
      try
      {
        new TextRange(Selection.Start, Selection.End).ClearAllProperties();
      }
      catch
      {
      }
    }
    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter)
      {
        //even in *multiline* control Enter == Apply.
        OnApply(null, null);
      }
    }
    private void OnApply(object sender, RoutedEventArgs e)
    {
      var pop = Template.FindName("hyperlink_editor_pop", this) as Popup;
      if (pop != null)
      {
       // on_popup_close builds the link with _canModify off, so the edit is marked and pushed here
       // as a single update.
       on_popup_close(pop, null);
        pop.IsOpen = false;

        _modifyed = true;
        this.update_source();

      }
    }
    private void OnClose(object sender, RoutedEventArgs e)
    {
      var pop = Template.FindName("hyperlink_editor_pop", this) as Popup;
      if (pop != null)
      {
        pop.IsOpen = false;
      }
    }
    private void LoadText(object sender, RoutedEventArgs e)
    {
      if (CaretPosition.Paragraph == null)
        return;

      // Searches forward from the caret to the end of its paragraph; if no link is found there,
      // the TextBox keeps its current text.
      var link = FindObjectFirst<Hyperlink>(this.CaretPosition, CaretPosition.Paragraph.ElementEnd);
      if (link != null)
      {
        (sender as TextBox).Text = link.NavigateUri.ToString();
      }
      (sender as TextBox).SelectAll();
    }
    public static T FindObjectFirst<T>(TextPointer topPos, TextPointer bottomPos) where T : DependencyObject
    {
      if (topPos == null || bottomPos == null)
        return default(T);
      // Steps over context positions so that each element boundary is visited; bottomPos itself is
      // included, and running off the document ends the loop.
      for (TextPointer position = topPos; position != null && position.CompareTo(bottomPos) <= 0; position = position.GetNextContextPosition(LogicalDirection.Forward))
      {
        DependencyObject par = position.GetAdjacentElement(LogicalDirection.Forward);
        if (par is T)
          return (T)par;
      }
      return default(T);
    }
    #endregion
  }
}
