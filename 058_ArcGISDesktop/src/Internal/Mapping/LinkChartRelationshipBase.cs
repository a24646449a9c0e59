/*
 * Base for link chart relationship parts that tracks which LinkChartRelationshipProperty keys
 * changed since the list was last cleared. TrySetProperty copies a value from a property set into
 * a caller's field when it differs, optionally raising PropertyChanged and recording the key;
 * AddedPropertyToEventCollection records each key once and adds Any when a key is recorded again.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public abstract class LinkChartRelationshipBase : PropertyChangedBase
	{
		/// <summary>
		/// Holds what the changed properties have been since changed events have been fired
		/// </summary>
		protected List<LinkChartRelationshipProperty> _changedLinkChartProperties = new List<LinkChartRelationshipProperty>();

		internal virtual List<LinkChartRelationshipProperty> ChangedLinkChartProperties
		{
			get { return _changedLinkChartProperties; }
		}

		internal void TrySetProperty<T>(ILinkChartRelationshipPropertySet propertySet, LinkChartRelationshipProperty property, ref T value, bool fireEvent, string propSetter = "")
		{
			// A key missing from the set leaves the field, notifications and change list
			// untouched.
			if (!propertySet.ContainsKey(property))
				return;

			var objVal = Util.ConvertPropertyValueToCorrectType(property, propertySet.GetValue(property));
			var newVal = objVal != null ? (value is Enum ? (T)Enum.ToObject(typeof(T), objVal) : (T)objVal) : default(T);
			// Counts as a change when a null replaces a non-null value or a non-null value
			// differs, checked with Equals and with CIMColor.AreEqual; null replacing null is no
			// change.
			if ((newVal == null && value != null) || ((newVal != null) && (typeof(T) != typeof(CIMColor) && !newVal.Equals(value)) || ((newVal != null) && !CIMColor.AreEqual(newVal as CIMColor, value as CIMColor))))
			{
				value = newVal;
				if (fireEvent)
				{
					if (!string.IsNullOrWhiteSpace(propSetter))
						NotifyPropertyChanged(propSetter);

					AddedPropertyToEventCollection(property);
				}
            }
		}

		/// <summary>
		/// Generically add a property to the collection of properties that have been modified (events have not been fired yet)
		/// </summary>
		/// <param name="property"></param>
		protected void AddedPropertyToEventCollection(LinkChartRelationshipProperty property)
		{
			// Example: recording Name twice before clearing leaves [Name, Any]; Any itself is
			// added at most once.
			if (!_changedLinkChartProperties.Contains(property))
				_changedLinkChartProperties.Add(property);
			else
			{
				if (!_changedLinkChartProperties.Contains(LinkChartRelationshipProperty.Any))
					_changedLinkChartProperties.Add(LinkChartRelationshipProperty.Any);
			}
		}
		
		internal virtual void ClearChangedPropertiesCollection()
		{
			_changedLinkChartProperties.Clear();
		}
	}
}
