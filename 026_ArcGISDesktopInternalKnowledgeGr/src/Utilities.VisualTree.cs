using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Search;


using quaraRel;


using Point = System.Windows.Point;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;

using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Automation;
using static ArcGIS.Core.Internal.Interop;

using ArcGIS.Core.Internal.CIM;
using System.ComponentModel.DataAnnotations;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        /// <summary>
        /// Thread checks and helpers for marshalling work onto the UI thread.
        /// </summary>
        internal static class ThreadHelper
        {
            /// <summary>
            /// Calls ThrowOnWrongThread only when not already on the QueuedTask worker.
            /// </summary>
            internal static void EnsureWorkerThread()
            {
                if (!QueuedTask.OnWorker)
                    ThrowOnWrongThread();
            }
            //
            // Summary:
            //     Returns True if the current thead is the UI thread
            //
            // Returns:
            public static bool IsOnUIThread
            {
                get
                {
                    // In test mode the UI thread and the worker are treated as the same thing, so
                    // this reports whether the caller is on the QueuedTask worker.
                    if (!FrameworkApplication.TestMode)
                    {
                        // With no WPF Application, for example in a host without one, this reports
                        // false.
                        return Application.Current?.Dispatcher.CheckAccess() ?? false;
                    }

                    return QueuedTask.OnWorker;
                }
            }


            /// <summary>
            /// Runs a task asynchronously but do not await for it to finish..
            /// </summary>
            /// <param name="function"></param>
            /// <param name="afterwards"></param>
            /// <param name="callerName"></param>
            /// <param name="callerFile"></param>
            /// <param name="callerLine"></param>
            public static async void NonAwaitCall(
                Func<Task>? function, Action? afterwards = null,
                [CallerMemberName] string callerName = "",
                [CallerFilePath] string callerFile = "",
                [CallerLineNumber] int callerLine = 0)
            {
                // This is async void, so the caller cannot await it or observe its failures.
                // Exceptions are caught here so they cannot escape onto the synchronization
                // context.
                try
                {
                    if (function is not null)
                    {
                        // A null function or a function returning a null task is treated as having
                        // no work and just runs afterwards.
                        var task = function();
                        if (task is not null)
                            await task;
                    }
                }
                catch (Exception ex)
                {
                    // Logging can throw as well. That failure falls back to Trace, so the handler
                    // itself never rethrows.
                    try
                    {
                        EventLog.Write(EventLog.EventType.Error,
                            $"Exception occurred while calling the following code '{callerName}-{callerFile}-{callerLine}' within the NonAwaitCall helper function : {ex.Message}",
                            nameof(NonAwaitCall), nameof(ThreadHelper));
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                        //lastchance
                    }
                }
                finally
                {
                    // afterwards runs after success and after failure. An exception thrown from it
                    // is not caught.
                    afterwards?.Invoke();
                }
            }

            //
            // Summary:
            //     Executes an action asynchronously on the UI thread,
            //     regardless of the current thread that this function is called from.
            //
            // Parameters:
            //   action:
            //     The action to execute on the UI thread.
            //
            // Returns:
            public static Task RunOnUIThread(Action action)
            {
                // When already on the UI thread the action runs synchronously, and any exception
                // is thrown to the caller instead of being stored in the task.
                if (IsOnUIThread)
                {
                    action();
                    return Task.CompletedTask;
                }

                // The UI scheduler makes the action run on the UI thread. Its exceptions surface
                // through the returned task.
                return Task.Factory.StartNew(action, System.Threading.CancellationToken.None, TaskCreationOptions.None, QueuedTask.UIScheduler);
            }

            //
            // Summary:
            //     Executes a function asynchronously on the UI thread, regardless of the current
            //     thread that this function is called from.
            //
            // Parameters:
            //   function:
            //     The function to execute on the UI thread.
            //
            // Type parameters:
            //   T:
            //     The return type of the function.
            //
            // Returns:
            //     A task that, when awaited, will complete the operation on the UI thread and return
            //     the result of the function.
            public static Task<T> RunOnUIThread<T>(Func<T> function)
            {
                if (IsOnUIThread)
                {
                    // On the UI thread the function runs inline. Task.FromResult only wraps a
                    // value that is already computed.
                    return Task.FromResult(function());
                }

                return Task.Factory.StartNew(function, System.Threading.CancellationToken.None, TaskCreationOptions.None, QueuedTask.UIScheduler);
            }
        }

        /// <summary>
        /// Holds one character to look for, the span it was found at and an optional replacement.
        /// EndIndex is exclusive.
        /// </summary>
        private class PatternOperation
        {
            public char Pattern { get; set; }
            public int StartIndex { get; set; } = -1;
            public int EndIndex { get; set; } = -1;
            public bool RepeatPattern { get; set; }
            public string ReplaceWith { get; set; } = string.Empty;

            public bool Found
            {
                get
                {
                    // Both indexes start at -1, so Found stays false until a match sets
                    // StartIndex.
                    return (-1 < StartIndex);
                }
            }

            public bool ReplaceOnlyShorter { get; set; }

            /// <summary>
            /// Checks the single position i. With RepeatPattern it widens the span over a run of
            /// the same character and moves i to the last character of the run, so the caller's
            /// loop resumes after it. For example, with pattern 'y' and "yyyy-MM" at i=0, the span
            /// becomes 0..4 and i becomes 3.
            /// </summary>
            public void ParseIncrement(ref int i, string s)
            {
                // s[i] must be in range. The caller has to keep i below s.Length.
                if (Pattern == s[i])
                {
                    StartIndex = i;
                    EndIndex = i + 1;
                    // if a repeat of the same pattern then loop
                    if (RepeatPattern)
                    {
                        while (EndIndex < s.Length && Pattern == s[EndIndex])
                        {
                            EndIndex++;
                            i++;
                        }
                    }
                }
            }

            public void DoReplace(ref string s)
            {
                if (Found && !string.IsNullOrEmpty(ReplaceWith))
                {
                    // With ReplaceOnlyShorter set, a replacement happens only when the new text is
                    // longer than the matched run. For example, "yy" (length 2) is replaced by
                    // "yyyy" (length 4), but "yyyy" is kept as it is.
                    if (!ReplaceOnlyShorter || (ReplaceOnlyShorter && ReplaceWith.Length > EndIndex - StartIndex))
                    {
                        // The remove and insert both use StartIndex, so they must run in this
                        // order against the original span.
                        s = s.Remove(StartIndex, EndIndex - StartIndex);
                        s = s.Insert(StartIndex, ReplaceWith);
                    }
                }
            }
        }



        /// <summary>
        /// Selects the cells from (row, column) to (row2, column2) of the grid, replacing its selection.
        /// </summary>
        internal static void SelectCell(C1.WPF.Grid.FlexGrid grid, int row, int column, int row2, int column2)
        {
            grid.Selection = new C1.WPF.Grid.GridCellRange(row, column, row2, column2);
        }

        /// <summary>
        /// The descendants of a type, as the behaviours that import these helpers call them on an
        /// element (see VisualLogicalTreeHelper).
        /// </summary>
        internal static List<T> FindVisualChildren<T>(this DependencyObject obj) where T : DependencyObject =>
            VisualLogicalTreeHelper.FindVisualChildren<T>(obj);

        internal static List<T> FindVisualChildren<T>(this DependencyObject obj, Predicate<DependencyObject> predicate) where T : DependencyObject =>
            VisualLogicalTreeHelper.FindVisualChildren<T>(obj, predicate);

        /// <summary>
        /// Search helpers for the WPF visual and logical trees.
        /// </summary>
        internal static partial class VisualLogicalTreeHelper
        {
            /// <summary>
            /// The child itself counts as a match. Each step uses GetParent below, which tries the
            /// logical parent first and then the visual one.
            /// </summary>
            internal static T FindAncestor<T>(DependencyObject child) where T : DependencyObject
            {
                while (child != null)
                {
                    if (child is T)
                        return (T)child;
                    child = VisualLogicalTreeHelper.GetParent(child);
                }

                return null;
            }

            /// <summary>
            /// The search starts at the child's parent, so the child itself is never returned. An
            /// exception from the lookup is traced and treated as having no parent.
            /// </summary>
            public static T FindLogicalParent<T>(DependencyObject child) where T : DependencyObject
            {
                DependencyObject parent = null;
                try
                {
                    parent = LogicalTreeHelper.GetParent(child);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Exception occurred while searching the visual tree: " + e.Message);
                }

                if (parent == null)
                    return null;

                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                return FindLogicalParent<T>(parent);
            }

            /// <summary>
            /// Finds the first visual child of the given type of a given object 
            /// </summary>
            /// <typeparam name="T">The type of the visual child</typeparam>
            /// <param name="obj">The object to find the child for</param>
            /// <returns></returns>
            public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
            {
                // Depth-first pre-order: a matching child wins before anything nested deeper is
                // checked, and the given object is never tested itself.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                        return descendent;

                }
                return null;
            }


            /// <summary>
            /// Find a visual descendant of a given framework element. 
            /// </summary>
            /// <typeparam name="T">The type of the descendent to look for</typeparam>
            /// <param name="element">The parent to look amongst for the descendant</param>
            /// <param name="recurse">set to false if you do not want to recursively look down inside nested descendants</param>
            /// <param name="checkSelf">acceptable to have the parent be the descendant if this is set to true</param>
            /// <returns>The descendant of the given type, null if none was found</returns>
            public static T FindVisualChild<T>(UIElement element, bool recurse, bool checkSelf = false) where T : UIElement
            {

                if (element != null)
                {
                    if (checkSelf)
                    {
                        if (element is T)
                        {
                            return (T)element;
                        }
                    }

                    // Each child is tested before its own subtree is searched. Recursive calls
                    // pass checkSelf as false, so an element is only tested once.
                    int childCount = VisualTreeHelper.GetChildrenCount(element);
                    for (int i = 0; i < childCount; i++)
                    {
                        // Retrieve child visual at specified index value.
                        if (VisualTreeHelper.GetChild(element, i) is T)
                        {
                            return VisualTreeHelper.GetChild(element, i) as T;
                        }
                        // do a non linear search  - similar to aggregate sub root nodes before drilling into individual nodes.
                        if (recurse)
                        {
                            // A child that is not a UIElement becomes null here and is skipped by
                            // the null check.
                            T childElement = FindVisualChild<T>(VisualTreeHelper.GetChild(element, i) as UIElement, recurse);

                            if (childElement != null)
                            {
                                return childElement;
                            }
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Find a visual descendant of a given framework element that is of a given type and has a specific type. 
            /// </summary>
            /// <typeparam name="T">The type of the descendent to look for</typeparam>
            /// <param name="element">The parent to look amongst for the descendant</param>
            /// <param name="name">The name of the expected T</param>
            /// <param name="recurse">set to false if you do not want to recursively look down inside nested descendants</param>
            /// <param name="checkSelf">acceptable to have the parent be the descendant if this is set to true</param>
            /// <returns>The descendant of the given type and name, null if none was found</returns>
            public static T FindVisualChildByName<T>(UIElement element, string name, bool recurse, bool checkSelf = false) where T : UIElement
            {

                if (element != null)
                {
                    // The self check ignores name, so with checkSelf set any T is returned
                    // whatever its name.
                    if (checkSelf)
                    {
                        if (element is T)
                        {
                            return (T)element;
                        }
                    }

                    int childCount = VisualTreeHelper.GetChildrenCount(element);
                    for (int i = 0; i < childCount; i++)
                    {
                        // Retrieve child visual at specified index value.
                        DependencyObject depChild;
                        if ((depChild = VisualTreeHelper.GetChild(element, i)) is T)
                        {
                            // Only FrameworkElements have a Name. A T that is not one never
                            // matches, although its subtree is still searched.
                            if (depChild is FrameworkElement fe && fe.Name == name)
                                return (T)depChild;
                        }
                        // do a non linear search  - similar to aggregate sub root nodes before drilling into individual nodes.
                        if (recurse)
                        {
                            T childElement = FindVisualChildByName<T>(VisualTreeHelper.GetChild(element, i) as UIElement, name, recurse);

                            if (childElement != null)
                            {
                                return childElement;
                            }
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Collects every matching descendant in depth-first pre-order. Matches nested inside
            /// other matches are included, and the root is excluded.
            /// </summary>
            public static List<T> FindVisualChildren<T>(DependencyObject obj) where T : DependencyObject
            {
                var kids = new List<T>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        kids.Add(correctlyTyped);
                    }

                    List<T> descendents = FindVisualChildren<T>(child);
                    kids.AddRange(descendents);

                }
                return kids;
            }

            public static List<T> FindVisualChildren<T>(DependencyObject obj, Predicate<DependencyObject> predicate)
                where T : DependencyObject
            {
                var kids = new List<T>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    T correctlyTyped = child as T;
                    // The predicate is only called on elements that are already of type T.
                    if (correctlyTyped != null && predicate(correctlyTyped))
                    {
                        kids.Add(correctlyTyped);
                    }

                    List<T> descendents = FindVisualChildren<T>(child, predicate);
                    kids.AddRange(descendents);

                }
                return kids;
            }

            /// <summary>
            /// Walks the visual parents only. Elements whose parent is purely logical, such as
            /// content elements, end the search with null.
            /// </summary>
            public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
            {
                DependencyObject parent = null;
                try
                {
                    parent = VisualTreeHelper.GetParent(child);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Exception occurred while searching the visual tree: " + e.Message);
                }

                if (parent == null)
                    return null;

                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                return FindVisualParent<T>(parent);
            }

            /// <summary>
            /// A parent of type T with a different name is passed over, and the walk continues to
            /// higher ancestors.
            /// </summary>
            public static T FindVisualParentByName<T>(DependencyObject child, string elementName) where T : UIElement
            {
                DependencyObject parent = null;
                try
                {
                    parent = VisualTreeHelper.GetParent(child);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Exception occurred while searching the visual tree: " + e.Message);
                }

                if (parent == null)
                    return null;

                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    if (correctlyTyped is FrameworkElement fe && fe.Name == elementName)
                        return correctlyTyped;
                }

                return FindVisualParentByName<T>(parent, elementName);
            }

            /// <summary>
            /// True when parent appears anywhere above child in the visual tree. An object is never
            /// its own visual parent.
            /// </summary>
            public static bool IsVisualParent(DependencyObject parent, DependencyObject child)
            {
                DependencyObject returnedParent = null;
                try
                {
                    returnedParent = VisualTreeHelper.GetParent(child);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Exception occurred while searching the visual tree: " + e.Message);
                }
                if (returnedParent == null)
                    return false;

                if (parent == returnedParent)
                    return true;

                return IsVisualParent(parent, returnedParent);
            }

            /// <summary>
            /// Prefers the logical parent and falls back to the visual one. ContentElements are not
            /// Visuals, so they are resolved before reaching VisualTreeHelper, which would throw
            /// for them.
            /// </summary>
            internal static DependencyObject GetParent(DependencyObject obj)
            {

                if (obj == null)
                    return null;


                if (obj is FrameworkElement element)
                {
                    DependencyObject parent = element.Parent;
                    if (parent != null)
                        return parent;
                }
                if (obj is ContentElement contentElement)
                {
                    DependencyObject parent = ContentOperations.GetParent(contentElement);
                    if (parent != null)
                        return parent;

                    // If a content element has no parent in either form, the result is null and
                    // the visual tree is not tried.
                    return (contentElement as FrameworkContentElement)?.Parent;
                }

                return VisualTreeHelper.GetParent(obj);
            }


        }
    }
}
