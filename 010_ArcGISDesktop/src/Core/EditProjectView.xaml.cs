/*
 * Code-behind for a window where a project is named and given a location; it keeps the
 * location-dependent options in the view model in step with the chosen location. A selection
 * change switches the folder-creation and browse controls, then pushes the name box's binding so
 * its validation runs again. The mouse-move handler hit-tests the sign-on status view inside the
 * location combo box and gives the portal link or the sign-in text a hover style. The preview
 * mouse-down handler consumes clicks on those same regions and runs the view model's open-URL or
 * sign-in command. When the window closes, the view model ends its sharing session and stops
 * listening for sign-on changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for EditProjectView.xaml
  /// </summary>
  internal partial class EditProjectView : MetroWindow
  {
    /// <summary>
    /// Cached from DataContext when the location combo box loads. Both mouse handlers dereference
    /// it, so they need that Loaded event to have run first.
    /// </summary>
    private EditProjectViewModel _vm;
    /// <summary>
    /// True while the pointer is over the active portal link. The mouse-move handler sets it, and
    /// because it is a dependency property it can be bound or styled.
    /// </summary>
    public Boolean MouseIsOverActivePortalLink
    {
      get { return (Boolean)GetValue(MouseIsOverActivePortalLinkProperty); }
      set { SetValue(MouseIsOverActivePortalLinkProperty, value); }
    }

    // Using a DependencyProperty as the backing store for MouseIsOverActivePortalLink.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty MouseIsOverActivePortalLinkProperty =
        DependencyProperty.Register("MouseIsOverActivePortalLink", typeof(Boolean), typeof(EditProjectView));

    public EditProjectView()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// A portal location hides the create-folder check box and disables browsing. Any other
    /// location shows the check box and turns options back on, unless the view model has locked
    /// them.
    /// </summary>
    private void LocationComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      EditProjectViewModel viewModel = this.DataContext as EditProjectViewModel;
      if (viewModel != null)
      {
        // Only a single added item that is a portal location takes the portal branch. Anything
        // else, including an empty selection, takes the folder branch.
        if (e.AddedItems.Count == 1 && (e.AddedItems[0] is ProjectLocationPortal))
        {
          viewModel.CreateFolderCheckBoxVisibility = System.Windows.Visibility.Hidden;
          viewModel.DefaultLocationBrowseIsEnabled = false;
        }
        else
        {
          viewModel.CreateFolderCheckBoxVisibility = System.Windows.Visibility.Visible;
          // When a new folder is forced, the option is checked and disabled so the user cannot
          // clear it. Otherwise it is re-enabled unless it is locked.
          if (viewModel.ForceOpenInNewFolder)
          {
            viewModel.CreateProjectFolder = true;
            viewModel.CreateNewFolderIsEnabled = false;
          }
          else
          {
            if (!viewModel.CreateNewFolderIsLocked)
              viewModel.CreateNewFolderIsEnabled = true;
          }
          // Browsing is re-enabled only when the default location is not locked, so a lock set
          // elsewhere survives a change of location.
          if (!viewModel.DefaultLocationIsLocked)
            viewModel.DefaultLocationBrowseIsEnabled = true;
        }

        // NOTE: A change to the SelectedItem property in the ComboBox is not automatically updating
        //   the ErrorValidationTextBox with either .NET2 or .NET4 formatting.  It only seems to update the text
        //   box when a user types in the text box or clicks in it before selecting the new location.
        BindingExpression be = this.tbName.GetBindingExpression(TextBox.TextProperty);
        // A null expression means the name box has no Text binding, so there is nothing to push.
        if (be != null)
          be.UpdateSource();
      }
    }

    /// <summary>
    /// Stores the view model for the mouse handlers, which read _vm rather than DataContext.
    /// </summary>
    private void LocationComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      _vm = this.DataContext as EditProjectViewModel;
    }

    /// <summary>
    /// To underline 'portal folder' portion of string (e.g. Projects Folder - <u>yourportal</u>.mainsite.com)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LocationComboBox_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Nothing is styled unless the selected location is a portal location.
      ProjectLocationPortal portal = this.LocationComboBox.SelectedItem as ProjectLocationPortal;
      if (portal != null)
      {
        // The sign-on status view is found by name in the combo box's visual tree. The pointer
        // position is taken relative to it, so the hit tests below use its coordinates.
        SignOnStatusViewForLocationComboBox sov = UIHelper.FindFirstChildInVisualTreeByName(this.LocationComboBox, @"signOnStatusViewForLocationComboBox") as SignOnStatusViewForLocationComboBox;
        Point mousePosition = e.GetPosition(sov as IInputElement);
        // When signed in, the target is the active portal text block, whose first inline must be a
        // hyperlink. When signed out, the target is the sign-in text block.
        if (_vm.SignOnStatusViewModel.IsSignedIn)
        {
          TextBlock targetTextBlock = UIHelper.FindFirstChildInVisualTreeByName(sov, @"ActivePortalTextBlock") as TextBlock;
          Hyperlink hyperlink = targetTextBlock != null ? targetTextBlock.Inlines.FirstInline as Hyperlink : null;
          if (targetTextBlock != null 
              && hyperlink != null)
          {
            // HitTest returns the topmost visual under the point. The link counts as hovered only
            // when that visual is the text block itself and the block is enabled.
            HitTestResult result = VisualTreeHelper.HitTest(sov, mousePosition);
            if (result != null
                  && result.VisualHit != null)
            {
              if (result.VisualHit == targetTextBlock
                    && targetTextBlock.IsEnabled)
              {
                // mouse in region behind textblock text
                this.LocationComboBox.Cursor = Cursors.Hand;
                this.MouseIsOverActivePortalLink = true;
                hyperlink.Foreground = SystemColors.HighlightBrush;
                // A hyperlink may have no decoration collection yet, so one is created before the
                // underline is added.
                if (hyperlink.TextDecorations == null)
                  hyperlink.TextDecorations = new TextDecorationCollection();
                hyperlink.TextDecorations.Add(TextDecorations.Underline);
              }
              else
              {
                this.LocationComboBox.Cursor = Cursors.Arrow;
                this.MouseIsOverActivePortalLink = false;
                // Clearing the local foreground value returns the link to its styled or inherited
                // colour, rather than fixing a specific one.
                hyperlink.ClearValue(Control.ForegroundProperty);
                if (hyperlink.TextDecorations != null)
                  hyperlink.TextDecorations.Clear();
              } // if (result.VisualHit == targetTextBlock
            }
            else
            {
              // mouse in outer region, nothing hit
              this.LocationComboBox.Cursor = Cursors.Arrow;
              this.MouseIsOverActivePortalLink = false;
              hyperlink.ClearValue(Control.ForegroundProperty);
              if (hyperlink.TextDecorations != null)
                hyperlink.TextDecorations.Clear();
            } // if (result != null && result.VisualHit != null)
          }
        }
        else
        {
          // mouse over 'Sign in...' link for ComboBox
          TextBlock textBlock = UIHelper.FindFirstChildInVisualTreeByName(sov, @"signInBtnTextBlock") as TextBlock;
          // Hover styling depends on the sign-in button being enabled, while the hit test targets
          // the text block inside the button.
          Button signInButton = UIHelper.FindFirstChildInVisualTreeByName(sov, @"signInBtn") as Button;
          if (textBlock != null)
          {
            HitTestResult result = System.Windows.Media.VisualTreeHelper.HitTest(sov, mousePosition);
            if (result != null
                  && result.VisualHit != null)
            {
              if (result.VisualHit == textBlock
                    && signInButton.IsEnabled)
              {
                this.LocationComboBox.Cursor = Cursors.Hand;
                // The brush is looked up by key through the window's resource chain; FindResource
                // throws if the key is not found.
                var brush = FindResource("Esri_Blue3") as Brush;
                textBlock.Foreground = brush;
              }
              else
              {
                this.LocationComboBox.Cursor = Cursors.Arrow;
                textBlock.ClearValue(Control.ForegroundProperty);
              }
            }
            else
            {
              this.LocationComboBox.Cursor = Cursors.Arrow;
              textBlock.ClearValue(Control.ForegroundProperty);
            } // if (result != null && result.VisualHit != null)
          }
        } // if (_vm.SignOnStatusViewModel.IsSignedIn)
      }
    }

    // So this is a tad hacky in that we Hi-Jack the Mouse Click and
    //  Process it ourselves IF the Mouse Is in the HyperLink Region
    private void LocationComboBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Preview events tunnel, so this runs before the combo box handles the press. Setting
      // Handled on a hit keeps the combo box from reacting to the click.
      ProjectLocationPortal portal = this.LocationComboBox.SelectedItem as ProjectLocationPortal;
      if (portal != null)
      {
        SignOnStatusViewForLocationComboBox sov = UIHelper.FindFirstChildInVisualTreeByName(this.LocationComboBox, @"signOnStatusViewForLocationComboBox") as SignOnStatusViewForLocationComboBox;
        Point mousePosition = e.GetPosition(sov as IInputElement);
        if (_vm.SignOnStatusViewModel.IsSignedIn)
        {
          TextBlock targetTextBlock = UIHelper.FindFirstChildInVisualTreeByName(sov, @"ActivePortalTextBlock") as TextBlock;
          if (targetTextBlock != null)
          {
            HitTestResult result = VisualTreeHelper.HitTest(sov, mousePosition);
            // Uses the same hit-test rule as the hover handler, with added null checks on the view
            // model and its sign-on model before any command runs.
            if (result != null
                  && result.VisualHit != null
                  && result.VisualHit == targetTextBlock
                  && targetTextBlock.IsEnabled
                  && _vm != null && _vm.SignOnStatusViewModel != null)
            {
              e.Handled = true;
              // The active portal URI is passed as the parameter of the open command.
              _vm.SignOnStatusViewModel.OpenURLCmd.Execute(_vm.SignOnStatusViewModel.ActivePortalURI);
            }
          }
        }
        else
        {
          // signIn link
          TextBlock textBlock = UIHelper.FindFirstChildInVisualTreeByName(sov, @"signInBtnTextBlock") as TextBlock;
          Button signInButton = UIHelper.FindFirstChildInVisualTreeByName(sov, @"signInBtn") as Button;
          if (textBlock != null)
          {
            HitTestResult result = VisualTreeHelper.HitTest(sov, mousePosition);
            if (result != null
                  && result.VisualHit != null
                  && result.VisualHit == textBlock
                  && signInButton.IsEnabled 
                  && _vm != null && _vm.SignOnStatusViewModel != null)
            {
              e.Handled = true;
              // The sign-in command is run without a parameter.
              _vm.SignOnStatusViewModel.SignInCmd.Execute(null);
            }
          } 
        } // if (_vm.SignOnStatusViewModel.IsSignedIn)
      }
    }

    /// <summary>
    /// Reads DataContext again instead of the cached field, then ends the sharing session and the
    /// sign-on subscription so the view model stops responding to this closed window.
    /// </summary>
    private void MetroWindow_Closed(object sender, EventArgs e)
    {
      EditProjectViewModel vm = this.DataContext as EditProjectViewModel;
      if (vm != null)
      {
        vm.ResetSharingSession();
        vm.UnsubscribeFromSignOnPropertyChanged();
      }
    }
	}
}
