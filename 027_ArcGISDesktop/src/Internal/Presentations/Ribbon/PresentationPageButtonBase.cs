/*
 * Abstract bases for presentation ribbon check boxes and buttons that act on the active
 * presentation's layout. Both read the layout view from PresentationsModule.ActiveVM on every
 * access. Both run OnUpdate once from the constructor so state is set before first display, and
 * route OnClick to the subclass's ApplyAsync.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal abstract class PresentationPageCheckBoxBase : CheckBox
	{
		public abstract Task ApplyAsync();

		internal PresentationPageCheckBoxBase()
		{
			OnUpdate();
		}

		protected ILayout Layout
		{
			get => LayoutViewInternal.Layout;
		}

		protected ILayoutViewInternal LayoutViewInternal
		{
			get
			{
				return PresentationsModule.ActiveVM;
			}
		}

		protected override async void OnClick()
		{
			await ApplyAsync();
		}
	}

	internal abstract class PresentationPageButtonBase : Button
	{
		public abstract Task ApplyAsync();

		internal PresentationPageButtonBase()
		{
			OnUpdate();
		}

		protected ILayout Layout
		{
			get => LayoutViewInternal.Layout;
		}

		protected ILayoutViewInternal LayoutViewInternal
		{
			get
			{
				return PresentationsModule.ActiveVM;
			}
		}

		protected override async void OnClick()
		{
			await ApplyAsync();
		}
	}
}
