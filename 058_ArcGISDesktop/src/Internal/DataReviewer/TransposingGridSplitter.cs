/*
 * A GridSplitter that manages two panes of its parent Grid. It can collapse either pane, restore
 * the sizes saved before the collapse, and transpose the whole Grid between stacked rows and
 * side-by-side columns. OnApplyTemplate does one-time setup: it binds panes 0 and 2 through
 * SetTargetComponents, fetches the template buttons and hooks clicks, drag completion and pane
 * size changes. Pane sizes are written as star lengths on the definitions UseHorizontally selects.
 * The left pane's share goes to SplitterPercentage and LastSplitterPercentage, and the first size
 * read on a laid-out Grid applies stored shares once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
    /// <summary>
    /// These names are the ones ObtainComponents looks up; a template without a part leaves that
    /// property null.
    /// </summary>
    [TemplatePart(Name = HorizontalUpButtonElement, Type = typeof(Button))]
    [TemplatePart(Name = HorizontalDownButtonElement, Type = typeof(Button))]
    [TemplatePart(Name = HorizontalToggleButtonElement, Type = typeof(RadioButton))]
    [TemplatePart(Name = HorizontalNoToggleButtonElement, Type = typeof(RadioButton))]
    [TemplatePart(Name = HorizontalSpacerElement, Type = typeof(Rectangle))]
    [TemplatePart(Name = VerticalLeftButtonElement, Type = typeof(Button))]
    [TemplatePart(Name = VerticalRightButtonElement, Type = typeof(Button))]
    [TemplatePart(Name = VerticalToggleButtonElement, Type = typeof(RadioButton))]
    [TemplatePart(Name = VerticalNoToggleButtonElement, Type = typeof(RadioButton))]
    [TemplatePart(Name = VerticalSpacerElement, Type = typeof(Rectangle))]
    public class TransposingGridSplitter : GridSplitter
    {
        #region Template Parts

        private Button VerticalRightButton { get; set; }

        private Button VerticalLeftButton { get; set; }

        private Button HorizontalUpButton { get; set; }

        private Button HorizontalDownButton { get; set; }

        private RadioButton HorizontalToggleButton { get; set; }

        private RadioButton HorizontalNoToggleButton { get; set; }

        private RadioButton VerticalToggleButton { get; set; }

        private RadioButton VerticalNoToggleButton { get; set; }

        private Rectangle HorizontalSpacerRectangle { get; set; }

        private Rectangle VerticalSpacerRectangle { get; set; }
        #endregion

        #region Other Members
        /// <summary>
        /// True until the first OnApplyTemplate, so the setup there runs once even if the template
        /// is applied again.
        /// </summary>
        private bool InitialLayout { get; set; }

        /// <summary>
        /// Set from the toggle argument of SetTargetComponents.
        /// </summary>
        private bool FlipFirst { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// One-shot flag for GetActualPanelSize: while true, the first read that finds a non-zero
        /// total size applies the stored percentages, then clears it.
        /// </summary>
        bool _initSplitterPercentage = true;
        /// <summary>
        /// Starts with the 10 and 15 star defaults; SetTargetComponents replaces them once it
        /// accepts the panes.
        /// </summary>
        public TransposingGridSplitter()
        {
            DefaultLeftSize = _DefaultLeftSize;
            DefaultRightSize = _DefaultRightSize;
            InitialLayout = true;
        }


        #endregion


        #region Helper Methods

        /// <summary>
        /// The as casts yield null when the template lacks a part or gives it another type.
        /// </summary>
        private void ObtainComponents()
        {
            HorizontalUpButton = GetTemplateChild(HorizontalUpButtonElement) as Button;
            HorizontalDownButton = GetTemplateChild(HorizontalDownButtonElement) as Button;
            HorizontalToggleButton = GetTemplateChild(HorizontalToggleButtonElement) as RadioButton;
            HorizontalNoToggleButton = GetTemplateChild(HorizontalNoToggleButtonElement) as RadioButton;
            HorizontalSpacerRectangle = GetTemplateChild(HorizontalSpacerElement) as Rectangle;
            VerticalLeftButton = GetTemplateChild(VerticalLeftButtonElement) as Button;
            VerticalRightButton = GetTemplateChild(VerticalRightButtonElement) as Button;
            VerticalToggleButton = GetTemplateChild(VerticalToggleButtonElement) as RadioButton;
            VerticalNoToggleButton = GetTemplateChild(VerticalNoToggleButtonElement) as RadioButton;
            VerticalSpacerRectangle = GetTemplateChild(VerticalSpacerElement) as Rectangle;
        }

        /// <summary>
        /// Both up/left buttons share OnLeftEvent and both down/right buttons share OnRightEvent,
        /// so one pair of handlers serves either orientation. The six parts wired here are
        /// dereferenced directly, so the template is expected to contain them.
        /// </summary>
        private void AddInitialEventHandlers()
        {
            HorizontalUpButton.Click += OnLeftEvent;
            HorizontalDownButton.Click += OnRightEvent;
            HorizontalToggleButton.Click += OnHorizontalToggleButtonClick;
            VerticalLeftButton.Click += OnLeftEvent;
            VerticalRightButton.Click += OnRightEvent;
            VerticalToggleButton.Click += OnVerticalToggleButtonClick;
        }

        /// <summary>
        /// Any actual size above zero counts as not collapsed; OnLeftEvent and OnRightEvent read
        /// these flags to choose between collapse and expand.
        /// </summary>
        private void OnLeftComponentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            IsNotLeftCollapsed = (ActualLeftComponentSize > 0.0);
        }

        /// <summary>
        /// Mirror of the left handler for the right pane's flag.
        /// </summary>
        private void OnRightComponentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            IsNotRightCollapsed = (ActualRightComponentSize > 0.0);
        }
        #endregion

        #region Overridden Members
        /// <summary>
        /// The first call binds the panes at indices 0 and 2 of the parent Grid with the default
        /// sizes. If that binding fails, Grid stays unset and no drag or pane size handlers are
        /// attached.
        /// </summary>
        public override void OnApplyTemplate()
        {

            base.OnApplyTemplate();

            if (this.InitialLayout)
            {
                //set the target size and obtain the template parts
                this.SetTargetComponents(0, 2, _DefaultLeftSize, _DefaultRightSize);
                this.InitialLayout = false;
                this.ObtainComponents();
                this.AddInitialEventHandlers();
                if (Grid != null)
                {
                    // Saving sizes on drag completion lets a later expand return to the dragged
                    // layout.
                    this.DragCompleted += OnSplitterCompleted;
                    // Children are read from the visual tree at the indices SetTargetComponents
                    // checked.
                    FrameworkElement left = VisualTreeHelper.GetChild(Grid, this.LeftGridIndex) as FrameworkElement;
                    if (left != null)
                    {
                        left.SizeChanged += OnLeftComponentSizeChanged;
                    }
                    FrameworkElement right = VisualTreeHelper.GetChild(Grid, this.RightGridIndex) as FrameworkElement;
                    if (right != null)
                    {
                        right.SizeChanged += OnRightComponentSizeChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the buttons as 12-unit squares and stretches the spacer along the splitter. Its
        /// length is the available length minus 48, but never below 12: a width of 300 gives 252, a
        /// width of 50 gives 12. An infinite available length is first replaced by the parent's
        /// actual length, and that adjusted size is also what the base measure receives.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // A zero width or height skips the part sizing and measures as given.
            if (availableSize.Width > 0 && availableSize.Height > 0)
            {
                //set the size of the buttons and spacers according to the direction of the toolbar
                if (UseHorizontally)
                {
                    if (this.HorizontalDownButton != null)
                    {
                        this.HorizontalDownButton.Width = ButtonSize;
                        this.HorizontalDownButton.Height = ButtonSize;
                    }
                    if (this.HorizontalUpButton != null)
                    {
                        this.HorizontalUpButton.Width = ButtonSize;
                        this.HorizontalUpButton.Height = ButtonSize;
                    }
                    if (this.HorizontalSpacerRectangle != null)
                    {
                        this.HorizontalSpacerRectangle.Height = ButtonSize;
                        if (Double.IsInfinity(availableSize.Width))
                        {
                            availableSize.Width = (VisualTreeHelper.GetParent(this) as FrameworkElement).ActualWidth;
                        }
                        this.HorizontalSpacerRectangle.Width = Math.Max(availableSize.Width - 48, ButtonSize);
                    }
                }
                else
                {
                    if (this.VerticalLeftButton != null)
                    {
                        this.VerticalLeftButton.Width = ButtonSize;
                        this.VerticalLeftButton.Height = ButtonSize;
                    }
                    if (this.VerticalRightButton != null)
                    {
                        this.VerticalRightButton.Width = ButtonSize;
                        this.VerticalRightButton.Height = ButtonSize;
                    }
                    if (this.VerticalSpacerRectangle != null)
                    {
                        this.VerticalSpacerRectangle.Width = ButtonSize;
                        if (Double.IsInfinity(availableSize.Height))
                        {
                            availableSize.Height = (VisualTreeHelper.GetParent(this) as FrameworkElement).ActualHeight;
                        }
                        this.VerticalSpacerRectangle.Height = Math.Max(availableSize.Height - 48, ButtonSize);
                    }
                }
            }
            return base.MeasureOverride(availableSize);
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// The left/up button collapses the left pane while the right pane is showing; when the
        /// right pane is collapsed, the same button restores the saved sizes instead.
        /// </summary>
        private void OnLeftEvent(object sender, RoutedEventArgs e)
        {
            if (IsNotRightCollapsed)
            {
                DoLeftCollapse();
            }
            else
            {
                DoLeftExpand();
            }
        }

        /// <summary>
        /// The right/down button collapses the right pane while the left is showing, and restores
        /// the saved sizes when the left is collapsed.
        /// </summary>
        private void OnRightEvent(object sender, RoutedEventArgs e)
        {
            if (IsNotLeftCollapsed)
            {
                DoRightCollapse();
            }
            else
            {
                DoRightExpand();
            }
        }

        /// <summary>
        /// Flips the orientation, transposes the layout, and inverts the checked state of whichever
        /// no-toggle radio buttons the template supplied.
        /// </summary>
        internal void Toggle()
        {
            UseHorizontally = !UseHorizontally;
            UpdateOrientation();
            if (HorizontalNoToggleButton != null)
                HorizontalNoToggleButton.IsChecked = !HorizontalNoToggleButton.IsChecked;
            if (VerticalNoToggleButton != null)
                VerticalNoToggleButton.IsChecked = !VerticalNoToggleButton.IsChecked;
        }

        /// <summary>
        /// UseHorizontally must already hold the target orientation, since TransposeLayout builds
        /// the layout it names. The Grid is transposed only once it is known, but the splitter's
        /// own alignments are swapped in either case.
        /// </summary>
        internal void UpdateOrientation()
        {
            if (this.Grid != null)
            {
                TransposeLayout();
            }
            TransposeSplitter();
        }

        /// <summary>
        /// Switches to the stacked-rows layout: UseHorizontally is set to true before transposing.
        /// This handler expects HorizontalNoToggleButton to be present in the template.
        /// </summary>
        internal void OnVerticalToggleButtonClick(object sender, RoutedEventArgs e)
        {
            UseHorizontally = true;
            if (this.Grid != null)
            {
                TransposeLayout();
            }
            TransposeSplitter();
            HorizontalNoToggleButton.IsChecked = true;
        }

        /// <summary>
        /// Switches to the side-by-side columns layout, setting UseHorizontally to false before
        /// transposing; it expects VerticalNoToggleButton in the template.
        /// </summary>
        internal void OnHorizontalToggleButtonClick(object sender, RoutedEventArgs e)
        {
            UseHorizontally = false;
            if (this.Grid != null)
            {
                TransposeLayout();
            }
            TransposeSplitter();
            VerticalNoToggleButton.IsChecked = true;
        }

        /// <summary>
        /// Swaps the horizontal and vertical alignments of the GridSplitter.
        /// </summary>
        private void TransposeSplitter()
        {
            // The enum casts work by numeric value. Left/Top, Center/Center, Right/Bottom and
            // Stretch/Stretch share values, so a splitter stretched along one axis stays stretched
            // along the other.
            HorizontalAlignment tempAlign = base.HorizontalAlignment;
            base.HorizontalAlignment = (HorizontalAlignment)base.VerticalAlignment;
            base.VerticalAlignment = (VerticalAlignment)tempAlign;
        }
        #endregion

        #region SetTargetComponents
        //default size properties
        private Grid Grid { get; set; }

        /// <summary>
        /// LeftGridIndex always holds the smaller of the two indices SetTargetComponents accepted,
        /// and RightGridIndex the larger.
        /// </summary>
        private int LeftGridIndex { get; set; }

        private int RightGridIndex { get; set; }

        /// <summary>
        /// The star weights a collapse gives to the pane that stays open: DefaultLeftSize when the
        /// right pane collapses, DefaultRightSize when the left does.
        /// </summary>
        private double DefaultLeftSize { get; set; }

        private double DefaultRightSize { get; set; }

        /// <summary>
        /// Sets the two panels that will be controlled by this splitter and their sizes.
        /// </summary>
        /// <param name="index1">The first of the two panels that will be controlled (in either order).</param>
        /// <param name="index2">The second of the two panels that will be controlled (in either order).</param>
        /// <param name="defaultSize1">The size of the first target that it will be collapsed to from the other panel. If the sizes are switched then it is applied to the second target.</param>
        /// <param name="defaultSize2">The size of the second target that it will be collapsed to from the other panel. If the sizes are switched then it is applied to the first target.</param>
        /// <param name="toggle">Determines whether it is currently flipped or not.</param>
        /// <returns>Success state encoded into an int.</returns>


        public int SetTargetComponents(int index1, int index2,
          double defaultSize1 = _DefaultLeftSize, double defaultSize2 = _DefaultRightSize, bool toggle = false)
        {
            // Return codes: 0 success; 1 for an out-of-range or equal index, or a child that is
            // not a FrameworkElement; 2 when the parent is not a Grid; 3 for a non-positive size.
            // FlipFirst is set before any check, and nothing else is stored unless every check
            // passes.
            FlipFirst = toggle;

            Grid parent = this.Parent as Grid;
            if (parent == null)
                return 2;

            int tempIndex1 = index1;
            int tempIndex2 = index2;
            double leftSize = defaultSize1;
            double rightSize = defaultSize2;

            // Indices are sorted so the lower one is the left pane, and each size follows its
            // pane: (2, 0, 10, 15) gives left index 0 with size 15 and right index 2 with size 10.
            if (index1 > index2)
            {
                tempIndex1 = index2;
                tempIndex2 = index1;
                leftSize = defaultSize2;
                rightSize = defaultSize1;
            }

            // Because the pair is ordered, the smaller index needs only the lower bound and the
            // larger only the upper bound.
            if (tempIndex1 < 0 || tempIndex1 == tempIndex2 || tempIndex2 >= parent.Children.Count)
            {
                return 1;
            }

            FrameworkElement left = VisualTreeHelper.GetChild(parent, tempIndex1) as FrameworkElement;
            FrameworkElement right = VisualTreeHelper.GetChild(parent, tempIndex2) as FrameworkElement;
            if (left == null || right == null)
            {
                return 1;
            }

            if (leftSize <= 0 || rightSize <= 0)
            {
                return 3;
            }

            this.Grid = parent;
            this.LeftGridIndex = tempIndex1;
            this.RightGridIndex = tempIndex2;
            this.DefaultLeftSize = leftSize;
            this.DefaultRightSize = rightSize;

            return 0;
        }
        #endregion
        #region Collapsing/Expanding

        /// <summary>
        /// True when the saved sizes came from a drag rather than a collapse; the expand methods
        /// replace a zero pane in drag-saved sizes with the defaults.
        /// </summary>
        private bool SplitterCausedLastResize { get; set; }

        private double LastLeftSize { get; set; }

        private double LastRightSize { get; set; }

        /// <summary>
        /// Write-only: stores a star length on the left pane's row or column, so values are weights
        /// relative to the other pane, not pixels.
        /// </summary>
        private double LeftComponentSize { set { this.SetPanelSize(this.LeftGridIndex, value); } }

        private double RightComponentSize { set { this.SetPanelSize(this.RightGridIndex, value); } }

        /// <summary>
        /// Reading this can transpose the Grid and apply stored percentages through
        /// GetActualPanelSize, so it is more than a plain read.
        /// </summary>
        private double ActualLeftComponentSize { get { return this.GetActualPanelSize(this.LeftGridIndex); } }

        private double ActualRightComponentSize { get { return this.GetActualPanelSize(this.RightGridIndex); } }


        /// <summary>
        /// Records the actual sizes for a later expand and publishes the left pane's share: left
        /// 200 and right 300 give 0.4 for both SplitterPercentage and LastSplitterPercentage.
        /// </summary>
        private void SavePanelSizes()
        {
            this.LastLeftSize = this.ActualLeftComponentSize;
            this.LastRightSize = this.ActualRightComponentSize;
            this.SplitterPercentage = this.ActualLeftComponentSize / (this.ActualLeftComponentSize + this.ActualRightComponentSize);
            this.LastSplitterPercentage = this.SplitterPercentage;
        }

        private void DoLeftCollapse()
        {
            // Clearing the flag marks the saved sizes as coming from a collapse, so the next
            // expand uses them as they are. The sizes are saved before the left pane is zeroed;
            // the right pane gets its default weight and the percentage becomes 0.
            this.SplitterCausedLastResize = false;
            this.SavePanelSizes();

            this.LeftComponentSize = 0;
            this.RightComponentSize = this.DefaultRightSize;
            this.SplitterPercentage = 0.0;
        }

        private void DoRightCollapse()
        {
            // Same steps as the left collapse with the panes swapped; the percentage becomes 1.
            this.SplitterCausedLastResize = false;
            this.SavePanelSizes();

            this.LeftComponentSize = this.DefaultLeftSize;
            this.RightComponentSize = 0;
            this.SplitterPercentage = 1.0;
        }

        private void DoLeftExpand()
        {
            // After a drag that ended with the right pane at 0, there is no useful last size, so both
            // panes fall back to the default star ratio.
            if (this.SplitterCausedLastResize && this.LastRightSize <= 0)
            {
                this.LastLeftSize = this.DefaultLeftSize;
                this.LastRightSize = this.DefaultRightSize;
            }
            // Cleared so that another expand without a new drag uses the saved sizes without a
            // fallback.
            this.SplitterCausedLastResize = false;

            // Saved actual sizes are written back as star weights, which keeps their ratio: 200
            // and 300 restore a 2:3 split and set both percentages to 0.4.
            this.LeftComponentSize = this.LastLeftSize;
            this.RightComponentSize = this.LastRightSize;
            this.SplitterPercentage = this.LastLeftSize / (this.LastLeftSize + this.LastRightSize);
            this.LastSplitterPercentage = this.SplitterPercentage;
        }
        /// <summary>
        /// Lays the grid out for <see cref="UseHorizontally"/>; with restoreLastSizes the sizes that an
        /// expand goes back to are taken from <see cref="LastSplitterPercentage"/> (as the views set it
        /// from their saved settings before calling this), in the default sizes' star scale.
        /// </summary>
        public void OrientationSetup(bool restoreLastSizes)
        {
            // Transposed only when the grid is still laid out the other way (as a size read checks).
            if (this.Grid != null && ((this.UseHorizontally && Grid.RowDefinitions.Count == 0)
              || (!this.UseHorizontally && Grid.ColumnDefinitions.Count == 0)))
            {
                UpdateOrientation();
            }
            // Only a share strictly between 0 and 1 is used. With the 10 and 15 defaults the total
            // is 25, so 0.4 gives last sizes 10 and 15. The panes are not resized here; the values
            // wait for the next expand.
            if (restoreLastSizes && LastSplitterPercentage > 0 && LastSplitterPercentage < 1)
            {
                double total = this.DefaultLeftSize + this.DefaultRightSize;
                this.LastLeftSize = total * LastSplitterPercentage;
                this.LastRightSize = total * (1.0 - LastSplitterPercentage);
            }
        }

        /// <summary>
        /// Mirror of DoLeftExpand for the right/down button: it falls back to the defaults only
        /// when a drag ended with the left pane at 0.
        /// </summary>
        public void DoRightExpand()
        {
            if (this.SplitterCausedLastResize && this.LastLeftSize <= 0)
            {
                this.LastLeftSize = this.DefaultLeftSize;
                this.LastRightSize = this.DefaultRightSize;
            }
            this.SplitterCausedLastResize = false;

            this.LeftComponentSize = this.LastLeftSize;
            this.RightComponentSize = this.LastRightSize;
            this.SplitterPercentage = this.LastLeftSize / (this.LastLeftSize + this.LastRightSize);
            this.LastSplitterPercentage = this.SplitterPercentage;
        }


        /// <summary>
        /// Handles DragCompleted events by saving the current panel sizes and updating the SplitterPercentage property.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSplitterCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Marking the resize as drag-caused lets a later expand replace a zero pane in these
            // sizes with the defaults.
            this.SplitterCausedLastResize = true;
            this.SavePanelSizes();
        }

        #endregion

        #region Toggling Code


        /// <summary>
        /// Gets the percentage of the available space being
        /// allocated to the left pane.
        /// </summary>
        /// <value></value>
        public double SplitterPercentage
        {
            get
            {
                return (double)GetValue(SplitterPercentageProperty);
            }
            set
            {
                SetValue(SplitterPercentageProperty, value);
            }
        }

        /// <summary>
        /// Gets the percentage of the available space 
        /// allocated to the left pane when it was last !0
        /// </summary>
        /// <value></value>
        public double LastSplitterPercentage
        {
            get
            {
                return (double)GetValue(LastSplitterPercentageProperty);
            }
            set
            {
                SetValue(LastSplitterPercentageProperty, value);
            }
        }

        /// <summary>
        /// Changes the size of the left or right component.
        /// </summary>
        /// <param name="i">The index of the component to be changed.</param>
        /// <param name="d">The new size of the component.</param>
        private void SetPanelSize(int i, double d)
        {
            // Always a star length, so d is a weight relative to the other pane. Rows are used
            // when UseHorizontally is true and columns otherwise; index i must exist in that
            // collection.
            if (this.UseHorizontally)
            {
                this.Grid.RowDefinitions[i].Height = new GridLength(d, GridUnitType.Star);
            }
            else
            {
                this.Grid.ColumnDefinitions[i].Width = new GridLength(d, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Gets one of the sizes of the GridSplitter's panels(in the direction that it is acting towards).
        /// </summary>
        /// <param name="i">The index of the panel.</param>
        /// <returns>The actual size of the panel.</returns>
        private double GetActualPanelSize(int i)
        {
            // A Grid with no definitions in the current direction is transposed first, so reading
            // a size can change the layout.
            if ((this.UseHorizontally && Grid.RowDefinitions.Count == 0)
              || (!this.UseHorizontally && Grid.ColumnDefinitions.Count == 0))
            {
                UpdateOrientation();
            }
            // Runs once, on the first read where the two panes have a non-zero total. With total
            // 500 and SplitterPercentage 0.4, the panes become 200 and 300 stars;
            // LastSplitterPercentage 0.6 gives saved sizes 300 and 200. A LastSplitterPercentage
            // of 0 leaves the panes as they are but still clears the flag.
            if (_initSplitterPercentage)
            {
                double total = (this.UseHorizontally)
                    ?  Grid.RowDefinitions[LeftGridIndex].ActualHeight + Grid.RowDefinitions[RightGridIndex].ActualHeight
                    : Grid.ColumnDefinitions[LeftGridIndex].ActualWidth + Grid.ColumnDefinitions[RightGridIndex].ActualWidth;
                if (total > 0)
                {
                    _initSplitterPercentage = false;
                    if (SplitterPercentage >= 0 && LastSplitterPercentage > 0)
                    {
                        LastLeftSize = total * LastSplitterPercentage;
                        LastRightSize = total * (1.0 - LastSplitterPercentage);
                        LeftComponentSize = total * SplitterPercentage;
                        RightComponentSize = total * (1.0 - SplitterPercentage);
                    }
                }
            }
            // ActualHeight and ActualWidth come from the last layout pass, so sizes written just
            // above show up only after the next layout.
            return (this.UseHorizontally)
                ? Grid.RowDefinitions[i].ActualHeight
                : Grid.ColumnDefinitions[i].ActualWidth;
        }


        /// <summary>
        /// Changes the layout to a horizontal one.
        /// </summary>
        private void SwitchToHorizontalLayout()
        {
            //transfer RowDefinitions to ColumnDefinitions
            foreach (RowDefinition row in Grid.RowDefinitions)
            {
                // Each row becomes a column of the same unit type, weighted by its actual height;
                // star rows 200 and 300 high become columns of 200* and 300*, keeping their
                // proportions.
                GridLength newLength = new GridLength(row.ActualHeight, row.Height.GridUnitType);
                ColumnDefinition column = new ColumnDefinition() { Width = newLength };
                Grid.ColumnDefinitions.Add(column);
            }
            //transfer each element's row to column
            foreach (object item in Grid.Children)
            {
                // Children that are not UIElements are skipped; each element's row index becomes
                // its column index and its row is reset to 0.
                UIElement element = item as UIElement;
                if (element != null)
                {
                    int column = Grid.GetRow(element);
                    Grid.SetRow(element, 0);
                    Grid.SetColumn(element, column);
                }
            }
            //remove unused RowDefinitions
            if (Grid.RowDefinitions.Count > 0)
            {
                // Rows are removed only after their actual heights were read into the new columns.
                Grid.RowDefinitions.RemoveRange(0, Grid.RowDefinitions.Count);
            }
        }

        /// <summary>
        /// Changes the layout to a vertical one.
        /// </summary>
        private void SwitchToVerticalLayout()
        {
            //transfer ColumnDefinitions to RowDefinitions
            foreach (ColumnDefinition column in Grid.ColumnDefinitions)
            {
                // Each column becomes a row of the same unit type, weighted by its actual width,
                // so star proportions carry over.
                GridLength newLength = new GridLength(column.ActualWidth, column.Width.GridUnitType);
                RowDefinition row = new RowDefinition() { Height = newLength };
                Grid.RowDefinitions.Add(row);
            }
            //transfer each element's column to row
            foreach (object item in Grid.Children)
            {
                // Each element's column index becomes its row index and its column is reset to 0.
                UIElement element = item as UIElement;
                if (element != null)
                {
                    int row = Grid.GetColumn(element);
                    Grid.SetRow(element, row);
                    Grid.SetColumn(element, 0);
                }
            }
            //remove unused ColumnDefinitions
            if (Grid.ColumnDefinitions.Count > 0)
            {
                // Columns are removed only after their widths were copied into the new rows.
                Grid.ColumnDefinitions.RemoveRange(0, Grid.ColumnDefinitions.Count);
            }
        }

        /// <summary>
        /// Switches the layout between vertical and horizontal.
        /// </summary>
        private void TransposeLayout()
        {
            //swap Width and Height (due to styling, must be done first)
            double tempSize = this.Width;
            this.Width = this.Height;
            this.Height = tempSize;
            //transpose the layout
            if (this.UseHorizontally)
            {
                // UseHorizontally already names the target layout: true builds rows with the panes
                // stacked, false builds columns.
                this.SwitchToVerticalLayout();
            }
            else
            {
                this.SwitchToHorizontalLayout();
            }
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// True stacks the panes in rows; false puts them side by side in columns. Setting it alone
        /// transposes nothing; Toggle, UpdateOrientation or OrientationSetup do that.
        /// </summary>
        public bool UseHorizontally
        {
            get { return (bool)GetValue(UseHorizontallyProperty); }
            set { SetValue(UseHorizontallyProperty, value); }
        }

        /// <summary>
        /// Defaults to true, the rows layout.
        /// </summary>
        public static readonly DependencyProperty UseHorizontallyProperty =
            DependencyProperty.Register("UseHorizontally", typeof(bool), typeof(TransposingGridSplitter), new FrameworkPropertyMetadata(true));


        /// <summary>
        /// The left pane's share of the two panes' space: 0 after a left collapse, 1 after a right
        /// collapse; it starts at 0.
        /// </summary>
        public static readonly DependencyProperty SplitterPercentageProperty =
            DependencyProperty.Register("SplitterPercentage", typeof(double), typeof(TransposingGridSplitter), new FrameworkPropertyMetadata(0.0));


        /// <summary>
        /// The share saved by the last drag, collapse or expand. OrientationSetup and
        /// GetActualPanelSize restore sizes from it only when it is above 0, and 0 is the default.
        /// </summary>
        public static readonly DependencyProperty LastSplitterPercentageProperty =
            DependencyProperty.Register("LastSplitterPercentage", typeof(double), typeof(TransposingGridSplitter), new FrameworkPropertyMetadata(0.0));


        /// <summary>
        /// Updated by the left pane's SizeChanged; it stays false until the first size change.
        /// </summary>
        public bool IsNotLeftCollapsed
        {
            get { return (bool)GetValue(IsNotLeftCollapsedProperty); }
            set { SetValue(IsNotLeftCollapsedProperty, value); }
        }

        public static readonly DependencyProperty IsNotLeftCollapsedProperty =
            DependencyProperty.Register("IsNotLeftCollapsed", typeof(bool), typeof(TransposingGridSplitter), new FrameworkPropertyMetadata(false));


        /// <summary>
        /// Updated by the right pane's SizeChanged; it stays false until the first size change.
        /// </summary>
        public bool IsNotRightCollapsed
        {
            get { return (bool)GetValue(IsNotRightCollapsedProperty); }
            set { SetValue(IsNotRightCollapsedProperty, value); }
        }

        public static readonly DependencyProperty IsNotRightCollapsedProperty =
            DependencyProperty.Register("IsNotRightCollapsed", typeof(bool), typeof(TransposingGridSplitter), new FrameworkPropertyMetadata(false));
        #endregion

        #region Initialization

        /// <summary>
        /// Points the default style key at this type so its own theme style, with the named parts,
        /// is used instead of GridSplitter's.
        /// </summary>
        static TransposingGridSplitter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransposingGridSplitter), new FrameworkPropertyMetadata(typeof(TransposingGridSplitter)));
        }
        #endregion

        #region PaneSplitter Constants
        private const string HorizontalUpButtonElement = "HorizontalUpButton";
        private const string HorizontalDownButtonElement = "HorizontalDownButton";
        private const string HorizontalToggleButtonElement = "HorizontalToggleButton";
        private const string HorizontalNoToggleButtonElement = "HorizontalNoToggleButton";
        private const string HorizontalSpacerElement = "HorizontalSpacerRectangle";
        private const string VerticalLeftButtonElement = "VerticalLeftButton";
        private const string VerticalRightButtonElement = "VerticalRightButton";
        private const string VerticalToggleButtonElement = "VerticalToggleButton";
        private const string VerticalNoToggleButtonElement = "VerticalNoToggleButton";
        private const string VerticalSpacerElement = "VerticalSpacerRectangle";
        /// <summary>
        /// Side of each square button and the spacer's minimum length.
        /// </summary>
        private const double ButtonSize = 12;

        /// <summary>
        /// Default star weights, a 2:3 split, used by the constructor, OnApplyTemplate and the
        /// SetTargetComponents default arguments.
        /// </summary>
        private const double _DefaultLeftSize = 10;
        private const double _DefaultRightSize = 15;
        #endregion
    }
}
