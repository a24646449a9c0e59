/*
 * Builds a list of CGAAnnot objects from start and end element events whose names match the State
 * values. An annotations start creates the result list, an annotation start creates the current
 * annotation, an arguments start creates its argument list, and each argument start creates one
 * typed argument. End events attach each finished argument to the current list, and each finished
 * annotation, with its arguments, to the result. GetAndClear then hands the result over.
 */
using com.esri.util;
using System;
using System.Collections.Generic;

namespace com.esri.cga
{
    internal sealed class AnnotationInfo
    {
        internal enum State
        {
            annotations,
            annotation,
            arguments,
            argument,
        }

        private CGAAnnot _annot;
        private List<CGAAnnot> _annots;
        private List<CGAAnnotArgument> _args;
        private CGAAnnotArgument _arg;
        internal void StartElement(string qName, Attributes attributes)
        {
            // Enum.Parse matches names case-sensitively and throws ArgumentException for any
            // element name outside State.
            State tag = (State)Enum.Parse(typeof(State), qName);
            switch (tag)
            {
                case State.annotations:
                    _annots = new List<CGAAnnot>();
                    break;

                case State.annotation:
                    _annot = new CGAAnnot(attributes["name"]);
                    break;

                case State.arguments:
                    _args = new List<CGAAnnotArgument>();
                    break;

                case State.argument:
                    _arg = new CGAAnnotArgument(RuleFileInfo.Type.ParseCGAType(attributes["type"]), attributes["key"]);
                    switch (_arg.type.innerEnumValue)
                    {
                        case RuleFileInfo.Type.InnerEnum.BOOL:
                            _arg.bval = bool.Parse(attributes["value"]);
                            break;

                        case RuleFileInfo.Type.InnerEnum.FLOAT:
                            // The number is read with TextUtilities.EN_US as format provider, so
                            // "2.5" parses the same under every machine locale.
                            _arg.dval = double.Parse(attributes["value"], TextUtilities.EN_US);
                            break;

                        case RuleFileInfo.Type.InnerEnum.STR:
                            _arg.sval = attributes["value"];
                            break;
                    }
                    break;
            }
        }

        internal void EndElement(string qName)
        {
            State tag = (State)Enum.Parse(typeof(State), qName);
            switch (tag)
            {
                case State.annotation:
                    // Both fields are cleared so the next annotation starts with its own object
                    // and its own arguments element.
                    _annot.SetArguments(_args);
                    _annots.Add(_annot);
                    _annot = null;
                    _args = null;
                    break;

                case State.argument:
                    _args.Add(_arg);
                    _arg = null;
                    break;
            }
        }

        /// <summary>
        /// Returns the collected list and drops the reference, so a later annotations element
        /// builds a fresh list instead of adding to the returned one.
        /// </summary>
        internal List<CGAAnnot> GetAndClear()
        {
            List<CGAAnnot> ret = _annots;
            _annots = null;
            return ret;
        }

        public override string ToString()
        {
            return _annots.ToString();
        }
    }
}
