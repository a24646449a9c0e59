/*
 * Describes one rule entry: its return type, a qualified name split at the first '$' into a style
 * and a short name, its parameters, its annotations and a position index. The annotations decide
 * the local and root flags, and the index doubles as the sort key.
 */
namespace com.esri.tool.@internal.cga
{
	using global::java.lang;
	using global::java.util;
	using global::org.renleza.util;

	internal class CGAEntry : Object
	{
		private readonly RuleFileInfo.Type returnType;

		private readonly string name;

		private readonly string cgaName;

		private List parameters;

		private List annotations;

		private int index;

		private readonly string style;

		private readonly RuleFileInfo info;

		private bool isRoot;

		private bool isLocalRule;

		public virtual string getFQName()
		{
			return this.name;
		}

		public virtual void setIndex(int index)
		{
			this.index = index;
		}

		public virtual void setIsLocal()
		{
			this.isLocalRule = true;
		}

		public virtual string getStyle()
		{
			return this.style;
		}

		public CGAEntry(RuleFileInfo info, RuleFileInfo.Type returnType, string name)
		{
			this.parameters = new ArrayList();
			this.annotations = new ArrayList();
			this.info = info;
			this.returnType = returnType;
			this.name = name;
			// The name must contain '$'; without it IndexOf gives -1 and Substring throws. Only
			// the first '$' splits the name, so "Base$a$b" yields style "Base" and cgaName "a$b".
			this.style = name.Substring(0, name.IndexOf('$'));
			this.cgaName = name.Substring(this.style.Length + 1);
		}

		public virtual void setAnnotations(List annotations)
		{
			this.annotations = annotations;
			// Both flags are recomputed from the new list, so this overrides an earlier setIsLocal
			// call; to force the local flag, call setIsLocal afterwards.
			this.isLocalRule = (this.getAnnotation("_$LOCAL") != null);
			this.isRoot = (this.getAnnotation("@_ROOT_RULE") != null);
		}

		public virtual void setParameters(List parameters)
		{
			this.parameters = parameters;
		}

		public virtual CGAAnnot getAnnotation(string annotation)
		{
			// Lower-cases both sides so the match ignores case, and returns the first annotation
			// with that name, or null when none matches.
			string type = annotation.ToLower();
			Iterator it = this.getAnnotations().iterator();
			while (it.hasNext())
			{
				CGAAnnot cgaannot = (CGAAnnot)it.next();
				if (cgaannot.name().ToLower() == type)
				{
					return cgaannot;
				}
			}
			return null;
		}

		public virtual List getAnnotations()
		{
			return this.annotations;
		}

		public override string toString()
		{
			return new StringBuilder().append("\nret=").append(this.returnType).append(" name=").append(this.name).append(" params=").append(TextUtilities.toString(this.parameters)).append(" annots=").append(TextUtilities.toString(this.annotations)).toString();
		}

		public virtual string getName()
		{
			return this.cgaName;
		}

		public virtual List getParameters()
		{
			return this.parameters;
		}

		/// <summary>
		/// Returns the value set by setIndex, widened to double, and 0 until setIndex is called.
		/// </summary>
		public virtual double getSortKey()
		{
			return this.index;
		}

		public virtual RuleFileInfo.Type getReturnType()
		{
			return this.returnType;
		}

		public virtual bool isLocal()
		{
			return this.isLocalRule;
		}

		public virtual RuleFileInfo getInfo()
		{
			return this.info;
		}

		public virtual bool isRootRule()
		{
			return this.isRoot;
		}
	}
}
