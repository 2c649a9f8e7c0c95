/*
 * A small fixed dialog that asks for one decimal number, with Value, Minimum and Maximum passed
 * straight through to the NumericUpDown_withUnit control built by the designer; its OK button
 * closes the dialog with DialogResult.Yes.
 */
using System;
using System.Windows.Forms;


namespace PriraRel
{
    public partial class NumberForm : Form
    {
        /// <summary>
        /// InitializeComponent must run first, because the properties below read the control it
        /// creates.
        /// </summary>
        public NumberForm()
        {
            InitializeComponent();
        }

        public decimal Value
        {
            get
            {
                return numericUpDown_withUnit1.Value;
            }
            set
            {
                numericUpDown_withUnit1.Value = value; 
            }
        }

        public decimal Minimum
        {
            get
            {
                return numericUpDown_withUnit1.Minimum;
            }
            set
            {
                numericUpDown_withUnit1.Minimum = value;
            }
        }

        public decimal Maximum
        {
            get
            {
                return numericUpDown_withUnit1.Maximum;
            }
            set
            {
                numericUpDown_withUnit1.Maximum = value;
            }
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            // ShowDialog then returns Yes rather than OK, so callers must test for Yes.
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }
    }
}
