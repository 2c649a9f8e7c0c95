using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TalteVan.Poweranalyzer;

namespace Power
{
    /// <summary>
    /// Interaction logic for NumericList.xaml
    /// </summary>
    public partial class NumericListControl : UserControl
    {
        private bgPowerWorker _Worker;
        public bgPowerWorker Worker
        {
            get { return _Worker; }
            // Each assignment of a worker adds this control's handlers to it. A null value only
            // clears the field and leaves DataContext as it was.
            set
            {
                _Worker = value;
                if (_Worker != null)
                {
                    // Bindings in the XAML resolve against the worker's settings, not against the
                    // worker itself.
                    DataContext=Worker.Settings;
                    _Worker.SettingsReadProgressIsChanged += new SettingsReadProgressEventHandler(_Worker_SettingsReadProgressIsChanged);
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);

                }
            }
        }

        /// <summary>
        /// Only a finished settings read, at exactly 100 percent, fills the groups. Partial
        /// progress reports are ignored.
        /// </summary>
        private void _Worker_SettingsReadProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            if (e.Percent == 100)
                RefreshMeasurements(new PowerMeasurementItemList(e.Settings.Measument));
        }


        /// <summary>
        /// Measurements from operations that are not updating events are dropped, so the groups
        /// keep their last values.
        /// </summary>
        private void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if (e.Operation.IsUpdatingEvent )
            {
                RefreshMeasurements(e.Measurement);
            }
        }

        public bool ShowIntegrator
        { get; set; }

        public NumericListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds all six groups from this one list, so the display reflects only the latest
        /// measurement. An empty list clears every group. A null list throws in the foreach.
        /// </summary>
        private void RefreshMeasurements(PowerMeasurementItemList Measurement)
        {
            List<PowerMeasurementItem> Power = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Voltage = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Current = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Limits = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Integrator = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Others = new List<PowerMeasurementItem>();

            // Each item goes to at most one group, in input order. Repeated types are shown as
            // many times as they occur.
            foreach (PowerMeasurementItem g in Measurement)
            {
                switch (g.Type)
                {
                    // integrator values
                    case PowerMeasurementItemType.Integrator_Wp_Consumed:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.Integrator_Wp_Supplied:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.Integrator_Ah_Sum:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.Integrator_Duration:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.Integrator_Q_Sum:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.Integrator_S_Sum:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.Integrator_Varh_Sum:
                        Integrator.Add(g);
                        break;
                    // voltage
                    case PowerMeasurementItemType.UrmsDC:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.Umn:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.Umn_DC:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.Umx:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.Urms:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.Urms_DC:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.U_CF_Timed:
                        Voltage.Add(g);
                        break;
                    //current
                    case PowerMeasurementItemType.IrmsDC:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.Imn:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.Imn_DC:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.Imx:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.Irms:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.Irms_DC:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.I_CF_Timed:
                        Current.Add(g);
                        break;
                    // power
                    case PowerMeasurementItemType.P_Pst:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.P_Plt:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.P_PF_Timed:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.Pmn:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.Pmx:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.P:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.S:
                        Power.Add(g);
                        break;
                    //limits
                    case PowerMeasurementItemType.L1_Function:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.L1_Max:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.L1_min:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.L1_Pass:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.L1_Test:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.L1_Value:
                        Limits.Add(g);
                        break;
                    default:
                        // Any type not listed above lands in Others, except the three PF types and
                        // any type whose enum value is at or past LambdaRMS. This depends on the
                        // enum's declaration order: moving members around it changes what shows
                        // here.
                        if (g.Type != PowerMeasurementItemType.I_PF && g.Type != PowerMeasurementItemType.P_PF && g.Type != PowerMeasurementItemType.U_PF && g.Type < PowerMeasurementItemType.LambdaRMS)
                            Others.Add(g);
                        break;
                }
            }

            // Each group gets a new array, so the display rebinds to the new set rather than
            // editing the old one.
            PowerGroup.ItemsSource = Power.ToArray();
            VoltageGroup.ItemsSource = Voltage.ToArray();
            CurrentGroup.ItemsSource = Current.ToArray();
            IntegratorGoup.ItemsSource = Integrator.ToArray();
            LimitsGroup.ItemsSource = Limits.ToArray();
            OthersGroup.ItemsSource = Others.ToArray();
        }
    }
}
