using System.Windows;

namespace QuaneniaSoftware.Windows.Media
{
	/// <summary>Static helpers over the visual tree.</summary>
	public static class VisualTreeHelperExtended
	{
		/// <summary>Returns the nearest ancestor of type <typeparamref name="T"/> of <paramref name="obj"/>; <c>null</c> if none.</summary>
		public static T GetAncestor<T>(DependencyObject obj) where T : class => DependencyObjectExtensions.GetAncestor<T>(obj);
	}
}
