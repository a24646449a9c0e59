/*
 * Code-behind for a user control that exposes a title, notes text and a severity choice as
 * dependency properties, so they can be bound from outside and edited by the XAML inside. The
 * constructor points the layout root's DataContext at the control itself, which lets the inner
 * bindings read these properties while the control's own DataContext stays whatever its parent
 * supplies.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for ResultDetailsView.xaml
    /// </summary>
    internal partial class ResultDetailsView : UserControl
    {
        #region Constructor
        public ResultDetailsView()
        {
            InitializeComponent();
            ResultDetailsLayoutRoot.DataContext = this;
        }
        #endregion //Constructor

        #region Properties
        
        /// <summary>
        /// Title and Notes default to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ResultDetailsView), new PropertyMetadata(""));
        public string Title
        {
            get
            {
              return (string)GetValue(TitleProperty);
            }
            set
            {
              SetValue(TitleProperty, value);
            }
        }

        public static readonly DependencyProperty NotesProperty = DependencyProperty.Register("Notes", typeof(string), typeof(ResultDetailsView), new PropertyMetadata(""));
        public string Notes
        {
            get
            {
                return (string)GetValue(NotesProperty);
            }
            set
            {
                SetValue(NotesProperty, value);
            }
        }

        /// <summary>
        /// Offers severity levels 1 through 5; SelectedSeverityLevel defaults to 3, so the initial
        /// selection is one of the offered values.
        /// </summary>
        private List<int> _severityList = new List<int>() { 1, 2, 3, 4, 5 };
        public List<int> SeverityList => _severityList;

        public static readonly DependencyProperty SelectedSeverityLevelProperty = DependencyProperty.Register("SelectedSeverityLevel", typeof(int), typeof(ResultDetailsView), new PropertyMetadata(3));
      public int SelectedSeverityLevel
        {
            get
            {
                return (int)GetValue(SelectedSeverityLevelProperty);
            }
            set
            {
                SetValue(SelectedSeverityLevelProperty, value);
            }
        }
        #endregion //Properties
    }
}
