/*
 * Keeps a typed list in step with the parent element's own child collection. Every insert,
 * removal, replace or clear made here is mirrored by calling AddChild or RemoveChild on the
 * parent, so the parent links stay correct.
 */
using System.Collections.ObjectModel;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Specialization for building child lists in <see cref="Part.Children"/> collection
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class PartChildCollection<T> : Collection<T> where T : ReportElement
    {
        private ReportElement parent;

        public PartChildCollection(ReportElement parent)
        {
            this.parent = parent;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            parent.AddChild(item);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal, because afterwards the index points to a
            // different item or to none.
            parent.RemoveChild(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T elem in this)
            {
                parent.RemoveChild(elem);
            }
            base.ClearItems();
        }

        protected override void SetItem(int index, T item)
        {
            // The old item is detached first so its parent link is cleared before AddChild, which
            // rejects elements that already have a parent.
            parent.RemoveChild(this[index]);
            base.SetItem(index, item);
            parent.AddChild(item);
        }
    }
}
