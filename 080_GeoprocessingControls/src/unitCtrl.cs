/*
 * Base for the unit controls. It keeps the number text and the unit key apart and rebuilds the
 * control's Value as "number unit" whenever either changes. It also splits incoming raw values
 * back into the two parts and narrows the offered units to a choice domain from the value XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	abstract class unitCtrl : ValueControlBase
	{
		protected string _unitValue = string.Empty;
		protected string _unitType;

		private string[] _domain_cached = new string[0];

		protected abstract IReadOnlyList<KeyValuePair<string, string>> units_all { get; }
		protected virtual string make_string_value()
		{
			// Without a number, the unit is dropped and two spaces are returned.
			if (!string.IsNullOrEmpty(_unitValue))
				return string.Format("{0} {1}", _unitValue, _unitType);
			else
				return "  ";
		}
		public IReadOnlyList<KeyValuePair<string, string>> UnitList
		{
			get
			{
				// Keeps the order of units_all, so for a domain of Feet and Meters the list shows
				// Meters then Feet.
				if (_domain_cached.Count() > 0)
				{
					// intersect domain & unit list
					return units_all.Join(_domain_cached, it => it.Key, it => it, (a, b) => a).ToList();
				}
				return units_all;
			}
		}

		protected virtual string UnknownUnit { get { return "Unknown"; } }

		public string UnitType
		{
			get
			{
				if (string.IsNullOrEmpty(_unitType))
					_unitType = UnknownUnit;
				return _unitType;
			}

			set
			{
				if (_unitType == value)
					return;
				_unitType = value;
				Value = make_string_value();
				notify(() => UnitType);
			}
		}

		public string UnitValue
		{
			get
			{
				return _unitValue;
			}

			set
			{
				if (_unitValue == value)
					return;
				if (!string.IsNullOrEmpty(value))
					System.Convert.ToDouble(value);
				_unitValue = value;
				notify(() => _unitValue);
				Value = make_string_value();
			}
		}

		public override void setValueRaw(string val)
		{
			base.setValueRaw(val);
			var split = val.Split(' ');
			double outval;
			// Example: "5 Meters" gives number "5" and unit Meters, while "abc" clears the number.
			if (double.TryParse(split[0], out outval))
			{
				_unitValue = split[0];
			}
			else
				_unitValue = string.Empty;

			// unitType
			var new_type = string.IsNullOrEmpty(_unitType) ? UnknownUnit : _unitType;
			// With a single token such as "5", the current unit (or Unknown) is kept, and a
			// value-support unit attribute may replace it below.
			new_type = split.Length == 2 ? split[1] : new_type;
			if (split.Length < 2 && _valueXml != null)
			{
				var vsXml = _valueXml.Element("value-support");
				if (vsXml != null)
				{
					// if unit value currently uknown, perhaps we could use value-support unit value
					if (_unitType == UnknownUnit)
					{
						var attr = vsXml.Attribute("unit");
						if (attr != null)
							new_type = attr.Value;
					}
				}
			}
			if (new_type != _unitType)
			{
				_unitType = new_type;
				notify(() => UnitType);
			}

			// --domain
			if (_valueXml?.Element("choice") is XElement domanXml)
			{
				var doman = domanXml.Elements("item").Select(it => it.Value).ToArray();
				if (doman.Length > 0 && !doman.SequenceEqual(_domain_cached))
				{
					_domain_cached = doman;
					// A stored Unknown that the domain does not list falls back to the first
					// domain item.
					if (_unitType == UnknownUnit && !_domain_cached.Any(it => it == _unitType))
					{
						_unitType = _domain_cached[0];
					}
					notify(() => UnitList);
				}
			}

			notify(() => UnitValue);
		}
	}
}
