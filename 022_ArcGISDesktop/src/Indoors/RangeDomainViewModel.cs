/*
 * Exposes a range domain's bounds and forwards edits to the owning AttributeViewModel. The owner's
 * CurrentValue setter does the actual range check against these bounds.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;

namespace ArcGIS.Desktop.Indoors
{
    internal class RangeDomainViewModel : ViewModelBase
    {
        private AttributeViewModel _parent;
        private RangeDomain _r;
        private bool _isNullable;
        public RangeDomainViewModel(AttributeViewModel parent, RangeDomain r, bool IsNullable)
        {
            this._parent = parent;
            this._r = r;
            this._isNullable = IsNullable;
        }
        /// <summary>
        /// Each read runs GetMinValue or GetMaxValue on the framework worker thread and blocks
        /// until it returns; the bounds are not cached.
        /// </summary>
        public object MinValue => QueuedTask.Run(() => this._r.GetMinValue()).Result;
        public object MaxValue => QueuedTask.Run(() => this._r.GetMaxValue()).Result;
        public object CurrentValue
        {
            get
            {
                // Any exception from the parent's getter becomes null.
                try { return _parent.CurrentValue; } catch (Exception) { return null; }
            }
            set
            {
                _parent.CurrentValue = value; NotifyPropertyChanged(() => CurrentValue);
            }
        }
    }
}
