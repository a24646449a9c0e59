/*
 * Code-behind that remembers which popup button is currently open, so that a click handler can
 * close it, and that tells the view model to start or stop scrolling text as the control's width
 * crosses 500.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Drone2Map.Project.Management
{
   /// <summary>
   /// Interaction logic for ProjectManagerView.xaml
   /// </summary>
   public partial class ProjectManagerView : UserControl
   {
      /// <summary>
      /// Set when a popup opens and cleared when it closes; while it is null, the click handler
      /// does nothing.
      /// </summary>
      private PopupButton _currentPopupMenu;

      public ProjectManagerView()
      {
         InitializeComponent();
      }

      private void PopupButton_OnPopupOpened(object sender, RoutedEventArgs e)
      {
         _currentPopupMenu = sender as PopupButton;
      }

      private void PopupButtonClickHandler(object sender, RoutedEventArgs e)
      {
         if (_currentPopupMenu != null)
         {
            _currentPopupMenu.IsPopupOpen = false;
         }
      }

      private void PopupButton_OnPopupClosed(object sender, RoutedEventArgs e)
      {
         _currentPopupMenu = null;
      }

      protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
      {
         if(sizeInfo is not null)
         {
            Size size = sizeInfo.NewSize;
            if(sizeInfo.WidthChanged)
            {
               if(DataContext is ProjectManagerViewModel viewModel)
               {
                  // A width change to 480 starts scrolling and one to 520 ends it; height-only
                  // changes never reach here.
                  if(sizeInfo.NewSize.Width < 500)
                  {
                     viewModel.StartTextScroll();
                  }
                  else
                  {
                     viewModel.EndTextScroll();
                  }
               }
            }
         }
         // Runs on every call, so the base class's size handling is kept.
         base.OnRenderSizeChanged(sizeInfo);
      }
   }
}
