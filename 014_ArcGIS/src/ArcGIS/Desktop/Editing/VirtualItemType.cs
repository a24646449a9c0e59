/*
 * XAML markup extension that yields a closed VirtualItem<T> type, for example
 * VirtualItem<TableGridRow> from TableGridRow.
 */
using System;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class VirtualItemType : MarkupExtension
	{
		private readonly Type _generic;

		public VirtualItemType(Type generic)
		{
			_generic = generic;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return typeof(VirtualItem<>).MakeGenericType(_generic);
		}
	}
}
