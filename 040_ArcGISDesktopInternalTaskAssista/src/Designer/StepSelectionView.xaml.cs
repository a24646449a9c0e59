using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// Interaction logic for StepSelectionView.xaml
  /// </summary>
  internal partial class StepSelectionView
  {
    public StepSelectionView()
    {
      InitializeComponent();
    }

    private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Only Space is swallowed; pasted spaces are stripped in SelectionName_Paste, so both
      // handlers keep names space-free.
      e.Handled = e.Key == System.Windows.Input.Key.Space;
    }

    private void SelectionName_Paste(object sender, System.Windows.DataObjectPastingEventArgs e)
    {
      //Check for Text being pasted
      var isText = e.SourceDataObject.GetDataPresent(System.Windows.DataFormats.Text, true);
      // Anything without text is refused rather than pasted.
      if (!isText)
      {
        e.CancelCommand();
        return;
      }

      //Get the Pasted Text from the DataObject
      string pastedText = e.SourceDataObject.GetData(System.Windows.DataFormats.Text) as string;

      //Remove spaces
      pastedText = pastedText.Replace(" ", "");

      //Set the DataObject with the modified text.
      var dataObject = new System.Windows.DataObject();
      dataObject.SetData(System.Windows.DataFormats.Text, pastedText);
      // The box inserts this stripped copy; only plain spaces are removed, tabs remain.
      e.DataObject = dataObject;
    }
  }
}
