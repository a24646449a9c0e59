/*
 * Holds the settings for one generation run: an rpk URL, a start rule, the generator to call, and
 * a map of named attribute values. The JSON constructor walks a flat JSON object with a small
 * cursor parser. The fields @in and inp are shared by skipBeyondAndWS, readString, readNumber and
 * the literal readers. The parser moves three reserved keys into fields and puts every other key
 * into attributes, and toJSON writes them back in the same flat shape. Typed getters read
 * attributes, and the overloads that take a default store that default. Every put method clears
 * the cached names array that getAttributes builds, and generate hands this object to the held
 * generator.
 */
namespace com.esri.tool
{
	public class PRTParams : global::java.lang.Object
	{
		/// <summary>
		/// Reserved JSON keys: the parser routes them to fields instead of attributes, and toJSON
		/// always writes them last.
		/// </summary>
		public const string AS_START_RULE = "/ce/rule/startRule";
		public const string AS_RPK_URL = "/ce/rule/rpkURL";
		public const string AS_GENERATOR = "/ce/rule/__generatorClassName";
		/// <summary>
		/// Backing fields for the rpkURL and startRule properties, also read by getStartRule and
		/// toJSON.
		/// </summary>
		internal string rpkUrlField;
		internal string startRuleField;
		/// <summary>
		/// Set once by a constructor; the JSON constructor without a generator key and the
		/// two-string constructor use a new internal PRTGenerator.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private global::com.esri.tool.IGeometryGenerator generator;
		/// <summary>
		/// Values are String, Double, Boolean or null after parsing; the public map can also be
		/// changed directly, but only the put methods clear names.
		/// </summary>
		[global::IKVM.Attributes.Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/Object;>;")]
		public global::java.util.Map attributes;
		private int inp;
		private string @in;
		/// <summary>
		/// Cached key array for getAttributes; null means it must be rebuilt.
		/// </summary>
		private string[] names;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 136, 98, 233, 59, 236, 70, 99, 99, 99,
			104, 104, 108, 114, 105, 100, 108, 116, 159, 160,
			64, 105, 131, 105, 131, 105, 131, 105, 227, 76,
			105, 131, 145, 111, 110, 111, 110, 146, 191, 13,
			3, 99, 191, 18, 113, 108, 102, 116, 104, 116,
			104, 127, 6
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		public PRTParams(string json)
		{
			// The map must exist before parsing, because every non-reserved key is put into it as
			// soon as it is read.
			attributes = new global::java.util.HashMap();
			string startRuleName = null;
			string rpkUrl = null;
			global::com.esri.tool.IGeometryGenerator geometryGenerator = null;
			this.@in = json;
			inp = 0;
			// Moves past the first '{' and any whitespace after it; any text before the brace is
			// skipped. For "{ \"a\":1}" the cursor goes from 0 to 2, on the key's opening quote.
			skipBeyondAndWS("{");

			// An empty object fails here: after "{}" the cursor sits on '}', and readString
			// requires a quote. startRule and rpkURL are required anyway, so a valid input always
			// has members.
			while (inp < java.lang.String.instancehelper_length(json))
			{
				// readString leaves the cursor on the closing quote, so the skip to ':' below
				// steps over that quote and any whitespace.
				string name = readString();
				object value = null;
				skipBeyondAndWS(":");
				// The first character of the value decides its type: strings, Doubles for '-' or a
				// digit, Booleans, or null. Arrays and nested objects hit the default case and
				// throw.
				char c = java.lang.String.instancehelper_charAt(this.@in, inp);
				switch (c)
				{
				case '"':
					value = readString();
					break;
				case '-':
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					value = readNumber();
					break;
				case 'f':
					value = readFalse();
					break;
				case 'n':
					value = readNull();
					break;
				case 't':
					value = readTrue();
					break;
				default:
					string message = "expected value";
					throw new global::java.io.IOException(message);
				}

				if (java.lang.String.instancehelper_equals(AS_START_RULE, name))
				{
					// A non-null value is stored as text, so a numeric start rule such as 2
					// becomes "2.0". A JSON null stays null and later causes the missing-startRule
					// error.
					startRuleName = (value == null) ? null : java.lang.Object.instancehelper_toString(value);
				}
				else if (java.lang.String.instancehelper_equals(AS_RPK_URL, name))
				{
					rpkUrl = (value == null) ? null : java.lang.Object.instancehelper_toString(value);
				}
				else if (java.lang.String.instancehelper_equals(AS_GENERATOR, name))
				{
					try
					{
						// The value is used as a key into Editor3D.generators. Any exception
						// during the lookup or the cast becomes an IOException that quotes the
						// value. A null result leaves geometryGenerator null, so the default
						// generator is chosen below.
						geometryGenerator = (global::com.esri.tool.IGeometryGenerator)global::com.esri.tool.Editor3D.generators.get(java.lang.Object.instancehelper_toString(value));
					}
					catch (global::System.Exception)
					{
						string message2 = new global::java.lang.StringBuilder().append("Unable to instantiate '").append(value).append("'").toString();
						throw new global::java.io.IOException(message2);
					}
				}
				else
				{
					// HashMap.put replaces earlier entries, so a repeated key keeps its last
					// value; reserved keys repeat the same way through their locals.
					attributes.put(name, value);
				}
				// Scans forward to the next ',' or '}', ignoring any other characters after the
				// value, then skips whitespace. After the final '}' the cursor equals the length
				// and the loop ends.
				skipBeyondAndWS(",}");
			}

			// startRule is checked before rpkURL, so input missing both reports only "missing
			// startRule".
			if (startRuleName == null)
			{
				string message3 = "missing startRule";
				throw new global::java.io.IOException(message3);
			}
			this.startRuleField = startRuleName;
			if (rpkUrl == null)
			{
				string message4 = "missing rpkURL";
				throw new global::java.io.IOException(message4);
			}
			this.rpkUrlField = rpkUrl;
			if (geometryGenerator == null)
			{
				generator = new global::com.esri.tool.@internal.PRTGenerator();
			}
			else
			{
				generator = geometryGenerator;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 69, 66, 108, 127, 7, 156, 116, 116, 126
		})]
		public virtual string toJSON()
		{
			// Attributes come first, in HashMap iteration order, not insertion order. The three
			// reserved keys follow, and only the last one closes the object.
			global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder("{");
			global::java.util.Iterator iterator = attributes.entrySet().iterator();
			while (iterator.hasNext())
			{
				global::java.util.Map.Entry entry = (global::java.util.Map.Entry)iterator.next();
				nameValue(stringBuilder, (string)entry.getKey(), entry.getValue(), false);
			}
			nameValue(stringBuilder, AS_START_RULE, this.startRuleField, false);
			nameValue(stringBuilder, AS_RPK_URL, this.rpkUrlField, false);
			// The generator is written by its Java class name, the same form the JSON constructor
			// passes to the Editor3D.generators lookup.
			nameValue(stringBuilder, AS_GENERATOR, java.lang.Object.instancehelper_getClass(this.generator).getName(), true);
			return stringBuilder.toString();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 103, 130, 127, 12, 111, 116, 127, 10
		})]
		private void skipBeyondAndWS(string delimiter)
		{
			// Advances until the current character is one of the delimiter characters. If none
			// remains, charAt runs past the end and throws an index exception, not an IOException.
			while (java.lang.String.instancehelper_indexOf(delimiter, (int)java.lang.String.instancehelper_charAt(this.@in, inp)) < 0)
			{
				inp++;
			}
			inp++;
			// The guard matters after the closing '}': inp then equals the length, and reading a
			// character there would throw.
			if (inp < java.lang.String.instancehelper_length(this.@in))
			{
				while (inp < java.lang.String.instancehelper_length(this.@in) && global::java.lang.Character.isWhitespace(java.lang.String.instancehelper_charAt(this.@in, inp)))
				{
					inp++;
				}
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 101, 98, 103, 105, 121, 121, 111, 223, 71,
			121, 134, 105, 134, 106, 134, 106, 134, 106, 134,
			106, 134, 104, 103, 111, 105, 145, 245, 59, 231,
			71, 118, 131, 177, 249, 25, 244, 106
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		private string readString()
		{
			global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder();
			// Requires the cursor to be on the opening quote and steps past it; the loop stops on
			// the closing quote without consuming it.
			readRequiredChar('"');
			while (java.lang.String.instancehelper_charAt(this.@in, inp) != '"')
			{
				if (java.lang.String.instancehelper_charAt(this.@in, inp) == '\\')
				{
					// Steps onto the character after the backslash; the shared inp++ at the end of
					// the loop later moves past it.
					inp++;
					char c = java.lang.String.instancehelper_charAt(this.@in, inp);
					switch (c)
					{
					case '"':
					case '/':
					case '\\':
						// For these three, the escaped character is the literal character itself,
						// so the same character is appended.
						stringBuilder.append(java.lang.String.instancehelper_charAt(this.@in, inp));
						break;
					case 'b':
						stringBuilder.append('\b');
						break;
					case 'f':
						stringBuilder.append('\f');
						break;
					case 'n':
						stringBuilder.append('\n');
						break;
					case 'r':
						stringBuilder.append('\r');
						break;
					case 't':
						stringBuilder.append('\t');
						break;
					case 'u':
						char[] hexDigits = new char[4];
						for (int i = 0; i < 4; i++)
						{
							inp++;
							if (!isHexDigit())
							{
								string message = "expected hexadecimal digit";
								throw new global::java.io.IOException(message);
							}
							hexDigits[i] = java.lang.String.instancehelper_charAt(this.@in, inp);
						}
						stringBuilder.append((char)java.lang.Integer.parseInt(java.lang.String.newhelper(hexDigits), 16));
						break;
					default:
						string message2 = "invalid escape sequence";
						throw new global::java.io.IOException(message2);
					}
				}
				else
				{
					// Unescaped characters, including raw control characters, are copied
					// unchanged. A string with no closing quote runs charAt past the end.
					stringBuilder.append(java.lang.String.instancehelper_charAt(this.@in, inp));
				}
				inp++;
			}
			return stringBuilder.toString();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 115, 162, 105, 105, 105, 105
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		private object readNull()
		{
			// The switch has already seen 'n'; checking it again here also advances the cursor,
			// which then ends just past the literal. For "nul}" this throws "expected 'l'".
			readRequiredChar('n');
			readRequiredChar('u');
			readRequiredChar('l');
			readRequiredChar('l');
			return null;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 113, 162, 105, 105, 105, 105
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		private global::java.lang.Boolean readTrue()
		{
			// Same pattern as readNull: each letter is checked and consumed, and the cursor ends
			// right after "true".
			readRequiredChar('t');
			readRequiredChar('r');
			readRequiredChar('u');
			readRequiredChar('e');
			return global::java.lang.Boolean.TRUE;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 111, 162, 105, 105, 105, 105, 105
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		private global::java.lang.Boolean readFalse()
		{
			// Checks and consumes all five letters; "fals" followed by anything but 'e' throws.
			readRequiredChar('f');
			readRequiredChar('a');
			readRequiredChar('l');
			readRequiredChar('s');
			readRequiredChar('e');
			return global::java.lang.Boolean.FALSE;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 108, 66, 135, 121, 99, 118, 99, 118, 131,
			121, 180
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		private global::java.lang.Double readNumber()
		{
			global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder();
			// Collects characters up to whitespace, ',' or '}' and leaves the cursor on that
			// terminator. Any text parseDouble accepts works, such as "-0.5" or "1e3". "12abc"
			// throws NumberFormatException, not IOException. A number at the very end of the
			// input, with no terminator, runs charAt past the end.
			while (!global::java.lang.Character.isWhitespace(java.lang.String.instancehelper_charAt(this.@in, inp)))
			{
				if (java.lang.String.instancehelper_charAt(this.@in, inp) == ',')
				{
					break;
				}
				if (java.lang.String.instancehelper_charAt(this.@in, inp) == '}')
				{
					break;
				}
				stringBuilder.append(java.lang.String.instancehelper_charAt(this.@in, inp));
				inp++;
			}
			return global::java.lang.Double.valueOf(global::java.lang.Double.parseDouble(stringBuilder.toString()));
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 104, 97, 67, 127, 37, 111
		})]
		[global::IKVM.Attributes.Throws(new string[]
		{
			"java.io.IOException"
		})]
		private void readRequiredChar(char c)
		{
			// Checks a single character and advances by one only on a match, so a failure leaves
			// the cursor where it was.
			if (java.lang.String.instancehelper_charAt(this.@in, inp) != c)
			{
				string message = new global::java.lang.StringBuilder().append("expected '").append(c).append("'").toString();
				throw new global::java.io.IOException(message);
			}
			inp++;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 89, 98, 115
		})]
		private bool isHexDigit()
		{
			int c = (int)java.lang.String.instancehelper_charAt(this.@in, inp);
			// Compares against the ASCII codes of '0'-'9' (48-57), 'a'-'f' (97-102) and 'A'-'F'
			// (65-70).
			return (c >= 48 && c <= 57) || (c >= 97 && c <= 102) || (c >= 65 && c <= 70);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 87, 65, 67, 116, 104
		})]
		public virtual void putBoolean(string attribute, bool value)
		{
			// Clearing names makes the next getAttributes call rebuild the array with this key.
			attributes.put(attribute, global::java.lang.Boolean.valueOf(value));
			names = null;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 83, 130, 117, 104
		})]
		public virtual void putFloat(string attribute, double value)
		{
			// Values are always stored boxed as Double, the same type the parser produces for
			// numbers.
			attributes.put(attribute, global::java.lang.Double.valueOf(value));
			names = null;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 78, 98, 111, 104
		})]
		public virtual void putString(string attribute, string value)
		{
			// A null value is stored as a null entry; getString then treats the key as absent.
			attributes.put(attribute, value);
			names = null;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 67, 161, 68, 122, 105, 106, 109, 172, 105,
			113
		})]
		private void nameValue(global::java.lang.StringBuilder result, string name, object value, bool last)
		{
			// Only String values are quoted and escaped. Double, Boolean and null values go
			// through append(Object), so they print as 3.0, true or null.
			result.append('"').append(name).append("\":");
			if (value is string)
			{
				result.append('"');
				global::com.esri.tool.PRTParams.escape(java.lang.Object.instancehelper_toString(value), result);
				result.append('"');
			}
			else
			{
				result.append(value);
			}
			result.append(last ? '}' : ',');
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 64, 162, 104, 106, 105, 159, 55, 109, 134,
			109, 134, 109, 134, 109, 134, 109, 134, 109, 134,
			109, 134, 109, 134, 127, 8, 104, 109, 112, 42,
			169, 110, 131, 233, 27, 234, 105
		})]
		internal static void escape(string s, global::java.lang.StringBuilder sb)
		{
			int length = java.lang.String.instancehelper_length(s);
			for (int i = 0; i < length; i++)
			{
				char c = java.lang.String.instancehelper_charAt(s, i);
				switch (c)
				{
				case '\b':
					sb.append("\\b");
					break;
				case '\t':
					sb.append("\\t");
					break;
				case '\n':
					sb.append("\\n");
					break;
				case '\f':
					sb.append("\\f");
					break;
				case '\r':
					sb.append("\\r");
					break;
				case '"':
					sb.append("\\\"");
					break;
				case '/':
					sb.append("\\/");
					break;
				case '\\':
					sb.append("\\\\");
					break;
				default:
					if ((c >= 0 && c <= 31) || (c >= 127 && c <= 159) || (c >= 8192 && c <= 8447))
					{
						string hex = java.lang.Integer.toHexString(c);
						sb.append("\\u");
						for (int j = 0; j < 4 - java.lang.String.instancehelper_length(hex); j++)
						{
							sb.append('0');
						}
						sb.append(java.lang.String.instancehelper_toUpperCase(hex));
					}
					else
					{
						sb.append(c);
					}
					break;
				}
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 120, 66, 233, 159, 188, 236, 160, 69, 104,
			104, 108
		})]
		public PRTParams(string rpkURL, string startRule)
		{
			// Sets fields with no checks, so either argument may be null; toJSON then writes the
			// null as JSON null.
			attributes = new global::java.util.HashMap();
			this.rpkUrlField = rpkURL;
			this.startRuleField = startRule;
			generator = new global::com.esri.tool.@internal.PRTGenerator();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 119, 162, 233, 159, 181, 236, 160, 76, 104,
			104, 104, 105
		})]
		public PRTParams(global::com.esri.tool.IGeometryGenerator generator, string geometryType)
		{
			attributes = new global::java.util.HashMap();
			// No rpk URL is used with this generator, and the geometry type fills the startRule
			// slot, so toJSON writes rpkURL as null.
			this.rpkUrlField = null;
			this.startRuleField = geometryType;
			this.generator = generator;
			global::com.esri.tool.Editor3D.addGenerator(generator);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 117, 162, 233, 159, 173, 236, 160, 84, 104,
			104, 104, 105
		})]
		public PRTParams(global::com.esri.tool.IGeometryGenerator generator, string rpkURL, string startRule)
		{
			// Same as the two-string constructor, but with the given generator, which is also
			// registered with Editor3D.
			attributes = new global::java.util.HashMap();
			this.rpkUrlField = rpkURL;
			this.startRuleField = startRule;
			this.generator = generator;
			global::com.esri.tool.Editor3D.addGenerator(generator);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 86, 98, 110
		})]
		public virtual global::java.lang.Boolean getBoolean(string attribute)
		{
			// Returns null both when the key is missing and when it holds a different type, such
			// as a Double.
			object value = attributes.get(attribute);
			if (!(value is global::java.lang.Boolean))
			{
				return null;
			}
			return (global::java.lang.Boolean)value;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 85, 162, 110, 112, 110
		})]
		public virtual global::java.lang.Boolean getBoolean(string attribute, global::java.lang.Boolean def)
		{
			// A missing key or a value of another type is overwritten with def, so a stored "yes"
			// string is replaced. def must not be null, because booleanValue is called on it.
			object value = attributes.get(attribute);
			if (value is global::java.lang.Boolean)
			{
				return (global::java.lang.Boolean)value;
			}
			putBoolean(attribute, def.booleanValue());
			return def;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 82, 162, 110
		})]
		public virtual global::java.lang.Double getFloat(string attribute)
		{
			// Any Number is accepted and returned as a new boxed Double.
			object value = attributes.get(attribute);
			if (!(value is global::java.lang.Number))
			{
				return null;
			}
			return global::java.lang.Double.valueOf(((global::java.lang.Number)value).doubleValue());
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 80, 98, 110, 124, 110
		})]
		public virtual global::java.lang.Double getFloat(string attribute, global::java.lang.Double def)
		{
			// Same rule as getBoolean with a default: a missing or non-numeric value is replaced
			// by def, which must not be null.
			object value = attributes.get(attribute);
			if (value is global::java.lang.Number)
			{
				return global::java.lang.Double.valueOf(((global::java.lang.Number)value).doubleValue());
			}
			putFloat(attribute, def.doubleValue());
			return def;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 77, 130, 110
		})]
		public virtual string getString(string attribute)
		{
			object value = attributes.get(attribute);
			if (value == null)
			{
				return null;
			}
			// Any non-null value is turned into text, so a stored Double 2.0 comes back as "2.0".
			return java.lang.Object.instancehelper_toString(value);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 75, 66, 110, 109, 105
		})]
		public virtual string getString(string attribute, string def)
		{
			// Only a missing or null entry triggers storing def; a value of any type is returned
			// as text.
			object value = attributes.get(attribute);
			if (value != null)
			{
				return java.lang.Object.instancehelper_toString(value);
			}
			putString(attribute, def);
			return def;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 74, 162, 127, 8, 127, 8, 159, 8, 127,
			8, 63, 10
		})]
		public virtual double[] getVector3D(string attribute)
		{
			// Components live under three keys with X, Y and Z appended, so "offset" reads
			// offsetX, offsetY and offsetZ.
			object x = attributes.get(new global::java.lang.StringBuilder().append(attribute).append("X").toString());
			object y = attributes.get(new global::java.lang.StringBuilder().append(attribute).append("Y").toString());
			object z = attributes.get(new global::java.lang.StringBuilder().append(attribute).append("Z").toString());
			// All three must be Numbers; if any one is missing or non-numeric, the whole vector is
			// null.
			if (!(x is global::java.lang.Number) || !(y is global::java.lang.Number) || !(z is global::java.lang.Number))
			{
				return null;
			}
			return new double[]
			{
				((global::java.lang.Number)x).doubleValue(),
				((global::java.lang.Number)y).doubleValue(),
				((global::java.lang.Number)z).doubleValue()
			};
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 71, 98, 127, 15, 127, 15, 127, 16, 104
		})]
		public virtual void putVector3D(string attribute, double x, double y, double z)
		{
			// Writes the same three suffixed keys that getVector3D reads, each boxed as Double.
			attributes.put(new global::java.lang.StringBuilder().append(attribute).append("X").toString(), global::java.lang.Double.valueOf(x));
			attributes.put(new global::java.lang.StringBuilder().append(attribute).append("Y").toString(), global::java.lang.Double.valueOf(y));
			attributes.put(new global::java.lang.StringBuilder().append(attribute).append("Z").toString(), global::java.lang.Double.valueOf(z));
			names = null;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(361)]
		public override string toString()
		{
			return toJSON();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 51, 130, 105, 127, 13
		})]
		public virtual string[] getAttributes()
		{
			// The cached array is the same instance on every call until a put method clears it, so
			// changes a caller makes to it show up in later calls.
			if (names == null)
			{
				names = (string[])attributes.keySet().toArray(new string[attributes.size()]);
			}
			return names;
		}

		[global::IKVM.Attributes.LineNumberTable(372)]
		public virtual string getStartRule()
		{
			return this.startRuleField;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.Signature("(Lcom/esri/tool/ICEToolbox;Lcom/esri/tool/IFace;Ljava/lang/String;Ljava/util/Map<Ljava/lang/String;Ljava/util/List<Ljava/lang/Object;>;>;)[Lcom/esri/prt/clients/ce/MeshWrapper;")]
		[global::IKVM.Attributes.LineNumberTable(377)]
		public virtual global::com.esri.prt.clients.ce.MeshWrapper[] generate(global::com.esri.tool.ICEToolbox cetb, global::com.esri.tool.IFace inputFace, string faceMaterialId, global::java.util.Map reports)
		{
			// Passes this object to the generator, so the generator reads rules and attributes
			// from these parameters.
			return this.generator.generate(cetb, inputFace, faceMaterialId, this, reports);
		}

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Final)]
		public string rpkURL
		{
			// Gives .NET code access to the same backing field that getStartRule and toJSON use;
			// the setter is private.
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return this.rpkUrlField;
			}
			[global::IKVM.Attributes.HideFromJava]
			private set
			{
				this.rpkUrlField = value;
			}
		}

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Final)]
		public string startRule
		{
			// Reads startRuleField, the same field getStartRule returns.
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return this.startRuleField;
			}
			[global::IKVM.Attributes.HideFromJava]
			private set
			{
				this.startRuleField = value;
			}
		}
	}
}
