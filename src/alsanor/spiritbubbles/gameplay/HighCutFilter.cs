/*
 * Smooths a stream as a moving average over the last smoothDelay inputs, with inputs before the
 * window, or before Reset, counted as zero.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public class HighCutFilter
    {
        private int _smoothDelay;
        private float[] _samples;

        public HighCutFilter( int smoothDelay )
        {
            _smoothDelay = smoothDelay;
            // A delay of 0 leaves the array empty, and Filter then throws when it reads slot 0.
            _samples = new float[_smoothDelay];
        }

        /// <summary>
        /// Example with a delay of 3 and an input of 3 on each call: outputs are 1, 2, then 3,
        /// since each slot gathers a third of every new value before slot 0 is read and the window
        /// shifts.
        /// </summary>
        public float Filter( float value )
        {
            int i;
            for ( i = 0; i < _samples.Length; i++ )
            {
                _samples[i] += value/_samples.Length;
            }

            float returnValue = _samples[0];
            ShiftArrayLeft( _samples );
            return returnValue;
        }

        private void ShiftArrayLeft( float[] array )
        {
            for ( int i = 0; i < array.Length - 1; i++ )
            {
                array[i] = array[i + 1];
            }
            array[array.Length - 1] = 0;
        }

        public void Reset()
        {
            for ( int i = 0; i < _samples.Length; i++ )
            {
                _samples[i] = 0;
            }
        }
    }
}
