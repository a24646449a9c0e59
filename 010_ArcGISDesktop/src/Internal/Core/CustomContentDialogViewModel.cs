/*
 * Holds a dialog's title, hosted content, size and result. OnOK and OnCancel set DialogResult to
 * true or false through SetProperty, so bound views are notified. DialogResult stays null until
 * one of them runs.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core
{
	class CustomContentDialogViewModel : ViewModelBase
	{
		private bool? _dialogResult = null;
		private string _title;
        private UserControl _dialogContent;
        /// <summary>
        /// Starts true, so the content counts as valid until something sets it false.
        /// </summary>
        private bool _isValid = true;

        /// <summary>
        /// Width and height default to 350 by 250 and cannot change after construction.
        /// </summary>
        public CustomContentDialogViewModel(string title, UserControl dialogContent, double width = 350, double height = 250)
		{
			_title = title;
			_dialogContent = dialogContent;
			Width = width;
			Height = height;
		}

        #region dialog dimension properties

        internal double Width { get; private set; }
        internal double Height { get; private set; }

        #endregion dialog dimension properties

        #region commands

        public void OnOK()
        {
            DialogResult = true;
        }

        public void OnCancel()
        {
            DialogResult = false;
        }
        #endregion commands

        #region properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public bool IsValid
        {
          get { return _isValid; }
          set { SetProperty(ref _isValid, value, () => IsValid); }
        }

        public UserControl DialogContent
        {
            get { return _dialogContent; }
        }

        public string Title
        {
            get { return _title; }
        }
        #endregion properties
    }
}
