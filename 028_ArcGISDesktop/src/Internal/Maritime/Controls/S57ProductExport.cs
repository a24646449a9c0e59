/*
 * Holds the metadata and zipped content of one S-57 cell export as a bindable object, and lets the
 * user save that content to a zip file through a command. Setting EDTN, UPDN, ExportType,
 * ExportedBy or ExportedDate raises a change notification through SetProperty; the other
 * properties are plain auto-properties. SaveS57CellCmd creates a RelayCommand once. When that
 * command is given an S57ProductExport, it suggests a file name built from the export's DSNM,
 * edition and update numbers, then writes Blob to the file the user picks. ExportHistoryComparer
 * sorts exports through the non-generic IComparer. It orders them by edition, update and profile
 * when its property is "EDTN", and by export date otherwise, reversing the result for descending
 * order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class S57ProductExport : PropertyChangedBase
    {
        private short _edtn;
        private short _updn;
        private string _exportType;
        private string _exportedBy;
        private DateTime _exportedDate;
        private RelayCommand _saveS57CellCmd;

        /// <summary>
        /// ObjectID is fixed here because the property has no setter.
        /// </summary>
        public S57ProductExport(long objectID)
        {
            ObjectID = objectID;
        }

        public string DSNM { get; set; }

        public short EDTN
        {
            get => _edtn;
            set => SetProperty(ref _edtn, value, () => EDTN);
        }

        public short UPDN
        {
            get => _updn;
            set => SetProperty(ref _updn, value, () => UPDN);
        }

        /// <summary>
        /// Unlike EDTN and UPDN, changes to PROF, DSNM, ISDT and UADT raise no change notification.
        /// </summary>
        public short PROF { get; set; }

        public string ISDT { get; set; }
        public string UADT { get; set; }

        public string ExportType
        {
            get => _exportType;
            set => SetProperty(ref _exportType, value, () => ExportType);
        }

        public string ExportedBy
        {
            get => _exportedBy;
            set => SetProperty(ref _exportedBy, value, () => ExportedBy);
        }

        public DateTime ExportedDate
        {
            get => _exportedDate;
            set => SetProperty(ref _exportedDate, value, () => ExportedDate);
        }

        public MemoryStream Blob { get; set; }

        public Guid ExportGUID { get; set; }

        public long ObjectID { get; }

        /// <summary>
        /// Save single cell for this export
        /// </summary>
        /// <param name="export"></param>
        private void SaveS57Cell(S57ProductExport export)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = Maritime.Resources.S57ProductManagerRes.SaveS57Cell;
            // Only the base name of DSNM is kept. For example, "AB.000" with EDTN 3 and UPDN 2
            // suggests "AB.3.2.zip".
            string fileName = System.IO.Path.GetFileNameWithoutExtension(export.DSNM);
            string exportFile = $"{fileName}.{export.EDTN}.{export.UPDN}.zip";
            // With PROF 1 and a nonzero update number, " Reissue" is appended, giving "AB.3.2
            // Reissue.zip". PROF 1 with UPDN 0 keeps the plain name.
            if (export.PROF == 1 && export.UPDN > 0)
                exportFile = $"{fileName}.{export.EDTN}.{export.UPDN} Reissue.zip";
            saveFileDialog.FileName = exportFile;
            saveFileDialog.DefaultExt = ".zip";
            saveFileDialog.Filter = "Zip files (.zip)|*.zip";
            // ShowDialog returns a nullable bool, and only an explicit true writes anything.
            // Cancelling leaves the disk untouched.
            if (saveFileDialog.ShowDialog() == true)
            {
                // FileMode.Create replaces any existing file with the same name.
                using (var file = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
                {
                    // MemoryStream.WriteTo writes the whole buffer whatever the stream's Position
                    // is. Blob must be set before the command runs.
                    Blob.WriteTo(file);
                }
            }
        }

        private void SaveS57Cell1(S57ProductExport export)
        {
            var browseEnv = new BrowseEnvironment("esri_browseDialogFilters_zip_files")
            {
                InitialLocation = ArcGIS.Desktop.Core.Project.Current?.HomeFolderPath,
                IsSaveMode = true,
                SaveLocation = true,
                AlwaysUseInitialLocation = false,
                ActionButtonAltText = "OK",
                OverwritePrompt = true
            };
            var fileName = System.IO.Path.GetFileNameWithoutExtension(export.DSNM);
            var exportFile = $"{fileName}.{export.EDTN}.{export.UPDN}.{export.PROF}.zip";
            browseEnv.SelectedText = exportFile;
            browseEnv.Title = String.Format(Maritime.Resources.S57ProductManagerRes.SaveS57Cell);
            browseEnv.FileExtension = "zip";
            var result = BrowseDialog.ShowDialog(browseEnv);
            if (!result.HasValue || !result.Value)
                return;
            if (!System.IO.Path.Exists(browseEnv.CurrentRootPath))
            {
                MessageBox.Show("Invalid Path", "Invalid Path", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            using (var file = new FileStream(System.IO.Path.Combine(browseEnv.CurrentRootPath, browseEnv.SelectedText), FileMode.Create, FileAccess.Write))
            {
                Blob.CopyTo(file);
            }

        }

        /// <summary>
        /// The command is built on first access and cached in _saveS57CellCmd. A parameter that is
        /// not an S57ProductExport does nothing, and CanExecute always returns true.
        /// </summary>
        public ICommand SaveS57CellCmd => _saveS57CellCmd ?? (_saveS57CellCmd = new RelayCommand(
            (param) =>
            {
                if (param is S57ProductExport export)
                    SaveS57Cell(export);

            }, (param) => true, true, true));
    }

    internal class ExportHistoryComparer : IComparer
    {
        private ListSortDirection _dir;
        private string _property = "ExportedDate";

        public ExportHistoryComparer(string property, ListSortDirection direction)
        {
            _property = property;
            _dir = direction;
        }
        /// <summary>
        /// Always gives ascending order. The object overload below applies the sort direction.
        /// </summary>
        public int Compare(S57ProductExport x, S57ProductExport y)
        {
            if (_property == "EDTN")
            {
                var xedtn = x.EDTN;
                var yedtn = y.EDTN;
                var xupdn = x.UPDN;
                var yupdn = y.UPDN;

                // An edition of 0 is treated as 32767 so it sorts after every real edition in
                // ascending order. For example, 0 against 5 gives 32762, which is positive.
                if (xedtn == 0) xedtn = 32767;
                if (yedtn == 0) yedtn = 32767;

                // first compare edition
                var ress1 = xedtn - yedtn;
                if (ress1 != 0)
                    return ress1;
                // This step is reached only when the editions are equal; update numbers then
                // decide in ascending order.
                var ress2 = xupdn - yupdn;
                if (ress2 != 0)
                    return ress2;

                // last try comparing the profile
                return y.PROF - x.PROF;
            }
            // compare export date
            return DateTime.Compare(x.ExportedDate, y.ExportedDate);
        }

        public int Compare(object x, object y)
        {
            // If either argument is not an S57ProductExport, the pair compares as equal (0).
            if (x is S57ProductExport xcell)
            {
                if (y is S57ProductExport ycell)
                {
                    var res = Compare(xcell, ycell);
                    // Negating the ascending result turns it into descending order.
                    if (_dir == ListSortDirection.Descending)
                        res = res * -1;
                    return res;
                }
            }
            return 0;
        }
    }
}
