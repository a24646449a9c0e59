/*
 * Holds one rule parameter's type and name together with a list of annotations that callers fill
 * in through the list the getter returns.
 */
namespace com.esri.tool.@internal.cga {

	using TextUtilities = org.renleza.util.TextUtilities;

	internal class CGAParameter : java.lang.Object {
		private RuleFileInfo.Type type;
		private string name;
		private java.util.List annotations;

		public CGAParameter(RuleFileInfo.Type type, int idx, string name) {
			annotations = new java.util.ArrayList();
			this.type = type;
			this.name = name;
		}

		/// <summary>
		/// The text shows only the type and the annotations, not the name.
		/// </summary>
		public override string toString() {
			return new java.lang.StringBuilder(" type=").append(type).append(" annots=").append(TextUtilities.toString(annotations)).toString();
		}

		/// <summary>
		/// Returns the field itself, so annotations added to the result belong to this parameter.
		/// </summary>
		public virtual java.util.List getAnnotations() {
			return annotations;
		}

		public virtual string getName() {
			return name;
		}

		public virtual RuleFileInfo.Type getType() {
			return type;
		}
	}

}
