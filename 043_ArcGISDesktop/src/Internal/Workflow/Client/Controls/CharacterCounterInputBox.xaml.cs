/*
 * Backs a WPF user control whose visuals come from its XAML through InitializeComponent, with no
 * event handlers or logic of its own. It registers five dependency properties, each with a CLR
 * wrapper that only forwards to GetValue and SetValue. A hosting view can set or bind the text, a
 * button command, a flag, a maximum length and a height. Because the values live in the dependency
 * property system, defaults, styles and bindings resolve through these registrations rather than
 * through backing fields.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Controls
{
    /// <summary>
    /// Interaction logic for CharacterCounterInputBox.xaml
    /// </summary>
    internal partial class CharacterCounterInputBox : UserControl
    {
        public CharacterCounterInputBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is an empty string rather than null, so a new instance reads as empty text
        /// until something is bound.
        /// </summary>
        public static readonly DependencyProperty UserTextInputProperty =
            DependencyProperty.Register("UserTextInput", typeof(string), typeof(CharacterCounterInputBox), new UIPropertyMetadata(string.Empty));

        public string UserTextInput
        {
          get { return (string)GetValue(UserTextInputProperty); }
          set { SetValue(UserTextInputProperty, value); }
        }

        /// <summary>
        /// Typed as RelayCommand rather than ICommand, so only that class or a subclass can be
        /// assigned; the default is null.
        /// </summary>
        public static readonly DependencyProperty ButtonCommandProperty =
          DependencyProperty.Register("ButtonCommand", typeof(RelayCommand), typeof(CharacterCounterInputBox), new UIPropertyMetadata(null));

        public RelayCommand ButtonCommand
        {
            get { return (RelayCommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        public static readonly DependencyProperty IsCommentInputBoxProperty =
            DependencyProperty.Register("IsCommentInputBox", typeof(bool), typeof(CharacterCounterInputBox), new UIPropertyMetadata(false));

        public bool IsCommentInputBox
        {
            get { return(bool)GetValue(IsCommentInputBoxProperty); }
            set { SetValue(IsCommentInputBoxProperty, value); }
        }

        /// <summary>
        /// The limit is registered as a string with default "1000", not as a number, and nothing in
        /// this class parses it.
        /// </summary>
        public static readonly DependencyProperty MaxTextLengthProperty =
            DependencyProperty.Register("MaxTextLength", typeof(string), typeof(CharacterCounterInputBox), new UIPropertyMetadata("1000"));

        public string MaxTextLength
        {
            get { return (string)GetValue(MaxTextLengthProperty); }
            set { SetValue(MaxTextLengthProperty, value); }
        }


        /// <summary>
        /// Defaults to 60; since it is an int, fractional heights cannot be stored.
        /// </summary>
        public static readonly DependencyProperty InputHeightProperty =
             DependencyProperty.Register("InputHeight", typeof(int), typeof(CharacterCounterInputBox), new UIPropertyMetadata(60));

        public int InputHeight
        {
            get { return (int)GetValue(InputHeightProperty); }
            set { SetValue(InputHeightProperty, value); }
        }
    }
}
