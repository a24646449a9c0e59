using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents a <see cref="StyleSelector"/> for <see cref="BookPage"/> instances.
	/// </summary>
	public class BookPageStyleSelector : StyleSelector
	{
		/// <summary>
		/// Gets or sets the style for the back picture style.
		/// </summary>
		/// <value>The back page style.</value>
		public Style BackFacingPageStyle { get; set; }

		/// <summary>
		/// Gets or sets the style for the first page in the book.
		/// </summary>
		/// <value>The first page style.</value>
		public Style FirstPageStyle { get; set; }

		/// <summary>
		/// Gets or sets the style for the front picture style.
		/// </summary>
		/// <value>The front page style.</value>
		public Style FrontFacingPageStyle { get; set; }

		/// <summary>
		/// Gets or sets the style for the last page in the book.
		/// </summary>
		/// <value>The last page style.</value>
		public Style LastPageStyle { get; set; }

		/// <summary>
		/// Returns the style of the item, based on custom logic.
		/// </summary>
		/// <param name="item">The content.</param>
		/// <param name="container">The element to which the style will be applied.</param>
		public override Style SelectStyle(object item, DependencyObject container)
		{
			// When a selector is used for header or footer content, the container may be the
			// ContentPresenter inside the page template, so the page is taken from its templated
			// parent.
			var pageContainer = container as BookPage;
			if (pageContainer == null)
				if (container is ContentPresenter containerContentPresenter)
					pageContainer = containerContentPresenter.TemplatedParent as BookPage;
			
			// Anything that is not a page, and not inside one, gets no style, so the default
			// applies.
			if (pageContainer == null)
				return null;

			Style style = null;
			// Precedence is first page, then last page, then face. A null style for one case falls
			// through to the next.
			if (style == null && pageContainer.IsFirstPage)
				style = this.FirstPageStyle;
			
			if (style == null && pageContainer.IsLastPage)
				style = this.LastPageStyle;
			
			if (style == null)
				style = pageContainer.Face == BookPageFace.Front ? this.BackFacingPageStyle : this.FrontFacingPageStyle;

			return style;
		}
	}
}
