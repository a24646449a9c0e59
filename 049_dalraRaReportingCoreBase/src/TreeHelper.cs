/*
 * Depth-first queries over the report element tree, built on ReportElement.GetChildrenInternal.
 * They find elements of a given type, walk up to an ancestor, and collect or rewrite the field and
 * variable references that elements expose through IReferenceFields and IReferenceVariables. The
 * finders are lazy iterators. GetFields and GetVariables fill sets.
 */
using System;
using System.Collections.Generic;

namespace dalraRa.ReportingCoreBase
{
	public static class TreeHelper
	{
		public static IEnumerable<T> GetChildrenRecursively<T>(ReportElement reference)
		{
			IEnumerable<ReportElement> children = reference.GetChildrenInternal(false);
			// An element with a null child list ends that branch of the walk.
			if (children == null)
				yield break;

			foreach (ReportElement child in children)
			{
				// Pre-order: a matching child is yielded before its descendants. Casting through
				// Object lets T be any type, including interfaces, because T is unconstrained.
				if (child is T)
					yield return (T)(Object)child;
				foreach (T childOfChild in GetChildrenRecursively<T>(child))
					yield return childOfChild;
			}
		}

		public static IEnumerable<T> FindElements<T>(ReportElement reference)
		{
			// Unlike GetChildrenRecursively, FindElements includes the starting element itself.
			if (reference is T)
				yield return (T)(Object)reference;
			foreach (T child in GetChildrenRecursively<T>(reference))
				yield return child;
		}

		public static IEnumerable<FieldReference> GetFields(ReportElement reference)
		{
			// The set drops duplicate references that several elements share. Empty references are
			// never added.
			HashSet<FieldReference> set = new HashSet<FieldReference>();
			foreach (IReferenceFields element in FindElements<IReferenceFields>(reference))
				foreach (FieldReference field in element.Fields)
					if (!field.IsEmpty)
						set.Add(field);
			return set;
		}

		public static T FindAncestor<T>(ReportElement element)
			where T : ReportElement
		{
			while (element != null)
			{
				if (element is T)
					return (T)element;
				element = element.Parent;
			}
			// The search starts at the element itself, so a matching element returns itself. It
			// returns null once it passes the root.
			return default(T);
		}

		public static void UpdateFields(ReportElement reference, Func<FieldReference, FieldReference> updater)
		{
			if (updater == null)
				throw new ArgumentNullException("updater");

			foreach (IReferenceFields element in FindElements<IReferenceFields>(reference))
			{
				// The array is changed in place and then assigned back. Getters such as
				// HyperlinkObject's build a new array, so the write-back is what applies the
				// change.
				FieldReference[] fields = element.Fields;
				for (Int32 i = 0; i < fields.Length; i++)
				{
					FieldReference oldField = fields[i];
					if (oldField.IsEmpty)
						continue;
					FieldReference newField = updater(oldField);
					// An empty result from the updater keeps the old reference rather than
					// clearing it.
					if (newField.IsEmpty)
						continue;
					fields[i] = newField;
				}
				element.Fields = fields;
			}
		}

		public static IEnumerable<String> GetVariables(ReportElement reference)
		{
			HashSet<String> set = new HashSet<String>();
			// Variable names are not filtered; the set only collapses duplicates.
			foreach (IReferenceVariables element in FindElements<IReferenceVariables>(reference))
				foreach (String variable in element.Variables)
					set.Add(variable);
			return set;
		}
	}
}
