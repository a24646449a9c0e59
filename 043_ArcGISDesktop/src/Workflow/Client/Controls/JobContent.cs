/*
 * A WPF user control that holds a job step's display state, such as text, an icon, a template and
 * several yes/no flags, in dependency properties so that XAML bindings, styles and code all read
 * and write one store. Each CLR property forwards to GetValue or SetValue without extra logic,
 * except the icon property, which accepts and returns text while storing an ImageSource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Workflow.Client.Controls
{
    internal partial class JobContent : UserControl
    {
        /// <summary>
        /// The registered type is ImageSource, not string, so XAML bindings to this property must
        /// supply an image; only the CLR wrapper below accepts text. The default metadata leaves
        /// the value null.
        /// </summary>
        public static readonly DependencyProperty StepIconProperty = DependencyProperty.Register(
            "StepIcon", typeof(ImageSource), typeof(JobContent), new UIPropertyMetadata()
            );

        /// <summary>
        /// The text properties default to an empty string rather than null, so bindings that show
        /// them get no null value until one is set explicitly.
        /// </summary>
        public static readonly DependencyProperty JobNameProperty = DependencyProperty.Register(
            "JobName", typeof(string), typeof(JobContent), new UIPropertyMetadata(string.Empty)
            );

        public static readonly DependencyProperty HelpTextProperty = DependencyProperty.Register(
            "HelpText", typeof(string), typeof(JobContent), new UIPropertyMetadata(string.Empty)
            );

        public static readonly DependencyProperty UserPromptProperty = DependencyProperty.Register(
            "UserPrompt", typeof(string), typeof(JobContent), new UIPropertyMetadata(string.Empty)
            );

        /// <summary>
        /// The flags default to false, so prompts are shown, commenting is off and no comment is
        /// required until a caller or binding sets them.
        /// </summary>
        public static readonly DependencyProperty HideStepPromptsProperty = DependencyProperty.Register(
            "HideStepPrompts", typeof(bool), typeof(JobContent), new UIPropertyMetadata(false)
            );

        public static readonly DependencyProperty ResizeCardConditionProperty = DependencyProperty.Register(
            "ResizeCardCondition", typeof(bool), typeof(JobContent), new UIPropertyMetadata(false)
            );

        /// <summary>
        /// Holds a DataTemplate that the control's markup can use to render the step's action; it
        /// stays null until one is assigned.
        /// </summary>
        public static readonly DependencyProperty StepActionProperty = DependencyProperty.Register(
            "StepAction", typeof(DataTemplate), typeof(JobContent), new UIPropertyMetadata()
            );

        public static readonly DependencyProperty CommentRequiredProperty = DependencyProperty.Register(
           "CommentRequired", typeof(bool), typeof(JobContent), new UIPropertyMetadata(false)
           );

        public static readonly DependencyProperty CanCommentProperty = DependencyProperty.Register(
            "CanComment", typeof(bool), typeof(JobContent), new UIPropertyMetadata(false)
            );

        public static readonly DependencyProperty StepCommentProperty = DependencyProperty.Register(
            "StepComment", typeof(string), typeof(JobContent), new UIPropertyMetadata(string.Empty)
            );

        /// <summary>
        /// InitializeComponent loads the companion XAML, and the markup's named elements and
        /// bindings to these properties exist only after it runs.
        /// </summary>
        public JobContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Code that sets this wrapper passes a string image location, while bindings in XAML
        /// bypass the wrapper and write the ImageSource-typed dependency property directly.
        /// </summary>
        public string StepIcon
        {
            get
            {
                // Returns the stored image's ToString text, or null when no image is set, so the
                // string read back is produced by the image object and need not match the string
                // that was assigned.
                return GetValue(StepIconProperty)?.ToString();
            }
            set
            {
                // A null value clears the icon without calling the converter. Any other string is
                // passed to ImageSourceConverter.ConvertFromString, which turns it into an
                // ImageSource before storing it.
                SetValue(StepIconProperty, value == null ? null : new ImageSourceConverter().ConvertFromString(value));
            }
        }

        public string JobName
        {
            get
            {
                return (string)GetValue(JobNameProperty);
            }
            set
            {
                SetValue(JobNameProperty, value);
            }
        }

        public string HelpText
        {
            get
            {
                return (string)GetValue(HelpTextProperty);
            }
            set
            {
                SetValue(HelpTextProperty, value);
            }
        }

        /// <summary>
        /// This typed wrapper casts the stored value directly, so a value of another type set
        /// through SetValue elsewhere would fail here.
        /// </summary>
        public DataTemplate StepAction
        {
            get
            {
                return (DataTemplate)GetValue(StepActionProperty);
            }
            set
            {
                SetValue(StepActionProperty, value);
            }
        }

        public string UserPrompt
        {
            get
            {
                return (string)GetValue(UserPromptProperty);
            }
            set
            {
                SetValue(UserPromptProperty, value);
            }
        }

        public string StepComment
        {
            get
            {
                return (string)GetValue(StepCommentProperty);
            }
            set
            {
                SetValue(StepCommentProperty, value);
            }
        }

        public bool HideStepPrompts
        {
            get
            {
                return (bool)GetValue(HideStepPromptsProperty);
            }
            set
            {
                SetValue(HideStepPromptsProperty, value);
            }
        }

        public bool CanComment
        {
            get
            {
                return (bool)GetValue(CanCommentProperty);
            }
            set
            {
                SetValue(CanCommentProperty, value);
            }
        }

        public bool CommentRequired
        {
            get
            {
                return (bool)GetValue(CommentRequiredProperty);
            }
            set
            {
                SetValue(CommentRequiredProperty, value);
            }
        }

        public bool ResizeCardCondition
        {
            get
            {
                return (bool)GetValue(ResizeCardConditionProperty);
            }
            set
            {
                SetValue(ResizeCardConditionProperty, value);
            }
        }
    }
}
