/*
 * Drives a template picker drop-down whose list mixes action entries with the user's settings
 * templates: three template actions and a separator, then the templates themselves, then a
 * separator and an organize action. The list is rebuilt as a CompositeCollection once the control
 * has loaded and whenever the template collection object is replaced. Picking an action changes
 * CurrentTemplateIndex, whose change callback maps the position back to its entry, runs the
 * entry's command and then puts the selection back on a template. Property changes on the current
 * template start a short timer whose tick re-raises IsEnabled on the action entries, so their
 * enabled state follows the template.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for TemplateComboBox.xaml
    /// </summary>
    internal partial class TemplateComboBox : UserControl
    {
        #region constructor and event handlers

        public TemplateComboBox()
        {
            InitializeComponent();
            IsVisibleChanged += On_IsVisibleChanged;
            // Building the list needs IsLoaded, so the first build and the creation of the refresh
            // timer wait for the Loaded event.
            Loaded += TemplateComboBox_Loaded;
        }

        private void On_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region combobox composite collection and updating code

        private void TemplateComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked at once so any later Loaded event neither rebuilds the list from here nor
            // creates a second timer.
            this.Loaded -= TemplateComboBox_Loaded;

            generateComboBoxItems();

            // This DispatcherTimer constructor starts the timer, so the action entries' IsEnabled
            // is refreshed once 300 ms after load; OnTimer stops it after each tick. Until this
            // line _timer is null and TemplateChanged does nothing.
            _timer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 300), DispatcherPriority.Normal, OnTimer, this.Dispatcher);
        }

        private void generateComboBoxItems()
        {
            // Before load the method does nothing; the Loaded handler calls it, so a collection
            // set early is still picked up.
            if (!IsLoaded)
            {
                return;
            }

            CompositeCollection tmpCbcClls = new CompositeCollection();

            tmpCbcClls.Add(new CboItemWrapper()
            {
                IsCommand = true,
                Command = UpdateTemplateCmd,
                CommandName = ExtractLocationsRes.UpdateTemplate
            });

            tmpCbcClls.Add(new CboItemWrapper()
            {
                IsCommand = true,
                Command = ResetTemplateCmd,
                CommandName = ExtractLocationsRes.ResetTemplate
            });

            tmpCbcClls.Add(new CboItemWrapper()
            {
                IsCommand = true,
                Command = CreateNewTemplateCmd,
                CommandName = ExtractLocationsRes.CreateNewTemplate
            });

            tmpCbcClls.Add(new CboItemWrapper()
            {
                IsSeparator = true
            });

            // Recorded before the container is added, so it is the flattened position of the first
            // template: 4, after the three actions and the separator. The index arithmetic in the
            // commands and in CurrentTemplateIndex_Changed depends on this layout.
            _firstTemplateIndex = tmpCbcClls.Count;
            // The container follows the live template collection, so adding or removing templates
            // needs no rebuild; only replacing the collection object triggers one.
            tmpCbcClls.Add(new CollectionContainer()
            {
                Collection = SettingsTemplateCollection
            });

            tmpCbcClls.Add(new CboItemWrapper()
            {
                IsSeparator = true
            });

            tmpCbcClls.Add(new CboItemWrapper()
            {
                IsCommand = true,
                Command = OrganizeTemplatesCmd,
                CommandName = ExtractLocationsRes.OrganizeTemplates
            });

            TmpCbxColl = tmpCbcClls;

            // Setting null and then the same template makes CurrentTemplate_Changed run twice,
            // re-attaching the PropertyChanged handler and starting the refresh timer, and pushes
            // the value again to anything bound to it now that the list is new.
            SettingsTemplate crnt = CurrentTemplate;
            CurrentTemplate = null;
            CurrentTemplate = crnt;

        } // generateComboBoxItems

        public ObservableCollection<SettingsTemplate> SettingsTemplateCollection
        {
            get { return (ObservableCollection<SettingsTemplate>)GetValue(SettingsTemplateCollectionProperty); }
            set { SetValue(SettingsTemplateCollectionProperty, value); }
        }
        public static readonly DependencyProperty SettingsTemplateCollectionProperty =
            DependencyProperty.Register("SettingsTemplateCollection", typeof(ObservableCollection<SettingsTemplate>), typeof(TemplateComboBox), new PropertyMetadata(null, new PropertyChangedCallback(SettingsTemplateCollection_Changed)));
        /// <summary>
        /// Runs only when the collection object itself is replaced; changes to its items reach the
        /// list through the CollectionContainer instead.
        /// </summary>
        private static void SettingsTemplateCollection_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TemplateComboBox tcb = d as TemplateComboBox;

            if (tcb == null)
            {
                return;
            }

            tcb.generateComboBoxItems();
        }

        public SettingsTemplate CurrentTemplate
        {
            get { return (SettingsTemplate)GetValue(CurrentTemplateProperty); }
            set { SetValue(CurrentTemplateProperty, value); }
        }
        public static readonly DependencyProperty CurrentTemplateProperty =
            DependencyProperty.Register("CurrentTemplate", typeof(SettingsTemplate), typeof(TemplateComboBox), new PropertyMetadata(null, new PropertyChangedCallback(CurrentTemplate_Changed)));
        /// <summary>
        /// Moves the PropertyChanged subscription from the old template to the new one so only the
        /// current template can start the refresh timer, then starts the timer directly, because
        /// the enabled actions can differ for the new template even with no property change.
        /// </summary>
        private static void CurrentTemplate_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TemplateComboBox tcb = d as TemplateComboBox;

            if (tcb == null)
            {
                return;
            }

            SettingsTemplate oldTemplate = e.OldValue as SettingsTemplate;
            if (oldTemplate != null)
            {
                oldTemplate.PropertyChanged -= tcb.TemplateChanged;
            }

            SettingsTemplate newTemplate = e.NewValue as SettingsTemplate;
            if (newTemplate != null)
            {
                newTemplate.PropertyChanged += tcb.TemplateChanged;
            }
            tcb.TemplateChanged(null, null);

        } // CurrentTemplate_Changed

        /// <summary>
        /// Stops the timer first, so each start yields one tick. Enumerating the
        /// CompositeCollection yields its direct entries, so the cast skips the CollectionContainer
        /// and only action and separator wrappers are notified.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            _timer?.Stop();

            if (TmpCbxColl == null)
            {
                return;
            }

            foreach (object clLn in TmpCbxColl)
            {
                CboItemWrapper cb = clLn as CboItemWrapper;
                if (cb == null)
                {
                    continue;
                }

                // Raising IsEnabled makes bindings read the getter again, which re-queries the
                // command's CanExecute.
                cb.enabledChanged();
            }

        } // OnTimer

        /// <summary>
        /// Handles every PropertyChanged of the current template and is also called with nulls; it
        /// only starts the timer, so several changes arriving while it is running lead to a single
        /// refresh.
        /// </summary>
        private void TemplateChanged(object sender, PropertyChangedEventArgs e)
        {
            _timer?.Start();
        }

        /// <summary>
        /// Created in the Loaded handler; the null-conditional calls in OnTimer and TemplateChanged
        /// cover the time before that.
        /// </summary>
        private DispatcherTimer _timer;

        // index into combobox where the templates begin
        private int _firstTemplateIndex;

        // flag for updating
        private bool _templateCommandExecuting;

        #endregion

        #region composite collection for combobox

        // composite collection for combobox
        public CompositeCollection TmpCbxColl
        {
            get { return (CompositeCollection)GetValue(TmpCbxCollProperty); }
            set { SetValue(TmpCbxCollProperty, value); }
        }
        /// <summary>
        /// Replaced as a whole by generateComboBoxItems; with the current layout it holds seven
        /// entries, the one at index 4 being the template container, which counts as a single entry
        /// here.
        /// </summary>
        public static readonly DependencyProperty TmpCbxCollProperty =
            DependencyProperty.Register("TmpCbxColl", typeof(CompositeCollection), typeof(TemplateComboBox), new PropertyMetadata(null));


        /// <summary>
        /// One non-template entry of the drop-down: an action tied to a command, or a separator
        /// with no command. IsEnabled is computed from the command on each read and is only read
        /// again when enabledChanged raises the notification.
        /// </summary>
        private class CboItemWrapper : PropertyChangedBase
        {
            public string CommandImageName = null;

            public bool IsCommand { get; set; } = false;

            public bool IsOptions { get; set; } = false;

            public bool IsSeparator { get; set; } = false;

            public string CommandName { get; set; }

            /// <summary>
            /// Looks up an application-wide resource named by CommandImageName; yields null when no
            /// name is set or the resource isn't an ImageSource. The setter ignores assignments.
            /// </summary>
            public System.Windows.Media.ImageSource CommandImageSource
            {
                get
                {
                    if (String.IsNullOrEmpty(CommandImageName))
                    {
                        return null;
                    }

                    return Application.Current.Resources[CommandImageName] as System.Windows.Media.ImageSource;
                }
                set { }
            }

            public ICommand Command { get; set; }

            public bool IsEnabled
            {
                get
                {
                    // With a command, enabled follows CanExecute(null); without one, as for
                    // separators, it falls back to IsOptions, which is false unless set, so
                    // separators report disabled. The setter discards values.
                    return Command?.CanExecute(null) ?? IsOptions;
                }
                set { }
            }

            public void enabledChanged()
            {
                NotifyPropertyChanged("IsEnabled");
            }

            public override string ToString()
            {
                // Supplies the text for the entry; separators return null.
                return CommandName;
            }

        } // CboItemWrapper

        /// <summary>
        /// Passed to the command that CurrentTemplateIndex_Changed runs; a command sets
        /// DoNotResetCboSelectedIndex to keep the selection from being moved back to the previous
        /// template afterwards.
        /// </summary>
        private class CboCommandParemeter
        {
            public bool DoNotResetCboSelectedIndex { get; set; }
        }


        #endregion

        #region commands

        public ICommand UpdateTemplateCmd
        {
            get
            {
                if (_updateTemplateCmd == null)
                {
                    // Created on first read and reused. Enabled while a list action is being run,
                    // or when the current template is dirty and its position is after the first
                    // template position. Example: first template at 4, selection at 6 and IsDirty
                    // true gives 6 > 4, so enabled; at 4 it stays disabled.
                    _updateTemplateCmd = new RelayCommand(() => CurrentTemplate.updateValues(),
                                                          () => _templateCommandExecuting ||
                                                                ((CurrentTemplateIndex > _firstTemplateIndex) && CurrentTemplate.IsDirty), true, true);
                }

                return _updateTemplateCmd;
            }
        }
        private RelayCommand _updateTemplateCmd = null;

        public ICommand ResetTemplateCmd
        {
            get
            {
                if (_resetTemplateCmd == null)
                {
                    // No position check here, unlike update: any dirty current template, the first
                    // one included, can be reset.
                    _resetTemplateCmd = new RelayCommand(() => CurrentTemplate.resetValues(),
                                                         () => _templateCommandExecuting || CurrentTemplate.IsDirty, true, true);
                }

                return _resetTemplateCmd;
            }
        }
        private RelayCommand _resetTemplateCmd = null;

        public ICommand CreateNewTemplateCmd
        {
            get
            {
                if (_createNewTemplateCmd == null)
                {
                    _createNewTemplateCmd = new RelayCommand((o) =>
                                                                {
                                                                    // Tells CurrentTemplateIndex_Changed to leave the
                                                                    // selection alone, since the new template is
                                                                    // selected further down.
                                                                    CboCommandParemeter param = o as CboCommandParemeter;
                                                                    if (param != null)
                                                                    {
                                                                        param.DoNotResetCboSelectedIndex = true;
                                                                    }

                                                                    // The name starts from the localized new-template
                                                                    // name and is passed to
                                                                    // Utils.MakeUniqueName_ParentheticalNumbers together
                                                                    // with every existing template name.
                                                                    SettingsTemplate newST = new SettingsTemplate()
                                                                    {
                                                                        Name = Utils.MakeUniqueName_ParentheticalNumbers(ExtractLocationsRes.NewTemplateName,
                                                                                                                         SettingsTemplateCollection.Select((stmp, idx) => stmp.Name).ToList())
                                                                    };
                                                                    newST.updateValues();
                                                                    SettingsTemplateCollection.Add(newST);

                                                                    // Flattened position of the template just appended:
                                                                    // with _firstTemplateIndex 4 and three templates
                                                                    // after the add, 4 + 3 - 1 = 6.
                                                                    int newIndex = _firstTemplateIndex + SettingsTemplateCollection.Count - 1;
                                                                    // Deferred so it runs after the current
                                                                    // selection-change callback has returned. By then
                                                                    // _templateCommandExecuting is false again, so
                                                                    // rename starts only when the new position is after
                                                                    // the first template; a template added to an empty
                                                                    // collection lands at 4 and is not put into rename
                                                                    // mode.
                                                                    Dispatcher.BeginInvoke(new Action(() =>
                                                                    {
                                                                        CurrentTemplateIndex = newIndex;

                                                                        if (RenameTemplateCmd.CanExecute(null))
                                                                        {
                                                                            RenameTemplateCmd.Execute(null);
                                                                        }
                                                                    }));
                                                                },
                                                                () => true, true, true);
                }

                return _createNewTemplateCmd;
            }
        }
        private RelayCommand _createNewTemplateCmd = null;


        public ICommand RenameTemplateCmd
        {
            get
            {
                if (_renameTemplateCmd == null)
                {
                    _renameTemplateCmd = new RelayCommand((o) =>
                                                            {
                                                                // With a template argument, that template becomes
                                                                // current before editing starts; without one the
                                                                // current template is edited, and it must not be
                                                                // null.
                                                                SettingsTemplate stmpPmtr = o as SettingsTemplate;
                                                                if (stmpPmtr != null)
                                                                {
                                                                    CurrentTemplate = stmpPmtr;
                                                                    CurrentTemplate.IsEditing = true;
                                                                }
                                                                else
                                                                {
                                                                    CurrentTemplate.IsEditing = true;
                                                                }
                                                            },
                                                            (o) =>
                                                            {
                                                                SettingsTemplate stmpPmtr = o as SettingsTemplate;
                                                                if (stmpPmtr != null)
                                                                {
                                                                    // Adding _firstTemplateIndex on both sides reduces
                                                                    // the test to IndexOf > 0, so the template at
                                                                    // collection index 0 and any template not in the
                                                                    // collection (IndexOf -1) are refused.
                                                                    return (SettingsTemplateCollection.IndexOf(stmpPmtr) + _firstTemplateIndex) > _firstTemplateIndex;
                                                                }
                                                                else
                                                                {
                                                                    // Without an argument the position decides unless a
                                                                    // list action is running; the flag bypasses the
                                                                    // check because the selection then sits on the
                                                                    // action entry, not on a template.
                                                                    return _templateCommandExecuting || (CurrentTemplateIndex > _firstTemplateIndex);
                                                                }
                                                            }, true, true);
                }

                return _renameTemplateCmd;
            }
        }
        private RelayCommand _renameTemplateCmd = null;

        public ICommand DuplicateTemplateCmd
        {
            get
            {
                if (_duplicateTemplateCmd == null)
                {
                    _duplicateTemplateCmd = new RelayCommand((o) =>
                                                                {
                                                                    SettingsTemplate newST;

                                                                    SettingsTemplate stmpPmtr = o as SettingsTemplate;
                                                                    if (stmpPmtr != null)
                                                                    {
                                                                        // The new template is built from the argument, or
                                                                        // from the current template when none is given.
                                                                        newST = new SettingsTemplate(stmpPmtr);
                                                                    }
                                                                    else
                                                                    {
                                                                        newST = new SettingsTemplate(CurrentTemplate);
                                                                    }

                                                                    // The name is run through the same uniqueness helper
                                                                    // as for new templates, against all existing names.
                                                                    newST.Name = Utils.MakeUniqueName_ParentheticalNumbers(newST.Name,
                                                                                                                           SettingsTemplateCollection.Select((
                                                                                                                                                                 stmp, idx) => stmp.Name).ToList());
                                                                    newST.updateValues();
                                                                    SettingsTemplateCollection.Add(newST);
                                                                    // Selecting the new template and setting IsEditing
                                                                    // opens its name for editing straight away.
                                                                    CurrentTemplate = newST;
                                                                    CurrentTemplate.IsEditing = true;
                                                                },
                                                                () => true, true, true);
                }

                return _duplicateTemplateCmd;
            }
        }
        private RelayCommand _duplicateTemplateCmd = null;

        public ICommand DeleteTemplateCmd
        {
            get
            {
                if (_deleteTemplateCmd == null)
                {
                    _deleteTemplateCmd = new RelayCommand((o) =>
                                                        {
                                                            SettingsTemplate stmpPmtr = o as SettingsTemplate;
                                                            SettingsTemplate stmpToDelete;
                                                            if (stmpPmtr != null)
                                                            {
                                                                stmpToDelete = stmpPmtr;
                                                            }
                                                            else
                                                            {
                                                                stmpToDelete = CurrentTemplate;
                                                            }

                                                            // The current template moves to the template at
                                                            // index 0 before removal, so CurrentTemplate doesn't
                                                            // stay on the removed entry; the collection must not
                                                            // be empty here.
                                                            if (stmpToDelete == CurrentTemplate)
                                                            {
                                                                CurrentTemplate = SettingsTemplateCollection[0];
                                                            }

                                                            SettingsTemplateCollection.Remove(stmpToDelete);
                                                        },
                                                        (o) =>
                                                        {
                                                            // Same test as RenameTemplateCmd: the template at
                                                            // collection index 0 is refused, and without an
                                                            // argument the current position must be after the
                                                            // first template.
                                                            SettingsTemplate stmpPmtr = o as SettingsTemplate;
                                                            if (stmpPmtr != null)
                                                            {
                                                                return (SettingsTemplateCollection.IndexOf(stmpPmtr) + _firstTemplateIndex) > _firstTemplateIndex;
                                                            }
                                                            else
                                                            {
                                                                return _templateCommandExecuting || (CurrentTemplateIndex > _firstTemplateIndex);
                                                            }
                                                        }, true, true);
                }

                return _deleteTemplateCmd;
            }
        }
        private RelayCommand _deleteTemplateCmd = null;


        public ICommand AbandonRenameCmd
        {
            get
            {
                if (_abandonRenameCmd == null)
                {
                    // Ends editing without writing anything, so Name keeps its previous value.
                    _abandonRenameCmd = new RelayCommand(() => CurrentTemplate.IsEditing = false,
                                                            () => true, true, true);
                }

                return _abandonRenameCmd;
            }
        }
        private RelayCommand _abandonRenameCmd = null;

        public ICommand SaveRenameCmd
        {
            get
            {
                if (_saveRenameCmd == null)
                {
                    _saveRenameCmd = new RelayCommand((o) =>
                                                            {
                                                                CurrentTemplate.Name = o?.ToString();
                                                                // The argument's text has just become the name, and
                                                                // a null argument gives a null Name. Clearing
                                                                // IsEditing before focus moves means
                                                                // txtEditName_LostFocus does not write the name a
                                                                // second time.
                                                                CurrentTemplate.IsEditing = false;

                                                                Keyboard.Focus(cboSettingsTemplates);
                                                            }, 
                                                            () => true, true, true);
                }

                return _saveRenameCmd;
            }
        }
        private RelayCommand _saveRenameCmd = null;


        private void txtEditName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the edit box while still editing keeps the typed text as the name, so
            // clicking away commits rather than abandons; editing then ends and focus returns to
            // the combo box.
            if (CurrentTemplate.IsEditing)
            {
                CurrentTemplate.Name = (sender as TextBox)?.Text;
            }

            CurrentTemplate.IsEditing = false;

            Keyboard.Focus(cboSettingsTemplates);
        }

        private void txtEditName_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                TextBox txtBx = sender as TextBox;
                if (txtBx != null)
                {
                    // Each time the edit box appears, its text is reloaded from the binding
                    // source, then selected and focused, so an edit starts from the template's
                    // current name with the whole text ready to overwrite.
                    txtBx.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                    txtBx.SelectAll();
                    Keyboard.Focus(txtBx);
                }
            }
        }

        public ICommand OrganizeTemplatesCmd
        {
            get
            {
                if (_organizeTemplatesCmd == null)
                {
                    _organizeTemplatesCmd = new RelayCommand(() =>
                                                            {
                                                                ObservableCollection<SettingsTemplate> stmpClls = new ObservableCollection<SettingsTemplate>();

                                                                // The template at index 0 is held aside and put back
                                                                // first; only the others go to the dialog, so it
                                                                // can't be removed or reordered there. The
                                                                // collection must have at least one entry.
                                                                SettingsTemplate appTemplate = SettingsTemplateCollection[0];

                                                                for (int i = 1; i < SettingsTemplateCollection.Count; ++i)
                                                                {
                                                                    // The dialog works on new SettingsTemplate objects
                                                                    // in a separate collection, so a cancel returns
                                                                    // before the live collection is touched.
                                                                    stmpClls.Add(new SettingsTemplate(SettingsTemplateCollection[i]));
                                                                }

                                                                var dlg = new OrganizeTemplatesViewModel(stmpClls);
                                                                DialogManager.ShowDialog(dlg, null, null);

                                                                // A null or false DialogResult counts as cancel.
                                                                if (!(dlg.DialogResult ?? false))
                                                                {
                                                                    return;
                                                                }

                                                                // The same collection object is cleared and
                                                                // refilled, so the CollectionContainer keeps
                                                                // following it and no rebuild runs; the kept
                                                                // template returns at index 0, followed by the
                                                                // dialog's list in its order.
                                                                SettingsTemplateCollection.Clear();

                                                                SettingsTemplateCollection.Add(appTemplate);

                                                                foreach (SettingsTemplate stmp in stmpClls)
                                                                {
                                                                    SettingsTemplateCollection.Add(stmp);
                                                                }

                                                            }, () => true, true, true);
                }

                return _organizeTemplatesCmd;
            }
        }
        private RelayCommand _organizeTemplatesCmd = null;


        #endregion

        /// <summary>
        /// Selection position in the flattened list: actions at 0 to 2, a separator at 3, templates
        /// from _firstTemplateIndex, then a separator and the organize action. Setting it to a
        /// non-template position runs that entry instead of selecting it.
        /// </summary>
        private int CurrentTemplateIndex
        {
            get { return (int)GetValue(CurrentTemplateIndexProperty); }
            set { SetValue(CurrentTemplateIndexProperty, value); }
        }
        private static readonly DependencyProperty CurrentTemplateIndexProperty =
            DependencyProperty.Register("CurrentTemplateIndex", typeof(int), typeof(TemplateComboBox), new PropertyMetadata(0, new PropertyChangedCallback(CurrentTemplateIndex_Changed)));
        private static void CurrentTemplateIndex_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TemplateComboBox tcb = d as TemplateComboBox;

            if (tcb == null)
            {
                return;
            }

            int crnttIndex = (int)e.NewValue;

            // A position inside the template range is an ordinary template choice; with the first
            // template at 4 and three templates, 4 to 6 are accepted.
            if ((crnttIndex >= tcb._firstTemplateIndex) &&
                (crnttIndex < (tcb._firstTemplateIndex + tcb.SettingsTemplateCollection.Count)))
            {
                // normal index changes

                return;
            }

            // The flattened list has TmpCbxColl.Count - 1 + N entries, because the container is
            // one entry in TmpCbxColl but shows N templates. With seven entries and N = 3 that is
            // 9, so positions 0 to 8 are valid; -1, no selection, is ignored.
            if ((crnttIndex < 0) || (crnttIndex >= tcb.TmpCbxColl.Count - 1 + tcb.SettingsTemplateCollection.Count))
            {
                // ignore

                return;
            }

            //  execute command
            CboItemWrapper cb = tcb.TmpCbxColl[crnttIndex <= tcb._firstTemplateIndex ? crnttIndex : (crnttIndex - (tcb.SettingsTemplateCollection.Count - 1))] as CboItemWrapper;
            // Positions up to _firstTemplateIndex map to the same TmpCbxColl index, later ones
            // drop the N - 1 extra positions taken by the templates: with N = 3 the trailing
            // separator at 7 maps to 5 and organize at 8 to 6. With no templates, position 4 lands
            // on the container, which the cast turns into null.
            CboCommandParemeter cmdParams = new CboCommandParemeter();

            // Separators and the container have no command, so choosing one only resets the
            // selection below.
            if (cb?.Command != null)
            {
                // Raised around the call so CanExecute tests that require a template position pass
                // while the selection is on this action; cleared once the command returns.
                tcb._templateCommandExecuting = true;

                if (cb.Command.CanExecute(null))
                { 
                    cb.Command.Execute(cmdParams);
                }

                tcb._templateCommandExecuting = false;
            }

            // CreateNewTemplateCmd sets this because it moves the selection to its new template
            // itself.
            if (cmdParams.DoNotResetCboSelectedIndex)
            {
                return;
            }

            // Otherwise the selection returns to the previous template position, or to the first
            // template if the previous position wasn't one. Example: on template 6, choosing
            // update at 0 runs it and returns to 6; from -1 it goes to 4.
            int resetValue = (int)e.OldValue;
            if ((resetValue < tcb._firstTemplateIndex) ||
                (resetValue > tcb._firstTemplateIndex + tcb.SettingsTemplateCollection.Count - 1))
            {
                resetValue = tcb._firstTemplateIndex;
            }

            // Posted to the dispatcher so the reset happens after the current selection change
            // finishes, not from inside this callback; the resulting change falls in the template
            // range and returns early.
            tcb.Dispatcher.BeginInvoke(new Action(() =>
            {
                tcb.CurrentTemplateIndex = resetValue;
            }));
        }

        #region hack for context menu clicked

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a menu item closes the combo box's drop-down.
            cboSettingsTemplates.IsDropDownOpen = false;
        }

        #endregion
    }
}
