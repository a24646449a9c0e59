/*
 * Base for editors of a single raster function argument. InitializeAsync binds the editor to a
 * host and argument and loads the current value from the host unless the editor is a nested child.
 * Each later change of ArgumentValue is reported either to the host or, for nested children, to
 * the handler given to SetValueChangedHandler, and it marks the editor modified. Commit writes a
 * modified top-level value back to the host, and the async variants run the synchronous methods
 * through QueuedTask.Run.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal abstract class RFxUniValueEditorBase : PropertyChangedBase, IRFxUniValueEditor
    {
        private bool _isReadOnly;
        private object _value;
        /// <summary>
        /// Set by SetValueChangedHandler, it receives the argument name and value, and it is called
        /// only for nested children.
        /// </summary>
        private Action<string, object> _onValueChangedAction;
        private bool _visible = true;
        private string _infoXml = string.Empty;

        #region Protected members
        protected bool IsModified { get; set; } = false;
        protected string Attributes { get; set; }
        protected Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentEditorInfo ArgumentEditorInfo { get; private set; }
        #endregion Protected members

        #region Public members
        public bool IsNestedChild { get; set; } = false;
        public bool IsDgCellEditor { get; set; } = false;
        public IRFxArgumentValueEditor ParentEditor { get; set; }
        public IRFxArgumentsEditor Host { get; protected set; }
        public Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentInfo ArgumentInfo { get; private set; }
        public virtual object ArgumentValue
        {
            get { return _value; }
            set
            {
                // An unchanged value returns early, so no one is notified and IsModified keeps its
                // state.
                if (!SetProperty(ref _value, value, () => ArgumentValue))
                    return;
                // Top-level editors need Host and ArgumentInfo to be set, so InitializeAsync must
                // run before any assignment.
                if (!IsNestedChild)
                    Host.OnArgumentValueChanged(ArgumentInfo.Name, ArgumentValue);
                else
                {
                    if (_onValueChangedAction != null)
                        _onValueChangedAction(ArgumentInfo.Name, ArgumentValue);
                }
                IsModified = true;
            }
        }
        public bool IsReadOnly
        {
            // The editor is read-only if either the argument info or this editor says so. The
            // getter requires ArgumentInfo to be non-null.
            get { return ArgumentInfo.ReadOnly || _isReadOnly; }
            protected set { SetProperty(ref _isReadOnly, value, () => IsReadOnly); }
        }
        public virtual Task InitializeAsync(IRFxArgumentsEditor host, Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentEditorInfo argEditorInfo, Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentInfo argInfo)
        {
            ArgumentEditorInfo = argEditorInfo;
            if (argEditorInfo != null)
                Attributes = argEditorInfo.Attributes;
            // Editor info is stored before delegating, so an override of the two-argument overload
            // can already see it.
            return InitializeAsync(host, argInfo);
        }
        public virtual async Task InitializeAsync(IRFxArgumentsEditor host, Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentInfo argInfo)
        {
            Host = host;
            ArgumentInfo = argInfo;
            // IsNestedChild must be set before this call, because a nested child skips the host
            // lookup.
            if (!IsNestedChild)
                ArgumentValue = await Host.GetArgumentValueAsync(ArgumentInfo.Name);
            // Loading the value through the setter marks the editor modified, so the flag is
            // cleared here to count only later changes.
            IsModified = false;
        }
        public virtual void UpdateArgumentValue(object value)
        {
            ArgumentValue = value;
        }
        public virtual void Uninitialize()
        {
            ParentEditor = null;
        }
        public virtual Task UninitializeAsync()
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => Uninitialize());
        }

        public virtual void Commit()
        {
            // Nested children never write to the host, and unmodified editors skip the write.
            if (!IsModified || IsNestedChild)
                return;
            Host.SetArgumentValue(ArgumentInfo.Name, ArgumentValue);
        }

        public virtual Task CommitAsync()
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => Commit());
        }
        #endregion Public members

        #region IRFxArgumentCategorizable members
        public Internal.DataSourcesRaster.RasterFunctionEditor.ItemCategory Category
        {
            get
            {
                if (ArgumentInfo != null && ArgumentInfo.Category != null)
                    return ArgumentInfo.Category;
                // When the argument has no category, a new empty category is built on each call.
                return Internal.DataSourcesRaster.RasterFunctionEditor.ItemCategory.Create("", "", "", true);
            }
        }
        #endregion IRFxArgumentCategorizable members

        #region IOrderable members
        public string DisplayName
        {
            get
            {
                // The editor info's display name takes precedence over the argument's.
                if (ArgumentEditorInfo != null && !string.IsNullOrEmpty(ArgumentEditorInfo.DisplayName))
                    return ArgumentEditorInfo.DisplayName;
                if (ArgumentInfo == null)
                    return string.Empty;
                return ArgumentInfo.DisplayName;
            }
        }
        public int Order
        {
            get
            {
                if (ArgumentInfo == null)
                    return 0;
                return ArgumentInfo.Order;
            }
        }
        #endregion IOrderable members

        #region IRFxVisible members
        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value, () => Visible); }
        }
        #endregion IRFxVisible members

        #region IRFxCustomInfo members
        public string InfoXml
        {
            get
            {
                // Returns the argument description, or null when it is empty, and requires
                // ArgumentInfo to be set.
                if (!string.IsNullOrEmpty(ArgumentInfo.Description))
                    return ArgumentInfo.Description;
                return null;
            }
        }
        public void SetValueChangedHandler(Action<string, object> handler)
        {
            _onValueChangedAction = handler;
        }
        #endregion IRFxCustomInfo members
    }
}
