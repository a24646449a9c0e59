/*
 * Carries one annotation argument: a fixed type and key, plus three value slots of which only the
 * one matching the type gets filled.
 */
namespace com.esri.tool.@internal.cga
{
	using global::java.lang;

	public class CGAAnnotArgument : Object
	{
		public readonly RuleFileInfo.Type type;

		public readonly string key;

		/// <summary>
		/// The value fields stay writable because the parser sets them after construction, once the
		/// declared type is known.
		/// </summary>
		public bool bval;

		public double dval;

		public string sval;

		/// <summary>
		/// Returns the value as text for the declared type, or null when the type is none of BOOL, FLOAT
		/// or hq.
		/// </summary>
		public virtual string evalStr()
		{
			if (this.type == RuleFileInfo.Type.BOOL)
			{
				return Boolean.toString(this.bval);
			}
			if (this.type == RuleFileInfo.Type.FLOAT)
			{
				return Double.toString(this.dval);
			}
			if (this.type == RuleFileInfo.Type.STR)
			{
				return this.sval;
			}
			return null;
		}

		public CGAAnnotArgument(RuleFileInfo.Type type, string key)
		{
			this.key = key;
			this.type = type;
		}

		public override string toString()
		{
			// The value is appended only for BOOL, FLOAT or STR; any other type leaves the text
			// ending in "value=".
			string str = new StringBuilder().append(" type=").append(this.type).append(" key=").append(this.key).append(" value=").toString();
			if (this.type == RuleFileInfo.Type.BOOL)
			{
				str = new StringBuilder().append(str).append(this.bval).toString();
			}
			else if (this.type == RuleFileInfo.Type.FLOAT)
			{
				str = new StringBuilder().append(str).append(this.dval).toString();
			}
			else if (this.type == RuleFileInfo.Type.STR)
			{
				str = new StringBuilder().append(str).append(this.sval).toString();
			}
			return str;
		}
	}
}
