/*
 * Builds the view of one imported rule file by moving each attribute and rule whose local name
 * sits directly under the import prefix out of the compilation unit's lists and into this file.
 * Moved entries are renumbered within this file and marked local. Moved attributes are also taken
 * out of the unit's per-style list and grouped by style here. The annotations list is shared with
 * the parent info, and non-empty style names are kept as imported styles.
 */
namespace com.esri.tool.@internal.cga {

	using CollectionUtilities = org.renleza.collections.CollectionUtilities;

	internal class ImportedRuleFile : RuleFileInfo {
		private java.util.List importedStyles;
		public ImportedRuleFile(RuleFileInfo compilationUnit, RuleFileInfo parentInfo, string uri, string fullPrefix, string[] styles) : base(uri, (string)null) {
			importedStyles = new java.util.ArrayList();
			attributes = new java.util.ArrayList();
			rules = new java.util.ArrayList();
			annotations = parentInfo.getAnnotations();
			// Example: fullPrefix "a.b" gives "$a.b.", so "$a.b.height" matches but
			// "$a.b.c.height" does not, because a dot remains after the prefix.
			string prefix = "$" + fullPrefix + ".";
			java.util.Iterator it = compilationUnit.getAttributes().iterator();
			while (it.hasNext()) {
				CGAEntry ce = (CGAEntry) it.next();
				string local = ce.getFQName();
				// Only the part from the first '$' on is compared, so a full name must contain '$'
				// or Substring throws.
				local = local.Substring(local.IndexOf('$'));
				if (local.StartsWith(prefix, System.StringComparison.Ordinal) && local.Substring(prefix.Length).IndexOf('.') < 0) {
					// Removing through the iterator lets the compilation unit's list shrink while
					// it is being scanned.
					it.remove();
					// The index is this file's list size before the add, so moved entries are
					// numbered 0, 1, 2 in the order they are found.
					ce.setIndex(attributes.size());
					attributes.add(ce);
					ce.setIsLocal();
					// The entry is also dropped from the unit's per-style list, matched by
					// reference rather than by equals.
					CollectionUtilities.removeIdentity(compilationUnit.getAttributes(ce.getStyle()), ce);
					java.util.List attrs = (java.util.List) style2attrs.get(ce.getStyle());
					if (attrs == null) {
						attrs = new java.util.ArrayList();
						style2attrs.put(ce.getStyle(), attrs);
					}
					attrs.add(ce);
				}
			}
			java.util.Iterator it2 = compilationUnit.getRules().iterator();
			while (it2.hasNext()) {
				CGAEntry ce = (CGAEntry) it2.next();
				string local = ce.getFQName();
				local = local.Substring(local.IndexOf('$'));
				if (local.StartsWith(prefix, System.StringComparison.Ordinal) && local.Substring(prefix.Length).IndexOf('.') < 0) {
					it2.remove();
					ce.setIndex(rules.size());
					rules.add(ce);
					ce.setIsLocal();
				}
			}
			string[] some = styles;
			int len = some.Length;
			for (int i = 0; i < len; i++) {
				string s = some[i];
				// Empty style names are skipped.
				if (s.Length > 0) {
					importedStyles.add(s);
				}
			}
		}
	}

}
