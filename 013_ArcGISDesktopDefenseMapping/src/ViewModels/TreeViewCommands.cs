using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DefenseMapping.Properties;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DefenseMapping.Models;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.Internal.DefenseMapping.Data.JsonModels;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
    #region ContextCommand
    /// <summary>
    /// Abstract base class for context menu commands
    /// </summary>
    internal abstract class ContextCommandBase : Button
    {
        /// <summary>
        /// Determine if the current context menu command has a corresponding context menu
        /// </summary>
        internal static bool HasContext => FrameworkApplication.ContextMenuDataContext != null;

        /// <summary>
        /// Get current context menu command context
        /// </summary>
        /// <typeparam name="T">Context Menu</typeparam>
        /// <returns></returns>
        internal static IEnumerable<T> GetContext<T>() where T : class
        {
            // The context menu data context may be a whole collection or a single item. Both
            // shapes are turned into a sequence, and any other type gives an empty one.
            var   context          = FrameworkApplication.ContextMenuDataContext;
            //if: the context is a collection of the requested type, return it
            if (context is IEnumerable<T> tree) return tree;
            //else if: the context is a single item of the requested type, wrap it
            if (context is T all) return all.Yield();
            //else: return empty
            return Enumerable.Empty<T>();
        }
    }

    /// <summary>
    /// Right-click the menu under the TreeView to define various abstract functions
    /// </summary>
    internal abstract class TreeContextCommandBase : ContextCommandBase
    {

        /// <summary>
        /// Command context
        /// </summary>
        protected IEnumerable<TreeViewObjectViewModel> Context => GetContext<TreeViewObjectViewModel>().Safe();

        /// <summary>
        /// Get the first item of the command context
        /// </summary>
        protected TreeViewObjectViewModel ContextExample => Context?.FirstOrDefault();

        /// <summary>
        /// Get selected tree items
        /// </summary>
        protected IReadOnlyCollection<TreeViewItemViewModel> Selection => ContextExample?.Root.ItemSelection.SelectedItems;

        /// <summary>
        /// Whether the command is only available when exactly one item is selected
        /// </summary>
        protected bool EnabledOnlyOne { get; set; }

        /// <summary>
        /// Judging the availability logic of commands
        /// </summary>
        protected Func<TreeViewObjectViewModel, bool> Predicate { get; set; }

        /// <summary>
        /// Whether all conditions need to be met
        /// </summary>
        protected bool AllMustSatisfyPredicate { get; set; }

        /// <summary>
        /// The implementation method of the function
        /// </summary>
        protected Func<Task> Implementation { get; set; }

        private bool _isRunning;


        protected TreeContextCommandBase()
        {
            // With All, an empty context disables the command whenever a Predicate is set. Any
            // also returns false on an empty context. When Predicate is null, the command is
            // enabled even with no context, unless EnabledOnlyOne applies.
            AllMustSatisfyPredicate = true;
            // By default, any number of selected items enables the command, including zero or a
            // missing selection.
            EnabledOnlyOne = false;
        }


        /// <summary>
        /// Whether the command is enabled
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsEnabled()
        {
            //if: only one can be clicked, and the actual number is not 1, then return false
            if (EnabledOnlyOne && Selection?.Count() != 1) return false;
            //else if: the conditional judgment of Predicate is not empty
            return Predicate == null ? true : AllMustSatisfyPredicate ? !Context.IsEmpty() && Context.All(Predicate) : Context.Any(Predicate);
        }

        /// <summary>
        /// Is the command checked
        /// </summary>
        /// <returns></returns>
        protected virtual bool Checked() => false;

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Enabled and IsChecked are recomputed on every framework update, so they follow the
            // current selection and context. IsChecked also stays true while a click is running.
            Enabled = IsEnabled();
            IsChecked = _isRunning || Checked();
        }


        protected override void OnClick()
        {
            // OnClick has no return value to await, so the async work is started without being
            // awaited and the UI thread is not blocked.
            Utils.NonAwaitCall(async () =>
            {
                // IsChecked stays true while the command runs, which marks it as busy in the menu
                // until OnClickAsync finishes.
                _isRunning = true;
                IsChecked = true;
                try
                {
                    await OnClickAsync();
                }
                finally
                {
                    _isRunning = false;
                    IsChecked = Checked();
                }
            });
        }

        protected virtual Task OnClickAsync()
        {
            // Check again at click time, because the selection may have changed since the last
            // OnUpdate. A disabled command returns a completed task, so the click only flips
            // IsChecked on and straight back off.
            if (!IsEnabled())
                return Task.CompletedTask;
            if (Implementation != null)
                return Implementation();
            return Task.CompletedTask;
        }


        #region ClickFunction


        internal async Task Flash()
        {
            // The work runs only when the first context item's Root is a TreeViewRootNode with a
            // TreeViewModel. Otherwise the click quietly does nothing. Only the first context item
            // is used, and the action applies to the tree's selected features, not to each context
            // item.
            if (ContextExample?.Root is TreeViewRootNode root && root.TreeViewModel != null)
                await root.TreeViewModel.FlashSelectedFeature();
        }

        internal async Task ZoomTo()
        {
            if (ContextExample?.Root is TreeViewRootNode root && root.TreeViewModel != null)
                await root.TreeViewModel.ZoomToSelectedFeatures();
        }


        internal async Task PanTo()
        {
            if (ContextExample?.Root is TreeViewRootNode root && root.TreeViewModel != null)
                await root.TreeViewModel.PanToSelectedFeatures();
        }


        internal async Task SelectOnly()
        {
            if (ContextExample?.Root is TreeViewRootNode root && root.TreeViewModel != null)
                await root.TreeViewModel.SelectOnlySelectedFeatures();
        }

        internal async Task Unselect()
        {
            if (ContextExample?.Root is TreeViewRootNode root && root.TreeViewModel != null)
                await root.TreeViewModel.UnSelectSelectedFeatures();
        }



        #endregion
    }


    #region TreeContextCommandBase



    /// <summary>
    /// Flash the right-click menu command for the TreeView
    /// </summary>
    internal class FlashContextCommand : TreeContextCommandBase
    {
        private FlashContextCommand()
        {
            // Flashing needs exactly one selected item. If there is no context, Selection is null,
            // the count is not 1, and the command stays disabled.
            EnabledOnlyOne = true;
            // Flash is an instance method, so this delegate is bound to this command's own
            // Context.
            Implementation = Flash;
        }
    }

    /// <summary>
    /// Pan to the right-click menu command for the TreeView
    /// </summary>
    internal class PanToContextCommand : TreeContextCommandBase
    {
        private PanToContextCommand()
        {
            // This command has no predicate and no single-item limit, so it is enabled for any
            // selection, including an empty one.
            Implementation = PanTo;
        }
    }

    /// <summary>
    /// Zoom to the right-click menu command for the TreeView
    /// </summary>
    internal class ZoomToContextCommand : TreeContextCommandBase
    {
        private ZoomToContextCommand() 
        {
            Implementation = ZoomTo;
        }
    }

    /// <summary>
    /// Select only the right-click menu command of the TreeView
    /// </summary>
    internal class SelectOnlyContextCommand : TreeContextCommandBase
    {
        private SelectOnlyContextCommand()
        {
            Implementation = SelectOnly;
        }
    }

    /// <summary>
    /// Unselect the right-click menu command of the TreeView
    /// </summary>
    internal class UnselectContextCommand : TreeContextCommandBase
    {
        private UnselectContextCommand()
        {
            Implementation = Unselect;
        }
    }

    #endregion
    #endregion
}
