using System;
using System.Globalization;

namespace PriraRel
{
    /// <summary>
    /// Evaluates a formula without variables (FreqCurveFormula puts the point number in place of
    /// every x): numbers, pi and e, + - * / ^, parentheses and the functions sin, cos, tan, asin,
    /// acos, atan, sinh, cosh, tanh, sqrt, abs, ln and log. A division by zero throws
    /// DivideByZeroException, which FreqCurveFormula catches for that point.
    /// </summary>
    public class CurveFormulaMathParser
    {
        private string text;
        private int pos;
        private bool radians;

        /// <summary>
        /// Returns the value of expression; with radians false the angle functions take degrees.
        /// </summary>
        public double Parse(string expression, bool radians)
        {
            this.text = expression.ToLowerInvariant();
            this.pos = 0;
            this.radians = radians;
            double value = Sum();
            SkipSpaces();
            if (pos < text.Length)
            {
                throw new FormatException("Unexpected '" + text[pos] + "' in " + expression);
            }
            return value;
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        private bool Take(char c)
        {
            SkipSpaces();
            if (pos < text.Length && text[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        private double Sum()
        {
            double value = Product();
            while (true)
            {
                if (Take('+')) value += Product();
                else if (Take('-')) value -= Product();
                else return value;
            }
        }

        private double Product()
        {
            double value = Power();
            while (true)
            {
                if (Take('*')) value *= Power();
                else if (Take('/'))
                {
                    double divisor = Power();
                    if (divisor == 0) throw new DivideByZeroException();
                    value /= divisor;
                }
                else return value;
            }
        }

        private double Power()
        {
            double value = Unary();
            if (Take('^')) value = Math.Pow(value, Power());
            return value;
        }

        private double Unary()
        {
            if (Take('-')) return -Unary();
            if (Take('+')) return Unary();
            return Atom();
        }

        private double Atom()
        {
            SkipSpaces();
            if (Take('('))
            {
                double value = Sum();
                if (!Take(')')) throw new FormatException("Missing ')' at " + pos);
                return value;
            }
            int start = pos;
            if (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
            {
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                return double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
            }
            while (pos < text.Length && char.IsLetter(text[pos])) pos++;
            string name = text.Substring(start, pos - start);
            switch (name)
            {
                case "pi": return Math.PI;
                case "e": return Math.E;
                case "":
                    throw new FormatException("Value expected at " + start);
            }
            if (!Take('(')) throw new FormatException("Unknown name " + name);
            double arg = Sum();
            if (!Take(')')) throw new FormatException("Missing ')' at " + pos);
            double angle = radians ? arg : arg * Math.PI / 180;
            switch (name)
            {
                case "sin": return Math.Sin(angle);
                case "cos": return Math.Cos(angle);
                case "tan": return Math.Tan(angle);
                case "asin": return radians ? Math.Asin(arg) : Math.Asin(arg) * 180 / Math.PI;
                case "acos": return radians ? Math.Acos(arg) : Math.Acos(arg) * 180 / Math.PI;
                case "atan": return radians ? Math.Atan(arg) : Math.Atan(arg) * 180 / Math.PI;
                case "sinh": return Math.Sinh(arg);
                case "cosh": return Math.Cosh(arg);
                case "tanh": return Math.Tanh(arg);
                case "sqrt": return Math.Sqrt(arg);
                case "abs": return Math.Abs(arg);
                case "ln": return Math.Log(arg);
                case "log": return Math.Log10(arg);
            }
            throw new FormatException("Unknown function " + name);
        }
    }
}
