/*
 * Steps through its items as wizard pages, showing one page at a time with a step counter and
 * Previous, Next and OK buttons from its template. Selection changes drive the display: applying
 * the template selects the first page, each selection change redraws the page, and the Next and
 * Previous handlers move the index one step within bounds. Pages mirrors Items after every
 * collection change so bindings can reach the page list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Controls;

public partial class PagedWizard : Selector
{
  public static readonly DependencyProperty OkCommandProperty =
      DependencyProperty.Register(nameof(OkCommand), typeof(RelayCommand), typeof(PagedWizard));

  public static readonly DependencyProperty NextCommandProperty =
      DependencyProperty.Register(nameof(NextCommand), typeof(RelayCommand), typeof(PagedWizard));

  public static readonly DependencyProperty PagesProperty =
      DependencyProperty.Register(nameof(Pages), typeof(ItemCollection), typeof(PagedWizard));

  public PagedWizard()
  {
    InitializeComponent();
  }

  public RelayCommand OkCommand
  {
    get => (RelayCommand) GetValue(OkCommandProperty);
    set => SetValue(OkCommandProperty, value);
  }

  public RelayCommand NextCommand
  {
    get => (RelayCommand) GetValue(NextCommandProperty);
    set => SetValue(NextCommandProperty, value);
  }

  public ItemCollection Pages
  {
    get => (ItemCollection) GetValue(PagesProperty);
    set => SetValue(PagesProperty, value);
  }

  /// <summary>
  /// One-based step label; for the second of four pages the format receives 2 and 4.
  /// </summary>
  private string StepText => string.Format(ArcGIS.Desktop.Intelligence.Common.Properties.Resources.PagedWizard_StepText, SelectedIndex + 1, Items.Count);

  protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
  {
    base.OnItemsChanged(e);
    Pages = Items;
  }

  public override void OnApplyTemplate()
  {
    base.OnApplyTemplate();
    SelectedIndex = 0;
  }

  protected override void OnSelectionChanged(SelectionChangedEventArgs e)
  {
    base.OnSelectionChanged(e);
    UpdatePageUI();
  }

  private void UpdatePageUI()
  {
    // Returns without changes until every named part exists in the template, so a template missing
    // any one of them leaves the page unrefreshed.
    if (GetTemplateChild("PageContent") is not ContentPresenter content)
      return;
    if (GetTemplateChild("StepTextBlock") is not TextBlock stepTextBlock)
      return;
    if (GetTemplateChild("OkButton") is not Button okButton)
      return;
    if (GetTemplateChild("NextButton") is not Button nextButton)
      return;
    if (GetTemplateChild("PreviousButton") is not Button previousButton)
      return;

    content.Content = SelectedItem;
    stepTextBlock.Text = StepText;
    // On the last page OK replaces Next; with three pages, index 2 shows OK.
    if (SelectedIndex == Items.Count - 1)
    {
      okButton.Visibility = Visibility.Visible;
      nextButton.Visibility = Visibility.Collapsed;
    }
    else
    {
      okButton.Visibility = Visibility.Collapsed;
      nextButton.Visibility = Visibility.Visible;
    }

    previousButton.IsEnabled = SelectedIndex != 0;
  }

  private void PreviousButton_OnClick(object sender, RoutedEventArgs e)
  {
    if (SelectedIndex == 0)
      return;
    SelectedIndex--;
  }

  private void NextButton_OnClick(object sender, RoutedEventArgs e)
  {
    // NextCommand decides whether the wizard may move on; it is read without a null check, so it
    // must be set before Next is clicked.
    if (!NextCommand.CanExecute(null))
      return;
    if (SelectedIndex == Items.Count - 1)
      return;
    SelectedIndex++;
  }
}
