/*
 * Provides a base for timeline view models whose properties are keyed by an enum. TrySetProperty
 * reads a value from an external property set, converts it to the field's type, and writes it into
 * the backing field by ref when it differs. Each property that changes this way is recorded in a
 * shared changed-properties list, which callers read through ChangedProperties and reset with
 * ClearChangedPropertiesCollection.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
	public abstract class TimelinePropertyChangedBase<TPropertyEnum, TTimelinePropertySet> : PropertyChangedBase
		where TPropertyEnum : Enum
		where TTimelinePropertySet : ITimelineGenericPropertySet<TPropertyEnum>
	{
		protected readonly List<TPropertyEnum> _changedProperties = new();

		internal abstract TPropertyEnum AnyEnum { get; }

		internal virtual bool AddAnyEnum => true;

		internal virtual void Initialize(TTimelinePropertySet properties, bool creating = true)
		{ }


		internal virtual void UpdateProperty(TPropertyEnum prop, object value)
		{
			CanUpdateProperty(prop);
		}

		internal virtual object GetProperty(TPropertyEnum prop)
		{
			return null;
		}


		internal virtual bool CanUpdateProperty(TPropertyEnum prop)
		{
			return false;
		}

		internal virtual List<TPropertyEnum> ChangedProperties => _changedProperties;

		/// <summary>
		/// ContainsFunc and GetValueFunc abstract the source property set. propSetter names the
		/// property raised through NotifyPropertyChanged; an empty or blank name skips the
		/// notification but still records the change.
		/// </summary>
		internal virtual void TrySetProperty<T>(Func<TPropertyEnum, bool> ContainsFunc, Func<TPropertyEnum, object> GetValueFunc, TPropertyEnum property, ref T value, bool fireEvent, string propSetter = "")
		{
			try
			{
				if (!ContainsFunc(property)) return;

				object correctType = Util.ConvertPropertyValueToCorrectType(property, GetValueFunc(property));
				// A null conversion result becomes default(T). An enum field is rebuilt with
				// Enum.ToObject because the converted value may be the enum's underlying number
				// rather than the enum type.
				T newValue = correctType == null ? default(T) : (value is Enum ? (T)Enum.ToObject(typeof(T), correctType) : (T)correctType);
		

				// A change is detected when null meets non-null, when Equals differs for non-color
				// types, or when CIMColor.AreEqual reports a difference for colors.
				if ((newValue == null && value != null) || (newValue != null && ((typeof(T) != typeof(CIMColor) && !newValue.Equals(value)) || (newValue != null && !CIMColor.AreEqual(newValue as CIMColor, value as CIMColor)))))
				{
					value = newValue;

					if (fireEvent)
					{
						if (!string.IsNullOrWhiteSpace(propSetter))
							NotifyPropertyChanged(propSetter);

						// Changes are recorded only when fireEvent is set, so a silent load
						// updates fields without marking them changed.
						AddedPropertyToEventCollection(property);
					}
				}

			}
			catch (Exception ex)
			{
				if (EventLog.ShouldLog(EventLog.EventType.Warning))
					EventLog.Write(EventLog.EventType.Warning, $"Exception encountered while initializing object. {this.GetType()} property {property}: {ex}");
			}
		}


		/// <summary>
		/// Recording a property the first time adds it to the list. Recording one already present
		/// adds AnyEnum instead, at most once and only when AddAnyEnum is true. For example,
		/// reporting Color twice gives [Color, AnyEnum].
		/// </summary>
		protected virtual void AddedPropertyToEventCollection(TPropertyEnum property)
		{
			if (!_changedProperties.Contains(property))
				_changedProperties.Add(property);
			else
			{
				if (AddAnyEnum && !_changedProperties.Contains(AnyEnum))//If already contains property, and AddAny is true, add the AnyProp if not there.
					_changedProperties.Add(AnyEnum);
			}
		}

		internal virtual void ClearChangedPropertiesCollection()
		{
			_changedProperties.Clear();
		}
	}
}
