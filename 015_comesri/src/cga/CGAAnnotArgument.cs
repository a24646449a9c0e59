/*
 * Holds one typed annotation argument: a key, plus a value kept in the field that matches its
 * type.
 */
using com.esri.util;
using System;

namespace com.esri.cga
{
    internal sealed class CGAAnnotArgument
    {
        internal readonly RuleFileInfo.Type type;
        internal readonly string key;
        /// <summary>
        /// Only one of these three fields is meaningful, chosen by type; the others keep their
        /// defaults unless set by the code that builds the argument.
        /// </summary>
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
            string ret = " type=" + type?.ToString() + " key=" + key + " value=";
            switch (type.innerEnumValue)
            {
                case RuleFileInfo.Type.InnerEnum.BOOL:
                    ret += bval.ToString();
                    break;

                case RuleFileInfo.Type.InnerEnum.FLOAT:
                    ret += dval.ToString();
                    break;

                case RuleFileInfo.Type.InnerEnum.STR:
                    ret += sval;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Renders the value as text by type; for example, a FLOAT of 2.5 gives "2.5" through the
        /// TextUtilities.EN_US provider, and any other type gives null.
        /// </summary>
        internal string String
        {
            get
            {
                switch (type.innerEnumValue)
                {
                    case RuleFileInfo.Type.InnerEnum.BOOL:
                        return Convert.ToString(bval, TextUtilities.EN_US);

                    case RuleFileInfo.Type.InnerEnum.FLOAT:
                        return Convert.ToString(dval, TextUtilities.EN_US);

                    case RuleFileInfo.Type.InnerEnum.STR:
                        return sval;

                    default:
                        return null;
                }
            }
        }
    }
}
