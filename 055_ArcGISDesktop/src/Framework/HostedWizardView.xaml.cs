/*
 * Code-behind for a wizard view bound to a WizardViewModel. Page and navigation buttons raise an
 * automation notification that names the page being moved to, so assistive tools announce the
 * change. Each handler gets the target page from the button's data context and passes its caption
 * to AnnounceNewPage.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Properties;

namespace ArcGIS.Desktop.Framework
{
	internal partial class HostedWizardView : UserControl
	{
		public HostedWizardView(WizardViewModel wizard)
		{
			InitializeComponent();

			DataContext = wizard;
		}

		/// <summary>
		/// Formats the caption into a resource string and raises it as an important, most-recent
		/// notification; if the button has no automation peer, nothing is announced.
		/// </summary>
		private void AnnounceNewPage(UIElement button, string pageCaption)
		{
			string announcement = string.Format(Properties.Resources.PageButtonClickConfirmation, pageCaption);
			AutomationPeer peer = UIElementAutomationPeer.FromElement(button);
			if (peer != null)
			{
				peer.RaiseNotificationEvent(
					System.Windows.Automation.AutomationNotificationKind.ActionCompleted,
					System.Windows.Automation.AutomationNotificationProcessing.ImportantMostRecent, announcement, null);
			}
		}

		private void PageButton_Click(object sender, RoutedEventArgs e)
		{
			Button pageButton = sender as Button;
			if (pageButton != null)
			{
				WizardPage page = pageButton.DataContext as WizardPage;
				if (page != null)
					AnnounceNewPage(pageButton, page.Caption);
			}
		}

		private void NavigationNextButton_Click(object sender, RoutedEventArgs e)
		{
			Button navButton = sender as Button;
			if (navButton != null)
			{
				var wizard = navButton.DataContext as WizardViewModel;
				ReadOnlyCollection<WizardPage> pages = wizard.Pages;
				WizardPage currentPage = wizard.CurrentPage;
				// The target is the page after the current one: if the current page is at index 1,
				// pages[2] is announced.
				int indexOfCurrentPage = pages.IndexOf(currentPage);
				WizardPage nextPage = pages[indexOfCurrentPage + 1];
				AnnounceNewPage(navButton, nextPage.Caption);
			}
		}

		private void NavigationPreviousButton_Click(object sender, RoutedEventArgs e)
		{
			Button navButton = sender as Button;
			if (navButton != null)
			{
				var wizard = navButton.DataContext as WizardViewModel;
				ReadOnlyCollection<WizardPage> pages = wizard.Pages;
				WizardPage currentPage = wizard.CurrentPage;
				int indexOfCurrentPage = pages.IndexOf(currentPage);
				// The target is the page before the current one: if the current page is at index
				// 2, pages[1] is announced.
				WizardPage previousPage = pages[indexOfCurrentPage - 1];
				AnnounceNewPage(navButton, previousPage.Caption);
			}
		}
	}
}
