/*
 * Holds one typed key/value argument of an annotation, where the type decides which of bval, dval
 * or sval is meaningful.
 */
using System;

namespace com.esri.lang.cga
{
	

	internal sealed class CGAAnnotArgument
	{
		internal readonly RuleFileInfo.Type type;
		internal readonly string key;

		internal bool bval;
		internal double dval;
		internal string sval;

		internal CGAAnnotArgument(RuleFileInfo.Type type, string key)
		{
			this.key = key;
			this.type = type;
		}

		public override string ToString()
		{
			string arg = " type=" + type?.ToString() + " key=" + key + " value=";
			switch (type.innerEnumValue)
			{
				case RuleFileInfo.Type.InnerEnum.BOOL:
					arg += bval.ToString();
					break;
				case RuleFileInfo.Type.InnerEnum.FLOAT:
					arg += dval.ToString();
					break;
				case RuleFileInfo.Type.InnerEnum.STR:
					arg += sval;
					break;
			}
			return arg;
		}

		/// <summary>
		/// Returns the active value as text, with bool and double formatted by Convert.ToString
		/// under the current culture. A type other than BOOL, FLOAT or STR gives null.
		/// </summary>
		internal string evalStr()
		{
			switch (type.innerEnumValue)
			{
				case RuleFileInfo.Type.InnerEnum.BOOL:
					return System.Convert.ToString(bval);
				case RuleFileInfo.Type.InnerEnum.FLOAT:
					return System.Convert.ToString(dval);
				case RuleFileInfo.Type.InnerEnum.STR:
					return sval;
			}
			return null;
		}
	}

}
