/*
 * Exposes the AdaptableField annotation as a .NET attribute that can be applied to methods and
 * fields. Each element (name, list, prefix, postfix, min, max, digits, columns, tooltip, fileexts
 * and prefKey) is stored under its string key in AnnotationAttributeBase. It is read back through
 * getValue, getDoubleValue or getIntValue. The explicit AdaptableField methods serve Java callers,
 * while HideFromJava properties give .NET code settable access to the same stored values. The name
 * element has no property and is set only through a constructor.
 */
namespace org.renleza.caf
{
	using global::ikvm.@internal;
	using global::System.ComponentModel;
	
	[global::IKVM.Attributes.InnerClass("org.renleza.caf.$ProxyAdaptableField", global::IKVM.Attributes.Modifiers.Final)]
	[global::IKVM.Attributes.Implements(new string[] { "org.renleza.caf.AdaptableField" })]
	[global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Field)]
	internal sealed class AdaptableFieldAttribute : global::ikvm.@internal.AnnotationAttributeBase, AdaptableField
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AdaptableFieldAttribute(object[] array) : this()
		{
			setDefinition(array);
		}
		
		// Every constructor chains here, so the base is bound to the AdaptableField class literal,
		// which ties the stored keys to that annotation type.
		AdaptableFieldAttribute() 
			: base(ikvm.@internal.ClassLiteral<AdaptableField>.Value)
		{
		}
		
		[global::IKVM.Attributes.HideFromJava]
		public AdaptableFieldAttribute(string name) : this()
		{
			setValue("name", name);
		}
		
		string AdaptableField.name()
		{
			// Values come back as object and are cast, so a stored value of the wrong type throws
			// InvalidCastException when it is read.
			return (string)getValue("name");
		}
		
		string[] AdaptableField.list()
		{
			return (string[])getValue("list");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string[] list
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string[])getValue("list");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				// Each setter writes the same key that the matching explicit interface method
				// reads, so the .NET and Java views stay in step.
				setValue("list", value);
			}
		}
		
		string AdaptableField.prefix()
		{
			return (string)getValue("prefix");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string prefix
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string)getValue("prefix");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("prefix", value);
			}
		}
		
		string AdaptableField.postfix()
		{
			return (string)getValue("postfix");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string postfix
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string)getValue("postfix");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("postfix", value);
			}
		}
		
		double AdaptableField.min()
		{
			// Numeric elements use the typed base getters instead of casting the result of
			// getValue.
			return getDoubleValue("min");
		}

		[global::IKVM.Attributes.HideFromJava]
		public double min
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return getDoubleValue("min");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				// The double is boxed when stored and is read back by getDoubleValue under the min
				// key.
				setValue("min", value);
			}
		}
		
		double AdaptableField.max()
		{
			return getDoubleValue("max");
		}

		[global::IKVM.Attributes.HideFromJava]
		public double max
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return getDoubleValue("max");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("max", value);
			}
		}
		
		int AdaptableField.digits()
		{
			return getIntValue("digits");
		}

		[global::IKVM.Attributes.HideFromJava]
		public int digits
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return getIntValue("digits");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("digits", value);
			}
		}
		
		string[] AdaptableField.columns()
		{
			return (string[])getValue("columns");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string[] columns
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string[])getValue("columns");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("columns", value);
			}
		}
		
		string AdaptableField.tooltip()
		{
			return (string)getValue("tooltip");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string tooltip
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string)getValue("tooltip");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("tooltip", value);
			}
		}
		
		string[] AdaptableField.fileexts()
		{
			return (string[])getValue("fileexts");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string[] fileexts
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string[])getValue("fileexts");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("fileexts", value);
			}
		}
		
		string AdaptableField.prefKey()
		{
			return (string)getValue("prefKey");
		}

		[global::IKVM.Attributes.HideFromJava]
		public string prefKey
		{
			[global::IKVM.Attributes.HideFromJava]
			get
			{
				return (string)getValue("prefKey");
			}
			[global::IKVM.Attributes.HideFromJava]
			set
			{
				setValue("prefKey", value);
			}
		}
	}
}
