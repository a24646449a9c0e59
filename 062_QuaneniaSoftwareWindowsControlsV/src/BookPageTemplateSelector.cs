using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents a <see cref="DataTemplateSelector"/> for <see cref="BookPage"/> instances.
	/// </summary>
	public class BookPageTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Gets or sets the template for the back picture style.
		/// </summary>
		/// <value>The back page template.</value>
		public DataTemplate BackFacingPageTemplate { get; set; }

		/// <summary>
		/// Gets or sets the template for the first page in the book.
		/// </summary>
		/// <value>The first page template.</value>
		public DataTemplate FirstPageTemplate { get; set; }

		/// <summary>
		/// Gets or sets the template for the front picture style.
		/// </summary>
		/// <value>The front page template.</value>
		public DataTemplate FrontFacingPageTemplate { get; set; }

		/// <summary>
		/// Gets or sets the template for the last page in the book.
		/// </summary>
		/// <value>The last page template.</value>
		public DataTemplate LastPageTemplate { get; set; }

		/// <summary>
		/// Returns the <see cref="DataTemplate"/> to use for the specified item.
		/// </summary>
		/// <param name="item">The data content.</param>
		/// <param name="container">The element to which the template will be applied.</param>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// A ContentPresenter inside a page's template resolves to the page through its
			// templated parent. Anything else yields null and the default template.
			var pageContainer = container as BookPage;
			if (pageContainer == null)
				if (container is ContentPresenter containerContentPresenter)
					pageContainer = containerContentPresenter.TemplatedParent as BookPage;

			if (pageContainer == null)
				return null;

			DataTemplate template = null;
			// The first-page template wins over the last-page one for a single page that is both.
			// A null template falls through to the face rule.
			if (template == null && pageContainer.IsFirstPage)
				template = this.FirstPageTemplate;

			if (template == null && pageContainer.IsLastPage)
				template = this.LastPageTemplate;

			if (template == null)
				template = pageContainer.Face == BookPageFace.Front ? this.BackFacingPageTemplate : this.FrontFacingPageTemplate;

			return template;
		}
	}
}
