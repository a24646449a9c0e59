/*
 * Holds one annotation's name and its ordered argument list. It flattens that list into parallel
 * arrays, where index i of types, names, bvals, dvals and svals all describe the i-th argument.
 */
using System.Collections.Generic;

namespace com.esri.lang.cga
{
	using TextUtilities = com.esri.util.TextUtilities;

	internal sealed class CGAAnnot
	{
		  private readonly string m_name;

		  /// <summary>
		  /// setArguments replaces this field with the caller's list itself, so later changes to
		  /// that list show here.
		  /// </summary>
		  private IList<CGAAnnotArgument> arguments = new List<CGAAnnotArgument>();

		internal CGAAnnot(string name)
		{
			this.m_name = name;
		}

		public override string ToString()
		{
			return " name=" + m_name + " args=" + TextUtilities.ToString(arguments);
		}

		internal string name()
		{
			return m_name;
		}

		internal char[] types()
		{
			char[] types = new char[arguments.Count];
			int wr = 0;
			foreach (CGAAnnotArgument arg in arguments)
			{
				types[wr++] = arg.type.getChar();
			}
			return types;
		}

		internal string[] names()
		{
			string[] names = new string[arguments.Count];
			int wr = 0;
			foreach (CGAAnnotArgument arg in arguments)
			{
				names[wr++] = arg.key;
			}
			return names;
		}

		/// <summary>
		/// Each array has one slot per argument, and slots whose argument is of another type hold
		/// the default. For arguments (BOOL true, FLOAT 2.5), bvals gives [true, false] and dvals
		/// gives [0, 2.5].
		/// </summary>
		internal bool[] bvals()
		{
			bool[] bvals = new bool[arguments.Count];
			int wr = 0;
			foreach (CGAAnnotArgument arg in arguments)
			{	// could be changed, but for now it is ok. assume since boolean we don't need to parse
				bvals[wr++] = arg.bval;
			}
			return bvals;
		}

		internal double[] dvals()
		{
			double[] dvals = new double[arguments.Count];
			int wr = 0;
			foreach (CGAAnnotArgument arg in arguments)
			{
				dvals[wr++] = arg.dval;
			}
			return dvals;
		}

		internal string[] svals()
		{
			string[] svals = new string[arguments.Count];
			int wr = 0;
			foreach (CGAAnnotArgument arg in arguments)
			{
				svals[wr++] = arg.sval;
			}
			return svals;
		}

		internal int getParamCount()
		{
			return arguments.Count;
		}

		internal void setArguments(IList<CGAAnnotArgument> arguments)
		{
			this.arguments = arguments;
		}

		internal IList<CGAAnnotArgument> getArguments()
		{
			return arguments;
		}

		internal CGAAnnotArgument getParam(int i)
		{
			return arguments[i];
		}
	}

}
