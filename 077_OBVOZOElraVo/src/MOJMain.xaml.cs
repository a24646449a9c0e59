/*
 * Page code-behind that feeds input file paths and an output workspace into the MOJViewModel held
 * in DataContext. XML files picked in a file dialog, or paths read from the second column of a CSV
 * file, each go through the same pair of steps: set InputFileName, then execute
 * AddGridRowDataCommand. A geodatabase chosen in an item dialog becomes OutWorkspace. Errors while
 * reading the CSV are shown in a message box rather than thrown.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.Win32;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// Interaction logic for MOJMain.xaml
    /// </summary>
    public partial class MOJMain : Page
    {
        public MOJMain()
        {
            InitializeComponent();
        }

        private void InputFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog()
            {
                Multiselect = true,
                Filter = "XML ファイル (*.xml)|*.xml|全てのファイル (*.*)|*.*"
            };
            // ShowDialog returns a nullable bool, and only true means the user confirmed a
            // selection.
            if (dialog.ShowDialog() == true)
            {
                var vm = DataContext as MOJViewModel;
                // InputFileName is set just before each execution of AddGridRowDataCommand, one
                // pair per selected path, in the order the dialog returns them.
                dialog.FileNames.ToList().ForEach(x =>
                {
                    vm.InputFileName = x;
                    vm.AddGridRowDataCommand.Execute(null);
                });
            }
        }

        private void CheckFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog()
            {
                Multiselect = false,
                Filter = "チェック ファイル (*.csv)|*.csv|全てのファイル (*.*)|*.*"
            };
            if (dialog.ShowDialog() == true)
            {
                var vm = DataContext as MOJViewModel;
                // The first CSV line is treated as a header, and the file is read as UTF-8 with
                // invariant culture.
                var config = new CsvConfiguration(CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = true, // ヘッダーがあるかどうか
                    Encoding = Encoding.UTF8
                };
                try
                {
                    using var reader = new StreamReader(dialog.FileName);
    
                    using var csvReader = new CsvReader(reader, config);
                    using CsvDataReader dataReader = new CsvDataReader(csvReader);

                    // The second column, at index 1, must be headed ファイルパス. If it is not, the
                    // method returns before the grid is cleared, so existing rows stay.
                    if (dataReader.GetName(1) != "ファイルパス")
                    {
                        MessageBox.Show("CSVファイルの形式が異なります", "エラー");
                        return;
                    }

                    // The grid is emptied only after the header check passes, so a CSV with the
                    // wrong format never wipes current rows.
                    vm.DeleteAllGridRowDataCommand.Execute(null);

                    DataTable dataTable = new System.Data.DataTable();
                    dataTable.Load(dataReader);
                    for (int i = 0; i < dataTable.Rows.Count; i++) 
                    {
                        // Each row's second column is taken as the path to add.
                        var file = (string)dataTable.Rows[i][1];
                        // The first missing file ends the loop. For rows A, B (missing) and C, A
                        // is added, a message names B, and C is never added.
                        if (!File.Exists(file))
                        {
                            MessageBox.Show("CSVファイルが存在しません" + Environment.NewLine + file, "エラー");
                            return;
                        }
                        vm.InputFileName = file;
                        vm.AddGridRowDataCommand.Execute(null);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure to open or parse the CSV ends here; rows added before the
                    // failure remain in the grid.
                    MessageBox.Show(exception.Message, "エラー");
                }
            }
        }

        private void OpenGeodatabaseButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenItemDialog()
            {
                Title = "ジオデータベースを選択してください",
                MultiSelect = false,
                Filter = ItemFilters.Geodatabases
            };
            //ショー
            if (dialog.ShowDialog() == true)
            {
                // An empty selection leaves OutWorkspace unchanged; otherwise the first item's
                // path is used.
                if (dialog.Items == null || dialog.Items.Count() < 1) 
                    return;
                (DataContext as MOJViewModel).OutWorkspace = dialog.Items.FirstOrDefault().Path;
            }
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
