/*
 * Base class for editors that manage several raster function arguments as one group.
 * InitializeAsync runs on QueuedTask and, for each argument, stores its info, loads its current
 * value from the host, marks it unmodified and reports that value back through
 * Host.OnArgumentValueChanged. SetArgumentValue changes only this local cache and flags the
 * argument. Commit writes just the flagged values back to the host. The async Commit and
 * Uninitialize wrappers run their synchronous versions on QueuedTask.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal abstract class RFxMultiValueEditorBase : PropertyChangedBase, IRFxMultiValueEditor
    {
        /// <summary>
        /// Set true by any real change in SetArgumentValue and reset only at the end of
        /// InitializeAsync. Commit clears neither this nor the per-argument flags.
        /// </summary>
        protected bool IsModified { get; set; }
        /// <summary>
        /// Per-argument dirty flags that Commit reads so that only edited values are written to the
        /// host.
        /// </summary>
        protected IDictionary<string, bool> ModifiedArguments { get; private set; }

        #region IRFxMultiValueEditor implementation
        public IRFxArgumentsEditor Host { get; private set; }

        protected RFxArgumentEditorInfo ArgumentEditorInfo { get; private set; }
        protected IDictionary<string, object> ArgumentValues { get; private set; }

        public IReadOnlyDictionary<string, RFxArgumentInfo> ArgumentInfos { get; private set; }

        public virtual async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentEditorInfo argEditorInfo, IEnumerable<RFxArgumentInfo> argInfos)
        {
            Host = host;
            ArgumentEditorInfo = argEditorInfo;

            // The flags are filled directly during the loop, but values and infos are built in
            // locals and published only after every argument has loaded. InitializeAsync must
            // finish before SetArgumentValue, GetArgumentValue or Commit are called, because
            // ArgumentValues is assigned only here.
            ModifiedArguments = new Dictionary<string, bool>();
            IDictionary<string, object> argumentValues = new Dictionary<string, object>();
            IDictionary<string, RFxArgumentInfo> argumentInfos = new Dictionary<string, RFxArgumentInfo>();
            await QueuedTask.Run(() =>
            {
                foreach (var argInfo in argInfos)
                {
                    // Dictionary.Add throws on a duplicate name, so argInfos must have distinct
                    // names. Such an exception leaves InitializeAsync before ArgumentValues is
                    // assigned.
                    argumentInfos.Add(argInfo.Name, argInfo);
                    var value = Host.GetArgumentValue(argInfo.Name);
                    argumentValues.Add(argInfo.Name, value);
                    ModifiedArguments.Add(argInfo.Name, false);

                    // Initial values go through the same host notification that SetArgumentValue
                    // uses for edits.
                    Host.OnArgumentValueChanged(argInfo.Name, value);
                }
            });

            ArgumentValues = argumentValues;
            ArgumentInfos = new ReadOnlyDictionary<string, RFxArgumentInfo>(argumentInfos);

            IsModified = false;
        }

        public virtual void UpdateArgumentValue(string name, object value)
        {
        }

        public virtual void Uninitialize()
        {
        }

        public virtual Task UninitializeAsync()
        {
            return QueuedTask.Run(() =>
            {
                Uninitialize();
            });
        }

        public virtual void Commit()
        {
            foreach (var kvp in ArgumentValues)
            {
                // The indexer needs a flag for every cached value. This holds because both
                // InitializeAsync and SetArgumentValue set a flag whenever they add a value.
                if (ModifiedArguments[kvp.Key])
                {
                    Host.SetArgumentValue(kvp.Key, kvp.Value);
                }
            }
        }

        public virtual Task CommitAsync()
        {
            return QueuedTask.Run(() =>
            {
                Commit();
            });
        }

        public ItemCategory Category
        {
            get
            {
                // A missing editor info or category falls back to an empty category instead of
                // null.
                if (ArgumentEditorInfo == null || ArgumentEditorInfo.Category == null)
                {
                    return ItemCategory.Create(string.Empty, string.Empty, string.Empty, true);
                }
                return ArgumentEditorInfo.Category;
            }
        }

        public string DisplayName
        {
            get
            {
                if (ArgumentEditorInfo == null)
                {
                    return string.Empty;
                }
                return ArgumentEditorInfo.DisplayName;
            }
        }

        public int Order
        {
            get
            {
                if (ArgumentEditorInfo == null)
                {
                    return 0;
                }
                return ArgumentEditorInfo.Order;
            }
        }

        private bool _visible = true;
        public bool Visible
        {
            get => _visible;
            set
            {
                // SetProperty raises PropertyChanged only when the new value differs from
                // _visible.
                SetProperty(ref _visible, value, () => Visible);
            }
        }

        public virtual void SetArgumentValue(RFxArgumentInfo argInfo, object value)
        {
            // A value equal to the cached one returns early, with no host notification and no
            // dirty flag. For example, setting a boxed 5 over a stored 5 does nothing. An unknown
            // name is added as a new entry.
            if (ArgumentValues.ContainsKey(argInfo.Name))
            {
                object oldValue = ArgumentValues[argInfo.Name];
                // EqualityComparer<object>.Default calls Equals, so boxed values compare by value,
                // and null equals null.
                if (EqualityComparer<object>.Default.Equals(oldValue, value))
                {
                    return;
                }
                else
                {
                    ArgumentValues[argInfo.Name] = value;
                }
            }
            else
            {
                ArgumentValues.Add(argInfo.Name, value);
            }

            Host.OnArgumentValueChanged(argInfo.Name, value);
            ModifiedArguments[argInfo.Name] = true;

            IsModified = true;
        }

        public virtual object GetArgumentValue(RFxArgumentInfo argInfo)
        {
            // Unknown names return null, which cannot be told apart from a stored null.
            if (!ArgumentValues.ContainsKey(argInfo.Name))
            {
                return null;
            }
            return ArgumentValues[argInfo.Name];
        }

        private string _infoXml = string.Empty;
        public string InfoXml
        {
            get
            {
                return null;
            }
        }
        #endregion
    }
}
