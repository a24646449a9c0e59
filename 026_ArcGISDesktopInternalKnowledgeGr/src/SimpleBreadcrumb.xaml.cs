/*
 * Renders a linked chain of Node objects, starting at RootNode and following each Next, as a row
 * of buttons separated by arrow images inside the breadcrumb items control. Any change to
 * RootNode, SelectedIndex or UpdateToggle rebuilds the whole row through BuildPath. Clicking a
 * button writes its position into SelectedIndex, which rebuilds the row again. Buttons after the
 * selected position are dimmed, and ButtonStyle changes are applied to existing buttons without a
 * rebuild.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class SimpleBreadcrumb : UserControl
    {

        /// <summary>
        /// Only the change matters, not the value: flipping it forces BuildPath to run even when
        /// RootNode and SelectedIndex are unchanged.
        /// </summary>
        public static readonly DependencyProperty UpdateToggleProperty =
            DependencyProperty.Register("UpdateToggle", typeof(bool), typeof(SimpleBreadcrumb),
                new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.AffectsRender, OnRefresh));


        /// <summary>
        /// New buttons take this style in BuildPath, and OnTextBoxStyleChanged restyles the
        /// existing ones.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(SimpleBreadcrumb),
                new FrameworkPropertyMetadata(((Style)(null)), FrameworkPropertyMetadataOptions.AffectsRender, OnTextBoxStyleChanged));

        public static readonly DependencyProperty RootNodeProperty =
            DependencyProperty.Register("RootNode", typeof(Node), typeof(SimpleBreadcrumb), new PropertyMetadata(null, OnHeadChanged));

        /// <summary>
        /// The default of -1 matches no button Tag, so nothing is dimmed. WPF calls the callback
        /// only when the value actually changes, so clicking the already selected button does not
        /// rebuild.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(SimpleBreadcrumb), new PropertyMetadata(-1, OnSelectedIndexChanged));

        public SimpleBreadcrumb()
        {
            InitializeComponent();
            // Lets bindings declared inside breadcrumb resolve against this control's properties.
            breadcrumb.DataContext = this;
        }

        public Style ButtonStyle
        {
            get
            {
                return (Style)GetValue(ButtonStyleProperty);
            }
            set { SetValue(ButtonStyleProperty, value); }
        }

        public bool UpdateToggle
        {
            get { return (bool)GetValue(UpdateToggleProperty); }
            set { SetValue(UpdateToggleProperty, value); }
        }

        static void OnRefresh(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SimpleBreadcrumb b)
            {
                b.BuildPath();
            }
        }

        private static void OnTextBoxStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SimpleBreadcrumb b)
            {
                // Arrow images are skipped by the Button test. A null new style clears the style
                // on every button.
                foreach (var item in b.breadcrumb.Items)
                {
                    if (item is Button button)
                        button.Style = e.NewValue as Style;
                }
            }
        }

        public Node RootNode
        {
            get { return (Node)GetValue(RootNodeProperty); }
            set
            {
                SetValue(RootNodeProperty, value);
            }
        }

        static void OnHeadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SimpleBreadcrumb b)
            {
                b.BuildPath();
            }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SimpleBreadcrumb b)
            {
                b.BuildPath();
            }
        }

        private void BuildPath()
        {
            try
            {
                int n = 0;
                // Detaches NodeClick from the old buttons before clearing, so discarded buttons no
                // longer write SelectedIndex.
                if (breadcrumb?.Items?.Count > 0)
                {
                    foreach (var item in breadcrumb?.Items)
                    {
                        if (item is Button button)
                            button.Click -= NodeClick;
                    }
                    breadcrumb.Items.Clear();
                }

                Button rootButton = new Button();
                // Relationship items are labelled with their Type instead of their Name. A null
                // RootNode still produces a root button, with null text.
                rootButton.Content = new TextBlock()
                {
                    Text = RootNode?.DetailsViewNamedObject?.Dataset == KnowledgeGraphItemType.Relationship ? RootNode?.DetailsViewNamedObject.Type : RootNode?.Name,
                    TextTrimming = TextTrimming.CharacterEllipsis
                };
                // NaN is WPF's Auto width, so each button sizes to its label.
                rootButton.Width = double.NaN;
                rootButton.Style = this.ButtonStyle;
                rootButton.Click += NodeClick;
                // Tags count buttons, not items, so arrows take no index: items [button, arrow,
                // button, arrow, button] carry Tags 0, 1, 2.
                rootButton.Tag = n;
                breadcrumb?.Items?.Add(rootButton);

                Node next = this.RootNode?.Next;
                // The root is never dimmed. With SelectedIndex 1 and four buttons, button 1 stays
                // opaque and then sets the flag, so buttons 2 and 3 get opacity 0.5.
                bool isAfterSelected = n == this.SelectedIndex;

                while (next != null)
                {
                    // Any ConnectWithRelationship value other than true picks the second arrow.
                    // FindResource throws for a missing key, which the catch below absorbs and
                    // leaves a partly built row.
                    var arrow = next.ConnectWithRelationship == true ? Application.Current.FindResource("GenericBlackRightArrowNoTail16") : 
                              Application.Current.FindResource("ProvenanceBreadcrumbArrow16");
                    Image linkImage = new Image { Height = 8, Width = 8 };
                    linkImage.Source = arrow as ImageSource;
                    breadcrumb?.Items?.Add(linkImage);
                    n = n + 1;
                    Button button = new Button();
                    button.Content = new TextBlock()
                    {
                        Text = next?.DetailsViewNamedObject?.Dataset == KnowledgeGraphItemType.Relationship ? next?.DetailsViewNamedObject.Type : next?.Name,
                        TextTrimming = TextTrimming.CharacterEllipsis
                    };
                    button.Width = double.NaN;
                    button.Style = this.ButtonStyle;
                    button.Opacity = isAfterSelected == true ? 0.5 : 1;
                    button.Click += NodeClick;
                    button.Tag = n;
                    breadcrumb?.Items?.Add(button);

                    // Once set, the flag stays true for every later button.
                    if (!isAfterSelected)
                        isAfterSelected = n == SelectedIndex;

                    next = next.Next;
                }
            }
            catch(Exception ex)
            {
                // Errors are only traced, not rethrown, so the row keeps whatever was added before
                // the failure.
                System.Diagnostics.Trace.WriteLine("Failed in BuildPath - " + ex.Message.ToString());
            }
        }

        private void NodeClick(object sender, RoutedEventArgs e)
        {
            // Tag always holds the int assigned in BuildPath.
            int clickedIndex = (int)((Button)sender).Tag;
            SelectedIndex = clickedIndex;
        }

    }

}
