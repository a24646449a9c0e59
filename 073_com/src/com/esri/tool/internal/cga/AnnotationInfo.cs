/*
 * Builds a list of CGAAnnot objects from element callbacks in the style of a SAX content handler,
 * where each element name selects one of four states. Elements nest as annotations, annotation,
 * arguments and argument. Start events create the list or object for their level. End events
 * attach the finished argument to the current argument list, and the finished annotation, with its
 * arguments, to the annotation list. The fields carry this partial state between calls, so
 * callbacks must arrive in document order, and getAndClear hands the finished list to the caller.
 */
namespace com.esri.tool.@internal.cga
{
	using global::ikvm.@internal;
	using global::java.lang;
	using global::java.util;
	using global::org.renleza.util;

	internal class AnnotationInfo : Object
	{
		/// <summary>
		/// Constant names match element names exactly, so State.valueOf maps a qName straight to
		/// its constant; ordinals follow declaration order from 0 to 3.
		/// </summary>
		internal sealed class State : Enum
		{
			public static AnnotationInfo.State annotations;

			public static AnnotationInfo.State annotation;

			public static AnnotationInfo.State arguments;

			public static AnnotationInfo.State argument;

			private static AnnotationInfo.State[] VALUES;

			static State()
			{
				AnnotationInfo.State.annotations = new AnnotationInfo.State("annotations", 0);
				AnnotationInfo.State.annotation = new AnnotationInfo.State("annotation", 1);
				AnnotationInfo.State.arguments = new AnnotationInfo.State("arguments", 2);
				AnnotationInfo.State.argument = new AnnotationInfo.State("argument", 3);
				AnnotationInfo.State.VALUES = new AnnotationInfo.State[]
				{
					AnnotationInfo.State.annotations,
					AnnotationInfo.State.annotation,
					AnnotationInfo.State.arguments,
					AnnotationInfo.State.argument
				};
			}

			public static AnnotationInfo.State[] values()
			{
				// Returns a copy so callers cannot reorder or overwrite the shared constants
				// array.
				return (AnnotationInfo.State[])AnnotationInfo.State.VALUES.Clone();
			}

			public static AnnotationInfo.State valueOf(string name)
			{
				return (AnnotationInfo.State)Enum.valueOf(ClassLiteral<AnnotationInfo.State>.Value, name);
			}

			private State(string str, int i) : base(str, i)
			{
			}
		}

		private CGAAnnot _annot;

		private List _annots;

		private List _args;

		private CGAAnnotArgument _arg;

		public AnnotationInfo()
		{
		}

		public virtual void startElement(string uri, string localName, string qName, Attributes attributes)
		{
			// An element name that is not one of the four state names makes Enum.valueOf throw, so
			// every element passed here must be one of them.
			AnnotationInfo.State state = AnnotationInfo.State.valueOf(qName);
			if (state == AnnotationInfo.State.arguments)
			{
				this._args = new ArrayList();
			}
			else if (state == AnnotationInfo.State.argument)
			{
				// The value attribute is parsed according to the declared type; a type other than
				// BOOL, FLOAT or STR leaves all three values at their defaults.
				this._arg = new CGAAnnotArgument(RuleFileInfo.Type.valueOfcgaType(attributes.getValue("type")), attributes.getValue("key"));
				if (this._arg.type == RuleFileInfo.Type.BOOL)
				{
					this._arg.bval = Boolean.parseBoolean(attributes.getValue("value"));
				}
				else if (this._arg.type == RuleFileInfo.Type.FLOAT)
				{
					this._arg.dval = Double.parseDouble(attributes.getValue("value"));
				}
				else if (this._arg.type == RuleFileInfo.Type.STR)
				{
					this._arg.sval = attributes.getValue("value");
				}
			}
			else if (state == AnnotationInfo.State.annotations)
			{
				this._annots = new ArrayList();
			}
			else if (state == AnnotationInfo.State.annotation)
			{
				this._annot = new CGAAnnot(attributes.getValue("name"));
			}
		}

		/// <summary>
		/// Hands the collected list to the caller and nulls the field, so a second call without a
		/// new annotations element in between returns null.
		/// </summary>
		public virtual List getAndClear()
		{
			List result = this._annots;
			this._annots = null;
			return result;
		}

		public virtual void endElement(string uri, string localName, string qName)
		{
			AnnotationInfo.State state = AnnotationInfo.State.valueOf(qName);
			if (state == AnnotationInfo.State.argument)
			{
				// Relies on an arguments start having already created _args before this argument
				// ends.
				this._args.add(this._arg);
				this._arg = null;
			}
			else if (state == AnnotationInfo.State.annotation)
			{
				// If this annotation had no arguments element, _args is still null here, and that
				// null replaces the empty list CGAAnnot's constructor made.
				this._annot.setArguments(this._args);
				this._annots.add(this._annot);
				this._annot = null;
				// Clearing _args keeps the next annotation from picking up this one's arguments.
				this._args = null;
			}
		}

		public override string toString()
		{
			return this._annots.ToString();
		}
	}
}
