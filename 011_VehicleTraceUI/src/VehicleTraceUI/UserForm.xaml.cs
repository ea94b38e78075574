/*
 * Main tracer window: it shows a message list and an alarm list, shows a details pane bound to the
 * selected message, and turns user commands into events for the code that drives it through
 * ITracerGui. Collections arrive through Messages and Alarms and are bound only while the window
 * is visible; visibility changes rebind the saved ones. A selection change in either list sets the
 * read-only CurrentMessage, which becomes the window's DataContext and the target of the alarm,
 * accept and comments commands. Changes to the alarm collection keep a count of unaccepted alarms
 * for the alarms tab, and size changes re-split the content grid's columns.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using DRAREREX.Misc;
using VehicleTraceUI.Windows;
using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;

namespace VehicleTraceUI
{
    public partial class UserForm : ITracerGui
    {
        #region Constants

        /// <summary>
        /// Resource keys of the two control templates swapped onto the errors status button by
        /// HasErrors.
        /// </summary>
        private const string ALERT_TEMPLATE = "AlertButtonTemplate";
        private const string STATUS_OK_TEMPLATE = "StatusOkButtonTemplate";

        /// <summary>
        /// Skin dictionary file names; IsSecondary merges one of them into the window resources
        /// through the relative pack path in STYLE_PATH.
        /// </summary>
        private const string STANDART_SKIN = "BrushStyle.xaml";
        private const string ALTERNATIVE_SKIN = "AlternativeBrushStyle.xaml";
        private const string STYLE_PATH = "/VehicleTraceUI;component/Style/{0}";
        private const string MAIN_FORM_CAPTION = "MainFormCaption";
        private const string SECONDARY_FORM_CAPTION = "SecondaryFormCaption";

        /// <summary>
        /// Item template keys chosen by IsShortMode and applied to both lists.
        /// </summary>
        private const string FULL_TEMPLATE = "DetailListItemTemplate";
        private const string SHORT_TEMPLATE = "DetailListItemTemplateShort";

        private const double MID_COLUMN_WIDTH = 376;
        private const double EXPANDER_BUTTON_WIDTH = 20;
        /// <summary>
        /// When the expander is open and half of the free width is below this, in
        /// device-independent units, updateSize collapses column 0 of the content grid.
        /// </summary>
        private const double MIN_DETAIL_WIDTH = 160;
        #endregion
        #region Props

        /// <summary>
        /// The key is private, so only this class can set CurrentMessage; other code reads it
        /// through CurrentMessageProperty.
        /// </summary>
        private static readonly DependencyPropertyKey currentMessagePropertyKey
                                        = DependencyProperty.RegisterReadOnly("CurrentMessage",
                                        typeof(object), typeof(UserForm), new PropertyMetadata());

        public static readonly DependencyProperty CurrentMessageProperty
                                        = currentMessagePropertyKey.DependencyProperty;

        /// <summary>
        /// The change callback passes each change, whether from a binding or from SetValue, on to
        /// OnShowAll; HideProcessed below does the same with OnHideProcessed.
        /// </summary>
        public static readonly DependencyProperty ShowAllProperty
             = DependencyProperty.Register("ShowAll", typeof(bool),
             typeof(UserForm), new PropertyMetadata(onShowAllChanged));

        public static readonly DependencyProperty HideProcessedProperty
            = DependencyProperty.Register("HideProcessed", typeof(bool),
            typeof(UserForm), new PropertyMetadata(onHideProcessedChanged));

        /// <summary>
        /// Routed commands, each bound to its click handler in the constructor.
        /// </summary>
        public static readonly RoutedCommand FilterCommand = new RoutedCommand();

        public static readonly RoutedCommand PrintCommand = new RoutedCommand();

        public static readonly RoutedCommand AlarmCommand = new RoutedCommand();

        public static readonly RoutedCommand AcceptCommand = new RoutedCommand();

        public static readonly RoutedCommand CommentsCommand = new RoutedCommand();

        public static readonly RoutedCommand VideoArchCommand = new RoutedCommand();

        public static readonly RoutedCommand SearchCommand = new RoutedCommand();

        #endregion
        /// <summary>
        /// OnMaximize sets this while it moves and resizes the window, so the SizeChanged events it
        /// triggers do not each run updateSize.
        /// </summary>
        private bool _inUpdateSize;
        /// <summary>
        /// Number of alarm messages that are alarmed and not accepted, kept up to date by
        /// onCollectionChanged.
        /// </summary>
        int _alarmsCount;

        /// <summary>
        /// Window bounds saved before OnMaximize fills the screen; Rect.Empty means the window is
        /// not maximized.
        /// </summary>
        Rect _restoredPosition = Rect.Empty;

        /// <summary>
        /// Last collections handed in, kept so they can be rebound when the window becomes visible
        /// again.
        /// </summary>
        INotifyCollectionChanged _savedMessages;
        INotifyCollectionChanged _savedAlarms;

        public UserForm()
        {
            InitializeComponent();

            // Both lists report selection through one handler, which picks the list by the
            // selected tab.
            MessagesList.Messages.OnCurrentChanged += onCurrentChanged;
            AlarmsList.Messages.OnCurrentChanged += onCurrentChanged;
            AlarmsList.Messages.OnLastChanged += onLastChanged;
            AlarmsList.Messages.OnCollectionChanged += onCollectionChanged;

            // Gives the alarms tab a placeholder data context before any alarm arrives.
            onLastChanged(null, null);


            CommandBindings.Add(new CommandBinding(AlarmCommand, AlarmClick));
            CommandBindings.Add(new CommandBinding(AcceptCommand, AcceptClick));
            CommandBindings.Add(new CommandBinding(CommentsCommand, CommentsClick));
            CommandBindings.Add(new CommandBinding(FilterCommand, FilterClick));
            CommandBindings.Add(new CommandBinding(PrintCommand, PrintClick));
            CommandBindings.Add(new CommandBinding(SearchCommand, SearchClick));
            CommandBindings.Add(new CommandBinding(VideoArchCommand, VideoArchClick));

            // Stays hidden until onCollectionChanged sees alarm items.
            AlarmsTabItem.Visibility = Visibility.Hidden;

            Loaded += onLoaded;
            SizeChanged += onSizeChanged;
            IsVisibleChanged += onVisibilityChanged;
        }

        public INotifyCollectionChanged Messages
        {
            set
            {
                _savedMessages = value;
                // A hidden window gets a null DataContext, so the list is not bound to the
                // collection until onVisibilityChanged sets it again.
                MessagesList.DataContext = IsVisible ? value : null;
            }
        }

        public INotifyCollectionChanged Alarms
        {
            set
            {
                _savedAlarms = value;
                AlarmsList.DataContext = IsVisible ? value : null;
            }
        }

        public bool HasErrors
        {
            set
            {
                // TryFindResource returns null for a missing key, which leaves the button without
                // a template instead of throwing.
                ErrorsStatus.Template = TryFindResource(value
                    ? ALERT_TEMPLATE : STATUS_OK_TEMPLATE) as System.Windows.Controls.ControlTemplate;
            }
        }

        public bool IsShowAll
        {
            get { return (bool)GetValue(ShowAllProperty); }
            set { SetValue(ShowAllProperty, value); }
        }

        public bool IsHideProcessed
        {
            get { return (bool)GetValue(HideProcessedProperty); }
        }

        public bool IsSecondary
        {
            set
            {
                // Each set merges another dictionary. On a key lookup the later merged
                // dictionaries win, so the last value set decides the skin.
                ResourceDictionary dictionary = new ResourceDictionary();
                dictionary.Source = new Uri(
                    string.Format(STYLE_PATH, value
                    ? ALTERNATIVE_SKIN : STANDART_SKIN), UriKind.Relative
                    );
                Resources.MergedDictionaries.Add(dictionary);

                // The caption is read from resources after the skin has been merged, so it comes
                // from that skin.
                Title = TryFindResource(value ? SECONDARY_FORM_CAPTION : MAIN_FORM_CAPTION) as string;

                // Only a secondary window shows the maximize and close buttons, in 30-pixel
                // columns; setting false does not hide them again.
                if (value)
                {
                    MaxColumn.Width = CloseColumn.Width = new GridLength(30);
                    MaxBtn.Visibility = CloseBtn.Visibility = Visibility.Visible;
                }
            }
        }

        public bool IsShortMode
        {
            set
            {
                // FindResource throws when the key is missing, unlike the TryFindResource calls
                // above.
                var template = FindResource(value ? SHORT_TEMPLATE : FULL_TEMPLATE) as DataTemplate;
                MessagesList.Messages.ItemTemplate = template;
                AlarmsList.Messages.ItemTemplate = template;
            }
        }

        public IGuiMessage CurrentMessage
        {
            // Null when nothing is selected or when the selected item is not an IGuiMessage.
            get { return GetValue(CurrentMessageProperty) as IGuiMessage; }
        }

        public event EventHandler OnShowErors;
        public event EventHandler OnSetupFilter;
        public event EventHandler OnPrint;
        public event EventHandler OnHideProcessed;
        public event EventHandler OnShowAll;
        public event EventHandler OnSearch;
        public event EventHandler OnVideoArchive;
        public event EventHandler<MessageChangeArgs> OnChangeMessage;

        void onSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!_inUpdateSize)
                updateSize();
        }

        /// <summary>
        /// Runs the setters again with the saved collections: on hide they clear each list's
        /// DataContext, and on show they restore it.
        /// </summary>
        void onVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var form = sender as UserForm;
            form.Messages = form._savedMessages;
            form.Alarms = form._savedAlarms;
        }

        public void OnCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switches between the full primary screen and the saved bounds. The first call stores
        /// Left, Top, Width and Height and fills the screen; the next call restores the size, then
        /// the position, and empties the rect. updateSize runs once at the end, with the guard
        /// already cleared.
        /// </summary>
        public void OnMaximize(object sender, RoutedEventArgs e)
        {
            _inUpdateSize = true;
            if (_restoredPosition.IsEmpty)
            {
                _restoredPosition = new Rect(Left, Top, Width, Height);
                Left = 0;
                Top = 0;
                Width = SystemParameters.FullPrimaryScreenWidth;
                Height = SystemParameters.FullPrimaryScreenHeight;
            }
            else
            {
                Width = _restoredPosition.Width;
                Height = _restoredPosition.Height;
                Left = _restoredPosition.Left;
                Top = _restoredPosition.Top;
                _restoredPosition = Rect.Empty;
            }
            _inUpdateSize = false;
            updateSize();
        }

        /// <summary>
        /// Keeps MainGrid as wide as the window and splits ContentGrid. Column 2 gets half a star
        /// only while Expand is open, and column 0 gets half a star unless its share would be too
        /// narrow.
        /// </summary>
        private void updateSize()
        {
            MainGrid.Width = ActualWidth;

            if (Expand.IsExpanded)
            {
                ContentGrid.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);

                // Half of the width left after column 1 and the expander. For example, with a 700
                // window, a 376 column 1 and a 20 expander: (700 - 376 - 20) / 2 = 152, which is
                // below 160, so column 0 gets 0* and column 2 takes the space. At 800 the half is
                // 202 and both columns stay at 0.5*.
                var width = (ActualWidth - ContentGrid.ColumnDefinitions[1].ActualWidth - Expand.ActualWidth) / 2;

                ContentGrid.ColumnDefinitions[0].Width = (width < MIN_DETAIL_WIDTH) ? new GridLength(0, GridUnitType.Star)
                    : new GridLength(0.5, GridUnitType.Star);
            }
            else
            {
                // When the expander is collapsed, column 2 is zero pixels and column 0 takes the
                // star space.
                ContentGrid.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
                ContentGrid.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
            }

        }

        void onLoaded(object sender, RoutedEventArgs e)
        {
            updateSize();
        }

        public void OnExpanded(object sender, RoutedEventArgs e)
        {
            updateSize();
        }

        public void ErrorsClick(object sender, RoutedEventArgs e)
        {
            CSU.Call(this, OnShowErors);
        }

        public void FilterClick(object sender, ExecutedRoutedEventArgs e)
        {
            CSU.Call(this, OnSetupFilter);
        }

        public void PrintClick(object sender, ExecutedRoutedEventArgs e)
        {
            CSU.Call(this, OnPrint);
        }

        /// <summary>
        /// Does nothing when no message is selected. Alarm here and Approve in AcceptClick tell
        /// OnChangeMessage subscribers which command ran.
        /// </summary>
        public void AlarmClick(object sender, ExecutedRoutedEventArgs e)
        {
            if (CurrentMessage != null)
                CSU.Call(this, OnChangeMessage, new MessageChangeArgs(MessageChange.Alarm, CurrentMessage));
        }

        public void AcceptClick(object sender, ExecutedRoutedEventArgs e)
        {
            if (CurrentMessage != null)
                CSU.Call(this, OnChangeMessage, new MessageChangeArgs(MessageChange.Approve, CurrentMessage));
        }

        public void CommentsClick(object sender, ExecutedRoutedEventArgs e)
        {
            if (CurrentMessage == null)
                return;

            Comments form = new Comments(CurrentMessage);
            form.Owner = this;
            // Adds the handlers subscribed to OnChangeMessage at this moment; handlers added later
            // are not reached from this dialog, and if there are no subscribers nothing is added.
            // ShowDialog blocks until the dialog closes.
            form.OnChangeMessage += OnChangeMessage;
            form.ShowDialog();
        }

        public void VideoArchClick(object sender, ExecutedRoutedEventArgs e)
        {
            CSU.Call(this, OnVideoArchive);
        }

        public void SearchClick(object sender, ExecutedRoutedEventArgs e)
        {
            CSU.Call(this, OnSearch);
        }

        /// <summary>
        /// Static, because dependency property callbacks are static; d is the form whose property
        /// changed.
        /// </summary>
        static void onShowAllChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var form = d as UserForm;
            CSU.Call(form, form.OnShowAll);
        }

        static void onHideProcessedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var form = d as UserForm;
            CSU.Call(form, form.OnHideProcessed);
        }

        private void onCurrentChanged(object sender, EventArgs e)
        {
            // Reads the current item of the list on the selected tab. So a selection change in the
            // message list while the alarms tab is selected still yields the alarm list's current
            // item.
            var target = AlarmsTabItem.IsSelected
                ? AlarmsList.Messages.Current : MessagesList.Messages.Current;
            SetValue(currentMessagePropertyKey, target);
            // The details bindings follow the selected message through the window's DataContext.
            DataContext = CurrentMessage;
        }

        private void onLastChanged(object sender, EventArgs e)
        {
            // The alarms tab binds to the most recent alarm; DummyObject stands in when there is
            // none.
            AlarmsTabItem.DataContext = AlarmsList.Messages.Last;
            if (AlarmsTabItem.DataContext == null)
            {
                AlarmsTabItem.DataContext = new DummyObject();
            }
        }

        private void onCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every action except Remove is counted as adding, using NewItems.
            var added = e.Action != NotifyCollectionChangedAction.Remove;
            var list = added ? e.NewItems : e.OldItems;

            // Reset carries no item lists, so the count restarts at zero and every item now in the
            // alarm list is counted again.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _alarmsCount = 0;
                list = AlarmsList.Messages.Items;
            }

            if (list != null)
            {
                foreach (var item in list)
                {
                    var message = item as IGuiMessage;
                    // Only messages that are alarmed and not accepted count. For example, an Add
                    // of three messages with one such alarm raises the count by 1, and removing
                    // that message lowers it by 1.
                    if (message != null && message.IsAlarmed && !message.IsAccepted)
                        _alarmsCount += added ? 1 : -1;
                }

                // After a Reset the tab is hidden when the alarm list is empty and shown
                // otherwise.
                AlarmsTabItem.Visibility = list.Count > 0
                    ? Visibility.Visible : Visibility.Hidden;
            }

            // Written even when there was no list, so the tab always shows the current count.
            AlarmsTabItem.IntAlarmsCount = _alarmsCount;
        }

        /// <summary>
        /// Placeholder DataContext for the alarms tab when there is no alarm; all of its properties
        /// keep default values.
        /// </summary>
        class DummyObject
        {
            public string AlarmReason { get; set; }
            public string Summary { get; set; }
            public object Image { get; set; }
            public string Plate { get; set; }
            public Object PlatePlace { get; set; }
            public FlowDirection PlateFlowDirection { get; set; }
        }
    }
}
