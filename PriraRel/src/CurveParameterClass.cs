
/*
 * Keeps a curve's sample rate, point count and frequency consistent, with a cap on points. Setting
 * the rate or point count recomputes frequency, setting frequency recomputes the point count, and
 * every path clamps the point count to the cap.
 */
namespace PriraRel
{
    public class CurveParameterClass
    {
        private uint _Samplerate;
        public uint Samplerate
        {
            get { return _Samplerate; }
            set
            {
                _Samplerate = value;
                // Integer division happens before the cast, so the result is truncated: 250000000
                // / 3 gives 83333333. A zero point count throws DivideByZeroException.
                _Frequency = (float)(_Samplerate / _Pointsnumber);
            }
        }


        private uint _MaxPointsNumber;

        public uint MaxPointsNumber
        {
            get { return _MaxPointsNumber; }
            set
            {
                _MaxPointsNumber = value;
                // Lowering the cap goes through the Pointsnumber setter, so frequency is
                // recomputed for the clamped count.
                if (Pointsnumber > _MaxPointsNumber)
                {
                    Pointsnumber = _MaxPointsNumber;
                }
            }
        }


        private uint _Pointsnumber;
        public uint Pointsnumber
        {
            get { return _Pointsnumber; }
            set
            {
                if (value > _MaxPointsNumber)
                {
                    value = _MaxPointsNumber;
                }
                _Pointsnumber = value;
                _Frequency = (float)(_Samplerate / _Pointsnumber);
            }
        }

        private float _Frequency;
        public float Frequency
        {
            get { return _Frequency; }
            set
            {
                _Frequency = value;
                // Float division truncated to uint: 250000000 / 300000 gives 833 points. When
                // clamped, frequency keeps the assigned value.
                _Pointsnumber = (uint)(_Samplerate / _Frequency);
                if (_Pointsnumber > _MaxPointsNumber)
                {
                    _Pointsnumber = _MaxPointsNumber;
                }
            }
        }

        public float Period
        {
            get { return 1.0f / _Frequency; }
            set { Frequency = 1.0f / value; }
        }

        public CurveParameterClass()
        {
            _Frequency = 1000000;
            _MaxPointsNumber = 1000;
            // Points and cap are set before Samplerate so its divisor is nonzero; frequency
            // becomes 250000000 / 1000 = 250000, replacing the value above.
            _Pointsnumber = 1000;
            Pointsnumber = 1000;
            Samplerate = 250000000;
        }

    }
}
