/*
 * Builds tree-view nodes for exception information. Each node keeps its parent, a thread-safe
 * observable collection of child nodes and a feature class name label. Dispose walks the subtree
 * recursively and marks each node disposed once, and the finalizer calls it. The derived node adds
 * a feature count and an include/exclude code that drives a bool flag.
 */
using System;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    internal class ExceptionInfoTreeViewItemViewModel
        : ViewModelBase
    {
        /// <summary>
        /// Holds this node's children. Dispose walks it to reach the whole subtree.
        /// </summary>
        private ThreadSafeObservableCollection<ExceptionInfoTreeViewItemViewModel> _children;
        private readonly ExceptionInfoTreeViewItemViewModel _parent;
        private bool _isExpanded;
        private string _featureClassName = string.Empty;

        internal ExceptionInfoTreeViewItemViewModel(ExceptionInfoTreeViewItemViewModel parent, string featureClassName)
            : base()
        {
            this.Disposed = false;
            _parent = parent;
            _children = new ThreadSafeObservableCollection<ExceptionInfoTreeViewItemViewModel>();
            FeatureClassName = featureClassName;
        }

        /// <summary>
        /// This constructor leaves _children and _parent null, which is why Dispose checks
        /// _children before walking it.
        /// </summary>
        private ExceptionInfoTreeViewItemViewModel()
            : base()
        {
            this.Disposed = false;
        }

        ~ExceptionInfoTreeViewItemViewModel()
        {
            Dispose(true);
        }

        protected bool Disposed { get; set; }

        /// <summary>
        /// A node that is already disposed returns at once, so repeated calls, including the one
        /// from the finalizer, do no further work. Children are disposed with the same flag before
        /// this node is marked.
        /// </summary>
        public virtual void Dispose(Boolean garbageCollector)
        {
            if (this.Disposed)
            {
                return;
            }

            if (null != _children)
            {
                _children.ForEachEx(vm =>
                {
                    // Null entries in the collection are skipped rather than dereferenced.
                    if (null != vm) vm.Dispose(garbageCollector);
                });
            }

            this.Disposed = true;
        }

        public ThreadSafeObservableCollection<ExceptionInfoTreeViewItemViewModel> Children
        {
            get { return _children; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value, () => IsExpanded); }
        }

        public ExceptionInfoTreeViewItemViewModel Parent
        {
            get { return _parent; }
        }

        public string FeatureClassName
        {
            get { return _featureClassName; }
            set { SetProperty(ref _featureClassName, value, () => FeatureClassName); }
        }
    }

    internal class ExceptionFeaturesInfoTreeViewItemViewModel : ExceptionInfoTreeViewItemViewModel
    {
        private int _count;
        private bool _isInclude = false;
        /// <summary>
        /// Starts at -1, so IsInclude is false until a code of 1 is assigned.
        /// </summary>
        private int _includeexclude = -1;

        public ExceptionFeaturesInfoTreeViewItemViewModel(ExceptionInfoTreeViewItemViewModel parent, string featureClassName, int count, int includeexclude) : base(parent, featureClassName)
        {
            Count = count;
            IncludeExclude = includeexclude;
        }

        public int Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value, () => Count); }
        }

        public int IncludeExclude
        {
            get { return _includeexclude; }
            // When SetProperty reports a change, IsInclude is recomputed. For example, a code of 1
            // gives true, while 0 or -1 gives false.
            set { if (SetProperty(ref _includeexclude, value, () => IncludeExclude))
                    IsInclude = _includeexclude == 1; }
        }

        public bool IsInclude
        {
            get { return _isInclude; }
            set { SetProperty(ref _isInclude, value, () => IsInclude);  }
        }

    }
}
