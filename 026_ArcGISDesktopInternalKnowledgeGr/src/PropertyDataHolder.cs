/*
 * A bindable row for one property that pairs SystemName with an editable PropertyName. Each real
 * change to PropertyName raises PropertyValueChanged with the pair (SystemName, new name), and
 * IsDirty compares the two names while ignoring its own setter.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class PropertyDataHolder : ViewModelBase, IStyleHelper, ISupportSelection
	{
		private string _propertyName;

		private bool _hasErrors;

		public string SystemName { get; set; }

		public string PropertyName
		{
			get => _propertyName;
			set
			{
				if (SetProperty(ref _propertyName, value, "PropertyName"))
				{
					this.PropertyValueChanged?.Invoke(this, Tuple.Create(SystemName, value));
				}
			}
		}

		public bool IsSelected { get; set; }

		public bool HasErrors
		{
			get => _hasErrors;
			set
			{
				SetProperty(ref _hasErrors, value, "HasErrors");
			}
		}

		public bool IsDirty
		{
			// This is false when SystemName is null, because the null-conditional yields null,
			// which is not equal to false.
			get => SystemName?.Equals(PropertyName) == false;
			set
			{
			}
		}

		public string ErrorMessage { get; set; }

		public object Key => this;

		public event EventHandler<Tuple<string, string>> PropertyValueChanged;

		public bool IsOptional { get; set; }

		public PropertyDataHolder()
		{
		}
	}
}
