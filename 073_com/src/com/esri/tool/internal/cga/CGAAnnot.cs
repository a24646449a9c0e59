/*
 * Holds one parsed annotation: a name and an ordered list of CGAAnnotArgument values, readable one
 * at a time or as parallel arrays that share the argument order.
 */
namespace com.esri.tool.@internal.cga
{
	using global::java.lang;
	using global::java.util;
	using global::org.renleza.util;

	public class CGAAnnot : Object
	{
		private string annotName;

		/// <summary>
		/// Starts as the constructor's empty list, but setArguments replaces it with the caller's
		/// list, which is kept by reference rather than copied.
		/// </summary>
		private List arguments;

		public virtual string name()
		{
			return this.annotName;
		}

		public virtual int getParamCount()
		{
			return this.arguments.size();
		}

		public virtual CGAAnnotArgument getParam(int i)
		{
			return (CGAAnnotArgument)this.arguments.get(i);
		}

		public CGAAnnot(string name)
		{
			this.arguments = new ArrayList();
			this.annotName = name;
		}

		public virtual void setArguments(List arguments)
		{
			this.arguments = arguments;
		}

		public override string toString()
		{
			return new StringBuilder().append(" name=").append(this.annotName).append(" args=").append(TextUtilities.toString(this.arguments)).toString();
		}

		/// <summary>
		/// Each array builder here and below walks the list once, so index i in types, names,
		/// bvals, dvals and svals describes the same argument. Slots for a type an argument does
		/// not hold keep their defaults. For example, arguments (BOOL a=true, FLOAT b=2.5) give
		/// bvals {true,false}, dvals {0.0,2.5} and svals {null,null}.
		/// </summary>
		public virtual char[] types()
		{
			char[] result = new char[this.arguments.size()];
			int i = 0;
			Iterator it = this.arguments.iterator();
			while (it.hasNext())
			{
				CGAAnnotArgument arg = (CGAAnnotArgument)it.next();
				result[i++] = arg.type.getChar();
			}
			return result;
		}

		public virtual string[] names()
		{
			string[] result = new string[this.arguments.size()];
			int i = 0;
			Iterator it = this.arguments.iterator();
			while (it.hasNext())
			{
				CGAAnnotArgument arg = (CGAAnnotArgument)it.next();
				result[i++] = arg.key;
			}
			return result;
		}

		public virtual bool[] bvals()
		{
			bool[] result = new bool[this.arguments.size()];
			int i = 0;
			Iterator it = this.arguments.iterator();
			while (it.hasNext())
			{
				CGAAnnotArgument arg = (CGAAnnotArgument)it.next();
				result[i++] = arg.bval;
			}
			return result;
		}

		public virtual double[] dvals()
		{
			double[] result = new double[this.arguments.size()];
			int i = 0;
			Iterator it = this.arguments.iterator();
			while (it.hasNext())
			{
				CGAAnnotArgument arg = (CGAAnnotArgument)it.next();
				result[i++] = arg.dval;
			}
			return result;
		}

		public virtual string[] svals()
		{
			string[] result = new string[this.arguments.size()];
			int i = 0;
			Iterator it = this.arguments.iterator();
			while (it.hasNext())
			{
				CGAAnnotArgument arg = (CGAAnnotArgument)it.next();
				result[i++] = arg.sval;
			}
			return result;
		}

		/// <summary>
		/// Returns the stored list itself, so changes the caller makes show up in every accessor
		/// above.
		/// </summary>
		public virtual List getArguments()
		{
			return this.arguments;
		}
	}
}
