using System;
using ArcGIS.Desktop.Framework;
using System.IO;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NationalImagery.LocalResources;

namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
    /// <summary>
    /// View model to handle the data display within a popup window
    /// </summary>
    internal class ImageSupportDataNodeValueViewModel : ViewModelBase, IDisposable
    {
        private RelayCommand _saveCommand;
        private RelayCommand _saveBinaryCommand;

        #region constructors
        /// <summary>
        /// Commands are created in Initialize, so both command properties are null until it is
        /// called.
        /// </summary>
        public ImageSupportDataNodeValueViewModel()
        {
        }

        /// <summary>
        /// Set the data to display and create the save commands
        /// </summary>
        public void Initialize(string text, bool isBase64Encoded)
        {
            Text = text;
            IsBase64Encoded = isBase64Encoded;
            _saveCommand = new RelayCommand(param => SaveData(param), () => true);
            _saveBinaryCommand = new RelayCommand(param => SaveBinaryData(param), () => true);
        }
        #endregion

        /// <summary>
        /// Disconnects all events.
        /// </summary>
        public void Dispose()
        {
            _saveCommand?.Disconnect();
            _saveBinaryCommand?.Disconnect();
        }

        #region View data

        /// <summary>
        /// The data text to be displayed
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Binary data
        /// </summary>
        public bool IsBase64Encoded { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Save the data displayed
        /// </summary>
        public RelayCommand SaveCommand => _saveCommand;

        private void SaveData(object parameter)
        {
            string path = NationalImageryUtilities.ShowSaveDialog(ImageSupportDataResources.SaveDataAsText, "esri_browseDialogFilters_textFiles_txt", "", ".txt");
            if (!String.IsNullOrEmpty(path))
            {
                // The text is written as it stands, base64 included, and any existing file at the
                // path is overwritten.
                File.WriteAllText(path, Text);
            }
        }

        /// <summary>
        /// Save binary data 
        /// </summary>
        public RelayCommand SaveBinaryCommand => _saveBinaryCommand;

        private void SaveBinaryData(object parameter)
        {
            // Convert string to byte[]
            string path = NationalImageryUtilities.ShowSaveDialog(ImageSupportDataResources.SaveDataAsBinary, "esri_browseDialogFilters_browseFiles", "", ".bin");
            if (!String.IsNullOrEmpty(path))
            {
                // The base64 text is decoded into bytes here, and invalid base64 throws a
                // FormatException that this code does not catch.
                byte[] byteBuffer = Convert.FromBase64String(Text);
                File.WriteAllBytes(path, byteBuffer);
            }
        }
        #endregion
    }
}
