/*
 * Applies conditional styling: a trigger maps string keys to sets of property setters. On Execute
 * it computes a key from a data record and applies that case's setters to a report element.
 * TriggerCaseCollection stores the cases and falls back to a default case for a null or unknown
 * key. Keys added through the setter-list constructor or AddSetter are also parsed by Interval
 * into a sorted list, and the first key fixes the comparator. OneFieldTrigger derives its key from
 * one field through that comparator, TwoFieldsTrigger from the signs of two fields, and
 * ScriptTrigger from a field's string value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace dalraRa.ReportingCoreBase
{
	public abstract class Trigger : ReportElement, IReferenceFields
	{
		protected TriggerCaseCollection switch_;
		private Style overrideStyle;
		/// <summary>
		/// Re-sorted by InvervalsComparer after every addition; only keys that parse as intervals
		/// are stored.
		/// </summary>
		private List<Interval> intervals;
		/// <summary>
		/// Set from the first non-null key passed to ReadInterval and not changed by later keys or
		/// by ClearSetters.
		/// </summary>
		internal Comparator comparator;

		internal abstract TriggerType Type
		{
			get;
		}

		public ITriggerCaseCollection Switch
		{
			get { return switch_; }
		}

		public IEnumerable<Interval> Intervals
		{
			get
			{
				return intervals;
			}
		}

		/// <summary>
		/// Each key is added and parsed in list order, so the first key picks the comparator; the
		/// list is sorted once at the end.
		/// </summary>
		public Trigger(List<KeyValuePair<String, IEnumerable<Setter>>> setters)
			: this()
		{
			foreach (var setter in setters)
			{
				switch_.AddRange(setter.Key, setter.Value);
				ReadInterval(setter.Key);
			}
			intervals.Sort(new InvervalsComparer());
		}

		public Trigger()
		{
			switch_ = new TriggerCaseCollection();
			intervals = new List<Interval>();
		}

		/// <summary>
		/// Only the three trigger kinds listed have a case; any other TriggerType throws
		/// NotSupportedException.
		/// </summary>
		internal static Trigger Create(TriggerType type)
		{
			switch (type)
			{
				case TriggerType.Script: return new ScriptTrigger();
				case TriggerType.OneField: return new OneFieldTrigger();
				case TriggerType.TwoFields: return new TwoFieldsTrigger();
				default: throw new NotSupportedException();
			}
		}

		/// <summary>
		/// The override-style step runs before the key lookup, so a trigger setter for the same
		/// property is applied afterwards and wins over the override style.
		/// </summary>
		internal void Execute(ReportElement targetElement, DataRecord data)
		{
			TableCell targetCell = targetElement as TableCell;
			if (targetCell != null && targetCell.OverrideStyle != null)
			{
				// The style is computed from the first cell that yields one and cached on the
				// trigger, so later cells reuse that same style.
				if (overrideStyle == null)
				{
					overrideStyle = StyledElement.GetOverrideStyle(targetCell);
				}
				// The cell's OverrideStyle is cleared and its setters go into LocalStyle instead.
				// The style is assigned whole when the cell has no local style, otherwise copied
				// onto it one property at a time.
				targetCell.OverrideStyle = null;

				if (overrideStyle != null)
				{
					if (targetCell.LocalStyle == null)
					{
						targetCell.LocalStyle = overrideStyle;
					}
					else
					{
						foreach (var setter in overrideStyle.Setters)
						{
							targetCell.SetValue(setter.Property, setter.Value);
						}
					}
				}
			}

			String key = GetKey(data);

			// A null key, or one with no case, returns the Default case, so every record applies
			// that case's setters, which may be none.
			foreach (var setter in switch_[key].Setters)
			{
				targetElement.SetValue(setter.Property, setter.Value);
			}
		}

		protected abstract String GetKey(DataRecord data);

		public override ReportElement Clone()
		{
			// switch_ gets its own deep copy, so cases and setters changed on the clone leave the
			// original untouched.
			var result = (Trigger)base.Clone();
			result.switch_ = switch_.Clone();
			return result;
		}

		/// <summary>
		/// A null key is skipped entirely, neither setting the comparator nor adding an interval.
		/// The list is not sorted here; callers sort after adding.
		/// </summary>
		internal void ReadInterval(String key)
		{
			if (key == null)
			{
				return;
			}

			Comparator comparator;
			Interval interval;
			Interval.ParseInterval(key, out interval, out comparator);

			if (this.comparator == null)
			{
				this.comparator = comparator;
			}

			if (interval != null)
			{
				intervals.Add(interval);
			}
		}

		public abstract void ReadXml(XmlReader reader);

		public abstract void WriteXml(XmlWriter writer);

		public abstract FieldReference[] Fields
		{
			get;
			set;
		}

		/// <summary>
		/// Re-sorts the whole interval list on every call.
		/// </summary>
		public void AddSetter(String key, Setter setter)
		{
			switch_.Add(key, setter);
			ReadInterval(key);
			intervals.Sort(new InvervalsComparer());
		}

		/// <summary>
		/// Default setters have no key, so no interval is parsed and the comparator is untouched.
		/// </summary>
		public void AddDefaultSetter(ReportProperty property, Setter setter)
		{
			switch_.Default.Setters[property] = setter;
		}

		/// <summary>
		/// Empties keyed cases, default setters and intervals; the comparator chosen earlier stays.
		/// </summary>
		public void ClearSetters()
		{
			switch_.Clear();
			intervals.Clear();
		}
	}

	/// <summary>
	/// Holds a key and the setters applied when that key is produced; the default case has a null
	/// key.
	/// </summary>
	public class TriggerCase
	{
		public TriggerCase(String key)
		{
			Key = key;
			Setters = new SetterCollection(1);
		}

		public String Key { get; private set; }

		public virtual SetterCollection Setters { get; private set; }

		/// <summary>
		/// Returns a new case with the same key and a copy of its setters.
		/// </summary>
		public TriggerCase Clone()
		{
			return new TriggerCase(Key)
			{
				Setters = Setters.Clone()
			};
		}
	}

	public class TriggerCaseCollection : ITriggerCaseCollection, IEnumerable<TriggerCase>
	{
		private TriggerCase default_;

		/// <summary>
		/// Keys are compared ordinally without regard to case, so "ll" and "LL" name the same case,
		/// and enumeration follows that sorted order.
		/// </summary>
		private SortedList<String, TriggerCase> values = new SortedList<String, TriggerCase>(StringComparer.OrdinalIgnoreCase);

		public TriggerCaseCollection()
		{
			default_ = new TriggerCase(null);
		}

		public TriggerCase this[String key]
		{
			get
			{
				if (key == null)
					return Default;

				TriggerCase result;
				return values.TryGetValue(key, out result) ? result : Default;
			}
		}

		public int Count
		{
			get
			{
				return values.Count;
			}
		}

		public TriggerCase Default
		{
			get
			{
				return default_;
			}
		}

		/// <summary>
		/// Null or empty keys throw, since the default case is reached through Default. A second
		/// setter for the same property under one key replaces the first.
		/// </summary>
		public void Add(String key, Setter setter)
		{
			if (String.IsNullOrEmpty(key))
				throw new ArgumentOutOfRangeException("key");

			TriggerCase triggerCase;
			if (!values.TryGetValue(key, out triggerCase))
			{
				triggerCase = new TriggerCase(key);
				values.Add(key, triggerCase);
			}

			triggerCase.Setters[setter.Property] = setter;
		}

		public void AddRange(String key, IEnumerable<Setter> setters)
		{
			foreach (var setter in setters)
			{
				Add(key, setter);
			}
		}

		/// <summary>
		/// Keyed cases are removed, but the default case object is kept and only emptied.
		/// </summary>
		public void Clear()
		{
			values.Clear();
			Default.Setters.Clear();
		}

		public TriggerCaseCollection Clone()
		{
			var clone = new TriggerCaseCollection();

			foreach (var value in values.Values)
			{
				clone.values.Add(value.Key, value.Clone());
			}
			if (Default != null)
			{
				clone.default_ = Default.Clone();
			}

			return clone;
		}

		/// <summary>
		/// Enumerates keyed cases only; the default case is not included.
		/// </summary>
		public IEnumerator<TriggerCase> GetEnumerator()
		{
			return values.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	public class OneFieldTrigger : Trigger
	{
		/// <summary>
		/// These keys parse as intervals, "&lt;0" as (-infinity; 0) and "=0" as the single value 0,
		/// so triggers built from them get an IntervalComparator.
		/// </summary>
		public const String LessThenZeroKey = "<0";
		public const String EqualToZeroKey = "=0";
		public const String GreaterThenZeroKey = ">0";

		public OneFieldTrigger()
			: base()
		{ }

		public OneFieldTrigger(List<KeyValuePair<String, IEnumerable<Setter>>> setters)
			: base(setters)
		{ }

		public FieldReference Field
		{
			get { return FieldReference.Get(this); }
			set { FieldReference.Set(this, value); }
		}

		internal override TriggerType Type
		{
			get { return TriggerType.OneField; }
		}

		/// <summary>
		/// A record without the field's column also yields null and so the Default case.
		/// </summary>
		protected override String GetKey(DataRecord data)
		{
			FieldReference col = this.Field;
			if (!data.HasColumn(col) || this.comparator == null)
			{
				return null;
			}

			// The comparator is set by ReadInterval. A trigger with no keys has none and uses
			// the Default case.
			return this.comparator.GetKey(this, data.GetValue(col));
		}

		/// <summary>
		/// Compares the value with its type's default instance, so an int is compared with 0 and a
		/// double with 0.0, and -3 gives a negative result. Non-comparable values, including null,
		/// give null. Types for which IsNullable holds are compared with null instead.
		/// </summary>
		internal static Int32? CompareToZero(Object value)
		{
			IComparable comparable = value as IComparable;
			if (comparable == null)
			{
				return null;
			}

			return value.GetType().IsNullable()
				? comparable.CompareTo(null)
				: comparable.CompareTo(Activator.CreateInstance(value.GetType()));
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("field", FieldReference.GetLocal(this));
		}

		/// <summary>
		/// Attributes other than "field" are skipped.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.Name == "field")
				{
					this.Field = FieldReference.Parse(reader.Value);
				}
			}
		}

		public override FieldReference[] Fields
		{
			get
			{
				return new[] { this.Field };
			}
			set
			{
				// Only the first element is used, so an empty array throws.
				this.Field = value[0];
			}
		}
	}

	public class TwoFieldsTrigger : Trigger
	{
		/// <summary>
		/// The first letter is the sign of Field1 against zero and the second the sign of Field2: L
		/// below, E equal, G above.
		/// </summary>
		public const String LLKey = "LL";
		public const String ELKey = "EL";
		public const String GLKey = "GL";
		public const String LEKey = "LE";
		public const String EEKey = "EE";
		public const String GEKey = "GE";
		public const String LGKey = "LG";
		public const String EGKey = "EG";
		public const String GGKey = "GG";

		/// <summary>
		/// Hold the second field's table and name; Field2 reads and writes through these two
		/// properties.
		/// </summary>
		public static readonly ReportProperty FieldName2Property;
		public static readonly ReportProperty DataTable2Property;

		static TwoFieldsTrigger()
		{
			Type ownerType = typeof(TwoFieldsTrigger);

			FieldName2Property = ReportProperty.Register(
				"FieldName2", typeof(String), ownerType,
				null);

			DataTable2Property = ReportProperty.Register(
				"DataTable2", typeof(String), ownerType,
				null);
		}

		public TwoFieldsTrigger()
			: base()
		{ }

		public TwoFieldsTrigger(List<KeyValuePair<String, IEnumerable<Setter>>> setters)
			: base(setters)
		{ }

		public FieldReference Field1
		{
			get { return FieldReference.Get(this); }
			set { FieldReference.Set(this, value); }
		}

		public FieldReference Field2
		{
			get { return FieldReference.Get(this, DataTable2Property, FieldName2Property); }
			set { FieldReference.Set(this, DataTable2Property, FieldName2Property, value); }
		}

		internal override TriggerType Type
		{
			get { return TriggerType.TwoFields; }
		}

		/// <summary>
		/// Returns null, and so the Default case, when either column is missing or either value
		/// cannot be compared with zero. For example, Field1 = 5 and Field2 = 0 give "GE", and
		/// Field1 = -2 and Field2 = 7 give "LG". The comparator and intervals are not used.
		/// </summary>
		protected override String GetKey(DataRecord data)
		{
			FieldReference ref1 = Field1;
			if (!data.HasColumn(ref1)) return null;
			var ref1Value = OneFieldTrigger.CompareToZero(data.GetValue(ref1));
			if (!ref1Value.HasValue) return null;

			FieldReference ref2 = Field2;
			if (!data.HasColumn(ref2)) return null;
			var ref2Value = OneFieldTrigger.CompareToZero(data.GetValue(ref2));
			if (!ref2Value.HasValue) return null;

			if (ref1Value > 0) // first > 0
			{
				if (ref2Value > 0)
					return GGKey;
				else if (ref2Value == 0)
					return GEKey;
				else /*(val2 < 0)*/
					return GLKey;
			}
			else if (ref1Value == 0) // first == 0
			{
				if (ref2Value > 0)
					return EGKey;
				else if (ref2Value == 0)
					return EEKey;
				else /*(val2 < 0)*/
					return ELKey;
			}
			else /*(ref1Value < 0) first < 0 */
			{
				if (ref2Value > 0)
					return LGKey;
				else if (ref2Value == 0)
					return LEKey;
				else /*(val2 < 0)*/
					return LLKey;
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("field1", FieldReference.GetLocal(this));
			writer.WriteAttributeString("field2", FieldReference.GetLocal(this, DataTable2Property, FieldName2Property));
		}

		public override void ReadXml(XmlReader reader)
		{
			while (reader.MoveToNextAttribute())
			{
				switch (reader.Name)
				{
					case "field1":
						this.Field1 = FieldReference.Parse(reader.Value);
						break;
					case "field2":
						this.Field2 = FieldReference.Parse(reader.Value);
						break;
				}
			}
		}

		public override FieldReference[] Fields
		{
			get
			{
				return new[] { this.Field1, this.Field2 };
			}
			set
			{
				// Both elements are read, so the array must hold at least two.
				this.Field1 = value[0];
				this.Field2 = value[1];
			}
		}
	}

	/// <summary>
	/// Inherits Field and the XML handling of OneFieldTrigger, but its key is the field's raw
	/// value.
	/// </summary>
	public class ScriptTrigger : OneFieldTrigger
	{
		internal override TriggerType Type
		{
			get { return TriggerType.Script; }
		}

		protected override String GetKey(DataRecord data)
		{
			// A non-string value yields null and so the Default case; string keys still match
			// regardless of case. The column is not checked first, unlike in OneFieldTrigger.
			return data.GetValue(this.Field) as String;
		}
	}
}
