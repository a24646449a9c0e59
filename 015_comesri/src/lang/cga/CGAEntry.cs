/*
 * Describes one rule entry by its fully qualified name, return type, parameters and annotations.
 * The constructor splits the name at its first '$' into a style and a short name. setAnnotations
 * derives the local and root flags from the annotation list.
 */
using System;
using System.Collections.Generic;

namespace com.esri.lang.cga
{
	
	using TextUtilities = com.esri.util.TextUtilities;

	internal sealed class CGAEntry
	{
		private readonly RuleFileInfo.Type returnType;

		private readonly string name;
		private readonly string cgaName;
		private int index;
		private readonly string style;
		private readonly RuleFileInfo info;
		private bool isRoot;
		private bool m_isLocal = false;

		private IList<CGAParameter> parameters = new List<CGAParameter>();

		private IList<CGAAnnot> annotations = new List<CGAAnnot>();

		internal CGAEntry(RuleFileInfo info, RuleFileInfo.Type returnType, string name)
		{
			this.info = info;
			this.returnType = returnType;
			this.name = name;
			// The name must contain '$', since without it IndexOf returns -1 and Substring throws.
			// For "Default$Lot", style is "Default" and cgaName is "Lot"; for "A$B$C", cgaName is
			// "B$C".
			style = name.Substring(0, name.IndexOf('$'));
			string n = name;
			int s = style.Length + 1;
			cgaName = n.Substring(s, n.Length - s);
		}

		internal void setIndex(int index)
		{
			this.index = index;
		}

		public override string ToString()
		{
			return "\nret=" + returnType?.ToString() + " name=" + name + " params=" + TextUtilities.ToString(parameters) + " annots=" + TextUtilities.ToString(annotations);
		}

		internal void setAnnotations(IList<CGAAnnot> annotations)
		{
			this.annotations = annotations;
			// Both flags are recomputed on every call, so an earlier setIsLocal is lost if the new
			// list lacks _$LOCAL.
			m_isLocal = getAnnotation("_$LOCAL") != null;
			isRoot = getAnnotation("@_ROOT_RULE") != null;
		}

		internal void setParameters(IList<CGAParameter> parameters)
		{
			this.parameters = parameters;
		}

		internal IList<CGAAnnot> getAnnotations()
		{
			return annotations;
		}

		internal string getName()
		{
			return cgaName;
		}

		internal string getFQName()
		{
			return name;
		}

		internal IList<CGAParameter> getParameters()
		{
			return parameters;
		}

		internal CGAAnnot getAnnotation(string annotation)
		{
			// Names are compared after ToLower on both sides, so matching ignores case. The first
			// match in list order is returned, or null if there is none.
			string anno = annotation.ToLower();
			foreach (CGAAnnot ann in getAnnotations())
			{
				if (ann.name().ToLower().Equals(anno))
				{
					return ann;
				}
			}
			return null;
		}

		/// <summary>
		/// Stays 0 until setIndex is called.
		/// </summary>
		internal double getSortKey()
		{
			return index;
		}

		internal RuleFileInfo.Type getReturnType()
		{
			return returnType;
		}

		internal string getStyle()
		{
			return style;
		}

		internal bool isLocal()
		{
			return m_isLocal;
		}

		internal RuleFileInfo getInfo()
		{
			return info;
		}

		internal bool isRootRule()
		{
			return isRoot;
		}

		internal void setIsLocal()
		{
			m_isLocal = true;
		}
	}

}
