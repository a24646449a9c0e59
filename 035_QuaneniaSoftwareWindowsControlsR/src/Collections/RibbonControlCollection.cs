using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Collections {

	/// <summary>
	/// A collection of ribbon controls owned by a control: each item joins the owner's logical tree and takes the
	/// context, and the variant size if one is given, of the place the collection stands for.
	/// </summary>
	public class RibbonControlCollection<T> : LogicalChildrenCollection<T> where T : class {

		private readonly ControlContext context;
		private readonly VariantSize? variantSize;
		private int updateCount;
		private bool isChangedDuringUpdate;

		/// <summary>Initializes a collection that is no one's logical children.</summary>
		public RibbonControlCollection() : base(new DetachedOwner(), false) {
			this.context = ControlContext.None;
		}

		/// <summary>Initializes a collection of the owner whose items take a context.</summary>
		public RibbonControlCollection(ILogicalParent owner, ControlContext context) : this(owner, context, null) { }

		/// <summary>Initializes a collection of the owner whose items take a context and a variant size.</summary>
		public RibbonControlCollection(ILogicalParent owner, ControlContext context, VariantSize? variantSize) : base(owner, true) {
			this.context = context;
			this.variantSize = variantSize;
		}

		/// <inheritdoc/>
		protected override void InsertItem(int index, T item) {
			if (item is DependencyObject obj) {
				if (this.context != ControlContext.None)
					RibbonControlService.SetContext(obj, this.context);
				if (this.variantSize.HasValue)
					RibbonControlService.SetVariantSize(obj, this.variantSize.Value);
			}
			base.InsertItem(index, item);
		}

		/// <summary>Starts a batch of changes: change notifications wait until the matching <see cref="EndUpdate"/>.</summary>
		public void BeginUpdate() {
			this.updateCount++;
		}

		/// <summary>Ends a batch of changes; at the end of the outermost one a single reset is raised if anything changed.</summary>
		public void EndUpdate() {
			if (this.updateCount == 0)
				throw new InvalidOperationException("EndUpdate was called without a matching BeginUpdate.");
			if (--this.updateCount == 0 && this.isChangedDuringUpdate) {
				this.isChangedDuringUpdate = false;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
				this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		/// <inheritdoc/>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
			if (this.updateCount > 0)
				this.isChangedDuringUpdate = true;
			else
				base.OnCollectionChanged(e);
		}

		/// <inheritdoc/>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e) {
			if (this.updateCount > 0)
				this.isChangedDuringUpdate = true;
			else
				base.OnPropertyChanged(e);
		}

		private sealed class DetachedOwner : ILogicalParent {
			public void AddLogicalChild(object child) { }
			public void RemoveLogicalChild(object child) { }
		}
	}
}
