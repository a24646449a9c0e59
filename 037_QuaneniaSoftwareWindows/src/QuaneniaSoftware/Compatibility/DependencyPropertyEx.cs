using System;
using System.Windows;

namespace QuaneniaSoftware.Compatibility
{
	/// <summary>Registers dependency properties; the one place the control libraries register them through.</summary>
	public static class DependencyPropertyEx
	{
		/// <summary>Registers a dependency property.</summary>
		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
			=> DependencyProperty.Register(name, propertyType, ownerType, typeMetadata);

		/// <summary>Registers a dependency property whose values are checked by <paramref name="validateValueCallback"/>.</summary>
		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata, ValidateValueCallback validateValueCallback)
			=> DependencyProperty.Register(name, propertyType, ownerType, typeMetadata, validateValueCallback);

		/// <summary>Registers a read-only dependency property and returns its key.</summary>
		public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
			=> DependencyProperty.RegisterReadOnly(name, propertyType, ownerType, typeMetadata);
	}
}
