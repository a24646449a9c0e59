/*
 * Backs a dialog for editing a tool parameter's description and provides two data-grid converters.
 * The view model keeps the edited text privately and writes it to the parameter's DescriptionOut
 * only when OK is invoked with the dialog window as its command parameter. CellValueConverter
 * turns a DataGridCell into a small dependency object whose Value and IsValid are bound to the
 * cell's row object, guided by attribute metadata on the column's property. IsCorrectLyrx reports
 * whether a value names an existing file.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MindFusion.Diagramming;
using System.Windows.Input;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System.IO;
using Microsoft.Win32;



namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	internal class ParameterDescriptionViewModel : PropertyChangedBase
	{
		private bool _isReadOnly = false;
		private ToolParameter _editParameter = null;

		public ParameterDescriptionViewModel(ToolParameter p, bool isReadOnly)
		{
			_editParameter = p;
			_isReadOnly = isReadOnly;
			DescriptionOut = p.Description;
		}

		public bool AccessMode { get { return _isReadOnly; } }

		private string _description = String.Empty;
		public string Description { get { return _description; } set {  } }
		/// <summary>
		/// The getter always returns empty. The setter ignores null or unchanged text; otherwise it
		/// stores the text and raises the change for Description. The constructor seeds the text
		/// through this setter.
		/// </summary>
		public string DescriptionOut
		{
			get { return string.Empty; }
			set
			{
				if (_description != value && value != null)
				{
					_description = value;
					NotifyPropertyChanged("Description");
				}
			}
		}
		/// <summary>
		/// Each read creates a new command. It acts only when its parameter is a Window: it copies
		/// Description back to the parameter and closes the window. Any other parameter is ignored.
		/// </summary>
		public ICommand OnOK
		{
			get
			{
				return new RelayCommand((o) =>
				{
					if (o is Window win)
					{
						_editParameter.DescriptionOut = Description;
						win.Close();
					}
				},
				() => true, true, true);
			}
		}
		public ICommand OnCancel
		{
			get
			{
				return new RelayCommand((o) =>
				{
					if (o is Window win)
					{
						win.Close();
					}
				},
				() => true, true, true);
			}
		}
	}

	#region ValueConvertor
	internal class CellValueConverter : IValueConverter
	{
		/// <summary>
		/// Strings pass through unchanged. For a DataGridCell, the column's SortMemberPath names
		/// the property to bind on the cell's DataContext: two-way when the converter parameter is
		/// "edit", one-way otherwise. Returns null when the cell has no such path or any step
		/// throws.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is string)
				return value;

            try
			{
				var dataCell = value as DataGridCell;

				var pName = dataCell?.Column.SortMemberPath;

				if (!string.IsNullOrEmpty(pName))
				{
					Binding b = new Binding(pName) { Mode = (parameter as string) == "edit" ? BindingMode.TwoWay : BindingMode.OneWay,
													 Source = dataCell.DataContext};

					proxy _p = new proxy();
					if (dataCell.DataContext is ToolParameter tpm)
					{
						// When the property carries ToolParameter.ValueAttribute, ValidPropName
						// drives the proxy's IsValid. In one-way mode, if the property named by
						// VirtualPropName is a true bool, the binding source is cleared and the
						// embedded-tool label is set as the fallback value.
						if (tpm.GetType().GetProperty(pName).GetCustomAttribute(typeof(ToolParameter.ValueAttribute))
							is ToolParameter.ValueAttribute vlItm && vlItm != null)
						{
							if (!string.IsNullOrEmpty(vlItm.ValidPropName))
							{
								BindingOperations.SetBinding(_p, proxy.IsValidProperty, new Binding(vlItm.ValidPropName) 
									{ Mode = BindingMode.OneWay, Source = dataCell.DataContext });
							}
							if (b.Mode == BindingMode.OneWay && vlItm.VirtualPropName != null)
							{
								if (tpm.GetType().GetProperty(vlItm.VirtualPropName).GetValue(tpm) is bool cnstVal && (cnstVal == true))
								{
									b.Source = null;
									b.FallbackValue = GpResources.ToolGeneralEmbedded;
								}
							}
						}
					}
					BindingOperations.SetBinding(_p, proxy.ValueProperty, b);
					return _p;
				}
			}
			catch
			{ }
            return default;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return Binding.DoNothing;
		}


		/// <summary>
		/// Dependency object that holds the bound results for the caller to read. IsValid stays
		/// true when no validity binding is set.
		/// </summary>
		class proxy : DependencyObject
		{
			public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(object), typeof(proxy), new UIPropertyMetadata(null));

			public static readonly DependencyProperty IsValidProperty =
			DependencyProperty.Register("IsValid", typeof(bool), typeof(proxy), new UIPropertyMetadata(true));

			public object Value
			{
				get { return GetValue(ValueProperty); }
				set { SetValue(ValueProperty, value); }
			}
			public bool IsValid
			{
				get { return (bool)GetValue(IsValidProperty); }
				set { SetValue(IsValidProperty, value); }
			}
		}
    }

    #endregion


    #region ValueConvertor
    internal class IsCorrectLyrx : IValueConverter
	{
		/// <summary>
		/// True only when the value's text is non-empty and File.Exists finds it; null, empty or
		/// nonexistent paths give false.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			bool retVal = true;
			if (string.IsNullOrEmpty(value?.ToString()))
			{
				retVal = false;
			}
			else
			{
				if (!File.Exists(value.ToString()))
				{
					retVal = false;
				}
			}
			return retVal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
	#endregion
}
