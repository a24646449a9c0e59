/*
 * Code-behind for the parameter page. Its file and folder pickers write the user's choices into
 * the shared CheckMOJViewModel, which the page takes from its DataContext.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// CheckMOJMain.xaml の相互作用ロジック
    /// </summary>
    public partial class CheckMOJMain : System.Windows.Controls.Page
    {
        public CheckMOJMain()
        {
            InitializeComponent();
        }
        private void InputFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog() { Multiselect = true };
            dialog.Filter = "XML ファイル (*.xml)|*.xml|全てのファイル (*.*)|*.*";

            if (dialog.ShowDialog() == true)
            {
                var vm = this.DataContext as CheckMOJViewModel;
                // Each selected file goes through InputFileName and AddGridRowDataCommand one at a
                // time, so the view model's duplicate check applies to every file in the
                // selection.
                dialog.FileNames.ToList().ForEach(x =>
                {
                    vm.InputFileName = x;
                    vm.AddGridRowDataCommand.Execute(null);
                });
            }
        }

        private void OpenFolderButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenItemDialog { Title = "フォルダーを選択してください", MultiSelect = false, Filter = ItemFilters.Folders };
            var result = dialog.ShowDialog();
            if (result == true)
            {
                // If a confirmed dialog returns no item, OutFolder is left unchanged; otherwise
                // the path of the first item becomes the output folder.
                if (dialog.Items is null || dialog.Items.Count() < 1) return;
                var vm = this.DataContext as CheckMOJViewModel;
                vm.OutFolder = dialog.Items.FirstOrDefault().Path;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
