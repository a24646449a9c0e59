using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A text block that shows its bound text as a link when the text is an absolute link (a plain
  /// Hyperlink bound as text would show its type name); clicking the link opens it.
  /// </summary>
  internal class HyperlinkTextBlock : TextBlock
  {
    public static readonly DependencyProperty BindingTextProperty = DependencyProperty.Register(
      nameof(BindingText), typeof(string), typeof(HyperlinkTextBlock), new PropertyMetadata(null, OnBindingTextChanged));

    /// <summary>The text shown, as a link when it is an absolute link.</summary>
    public string BindingText
    {
      get => (string)GetValue(BindingTextProperty);
      set => SetValue(BindingTextProperty, value);
    }

    private static void OnBindingTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var textBlock = (HyperlinkTextBlock)d;
      var text = e.NewValue as string;
      textBlock.Inlines.Clear();
      if (string.IsNullOrEmpty(text))
        return;
      if (Uri.TryCreate(text, UriKind.Absolute, out var uri))
      {
        var link = new Hyperlink(new Run(text)) { NavigateUri = uri };
        link.RequestNavigate += (_, args) => HyperlinkHelper.OnNavigate(args.Uri);
        textBlock.Inlines.Add(link);
      }
      else
      {
        textBlock.Inlines.Add(new Run(text));
      }
    }
  }
}
