/*
 * Turns start and end element events for the tags annotations, annotation, arguments and argument
 * into a list of CGAAnnot objects. Start events create the object for each tag. End events attach
 * each argument to the current argument list and each annotation, with its arguments, to the
 * result. getAndClear then hands that result over and forgets it.
 */
using System;
using System.Collections.Generic;

namespace com.esri.lang.cga
{

	using Attributes = com.esri.util.Attributes;

	internal sealed class AnnotationInfo
	{
		internal enum State
		{
			annotations,
			annotation,
			arguments,
			argument
		}

		private CGAAnnot _annot;
		private IList<CGAAnnot> _annots;
		private IList<CGAAnnotArgument> _args;
		private CGAAnnotArgument _arg;

		internal void startElement(string qName, Attributes attributes)
		{
			// Enum.Parse is case-sensitive here, so tag names must match the State members
			// exactly; any other name throws ArgumentException.
			State state = (State)System.Enum.Parse(typeof(State), qName);
			switch (state)
			{
			  case AnnotationInfo.State.arguments:
				  _args = new List<CGAAnnotArgument>();
				  break;
			  case AnnotationInfo.State.argument:
				  RuleFileInfo.Type type = RuleFileInfo.Type.valueOfcgaType(attributes.getValue("type"));
				  string key = attributes.getValue("key");
				  _arg = new CGAAnnotArgument(type, key);
				  // Only the field matching the type is filled, and floats are parsed with the
				  // invariant culture. Any other type leaves bval, dval and sval at their
				  // defaults.
				  switch (type.innerEnumValue)
				  {
					  case RuleFileInfo.Type.InnerEnum.BOOL:
						  _arg.bval = bool.Parse(attributes.getValue("value"));
						  break;
					  case RuleFileInfo.Type.InnerEnum.FLOAT:
						  _arg.dval = double.Parse(attributes.getValue("value"), System.Globalization.CultureInfo.InvariantCulture);
						  break;
					  case RuleFileInfo.Type.InnerEnum.STR:
						  _arg.sval = attributes.getValue("value");
						  break;
				  }
				  break;
			  case AnnotationInfo.State.annotations:
				  _annots = new List<CGAAnnot>();
				  break;
			  case AnnotationInfo.State.annotation:
				  _annot = new CGAAnnot(attributes.getValue("name"));
				  break;
			}
		}

		internal void endElement(string qName)
		{
			State state = (State)System.Enum.Parse(typeof(State), qName);
			switch (state)
			{
			  case AnnotationInfo.State.annotation:
				  // The annotation takes whatever list _args holds now. _args is nulled
				  // afterwards, so each annotation gets only the arguments of its own arguments
				  // element.
				  _annot.setArguments(_args);
				  _annots.Add(_annot);
				  _annot = null;
				  _args = null;
				  break;
			  case AnnotationInfo.State.argument:
				  _args.Add(_arg);
				  _arg = null;
				  break;
			}
		}

		internal IList<CGAAnnot> getAndClear()
		{
			IList<CGAAnnot> retval = _annots;
			_annots = null;
			return retval;
		}

		public override string ToString()
		{
			return _annots.ToString();
		}
	}

}
