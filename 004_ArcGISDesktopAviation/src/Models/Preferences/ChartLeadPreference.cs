/*
 * Defines the chart lead preference: a line feature class, from and to text sources, an offset,
 * four flip flags and a symbol stored as XML. Each setter feeds PreferenceModel change tracking
 * under its property name. The Symbol setter also parses the XML into a CIMSymbolReference held in
 * CIMSymbol, which JSON serialization skips.
 */
using ArcGIS.Core.CIM;
using System;
using System.IO;
using System.Text.Json.Serialization;
using System.Xml;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	/// <summary>
	/// Pairs a text value with its ChartLeadFieldType; a new instance defaults to the field kind
	/// with an empty value.
	/// </summary>
	internal class ChartLeadText
	{
		private ChartLeadFieldType _Type = ChartLeadFieldType.field;
		private string _Value = "";

		public ChartLeadText() { }

		public ChartLeadText(ChartLeadFieldType type, string text)
		{
			_Type = type;
			_Value = text;
		}


		public ChartLeadFieldType Type { get => _Type; set => _Type = value; }
		public string Value { get => _Value; set => _Value = value; }

		/// <summary>
		/// Equal when the kinds match and the values match ignoring case, e.g. "NAME" equals
		/// "name"; a null Value on the other object gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;

			if (obj is ChartLeadText)
			{
				ChartLeadText temp = (ChartLeadText)obj;
				if(temp.Value == null)
				{
					return false;
				}
				if (temp.Type == Type && temp.Value.Equals(this.Value, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}
	}

	internal class ChartLeadPreference : PreferenceModel
	{
		private string _LineFeatureClass;
		private ChartLeadText _FromField;
		private ChartLeadText _ToField;
		private double _Offset = 0;
		private bool _TopFlip = false;
		private bool _BottomFlip = false;
		private bool _LeftFlip = false;
		private bool _RightFlip = false;
		private string _Symbol;

		public ChartLeadPreference() { }
		public ChartLeadPreference(Preference p = null) : base(p)
		{
			Type = PreferenceType.ChartLead;
		}

		/// <summary>
		/// The lowercase JSON names fix the serialized keys, so stored JSON depends on these
		/// strings rather than on the C# property names.
		/// </summary>
		[JsonPropertyName("linefeatureclass")]
		public string LineFeatureClass { get => _LineFeatureClass; set
			{
				_LineFeatureClass = value;
				CacheFieldValue("LineFeatureClass", value);
			}
		}
		[JsonPropertyName("fromfield")]
		public ChartLeadText FromField
		{
			get => _FromField;
			set
			{
				_FromField = value;
				CacheFieldValue("FromField", value);
			}
		}
		[JsonPropertyName("tofield")]
		public ChartLeadText ToField
		{
			get => _ToField;
			set
			{
				_ToField = value;
				CacheFieldValue("ToField", value);
			}
		}
		[JsonPropertyName("offset")]
		public double Offset
		{
			get => _Offset;
			set
			{
				_Offset = value;
				CacheFieldValue("Offset", value);
			}
		}
		[JsonPropertyName("topflip")]
		public bool TopFlip
		{
			get => _TopFlip;
			set
			{
				_TopFlip = value;
				CacheFieldValue("TopFlip", value);
			}
		}
		[JsonPropertyName("bottomflip")]
		public bool BottomFlip
		{
			get => _BottomFlip;
			set
			{
				_BottomFlip = value;
				CacheFieldValue("BottomFlip", value);
			}
		}
		[JsonPropertyName("leftflip")]
		public bool LeftFlip
		{
			get => _LeftFlip;
			set
			{
				_LeftFlip = value;
				CacheFieldValue("LeftFlip", value);
			}
		}
		[JsonPropertyName("rightflip")]
		public bool RightFlip
		{
			get => _RightFlip;
			set
			{
				_RightFlip = value;
				CacheFieldValue("RightFlip", value);
			}
		}

		public string Symbol
		{
			get => _Symbol;
			set
			{
				_Symbol = value;
				CacheFieldValue("Symbol", value);
				// Runs after caching, so the raw XML string is what change tracking compares, not
				// the parsed symbol.
				CreateCIMSymbol(value);
			}
		}

		[JsonIgnore]
		public CIMSymbolReference CIMSymbol { get; private set; }

		/// <summary>
		/// Adds only a non-blank line feature class to the base rules; the from and to fields and
		/// the symbol are not required.
		/// </summary>
		protected override bool CheckIfComplete()
		{
			if (base.CheckIfComplete() &&
				!string.IsNullOrWhiteSpace(LineFeatureClass))
			{
				return true;
			}
			return false;
		}

		private void CreateCIMSymbol(string symbol)
		{
			// Blank XML leaves any previously parsed CIMSymbol in place rather than clearing it.
			if (string.IsNullOrWhiteSpace(symbol))
			{
				return;
			}

			StringReader strReader = new StringReader(symbol);
			CIMSymbol = new CIMSymbolReference();
			((CIMObject)CIMSymbol).ReadXml(XmlReader.Create(strReader));
		}
	}
}
