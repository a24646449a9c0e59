/*
 * Opens a help PDF stored beside the add-in's assembly in whatever program the shell associates
 * with PDF files, and shows any launch failure in a warning message box instead of letting it
 * escape the click.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace OBVOZO.ElraVo {
    internal class OBVOZO_HelpButton : Button {
        protected override void OnClick() {
            // Declared outside the try so the catch can show the path; it stays empty if building
            // it throws.
            string pdfPath = "";
            try {
                pdfPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Help_SoldaDor.pdf");

                // PDFビューアで開く
                var psInfo = new ProcessStartInfo {
                    WorkingDirectory = Path.GetTempPath(),
                    UseShellExecute = true,
                    FileName = pdfPath
                };
                // With UseShellExecute the viewer is picked by file extension, so a missing file
                // or absent association throws here.
                Process.Start(psInfo);

            } catch (Exception ex) {
                MessageBox.Show("PDFファイルの表示に最適なプログラムが割り当てられていません"
                    + System.Environment.NewLine
                    + $"{pdfPath}"
                    + System.Environment.NewLine + $"{ex.Message}", "警告");
            }
        }

    }
}
