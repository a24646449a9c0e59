using System;
using System.IO;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  /// <summary>
  /// IViewModel for the Image Support Data Node Value Details window.
  /// </summary>
  internal class ImageSupportDataNodeValueViewModel : ViewModelBase, IDisposable
  {
    private RelayCommand _saveCommand;
    private RelayCommand _saveBinaryCommand;

    /// <summary>
    /// Construct the view model.
    /// </summary>
    public ImageSupportDataNodeValueViewModel()
    {
    }

    /// <summary>
    /// Initialize the property value.
    /// </summary>
    public void Initialize(string text, bool isBase64Encoded)
    {
      // Must be called before the view binds to the commands, which are null until this runs.
      this.Text = text;
      this.IsBase64Encoded = isBase64Encoded;

      // save Command
      this._saveCommand = new RelayCommand(
        (object param) =>
       {
         this.SaveData(param);
       },
        () =>
       {
         return true;
       },
        enableCanExecuteEvent: true, dispatcherExecute: true);

      // save binary command
      this._saveBinaryCommand = new RelayCommand(
        (object param) =>
        {
          this.SaveBinaryData(param);
        },
        () =>
        {
          return true;
        },
        enableCanExecuteEvent: true, dispatcherExecute: true);
    }

    /// <summary>
    /// Dispose.
    /// </summary>
    public void Dispose()
    {
      // Disconnects both commands; the check for null allows Dispose before Initialize.
      if (_saveCommand != null)
        _saveCommand.Disconnect();
      if (_saveBinaryCommand != null)
        _saveBinaryCommand.Disconnect();
    }

    /// <summary>
    /// The text content.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// true if Text is binary encoded.
    /// </summary>
    public bool IsBase64Encoded { get; set; }

    /// <summary>
    /// The save command.
    /// </summary>
    public RelayCommand SaveCommand
    {
      get { return this._saveCommand; }
    }

    /// <summary>
    /// Saves the text to a file.
    /// </summary>
    /// <param name="parameter"></param>
    private void SaveData(object parameter)
    {
      string saveFilePath = RasterFunctionEditor.RFxEditorUtils.ShowSaveDialog(LocalResources.ImageSupportDataResources.SaveDataAsText, "esri_browseDialogFilters_textFiles_txt", "", ".txt");
      if (!String.IsNullOrEmpty(saveFilePath))
      {
        // An empty or cancelled dialog result writes nothing.
        File.WriteAllText(saveFilePath, this.Text);
      }
    }

    /// <summary>
    /// The save binary command.
    /// </summary>
    public RelayCommand SaveBinaryCommand
    {
      get { return this._saveBinaryCommand; }
    }

    /// <summary>
    /// Save the text (base 64 encoded binary) as a binary file.
    /// </summary>
    /// <param name="parameter"></param>
    private void SaveBinaryData(object parameter)
    {
      string saveFilePath = RasterFunctionEditor.RFxEditorUtils.ShowSaveDialog(LocalResources.ImageSupportDataResources.SaveDataAsBinary, "esri_browseDialogFilters_browseFiles", "", ".bin");
      if (!String.IsNullOrEmpty(saveFilePath))
      {
        // Text must be valid base64; the decoded bytes are written directly, with no text
        // encoding.
        byte[] arr = System.Convert.FromBase64String(Text);
        File.WriteAllBytes(saveFilePath, arr);
      }
    }
  }
}
