/*
 * Keeps LogView scrolled to its end whenever the view's size changes, so the newest content at the
 * bottom stays in sight.
 */
using System.Windows;
using System.Windows.Controls;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// Interaction logic for MOJLog.xaml
    /// </summary>
    public partial class MOJLog : Page
    {
        public MOJLog()
        {
            InitializeComponent();
        }

        private void LogView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LogView.ScrollToBottom();
        }
    }
}
