/*
 * Attached properties that bind a string to a RichTextBox's content. DocumentRTF loads the string
 * as RTF or plain text into a new FlowDocument and writes later edits back to the property as RTF,
 * so a two-way binding sees what the user types. DocumentXaml parses the string as a XAML
 * FlowDocument and only flows one way, from property to box.
 */
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Framework
{
	internal class RichTextBoxHelper : DependencyObject
	{
		public static string GetDocumentRTF(DependencyObject obj)
		{
			return (string)obj.GetValue(DocumentRTFProperty);
		}
		public static void SetDocumentRTF(DependencyObject obj, string value)
		{
			obj.SetValue(DocumentRTFProperty, value);
		}

		// Using a DependencyProperty as the backing store for DocumentRTF.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty DocumentRTFProperty =

		  DependencyProperty.RegisterAttached
		  ("DocumentRTF", typeof(string), typeof(RichTextBoxHelper),

		  new FrameworkPropertyMetadata
			(default(string),
			 FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			 new PropertyChangedCallback(
				(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
				{
					// The cast means this property can only be attached to a RichTextBox; on any
					// other element it throws InvalidCastException.
					RichTextBox richTextBox = ((RichTextBox)obj);

					// A null value is loaded as empty text, giving an empty document.
					string rtfText = GetDocumentRTF(richTextBox) ?? string.Empty;

					FlowDocument doc = new FlowDocument();
					TextRange range = new TextRange(doc.ContentStart, doc.ContentEnd);

					MemoryStream stream =
						new MemoryStream(Encoding.UTF8.GetBytes(rtfText));

					// Text starting with "{\rtf" is read as RTF; anything else, such as "Hello",
					// is read as plain text.
					string format = rtfText.StartsWith(@"{\rtf") ?
						DataFormats.Rtf : DataFormats.Text;

					range.Load(stream, format);

					richTextBox.Document = doc;

					// The text is written back as RTF. Setting it raises this callback
					// again, which builds a fresh document. The Document == doc test makes
					// handlers of replaced documents do nothing.
					range.Changed += delegate (object sender2, System.EventArgs e2)
					{
						if (richTextBox.Document == doc)
						{
							MemoryStream buffer = new MemoryStream();
							// The whole document is saved as RTF, so text first loaded as plain
							// text comes back as RTF after the first edit.
							range.Save(buffer, DataFormats.Rtf);
							SetDocumentRTF(richTextBox,
								Encoding.UTF8.GetString(buffer.ToArray()));
						}
					};
				}
		)));

    public static string GetDocumentXaml(DependencyObject obj)
    {
      return (string)obj.GetValue(DocumentXamlProperty);
    }
    public static void SetDocumentXaml(DependencyObject obj, string value)
    {
      obj.SetValue(DocumentXamlProperty, value);
    }

    // Using a DependencyProperty as the backing store for DocumentXaml.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DocumentXamlProperty =

      DependencyProperty.RegisterAttached
      ("DocumentXaml", typeof(string), typeof(RichTextBoxHelper),

      new FrameworkPropertyMetadata
      (default(string),
       FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
       new PropertyChangedCallback(
        (DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
        {
          RichTextBox richTextBox = ((RichTextBox)obj);

          // A null value is parsed as an empty string, which fails and is logged by the catch
          // below.
          string xaml = GetDocumentXaml(richTextBox) ?? string.Empty;

          var stream = new MemoryStream(Encoding.UTF8.GetBytes(xaml));
          try
          {
            // The root of the XAML must be a FlowDocument. A parse error or a different root lands
            // in the catch, which logs it and leaves the previous document in place.
            richTextBox.Document = (FlowDocument)XamlReader.Load(stream);
          }
          catch(System.Exception ex)
          {
            EventLog.Write(EventLog.EventType.Error, ex.Message, false);
          }
          finally
          {
            // The stream is closed whether or not loading succeeded.
            stream.Close();
          }

        }
    )));
  }

}
