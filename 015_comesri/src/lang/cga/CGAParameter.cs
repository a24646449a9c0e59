/*
 * Holds a rule parameter's type and name with a list of annotations. The list field is readonly,
 * but getAnnotations returns it directly, so callers fill it by adding to that list.
 */
using System;
using System.Collections.Generic;

namespace com.esri.lang.cga
{
	
	using TextUtilities = com.esri.util.TextUtilities;

	internal sealed class CGAParameter
	{
		private readonly RuleFileInfo.Type type;
		private readonly string name;

		private readonly IList<CGAAnnot> annotations = new List<CGAAnnot>();

		internal CGAParameter(RuleFileInfo.Type type, string name)
		{
			this.type = type;
			this.name = name;
		}

		public override string ToString()
		{
			return " type=" + type?.ToString() + " annots=" + TextUtilities.ToString(annotations);
		}

		internal IList<CGAAnnot> getAnnotations()
		{
			return annotations;
		}

		internal string getName()
		{
			return name;
		}

		internal RuleFileInfo.Type getType()
		{
			return type;
		}
	}

}
