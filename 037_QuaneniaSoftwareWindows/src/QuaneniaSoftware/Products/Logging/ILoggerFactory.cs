using System;

namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// Creates <see cref="Logger"/> instances for a category.
	/// </summary>
	public interface ILoggerFactory
	{
		/// <summary>Creates a logger for the category named after <typeparamref name="TCategory"/>.</summary>
		Logger CreateLogger<TCategory>();

		/// <summary>Creates a logger for the category named after <paramref name="categoryType"/>.</summary>
		Logger CreateLogger(Type categoryType);

		/// <summary>Creates a logger for the named category.</summary>
		Logger CreateLogger(string categoryName);
	}
}
