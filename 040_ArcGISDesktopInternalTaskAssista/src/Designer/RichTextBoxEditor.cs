using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// The designer's description editor: edits its bound Text in a rich text box and writes it back to
  /// the bound item only when asked (UpdateBoundItem), as the views do before their panel is hidden.
  /// </summary>
  internal class RichTextBoxEditor : UserControl
  {
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
      nameof(Text), typeof(string), typeof(RichTextBoxEditor),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

    private readonly RichTextBox _box = new RichTextBox();
    private bool _loading;

    public RichTextBoxEditor()
    {
      Content = _box;
      _box.TextChanged += (s, e) => { if (!_loading) IsDirty = true; };
    }

    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    /// <summary>Whether the box holds edits not yet written to the bound item.</summary>
    public bool IsDirty { get; private set; }

    /// <summary>Writes the box's text to Text and on to the bound item.</summary>
    public void UpdateBoundItem()
    {
      _loading = true;
      Text = new TextRange(_box.Document.ContentStart, _box.Document.ContentEnd).Text.TrimEnd('\r', '\n');
      _loading = false;
      GetBindingExpression(TextProperty)?.UpdateSource();
      IsDirty = false;
    }

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var editor = (RichTextBoxEditor)d;
      if (editor._loading)
        return;
      editor._loading = true;
      editor._box.Document = new FlowDocument(new Paragraph(new Run((string)e.NewValue ?? "")));
      editor._loading = false;
      editor.IsDirty = false;
    }
  }
}
