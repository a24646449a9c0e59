using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Represents a Link Chart Filter Group base class.
/// </summary>
public abstract class LinkChartFilterGroupBase : PropertyChangedBase
{
	#region Values

	// private hidden values
	/// <summary>
	/// Keep track of the properties that we publish out as an event args about
	/// </summary>
	protected List<LinkChartFilterGroupProperty> _changedLinkChartProperties = new List<LinkChartFilterGroupProperty>();

	#endregion Values

	#region Methods

	/// <summary>
	/// Sets the value if the values are different.
	/// </summary>
	/// <typeparam name="T">data type to set</typeparam>
	/// <param name="propertySet">property set on the CGP side</param>
	/// <param name="property">property to be set on this instance</param>
	/// <param name="value">value to be set</param>
	/// <param name="fireEvent">Fire property changed event, default is true</param>
	/// <param name="propSetter">Property setter name to be passed into PropertyChanged event.</param>
	internal void TrySetProperty<T>(ILinkChartFilterGroupPropertySet propertySet, LinkChartFilterGroupProperty property, ref T value, bool fireEvent,
		string propSetter = null)
	{
		// A missing key leaves the field and the change list untouched.
		if (!propertySet.ContainsKey(property)) return;

		var cgpValue = propertySet.GetValue(property);

		//CGP only passes strings, bools and int so we have to convert it to the correct type
		var parsedValue = Util.ConvertPropertyValueToCorrectType(property, cgpValue);
		T parsedValueAsTypeT;

		//if we have an enum property we need to convert it to the correct type first
		if (parsedValue != null)
		{
			// The enum case is detected from the current value, which for an enum type is never
			// null.
			parsedValueAsTypeT = value is Enum ? (T)Enum.ToObject(typeof(T), parsedValue) : (T)parsedValue;
		}
		else { parsedValueAsTypeT = default; }

		//A goofyness with the cim color where equality returns false even if the colors are the same
		if ((parsedValueAsTypeT == null && value != null) || (parsedValueAsTypeT != null && typeof(T) != typeof(CIMColor) &&
			!parsedValueAsTypeT.Equals(value) || parsedValueAsTypeT != null && !CIMColor.AreEqual(parsedValueAsTypeT as CIMColor, value as CIMColor)))
		{
			// Reached only when the parsed value differs. CIMColor is compared with
			// CIMColor.AreEqual instead of Equals.
			value = parsedValueAsTypeT;
			// With fireEvent false the field still changes, but nothing is raised or recorded.
			if (fireEvent)
			{
				if (!string.IsNullOrWhiteSpace(propSetter))
				{
					NotifyPropertyChanged(propSetter);
				}

				// Recorded even when no setter name is given.
				AddedPropertyToEventCollection(property);
			}
		}
	}

	/// <summary>
	/// Keeps track of the properties that we use to publish the event args for LinkChartFilterGroupPropertiesChanged
	/// </summary>
	protected void AddedPropertyToEventCollection(LinkChartFilterGroupProperty property)
	{
		// The first change of a property adds it, and a repeat change adds Any once. For example,
		// Name, Name, Description gives [Name, Any, Description].
		if (!_changedLinkChartProperties.Contains(property))
		{
			_changedLinkChartProperties.Add(property);
		}
		else if (!_changedLinkChartProperties.Contains(LinkChartFilterGroupProperty.Any))
		{
			_changedLinkChartProperties.Add(LinkChartFilterGroupProperty.Any);
		}
	}

	/// <summary>
	/// Clear properties collection
	/// </summary>
	internal virtual void ClearChangedPropertiesCollection()
	{
		// Entries accumulate until this is called.
		_changedLinkChartProperties.Clear();
	}

	internal virtual List<LinkChartFilterGroupProperty> ChangedLinkChartProperties => _changedLinkChartProperties;

	#endregion Methods
}
