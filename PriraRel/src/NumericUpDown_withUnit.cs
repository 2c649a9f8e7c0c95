using System;
using System.Globalization;
using System.Windows.Forms;

namespace PriraRel
{
    /// <summary>
    /// A NumericUpDown that shows its unit after the value ("3.30 V") and reads typed values with
    /// or without it.
    /// </summary>
    public class NumericUpDown_withUnit : NumericUpDown
    {
        private string unit = "";

        public string Unit
        {
            get { return unit; }
            set
            {
                unit = value ?? "";
                UpdateEditText();
            }
        }

        protected override void UpdateEditText()
        {
            if (UserEdit)
            {
                ParseWithUnit();
            }
            ChangingText = true;
            Text = Value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture) +
                (string.IsNullOrEmpty(unit) ? "" : " " + unit);
        }

        protected override void ValidateEditText()
        {
            ParseWithUnit();
            UpdateEditText();
        }

        private void ParseWithUnit()
        {
            UserEdit = false;
            string text = string.IsNullOrEmpty(unit) ? Text : Text.Replace(unit, "");
            decimal value;
            if (decimal.TryParse(text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                Value = Math.Max(Minimum, Math.Min(Maximum, value));
            }
        }
    }
}
