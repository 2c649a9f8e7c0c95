/*
 * Lets the user set up a digital waveform and enter the data it carries. Level, points-per-bit,
 * baudrate, data bit, parity, start bit, stop bit and invert settings, plus parsed data, are
 * written straight into the Digital object held in Curve, and each change sets doRefresh. timer1
 * polls that flag and calls ReCalcCurve once per tick, so a burst of edits leads to a single
 * recalculation. ReCalcCurve writes the point count into the shared CurveParameterClass and raises
 * CurveIsRefreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using PriraRel;

namespace PriraRel
{
    public partial class CurveDigitalControl : UserControl, IFreqWizard
    {

        /// <summary>
        /// Shared with the creator of this control; ReCalcCurve overwrites its Pointsnumber after
        /// each recalculation.
        /// </summary>
        CurveParameterClass Parameter;

        #region Constructor + Variablen
        public event EventHandler CurveIsRefreshed;
        public string CurveType { get; set; }
        /// <summary>
        /// Set by every input handler and by NewPointsNumber, cleared only by timer1_Tick after a
        /// recalculation.
        /// </summary>
        bool doRefresh;
        public Digital Curve { get; set; }

        public CurveDigitalControl(ResourceManager rm,CurveParameterClass c)
        {
            
            InitializeComponent();
            Parameter = c;
            // Curve must exist before the control values below are assigned, because those
            // assignments can fire handlers that write into Curve.
            Curve = new Digital();
            CurveType = rm.GetString("_Digital");
            doRefresh = false;

            // The assignments below change values that InitializeComponent set, such as data bits
            // from 28 to 8, so their change handlers run and mark a refresh for the first timer
            // tick.
            timer1.Enabled = true;
            comboBox_parity.SelectedIndex = 0;
            comboBox_format.SelectedIndex = 0;
            nStopbits.Value = 1;
            nDataBits.Value = 8;
            Curve.DataBits = 8;
            nPunkteProBit.Value = 32;
            nAmplitudeHigh.Unit = "V";
            nAmplitudeLow.Unit = "V";
            nAmplitudeHigh.Value = 3.3M;
            nAmplitudeLow.Value = 0;
            label_format.Text = rm.GetString("label_format");
            button_refresh.Text = rm.GetString("button_refresh");
            tabControl1.TabPages[0].Text = rm.GetString("tab_data");
            tabControl1.TabPages[1].Text = rm.GetString("tab_settings");
            lLevelHigh.Text = rm.GetString("LevelHigh");
            lLevelLow.Text = rm.GetString("LevelLow");
            LPunkteprobit.Text = rm.GetString("LPunkteprobit");
            LDataBits.Text = rm.GetString("LDataBits");
            LParity.Text = rm.GetString("LParity");
            LStartbit.Text = rm.GetString("LStartbit");
            LStopbit.Text = rm.GetString("LStopbit");
            label_invertieren.Text = rm.GetString("label_invertieren");
        }

        #endregion

        /// <summary>
        /// Curve and Parameter are updated only while CurveIsRefreshed has a subscriber. Example:
        /// 3200 points at 32 points per bit give 100 bits, and 9600 baud / 100 gives a frequency of
        /// 96; the baudrate's decimals are dropped by the cast.
        /// </summary>
        public void ReCalcCurve()
        {
            Curve.KurveBerechnen();
            if (CurveIsRefreshed != null)
            {
                // An empty curve leaves the previous Pointsnumber in place.
                if (Curve.Curve.Count > 0)
                {
                    Parameter.Pointsnumber = (uint)Curve.Curve.Count;
                }
                var bits = Parameter.Pointsnumber / Curve.PunkteProBit;
                // Guards the division when there are fewer points than one bit.
                if (bits > 0)
                {
                    Curve.Curve.Frequency = (uint)nBaudrate.Value / bits;
                }
                CurveIsRefreshed(this, new EventArgs());
            }
        }

        #region Wert von Curve-Parametern und Neuberechnungswunsch
        FreqCurve IFreqWizard.Curve
        {
            get
            {
                return Curve.Curve;
            }

            // Wraps the given curve in a new Digital; the controls on the settings tab are not
            // reloaded from it.
            set
            {
                Curve = new Digital(value);
            }
        }

        uint IFreqWizard.NewPointsNumber
        {
            get
            {
                return Curve.Punkte;
            }

            set
            {
                Curve.Punkte = value;
                doRefresh = true;
            }
        }

        #endregion

        #region Control Funktionen
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (doRefresh == true)
            {
                ReCalcCurve();

                doRefresh = false;
            }
        }

        private void nPunkteProBit_ValueChanged(object sender, EventArgs e)
        {
            Curve.PunkteProBit = (int)nPunkteProBit.Value;
            doRefresh = true;
        }

        private void nDataBits_ValueChanged(object sender, EventArgs e)
        {
            Curve.DataBits = (int)nDataBits.Value;
            doRefresh = true;
        }

        private void comboBox_parity_SelectedIndexChanged(object sender, EventArgs e)
        {
            Curve.Parity = comboBox_parity.SelectedItem.ToString();
            doRefresh = true;
        }

        /// <summary>
        /// Builds Curve.DataArray from the text box in the format chosen in comboBox_format, then
        /// marks a refresh.
        /// </summary>
        private void button_refresh_Click(object sender, EventArgs e)
        {
            String data = richTextBox_Daten.Text;

            List<uint> 
            dataList = new List<uint>();

            if (comboBox_format.SelectedItem.ToString().ToLower() == "ascii")
            {
                // Turns the typed two-character sequences \n, \r and \t into real control
                // characters before each character's code is stored as one value.
                data = data.Replace("\\n", "\n");
                data = data.Replace("\\r", "\r");
                data = data.Replace("\\t", "\t");
               
                foreach(Char b in data)
                {
                    dataList.Add(b);
                }
            }
            else
            {
                char delimiter=' ';

                // A comma takes precedence over a semicolon, and a space is used when neither
                // appears. For "1A;FF" in HEX, the values are 26 and 255.
                if (data.Contains(','))
                {
                    delimiter = ',';
                }
                else if(data.Contains(';'))
                {
                    delimiter = ';';
                }


                foreach (String s in data.Split(delimiter))
                {
                    
                    try
                    {
                        switch (comboBox_format.SelectedItem.ToString().ToLower())
                        {
                            case ("dez"):
                                dataList.Add(Convert.ToUInt32(s));
                                break;

                            case ("hex"):
                                dataList.Add(Convert.ToUInt32(s, 16));
                                break;

                            case ("bin"):
                                dataList.Add(Convert.ToUInt32(s, 2));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A bad token, including an empty one from doubled delimiters, is reported
                        // and skipped; the other tokens are still stored.
                        MessageBox.Show(ex.Message+" => "+s,"Data input error");
                    }

                }
            
            }

            // Runs even after parse errors, so the curve gets whatever values did parse.
            Curve.DataArray = dataList.ToArray();
            doRefresh = true;
        }

        private void checkBox_invertieren_CheckedChanged(object sender, EventArgs e)
        {
            Curve.Invertieren = checkBox_invertieren.Checked;
            doRefresh = true;
        }

        private void nStopbits_ValueChanged(object sender, EventArgs e)
        {
            Curve.StopBits = (int)nStopbits.Value;
            doRefresh = true;
        }

        private void nAmplitudeHigh_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeHigh = (float)nAmplitudeHigh.Value;
            doRefresh = true;
        }

        private void nAmplitudeLow_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeLow = (float)nAmplitudeLow.Value;
            doRefresh = true;
        }

        private void checkBox_Startbit_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox maps to a start bit count of 1 or 0.
            if (checkBox_Startbit.Checked == true)
            {
                Curve.StartBits = 1;
            }
            else
            {
                Curve.StartBits = 0;
            }
                doRefresh = true;
        }

        #endregion
    }
}
