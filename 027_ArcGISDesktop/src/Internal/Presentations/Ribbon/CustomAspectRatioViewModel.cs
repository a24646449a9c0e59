/*
 * Backs a dialog where the user types a custom aspect ratio as an integer width and height. The
 * creator passes a predicate over width and height, and the OK command asks it on every
 * can-execute check. OnOK or OnCancel then record the outcome in DialogResult, which the caller
 * reads after the dialog closes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class CustomAspectRatioViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        /// <summary>
        /// The dialog starts at 16 by 9 unless the caller overwrites both values before showing it.
        /// </summary>
        private int _aspectRatioWidth = 16;
        private int _aspectRatioHeight = 9;
        private bool _canAddCustomRatio = false;
        private RelayCommand _okCommand;

        public CustomAspectRatioViewModel(Func<int, int, bool> canAddCustomRatio)
        {
            CanAddCustomRatioFunc = canAddCustomRatio;
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public int AspectRatioWidth
        {
            get { return _aspectRatioWidth; }
            set { SetProperty(ref _aspectRatioWidth, value, () => AspectRatioWidth); }
        }

        public int AspectRatioHeight
        {
            get { return _aspectRatioHeight; }
            set { SetProperty(ref _aspectRatioHeight, value, () => AspectRatioHeight); }
        }

        public bool CanAddCustomRatio
        {
            get { return _canAddCustomRatio; }
            set { SetProperty(ref _canAddCustomRatio, value, () => CanAddCustomRatio); }
        }

        public Func<int, int, bool> CanAddCustomRatioFunc { get; set; }

        public void OnOK()
        {
            DialogResult = true;
        }

        public void OnCancel()
        {
            DialogResult = false;
        }

        /// <summary>
        /// The can-execute test reads the current width and height each time it runs, so OK follows
        /// the user's edits. The predicate passed to the constructor must therefore be non-null
        /// before the command is queried.
        /// </summary>
        public ICommand OKCommand => _okCommand ?? new RelayCommand(() => OnOK(), () => CanAddCustomRatioFunc(AspectRatioWidth, AspectRatioHeight));
    }
}
