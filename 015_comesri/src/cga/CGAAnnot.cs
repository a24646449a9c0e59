/*
 * Holds one named annotation and its ordered arguments. Types, Names, Boolean, Double and String
 * each copy one field of every argument into a new array in list order, so index i in any of them
 * describes the same argument. Slots whose argument has another type hold that field's default:
 * false, 0 or null.
 */
using com.esri.util;
using System.Collections.Generic;

namespace com.esri.cga
{
    internal sealed class CGAAnnot
    {
        private readonly string name;
        /// <summary>
        /// Starts empty, so the array properties return empty arrays before SetArguments is called.
        /// </summary>
        private List<CGAAnnotArgument> arguments = new List<CGAAnnotArgument>();

        internal CGAAnnot(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return " name=" + name + " args=" + TextUtilities.ToString(arguments);
        }

        internal string Name => name;

        internal char[] Types
        {
            get
            {
                // Allocated fresh on each read, so callers may change the array without affecting
                // the annotation.
                char[] ret = new char[arguments.Count];
                int i = 0;
                foreach (CGAAnnotArgument arg in arguments)
                {
                    ret[i++] = arg.type.TypeChar;
                }
                return ret;
            }
        }

        internal string[] Names
        {
            get
            {
                string[] ret = new string[arguments.Count];
                int i = 0;
                foreach (CGAAnnotArgument arg in arguments)
                {
                    ret[i++] = arg.key;
                }
                return ret;
            }
        }

        internal bool[] Boolean
        {
            get
            {
                bool[] ret = new bool[arguments.Count];
                int i = 0;
                foreach (CGAAnnotArgument arg in arguments)
                {
                    ret[i++] = arg.bval;
                }
                return ret;
            }
        }

        internal double[] Double
        {
            get
            {
                double[] ret = new double[arguments.Count];
                int i = 0;
                foreach (CGAAnnotArgument arg in arguments)
                {
                    ret[i++] = arg.dval;
                }
                return ret;
            }
        }

        internal string[] String
        {
            get
            {
                string[] ret = new string[arguments.Count];
                int i = 0;
                foreach (CGAAnnotArgument arg in arguments)
                {
                    ret[i++] = arg.sval;
                }
                return ret;
            }
        }

        internal int ParamCount => arguments.Count;

        /// <summary>
        /// Stores the given list itself, not a copy, so later changes to it show in every property
        /// here.
        /// </summary>
        internal void SetArguments(List<CGAAnnotArgument> arguments)
        {
            this.arguments = arguments;
        }

        internal List<CGAAnnotArgument> Arguments => arguments;

        internal CGAAnnotArgument this[int i] => arguments[i];
    }
}
