/*
 * Binds the settings panel for a power analyzer to the settings object of a background worker and
 * keeps the panel's enabled and visible state in step with that data. Assigning Worker sets the
 * DataContext and subscribes to read progress, write progress and measurement events. Completed
 * reads rebind the panel and lock controls whose device option is absent, and an inrush result
 * rebinds and disarms the inrush controls. Selection handlers show only the fields that apply to
 * the chosen mode, and button handlers raise one-shot request flags on the settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Power
{
    /// <summary>
    /// Interaction logic for HMC8015SettingsControl.xaml
    /// </summary>
    public partial class HMC8015SettingsControl : System.Windows.Controls.UserControl
    {
        private bgPowerWorker _Worker;
        /// <summary>
        /// Until this is assigned, Worker is null and the mode handlers return early. Each non-null
        /// assignment subscribes the three handlers again on the new worker.
        /// </summary>
        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                if (_Worker != null)
                {
                    // XAML bindings resolve against the worker's settings object, not against the
                    // worker itself.
                    this.DataContext = Worker.Settings;
                    // Write progress is routed to the same handler as read progress, so a write
                    // that reaches 100 percent also rebinds the panel and rechecks the options.
                    _Worker.SettingsWriteProgressIsChanged += new SettingsWriteProgressEventHandler(_Worker_SettingsReadProgressIsChanged);
                    _Worker.SettingsReadProgressIsChanged += new SettingsReadProgressEventHandler(_Worker_SettingsReadProgressIsChanged);
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
                }
            }
        }

        /// <summary>
        /// Reacts only to measurements flagged as an inrush event; every other measurement is
        /// ignored.
        /// </summary>
        void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if (e.Operation.IsInrushEvent == true)
            {
                //ok, end of the inrush measurement, so we have new random values... force datacontext update
                Worker.Settings.InrushActivate = false;  //set back to false as soon as inrush operation is received
                // Clearing and then reassigning forces every binding to read its value again.
                // Assigning the same object a second time would not change the DataContext, so the
                // bindings would not refresh.
                this.DataContext = null; 
                this.DataContext = Worker.Settings;
                // Refreshes the activate button's text and the enable state of the inrush controls
                // now that InrushActivate is false again, using a dummy sender.
                InrushActivate_Checked(new object(), new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Acts only when the progress reaches exactly 100; intermediate percentages are ignored.
        /// </summary>
        void _Worker_SettingsReadProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            if (e.Percent == 100)
            {
                this.DataContext = null;
                // The panel is bound to the settings object carried by the event, which replaces
                // the one set by the Worker setter.
                this.DataContext = e.Settings;
                // Each flag starts false and becomes true only if the option list holds the value
                // it tests. An empty list therefore leaves both false and disables every control
                // below.
                bool Option2 = false;
                bool Option1 = false;
                foreach (TalteVan.Poweranalyzer.HMC8015OptionType options in e.Settings.Options)
                {
                    if (options == TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32)
                        Option2 = true;
                    if (options == TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32)
                        Option1 = true;
                }
                if (Option2 == false)
                {
                    ExternExpander.IsEnabled = false;
                    // The header gets a second line naming the option, so the user sees why the
                    // expander is locked.
                    ExternExpander.Header = string.Format("Extern\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                }
                if (Option1 == false)
                {
                    Limit1.IsEnabled = false;
                    Limit1.Header = string.Format("Limit1\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                    Limit2.IsEnabled = false;
                    Limit2.Header = string.Format("Limit2\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                    Limit3.IsEnabled = false;
                    Limit3.Header = string.Format("Limit3\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                    Limit4.IsEnabled = false;
                    Limit4.Header = string.Format("Limit4\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                    Limit5.IsEnabled = false;
                    Limit5.Header = string.Format("Limit5\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                    Limit6.IsEnabled = false;
                    Limit6.Header = string.Format("Limit6\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                    InrushExpander.IsEnabled = false;
                    InrushExpander.Header = string.Format("Inrush\nOption {0} not available", TalteVan.Poweranalyzer.HMC8015OptionType.HMC8015_OPT_C001_RACK32);
                }
            }
        }

        /// <summary>
        /// Measurement item types offered as sources for the six limits. The same array instance is
        /// shared by all six combo boxes.
        /// </summary>
        TalteVan.Poweranalyzer.PowerMeasurementItemType[] allowed = new TalteVan.Poweranalyzer.PowerMeasurementItemType[] { 
            TalteVan.Poweranalyzer.PowerMeasurementItemType.URMS,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.IRMS,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.P,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.S,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.Q,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.LAMB,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.UPP,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.FU,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.UMP,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.IPP,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.FI,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.IMP, 
            TalteVan.Poweranalyzer.PowerMeasurementItemType.PHI,
            TalteVan.Poweranalyzer.PowerMeasurementItemType.UAVG,
        };


        public HMC8015SettingsControl()
        {
            InitializeComponent();
            // Hours run from 0 to 23 and minutes and seconds from 0 to 59. The items are boxed
            // ints, which the selection handlers unbox with (int) casts.
            for (int i = 0; i < 24; i++)
            {
                IntegratorStartTimeHour.Items.Add(i);
                IntegratorDurationSpanHour.Items.Add(i);
            }
            for (int i = 0; i < 60; i++)
            {
                IntegratorStartTimeMinute.Items.Add(i);
                IntegratorStartTimeSecond.Items.Add(i);
                IntegratorDurationSpanMinute.Items.Add(i);
                IntegratorDurationSpanSecond.Items.Add(i);
            }

            Limit1Source.ItemsSource = allowed;
            Limit2Source.ItemsSource = allowed;
            Limit3Source.ItemsSource = allowed;
            Limit4Source.ItemsSource = allowed;
            Limit5Source.ItemsSource = allowed;
            Limit6Source.ItemsSource = allowed;
        }

        /// <summary>
        /// Reads the mode from Settings rather than from the sender, so it relies on the binding
        /// having already written the new selection.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Worker == null)
                return;

            switch (Worker.Settings.AcqMode)
            {
                case AcqModeType.AC:
                // Any mode not listed falls back to the AC layout with all four filter controls
                // shown.
                default:
                    AcqSync.Visibility = System.Windows.Visibility.Visible;
                    FreqFilter.Visibility = System.Windows.Visibility.Visible;
                    BWLFilter.Visibility = System.Windows.Visibility.Visible;
                    DigFilter.Visibility = System.Windows.Visibility.Visible;
                    break;
                case AcqModeType.DC:
                    // Hidden keeps the space the control uses in the layout, so the panel does not
                    // shift when the mode changes.
                    AcqSync.Visibility = System.Windows.Visibility.Hidden;
                    FreqFilter.Visibility = System.Windows.Visibility.Hidden;
                    BWLFilter.Visibility = System.Windows.Visibility.Hidden;
                    DigFilter.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case AcqModeType.EXT:
                    AcqSync.Visibility = System.Windows.Visibility.Hidden;
                    FreqFilter.Visibility = System.Windows.Visibility.Hidden;
                    BWLFilter.Visibility = System.Windows.Visibility.Hidden;
                    DigFilter.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }

        }
        private void IntegratorMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Worker == null)
                return;


            // MAN shows the start, stop and reset buttons; SPAN shows the start time and duration;
            // DUR shows the buttons and duration; EXT hides all five. A value not listed leaves
            // the visibility as it was.
            switch (Worker.Settings.IntegratorMode)
            {
                case IntegratorModeType.MAN:
                    IntergatorStart.Visibility = System.Windows.Visibility.Visible;
                    IntergatorStop.Visibility = System.Windows.Visibility.Visible;
                    IntergatorReset.Visibility = System.Windows.Visibility.Visible;
                    IntegratorStartTimeBlock.Visibility = System.Windows.Visibility.Hidden;
                    IntegratorDuration.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case IntegratorModeType.SPAN:
                    IntergatorStart.Visibility = System.Windows.Visibility.Hidden;
                    IntergatorStop.Visibility = System.Windows.Visibility.Hidden;
                    IntergatorReset.Visibility = System.Windows.Visibility.Hidden;
                    IntegratorStartTimeBlock.Visibility = System.Windows.Visibility.Visible;
                    IntegratorDuration.Visibility = System.Windows.Visibility.Visible;
                    break;
                case IntegratorModeType.DUR:
                    IntergatorStart.Visibility = System.Windows.Visibility.Visible;
                    IntergatorStop.Visibility = System.Windows.Visibility.Visible;
                    IntergatorReset.Visibility = System.Windows.Visibility.Visible;
                    IntegratorStartTimeBlock.Visibility = System.Windows.Visibility.Hidden;
                    IntegratorDuration.Visibility = System.Windows.Visibility.Visible;
                    break;
                case IntegratorModeType.EXT:
                    IntergatorStart.Visibility = System.Windows.Visibility.Hidden;
                    IntergatorStop.Visibility = System.Windows.Visibility.Hidden;
                    IntergatorReset.Visibility = System.Windows.Visibility.Hidden;
                    IntegratorStartTimeBlock.Visibility = System.Windows.Visibility.Hidden;
                    IntegratorDuration.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }
        }
        private void IntegratorStart_Click(object sender, RoutedEventArgs e)
        {
            // Only raises the request flag. Nothing in this control lowers it again, and Worker
            // must already be set or this throws.
            Worker.Settings.IntegratorStart = true;
        }
        private void IntegratorStop_Click(object sender, RoutedEventArgs e)
        {
            Worker.Settings.IntegratorStop = true;
        }

        private void IntegratorReset_Click(object sender, RoutedEventArgs e)
        {
            Worker.Settings.IntegratorReset = true;
        }
        private void PeakHoldReset_Click(object sender, RoutedEventArgs e)
        {
            Worker.Settings.PeakHoldReset = true;
        }
        private void IntegratorStartTimeHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing until the worker, a date and all three time parts are present, so a
            // partly filled start time is never written.
            if (Worker == null || IntegratorStartTimeHour.SelectedItem == null || IntegratorStartTimeMinute.SelectedItem == null || IntegratorStartTimeSecond.SelectedItem == null || IntegratorStartTime.SelectedDate == null)
                return;

            // Date comes from the picker and time from the combo boxes. For example, hour 13,
            // minute 5 and second 0 give 13:05:00 on the picked day.
            DateTime tmp = new DateTime(IntegratorStartTime.SelectedDate.Value.Year, IntegratorStartTime.SelectedDate.Value.Month, IntegratorStartTime.SelectedDate.Value.Day,
                (int)IntegratorStartTimeHour.SelectedItem, (int)IntegratorStartTimeMinute.SelectedItem, (int)IntegratorStartTimeSecond.SelectedItem);
            Worker.Settings.IntegratorStarttime = new DateTime(tmp.Ticks);
        }
        private void IntegratorDurationSpanHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The duration does not use the start date, so only the three time parts must be set.
            if (Worker == null || IntegratorDurationSpanHour.SelectedItem == null || IntegratorDurationSpanMinute.SelectedItem == null || IntegratorDurationSpanSecond.SelectedItem == null)
                return;

            // The hour list ends at 23, so the longest duration that can be set is 23:59:59. For
            // example, 1, 30 and 0 give 5400 seconds.
            TimeSpan tmp = new TimeSpan((int)IntegratorDurationSpanHour.SelectedItem, (int)IntegratorDurationSpanMinute.SelectedItem, (int)IntegratorDurationSpanSecond.SelectedItem);
            Worker.Settings.IntegratorDurationSpan = new TimeSpan(tmp.Ticks);
        }



        private void SensorType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Worker == null)
                return;

            // CCL shows the clamp ratio and hides the shunt resistance, and EXTS does the reverse.
            // Other sensor types leave both as they were.
            switch (Worker.Settings.SensorType)
            {
                case SensorModeType.CCL:
                    SensorClampRatioLabel.Visibility = System.Windows.Visibility.Visible;
                    SensorClampRatio.Visibility = System.Windows.Visibility.Visible;
                    SensorShuntResistance.Visibility = System.Windows.Visibility.Hidden;
                    SensorShuntResistanceLabel.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case SensorModeType.EXTS:
                    SensorClampRatioLabel.Visibility = System.Windows.Visibility.Hidden;
                    SensorClampRatio.Visibility = System.Windows.Visibility.Hidden;
                    SensorShuntResistance.Visibility = System.Windows.Visibility.Visible;
                    SensorShuntResistanceLabel.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }



        private void TextBoxEnterValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The cast assumes the handler is attached only to TextBox elements; any other sender
            // throws InvalidCastException.
            TextBox TxtBox = (TextBox)sender;

            switch (e.Key)
            {
                case Key.Enter:
                    // Request a focus move to the next element
                    System.Windows.Input.TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);

                    // MoveFocus takes a TraveralRequest as its argument.
                    this.MoveFocus(tRequest);
                    // Focus leaves and then returns to the same box, so a Text binding that
                    // updates on lost focus can push the typed value while the user keeps editing.
                    TxtBox.Focus();
                    // Places the caret before the last character, for example at position 2 for
                    // "230". Math.Max keeps it at 0 when the text is empty.
                    TxtBox.SelectionStart = Math.Max(0, TxtBox.Text.Length - 1);
                    TxtBox.SelectionLength = 0;
                    // e.Handled is left false, so the Enter key keeps routing to other handlers.
                    break;
            }
        }
 
        private void InrushTriggerMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Worker == null)
                return;

            // MAN hides both trigger groups, VOLT shows only the voltage group and CURR shows only
            // the current group.
            switch (Worker.Settings.InrushTriggerMode)
            {
                case InrushTriggerModeType.MAN:
                    InrushCurrentTriggerGroup.Visibility = System.Windows.Visibility.Hidden;
                    InrushVoltageTriggerGroup.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case InrushTriggerModeType.VOLT:
                    InrushCurrentTriggerGroup.Visibility = System.Windows.Visibility.Hidden;
                    InrushVoltageTriggerGroup.Visibility = System.Windows.Visibility.Visible;
                    break;
                case InrushTriggerModeType.CURR:
                    InrushCurrentTriggerGroup.Visibility = System.Windows.Visibility.Visible;
                    InrushVoltageTriggerGroup.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }

        }
        private void InrushActivate_Click(object sender, RoutedEventArgs e)
        {
            // Arms the inrush measurement, then refreshes the button text and locks the inputs
            // until a measurement with the inrush flag clears the flag again.
            Worker.Settings.InrushActivate = true;
            InrushActivate_Checked(new object(), new RoutedEventArgs());
        }

        private void InrushActivate_Checked(object sender, RoutedEventArgs e)
        {
            // The button text is changed only in manual trigger mode: it reads "Waiting for
            // trigger" while armed and "Activate" otherwise.
            if (Worker.Settings.InrushAutoTrigger == false)
                InrushActivateGUI.Content = string.Format("{0}", Worker.Settings.InrushActivate == true ? "Waiting for trigger" : "Activate");

            // Only an explicit false counts as off. An indeterminate (null) check state falls
            // through to the else branch.
            if (InrushModeCheckBox.IsChecked == false && InrushModeCheckBox.IsChecked != null)
            {
                //checkbox was click to false, so set all values to inactive
                InrushModeCheckBox_CheckChanged(InrushModeCheckBox, new RoutedEventArgs());

            }
            else
            {
                // With auto trigger on, all inrush inputs are locked. With it off, they are locked
                // only while activation is pending; for example, auto off and activate true give
                // enable false.
                bool enable = Worker.Settings.InrushAutoTrigger == true ? false : true;
                if (Worker.Settings.InrushAutoTrigger == false)
                    enable = Worker.Settings.InrushActivate == true ? false : true;

                InrushTimeGUI.IsEnabled = enable;
                InrushTriggerGUI.IsEnabled = enable;
                InrushVoltageTriggerGroup.IsEnabled = enable;
                InrushCurrentTriggerGroup.IsEnabled = enable;
                InrushActivateGUI.IsEnabled = enable;
            }


        }
        private void InrushModeCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Each click of the mode check box turns auto trigger off, whether the box becomes
            // checked or unchecked.
            Worker.Settings.InrushAutoTrigger = false;
        }
        private void InrushModeCheckBox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Only a true check state enables the controls, so an indeterminate box disables them
            // like an unchecked one.
            bool enabled = false;
            if (InrushModeCheckBox.IsChecked == true)
                enabled = true;

            InrushActivateGUI.IsEnabled = enabled;
            // Unlike InrushActivate_Checked, this also sets the auto trigger control, so turning
            // the mode off locks every inrush input.
            InrushAutoTrigger.IsEnabled = enabled;
            InrushTimeGUI.IsEnabled = enabled;
            InrushTriggerGUI.IsEnabled = enabled;
            InrushVoltageTriggerGroup.IsEnabled = enabled;
            InrushCurrentTriggerGroup.IsEnabled = enabled;
        }

    }
}
