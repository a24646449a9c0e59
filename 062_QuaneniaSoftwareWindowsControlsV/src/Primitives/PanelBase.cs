/*
 * A WPF panel base that hands measuring and arranging to subclasses and animates where each child
 * ends up through four attached double properties (X, Y, width, height). Setting a child's
 * ArrangeState starts a storyboard from the panel's arrange animation, or from a shared default.
 * Each storyboard raises the child's AnimationCount and lowers it when it completes. When the
 * count returns to zero, the storyboards are removed and the final rectangle from the state is
 * applied. Any change to the animated values queues a dispatched Arrange of the child. Removed
 * children can stay as extra visual children in a leaving collection until their leave animation
 * finishes.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media; //Visual
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel; //ReadOnlyCollection<T>
using System.Diagnostics.CodeAnalysis; //SuppressMessage("...CA1011"...);
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ComponentModel; //DesignerProperties
using QuaneniaSoftware.Compatibility;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {
    public abstract class PanelBase : Panel, ILogicalParent, IVisualParent {

        /// <summary>
        /// A size that is unbounded in both directions.
        /// </summary>
        internal static readonly Size InfinitySize = new Size(double.PositiveInfinity, double.PositiveInfinity);

        /// <summary>
        /// Kept private so that only the protected internal setter of IsLayoutUpdatePending can
        /// write the value; outside code sees only the public read-only property.
        /// </summary>
        private static readonly DependencyPropertyKey IsLayoutUpdatePendingPropertyKey = DependencyPropertyEx.RegisterReadOnly("IsLayoutUpdatePending", typeof(bool), typeof(PanelBase), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Per-element list of storyboards that have completed and still have to be removed; it is
        /// filled by QueueStoryboard and emptied by RemoveStoryboardsAndArrange.
        /// </summary>
        private static readonly DependencyProperty ActiveStoryboardsProperty = DependencyProperty.RegisterAttached("ActiveStoryboards", typeof(IList<Storyboard>), typeof(PanelBase), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// Number of storyboards begun on the element that have not yet completed; when it drops
        /// back to zero, OnAnimationCountPropertyValueChanged settles the element at its current
        /// ArrangeState.
        /// </summary>
        public static readonly DependencyProperty AnimationCountProperty = DependencyProperty.RegisterAttached("AnimationCount", typeof(int), typeof(PanelBase), new FrameworkPropertyMetadata(0, OnAnimationCountPropertyValueChanged));
        /// <summary>
        /// Registered as attached but read and written on the panel itself through the
        /// ArrangeAnimation property.
        /// </summary>
        public static readonly DependencyProperty ArrangeAnimationProperty = DependencyProperty.RegisterAttached("ArrangeAnimation", typeof(IArrangeAnimation), typeof(PanelBase), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// Each of the four Arrange*Animated values calls OnArrangeRectValueChanged on change, so
        /// every animation tick queues a new arrange of the element.
        /// </summary>
        public static readonly DependencyProperty ArrangeHeightAnimatedProperty = DependencyProperty.RegisterAttached("ArrangeHeightAnimated", typeof(double), typeof(PanelBase), new FrameworkPropertyMetadata((double)0, OnArrangeRectValueChanged));
        public static readonly DependencyProperty ArrangeStateProperty = DependencyProperty.RegisterAttached("ArrangeState", typeof(ArrangeState), typeof(PanelBase), new FrameworkPropertyMetadata(null, OnArrangeStatePropertyValueChanged));
        public static readonly DependencyProperty ArrangeWidthAnimatedProperty = DependencyProperty.RegisterAttached("ArrangeWidthAnimated", typeof(double), typeof(PanelBase), new FrameworkPropertyMetadata((double)0, OnArrangeRectValueChanged));
        public static readonly DependencyProperty ArrangeXAnimatedProperty = DependencyProperty.RegisterAttached("ArrangeXAnimated", typeof(double), typeof(PanelBase), new FrameworkPropertyMetadata((double)0, OnArrangeRectValueChanged));
        public static readonly DependencyProperty ArrangeYAnimatedProperty = DependencyProperty.RegisterAttached("ArrangeYAnimated", typeof(double), typeof(PanelBase), new FrameworkPropertyMetadata((double)0, OnArrangeRectValueChanged));

        /// <summary>
        /// Starts at -1 so the first dispatched arrange of an element gets version 0.
        /// </summary>
        private static readonly DependencyProperty CurrentArrangeVersionProperty = DependencyProperty.RegisterAttached("CurrentArrangeVersion", typeof(int), typeof(PanelBase), new FrameworkPropertyMetadata(-1));

        /// <summary>
        /// When false for an element, changes to its ArrangeState are applied at once without a
        /// storyboard.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty = DependencyProperty.RegisterAttached("IsAnimated", typeof(bool), typeof(PanelBase), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsLayoutUpdatePendingProperty = IsLayoutUpdatePendingPropertyKey.DependencyProperty;

        /// <summary>
        /// Created lazily and shared by every panel whose ArrangeAnimationResolved returns null.
        /// </summary>
        private static IArrangeAnimation defaultArrangeAnimation;
        /// <summary>
        /// Created lazily around Children and passed to both MeasureElements and ArrangeElements.
        /// </summary>
        private UIElementCollectionWrapper childrenWrapped;
        /// <summary>
        /// Elements removed from Children that stay visible while they animate out; they come after
        /// the regular children in visual child order.
        /// </summary>
        private LogicalChildrenCollection<UIElement> leavingChildren;
        private ReadOnlyCollection<UIElement> leavingChildrenReadOnly;

        /// <summary>
        /// The subclass lays out only the regular children; its return value becomes the result of
        /// ArrangeOverride.
        /// </summary>
        abstract public Size ArrangeElements(IList<UIElement> elements, Size finalSize);

        abstract public Size MeasureElements(IList<UIElement> elements, Size availableSize);

        /// <summary>
        /// InitializeWpf has to run here, because VisualChildrenCount and GetVisualChild read
        /// leavingChildren and WPF can query them as soon as the panel exists.
        /// </summary>
        protected PanelBase() {
            InitializeWpf();
        }

        /// <summary>
        /// When true, a removed child that already has an ArrangeState is moved into the leaving
        /// collection instead of disappearing at once.
        /// </summary>
        public static readonly DependencyProperty AreLeavingElementsAnimatedProperty = DependencyProperty.Register("AreLeavingElementsAnimated", typeof(bool), typeof(PanelBase), new FrameworkPropertyMetadata(true));
        public IArrangeAnimation ArrangeAnimation {
            get { return (IArrangeAnimation)GetValue(ArrangeAnimationProperty); }
            set { SetValue(ArrangeAnimationProperty, value); }
        }

        /// <summary>
        /// Subclasses can override this to supply a different animation; a null result falls back
        /// to DefaultArrangeAnimation when a state changes.
        /// </summary>
        public virtual IArrangeAnimation ArrangeAnimationResolved {
            get { return ArrangeAnimation; }
        }

        protected static void ArrangeElement(UIElement element, bool dispatch) {
            ArrangeElement(null, element, null, dispatch);
        }

        protected static void ArrangeElement(UIElement element, Rect? finalRect, bool dispatch) {
            ArrangeElement(null, element, finalRect, dispatch);
        }

        protected static void ArrangeElement(PanelBase panel, UIElement element, bool dispatch) {
            ArrangeElement(panel, element, null, dispatch);
        }

        /// <summary>
        /// A null finalRect means the element's current animated rectangle is used. With dispatch
        /// set, each call takes a new version number and only the newest queued callback arranges.
        /// For example, three changes in a row store versions 0, 1 and 2; when the callbacks run,
        /// the current version is 2, so the first two skip and one Arrange happens.
        /// </summary>
        protected static void ArrangeElement(PanelBase panel, UIElement element, Rect? finalRect, bool dispatch) {
            if (element != null) {
                if (panel == null)
                    panel = VisualTreeHelper.GetParent(element) as PanelBase ?? LogicalTreeHelper.GetParent(element) as PanelBase;

                var arrangeAction = new SimpleAction(() => {
                    // For a keyboard-focused element, the arrange is marked invalid first so the
                    // Arrange call below is carried out even when the rectangle has not changed.
                    if (element.IsKeyboardFocused)
                        element.InvalidateArrange();

                    var rect = (!finalRect.HasValue ? GetArrangeRectAnimated(element) : finalRect.Value);
                    element.Arrange(rect);
                });

                if (dispatch) {
                    int savedVersion = GetCurrentArrangeVersion(element) + 1;
                    SetCurrentArrangeVersion(element, savedVersion);
                    element.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (SimpleAction)(() => {
                        if (savedVersion >= GetCurrentArrangeVersion(element))
                            arrangeAction();
                    }));
                }
                else
                    arrangeAction();
            }
        }

        /// <summary>
        /// These attached-property accessors throw ArgumentNullException for a null element.
        /// Setting any Arrange*Animated value queues an arrange through OnArrangeRectValueChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static double GetArrangeHeightAnimated(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (double)element.GetValue(ArrangeHeightAnimatedProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static void SetArrangeHeightAnimated(UIElement element, double value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(ArrangeHeightAnimatedProperty, value);
        }

        /// <summary>
        /// Leaving children are not passed to the subclass; this loop prepares them. Each child
        /// that is not yet in Leaving status is first arranged at once at its animated rectangle if
        /// its arrange is invalid. It then gets a fresh ArrangeState, whose change handler starts
        /// its animation. Children already in Leaving status are skipped, so a repeated arrange
        /// pass does not restart their animation.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            foreach (UIElement child in LeavingChildren) {
                var state = GetArrangeState(child);
                if (state == null || state.ArrangeStatus != ArrangeStatus.Leaving) {
                    if (!child.IsArrangeValid) {
                        ArrangeElement(child, false);
                    }
                    SetArrangeState(child, new ArrangeState(child, true, false));
                }
            }

            var childrenWrapped = this.ChildrenWrapped;
            return this.ArrangeElements(childrenWrapped, finalSize);
        }



        /// <summary>
        /// Width and height are clamped at zero because a WPF Rect cannot have a negative size; an
        /// animation that overshoots to a width of -3 yields a width of 0.
        /// </summary>
        public static Rect GetArrangeRectAnimated(UIElement element) {
            double x = GetArrangeXAnimated(element);
            double y = GetArrangeYAnimated(element);
            double width = Math.Max(GetArrangeWidthAnimated(element), 0d);
            double height = Math.Max(GetArrangeHeightAnimated(element), 0d);

            return new Rect(x, y, width, height);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static ArrangeState GetArrangeState(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (ArrangeState)element.GetValue(ArrangeStateProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static void SetArrangeState(UIElement element, ArrangeState value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(ArrangeStateProperty, value);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static double GetArrangeWidthAnimated(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (double)element.GetValue(ArrangeWidthAnimatedProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static void SetArrangeWidthAnimated(UIElement element, double value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(ArrangeWidthAnimatedProperty, value);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static double GetArrangeXAnimated(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (double)element.GetValue(ArrangeXAnimatedProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static void SetArrangeXAnimated(UIElement element, double value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(ArrangeXAnimatedProperty, value);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static double GetArrangeYAnimated(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (double)element.GetValue(ArrangeYAnimatedProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static void SetArrangeYAnimated(UIElement element, double value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(ArrangeYAnimatedProperty, value);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static bool GetIsAnimated(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (bool)element.GetValue(IsAnimatedProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static void SetIsAnimated(UIElement element, bool value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(IsAnimatedProperty, value);
        }

        /// <summary>
        /// Only this class, derived classes and the same assembly can change the value; other code
        /// can only read it.
        /// </summary>
        public bool IsLayoutUpdatePending {
            get { return (bool)GetValue(IsLayoutUpdatePendingProperty); }
            protected internal set { SetValue(IsLayoutUpdatePendingPropertyKey, value); }
        }


        /// <summary>
        /// Leaving children are not measured; only the wrapped regular children are passed on.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize) {
            var childrenWrapped = this.ChildrenWrapped;
            return this.MeasureElements(childrenWrapped, availableSize);
        }

        #region InitializeWpf

        /// <summary>
        /// The leaving collection is created with this panel as its owner. A read-only view of it
        /// is exposed through LeavingChildren, and a handler rearranges the panel when items leave
        /// the collection.
        /// </summary>
        private void InitializeWpf() {
            // Create the leaving children collection
            leavingChildren = new LogicalChildrenCollection<UIElement>(this, true);
            leavingChildren.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnLeavingChildrenCollectionChanged);
            leavingChildrenReadOnly = new ReadOnlyCollection<UIElement>(leavingChildren);
        }

        #endregion

        #region ILogicalParent Implementation

        #region AddLogicalChild

        /// <summary>
        /// The four explicit interface members give code that holds only the interface access to
        /// the protected logical and visual child methods of this panel.
        /// </summary>
        void ILogicalParent.AddLogicalChild(object child) {
            this.AddLogicalChild(child);
        }

        #endregion

        #region RemoveLogicalChild

        void ILogicalParent.RemoveLogicalChild(object child) {
            this.RemoveLogicalChild(child);
        }

        #endregion

        #endregion

        #region IVisualParent Implementation

        #region AddVisualChild

        void IVisualParent.AddVisualChild(Visual child) {
            this.AddVisualChild(child);
        }

        #endregion

        #region RemoveVisualChild

        void IVisualParent.RemoveVisualChild(Visual child) {
            this.RemoveVisualChild(child);
        }

        #endregion

        #endregion

        #region ChildrenWrapped

        private UIElementCollectionWrapper ChildrenWrapped {
            get {
                if (childrenWrapped == null)
                    childrenWrapped = new UIElementCollectionWrapper(this.Children);

                return childrenWrapped;
            }
        }

        #endregion

        #region OnLeavingChildrenCollectionChanged

        /// <summary>
        /// Only removals trigger a rearrange here; additions already call InvalidateArrange in the
        /// dispatched callback of OnVisualChildrenChanged.
        /// </summary>
        private void OnLeavingChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            if (e.OldItems != null && e.OldItems.Count > 0)
                this.InvalidateArrange();
        }

        #endregion

        public bool AreLeavingElementsAnimated {
            get { return (bool)GetValue(AreLeavingElementsAnimatedProperty); }
            set { SetValue(AreLeavingElementsAnimatedProperty, value); }
        }

        /// <summary>
        /// Indices past the regular children map into the leaving collection. For example, with 3
        /// regular and 2 leaving children, index 3 returns leaving[0] and index 4 returns
        /// leaving[1]. base.VisualChildrenCount is the count without leaving children.
        /// </summary>
        protected override Visual GetVisualChild(int index) {
            int leavingCount = index - base.VisualChildrenCount;
            if (leavingCount >= 0)
                return leavingChildren[leavingCount];
            else
                return base.GetVisualChild(index);
        }

        public bool HasLeavingChildren {
            get { return this.LeavingChildren.Count > 0; }
        }

        public ReadOnlyCollection<UIElement> LeavingChildren {
            get { return leavingChildrenReadOnly; }
        }

        /// <summary>
        /// The move into the leaving collection is deferred through the dispatcher and happens only
        /// if the element still has no visual parent then, so an element that was re-added in the
        /// meantime is left alone. Elements without an ArrangeState, or already leaving, are not
        /// kept.
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved) {
            if (this.AreLeavingElementsAnimated) {
                var element = visualRemoved as UIElement;
                if (element != null) {
                    var state = GetArrangeState(element);
                    if ((state != null) && (state.ArrangeStatus != ArrangeStatus.Leaving)) {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, (System.Action)delegate {
                            if ((VisualTreeHelper.GetParent(element) == null)) {
                                leavingChildren.Add(element);
                                this.InvalidateArrange();
                            }
                        });
                    }
                }
            }
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }


        /// <summary>
        /// Leaving children are counted so that WPF renders them and asks GetVisualChild for them.
        /// </summary>
        protected override int VisualChildrenCount {
            get { return base.VisualChildrenCount + leavingChildren.Count; }
        }

        #region Static Property Changed Handlers

        private static IArrangeAnimation DefaultArrangeAnimation {
            get {
                if (defaultArrangeAnimation == null)
                    defaultArrangeAnimation = new ArrangeAnimation();

                return defaultArrangeAnimation;
            }
        }

        /// <summary>
        /// Version counter used only by ArrangeElement to drop out-of-date dispatched arranges.
        /// </summary>
        private static int GetCurrentArrangeVersion(UIElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (int)element.GetValue(PanelBase.CurrentArrangeVersionProperty);
        }

        private static void SetCurrentArrangeVersion(UIElement element, int value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(PanelBase.CurrentArrangeVersionProperty, value);
        }

        /// <summary>
        /// Acts only when the count reaches zero and the element has both an ArrangeState and a
        /// PanelBase parent. It removes finished storyboards, queues an arrange at the state's
        /// rectangle, and drops a leaving element from the leaving collection. That removal then
        /// rearranges the panel through OnLeavingChildrenCollectionChanged.
        /// </summary>
        private static void OnAnimationCountPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var element = d as UIElement;
            if (element != null) {
                if ((int)e.NewValue == 0) {
                    var state = GetArrangeState(element);
                    if (state != null) {
                        var panel = VisualTreeHelper.GetParent(element) as PanelBase ?? LogicalTreeHelper.GetParent(element) as PanelBase;
                        if (panel != null) {
                            RemoveStoryboardsAndArrange(element, state, true);
                            if (state.ArrangeStatus == ArrangeStatus.Leaving)
                                panel.leavingChildren.Remove(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Many changes within one dispatcher cycle collapse into a single arrange because of the
        /// version check in ArrangeElement.
        /// </summary>
        private static void OnArrangeRectValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var element = d as UIElement;
            if (element != null)
                ArrangeElement(element, true);
        }

        /// <summary>
        /// Either starts a storyboard for the new state or settles the element at once. The element
        /// is settled without animation when IsAnimated is false or in design mode; in that case
        /// the arrange runs synchronously, because removeStoryboards, passed as the dispatch flag,
        /// stays false.
        /// </summary>
        private static void OnArrangeStatePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var element = d as UIElement;
            if (element != null) {
                var panel = VisualTreeHelper.GetParent(element) as PanelBase ?? LogicalTreeHelper.GetParent(element) as PanelBase;
                if (panel != null) {
                    ArrangeState state = (ArrangeState)e.NewValue;

                    bool removeOnly = false;
                    bool removeStoryboards = false;

                    if ((GetIsAnimated(element) == false) || DesignerProperties.GetIsInDesignMode(panel)) {
                        removeOnly = true;
                    }
                    else {
                        IArrangeAnimation animation = panel.ArrangeAnimationResolved;
                        if (animation == null)
                            animation = PanelBase.DefaultArrangeAnimation;

                        // Read before the increment below, so a zero here means no earlier
                        // storyboard of this element is still running.
                        int count = (int)element.GetValue(AnimationCountProperty);

                        Storyboard storyboard = null;
                        if (animation != null)
                            storyboard = animation.GetStoryboard(panel, element, state);

                        if (storyboard != null) {
                            // The removed flag makes sure the count is lowered and the storyboard
                            // queued just once, even if Completed is raised again.
                            element.SetValue(AnimationCountProperty, count + 1);
                            bool removed = false;
                            storyboard.Completed += delegate (object sender, EventArgs eventArgs) {
                                if (removed == false) {
                                    removed = true;
                                    QueueStoryboard(element, storyboard);
                                    element.SetValue(AnimationCountProperty, (int)element.GetValue(AnimationCountProperty) - 1);
                                }
                            };
                            // HandoffBehavior.Compose starts this storyboard without replacing
                            // running animations of the same properties. Starting it as
                            // controllable allows Storyboard.Remove(element) in
                            // RemoveStoryboardsAndArrange to take it off later.
                            storyboard.Begin(element as FrameworkElement, HandoffBehavior.Compose, true);
                        }
                        else {
                            // With no storyboard and none running, the element is settled now with
                            // a dispatched arrange. If animations are still running, nothing
                            // happens here; the element settles when the count reaches zero, using
                            // whatever ArrangeState it has then.
                            if (count <= 0) {
                                removeOnly = true;
                                removeStoryboards = true;
                            }
                        }
                    }

                    if (removeOnly) {
                        RemoveStoryboardsAndArrange(element, state, removeStoryboards);
                        // A leaving element is taken out of the leaving collection on a later
                        // dispatcher pass, after the settle above has run.
                        panel.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (SimpleAction)(() => {
                            if (state.ArrangeStatus == ArrangeStatus.Leaving)
                                panel.leavingChildren.Remove(element);
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// The list is created on first use and stored on the element, so completed storyboards
        /// collect until the next settle removes them together.
        /// </summary>
        private static void QueueStoryboard(UIElement element, Storyboard storyboard) {
            var storyboards = element.GetValue(ActiveStoryboardsProperty) as IList<Storyboard>;
            if (storyboards == null) {
                storyboards = new List<Storyboard>();
                element.SetValue(ActiveStoryboardsProperty, storyboards);
            }
            storyboards.Add(storyboard);
        }

        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#Remove()")]
        private static void RemoveStoryboardsAndArrange(UIElement element, ArrangeState state, bool dispatch) {
            var storyboards = element.GetValue(ActiveStoryboardsProperty) as IList<Storyboard>;
            if (storyboards != null) {
                var elementAsFrameworkElement = element as FrameworkElement;
                foreach (var storyboard in storyboards) {
                    if (elementAsFrameworkElement != null)
                        storyboard.Remove(elementAsFrameworkElement);
                    else
                        storyboard.Remove();
                }
                
                element.SetValue(PanelBase.ActiveStoryboardsProperty, null);
            }

            if (state.ArrangeStatus != ArrangeStatus.Leaving) {
                element.BeginAnimation(ArrangeXAnimatedProperty, null);
                element.BeginAnimation(ArrangeYAnimatedProperty, null);
                element.BeginAnimation(ArrangeHeightAnimatedProperty, null);
                element.BeginAnimation(ArrangeWidthAnimatedProperty, null);
                element.BeginAnimation(RenderTransformAnimationProxy.AngleProperty, null);
                element.BeginAnimation(OpacityAnimationProxy.OpacityProperty, null);

                if (!state.IsArrangedOffscreen) {
                    element.SetValue(ArrangeXAnimatedProperty, state.ArrangeRect.Left);
                    element.SetValue(ArrangeYAnimatedProperty, state.ArrangeRect.Top);
                }
                else {
                    element.SetValue(ArrangeXAnimatedProperty, double.MinValue);
                    element.SetValue(ArrangeYAnimatedProperty, double.MinValue);
                }

                element.SetValue(ArrangeHeightAnimatedProperty, state.ArrangeRect.Height);
                element.SetValue(ArrangeWidthAnimatedProperty, state.ArrangeRect.Width);
                if (state.Angle != null)
                    element.SetValue(RenderTransformAnimationProxy.AngleProperty, state.Angle.Value);

                if (state.Opacity != null)
                    element.SetValue(OpacityAnimationProxy.OpacityProperty, state.Opacity.Value);

                ArrangeElement(element, dispatch);
            }
        }

        #endregion

    }
}
