/*
 * Check boxes and buttons that toggle ruler and guide display on the active presentation's layout
 * page. Each OnUpdate copies the page flag into IsChecked only when a layout exists. Each
 * ApplyAsync flips IsChecked, writes it to a cloned page and applies it with SetPageAsync. Guides
 * use the Guides hint and rulers use Other.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class ShowHideRulersCheckBox : PresentationPageCheckBoxBase
	{
		protected override void OnUpdate()
		{
			if (Layout != null)
				IsChecked = Layout.Page.ShowRulers;
		}

		public override async Task ApplyAsync()
		{
			// An indeterminate IsChecked is left alone rather than flipped.
			if (Layout != null && IsChecked is not null)
			{
				IsChecked = !IsChecked;
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				page.ShowRulers = IsChecked.Value;
				await Layout.SetPageAsync(page, PageUpdateHint.Other);
			}
		}
	}

	internal class ShowHideGuidesCheckBox : PresentationPageCheckBoxBase
	{
		protected override void OnUpdate()
		{
			if (Layout != null)
				IsChecked = Layout.Page.ShowGuides;
		}

		public override async Task ApplyAsync()
		{
			if (Layout != null && IsChecked is not null)
			{
				IsChecked = !IsChecked;
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				page.ShowGuides = IsChecked.Value;
				await Layout.SetPageAsync(page, PageUpdateHint.Guides);
			}
		}
	}

	internal class ShowHideRulersButton : PresentationPageButtonBase
	{
		protected override void OnUpdate()
		{
			if (Layout != null)
				IsChecked = Layout.Page.ShowRulers;
		}

		public override async Task ApplyAsync()
		{
			// Flipped even without a layout; a null IsChecked stays null and is written to the
			// page as false.
			IsChecked = !IsChecked;

			if (Layout != null)
			{
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				page.ShowRulers = IsChecked == true;
				await Layout.SetPageAsync(page, PageUpdateHint.Other);
			}
		}
	}

	internal class ShowHideGuidesButton : PresentationPageButtonBase
	{
		protected override void OnUpdate()
		{
			if (Layout != null)
				IsChecked = Layout.Page.ShowGuides;
		}

		public override async Task ApplyAsync()
		{
			IsChecked = !IsChecked;

			if (Layout != null)
			{
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				page.ShowGuides = IsChecked == true;
				await Layout.SetPageAsync(page, PageUpdateHint.Guides);
			}
		}
	}
}
