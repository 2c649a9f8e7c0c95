/*
 * Shows analyzer measurements sorted into six on-screen groups. Assigning Worker points the
 * control's data bindings at the worker's settings and subscribes to two worker events. When a
 * settings read finishes, or an updating measurement arrives, the event handler passes the item
 * list to RefreshMeasurements. That method rebuilds every group's ItemsSource from that list, so
 * each refresh fully replaces what was shown before. Nothing is displayed until a worker is
 * assigned and one of those events fires.
 */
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
        /// <summary>
        /// Holds the worker set through Worker; it stays null until a non-null worker is assigned.
        /// </summary>
        private bgPowerWorker _Worker;
        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                // A null assignment only clears the field; DataContext and any handlers already
                // attached stay as they were.
                if (_Worker != null)
                {
                    // XAML bindings in this control resolve against the worker's Settings object
                    // from this point on.
                    DataContext=Worker.Settings;
                    _Worker.SettingsReadProgressIsChanged += new SettingsReadProgressEventHandler(_Worker_SettingsReadProgressIsChanged);
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);

                }
            }
        }

        /// <summary>
        /// Only the final progress report triggers a refresh. A report of 99 is ignored; at exactly
        /// 100 the settings' measurement items are wrapped in a new PowerMeasurementItemList and
        /// displayed.
        /// </summary>
        private void _Worker_SettingsReadProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            if (e.Percent == 100)
                RefreshMeasurements(new PowerMeasurementItemList(e.Settings.Measument));
        }


        /// <summary>
        /// Measurements whose operation is not an updating event are ignored, so the displayed
        /// values change only on updating events.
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
        /// Makes one pass over Measurement and puts each item into at most one group list, in the
        /// order it arrives. Items that match no group are dropped. An empty list clears all six
        /// groups. A null list makes the foreach throw NullReferenceException.
        /// </summary>
        private void RefreshMeasurements(PowerMeasurementItemList Measurement)
        {
            // The lists are new on every call, so nothing from an earlier refresh can remain in a
            // group.
            List<PowerMeasurementItem> Power = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Voltage = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Current = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Limits = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Integrator = new List<PowerMeasurementItem>();
            List<PowerMeasurementItem> Others = new List<PowerMeasurementItem>();

            foreach (PowerMeasurementItem g in Measurement)
            {
                // The type alone decides the group. For example, URMS goes to Voltage, IRMS to
                // Current, LAMB and PHI to Power, and LIM3 to Limits.
                switch (g.Type)
                {
                    // integrator values
                    case PowerMeasurementItemType.TIME:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.WH:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.WHP:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.WHM:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.AH:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.AHP:
                        Integrator.Add(g);
                        break;
                    case PowerMeasurementItemType.AHM:
                        Integrator.Add(g);
                        break;
                    // voltage
                    case PowerMeasurementItemType.URMS:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.UAVG:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.UPP:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.UMP:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.UDC:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.URAN:
                        Voltage.Add(g);
                        break;
                    case PowerMeasurementItemType.UTHD:
                        Voltage.Add(g);
                        break;
                    //current
                    case PowerMeasurementItemType.IRMS:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.IAVG:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.IPP:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.IMP:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.IDC:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.IRAN:
                        Current.Add(g);
                        break;
                    case PowerMeasurementItemType.ITHD:
                        Current.Add(g);
                        break;
                    // power
                    case PowerMeasurementItemType.PPP:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.PMP:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.Q:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.LAMB:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.PHI:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.P:
                        Power.Add(g);
                        break;
                    case PowerMeasurementItemType.S:
                        Power.Add(g);
                        break;
                    //limits
                    case PowerMeasurementItemType.LIM1:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.LIM2:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.LIM3:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.LIM4:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.LIM5:
                        Limits.Add(g);
                        break;
                    case PowerMeasurementItemType.LIM6:
                        Limits.Add(g);
                        break;
                    default:
                        // Any type not listed above lands in Others, except empty slots and the
                        // harmonics (UK1 and every type declared after it).
                        if (g.Type != PowerMeasurementItemType.EMPTY && g.Type < PowerMeasurementItemType.UK1)
                            Others.Add(g);
                        break;
                }
            }

            // ToArray hands each group a new array reference on every refresh, so every group
            // rebinds and shows the new items even when the counts are unchanged.
            PowerGroup.ItemsSource = Power.ToArray();
            VoltageGroup.ItemsSource = Voltage.ToArray();
            CurrentGroup.ItemsSource = Current.ToArray();
            IntegratorGoup.ItemsSource = Integrator.ToArray();
            LimitsGroup.ItemsSource = Limits.ToArray();
            // Others may be empty when every item falls into a named group or is dropped by the
            // default branch; OthersGroup then shows no rows.
            OthersGroup.ItemsSource = Others.ToArray();
        }
    }
}
