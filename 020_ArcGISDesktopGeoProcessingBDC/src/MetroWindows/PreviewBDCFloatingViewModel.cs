using System;
using System.Data;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using System.IO;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.GeoProcessing.BDC.MetroWindows
{
    class PreviewBDCFloatingViewModel : BDCWizardViewModelBase
    {
        private DataTable _csvDataGridTable;

        public PreviewBDCFloatingViewModel(BDCDatasetProperties dataset, string csvpath)
        {
            BindData(csvpath);
        }

        public DataTable CSVDataGridTable
        {
            get { return _csvDataGridTable; }
            set
            {
                if (_csvDataGridTable != value)
                {
                    _csvDataGridTable = value;
                    NotifyPropertyChanged("CSVDataGridTable");
                }
            }
        }

        /// <summary>
        /// Reads the whole file into memory, and the first line supplies the column names.
        /// </summary>
        private void BindData(string filePath)
        {
            DataTable dt = new DataTable();
            string[] lines = File.ReadAllLines(filePath);
            if (lines.Length > 0)
            {
                //first line to create header
                string firstLine = lines[0];
                // Header names are split the same way as the data rows, so commas inside quoted
                // headers are kept, and a repeated header name throws when the column is
                // added.
                string[] headerLabels = Regex.Split(firstLine, ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
                foreach (string headerWord in headerLabels)
                {
                    dt.Columns.Add(new DataColumn(headerWord));
                }
                //for data
                for (int r = 1; r < lines.Length; r++)
                {
                    // Splits only on commas followed by an even number of quotes, so commas inside
                    // quoted fields are kept, for example a,"b,c",d gives three fields.
                    Regex CSVParser = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");//This classifing string and make split.   
                    string[] dataWordsToPreview = CSVParser.Split(lines[r]);

                    DataRow dr = dt.NewRow();
                    int columnIndex = 0;
                    foreach (string headerWord in headerLabels)
                    {
                        // A row with fewer fields than headers leaves the missing cells empty,
                        // and extra fields are ignored.
                        dr[headerWord] = columnIndex < dataWordsToPreview.Length ? dataWordsToPreview[columnIndex++].Trim('"', ' ') : string.Empty;
                    }
                    //Add a Row to DataTable.
                    dt.Rows.Add(dr);
                }
            }

            // A header-only or empty file leaves the table null, and the backing field is set
            // directly, so no change notification is raised.
            if (dt.Rows.Count > 0)
            {
                this._csvDataGridTable = dt;
            }
        }

    }
}
