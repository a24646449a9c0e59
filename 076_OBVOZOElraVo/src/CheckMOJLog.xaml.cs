/*
 * Code-behind for the progress log page, which keeps the log view scrolled to its newest line
 * whenever its size changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// CheckMOJLog.xaml の相互作用ロジック
    /// </summary>
    public partial class CheckMOJLog : Page
    {
        public CheckMOJLog()
        {
            InitializeComponent();
        }

        private void LogView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LogView.ScrollToBottom();
        }
    }
}
