/*
 * Tracks which named fields are enabled as a set: enabling adds the name and disabling removes it,
 * so repeated calls have no further effect.
 */
namespace com.procedural.cemodel {
	
	internal class CEAbstractAlgoAttributes : java.lang.Object {
		private java.util.Set enabled;

		public CEAbstractAlgoAttributes() {
			enabled = new java.util.HashSet();
		}

		public virtual void setEnabled(string field, bool state) {
			int b_state = state ? 1 : 0;
			if (b_state != 0)
				enabled.add(field);
			else
				enabled.remove(field);
		}
	}
}
