namespace LanraTix.Instrumentation.Module.Analysis
{
    // Calculate the 5 point Savitzky-Golay derivatives for each
    // of the current moving points.
    //
    // The 5 point formula is
    //  df/dt (0) = (1/12 * F[-2] - 2/3 * F[-1] + 2/3 * F[1] - 1/12 * F[2]) / dt
    //
    // where dt is fixed at 1, F[-2] is the oldest stored point and F[2] is the newest point
    //
    // The coefficients are stored from the oldest point to the newest point
    // (1/12, -2/3, 0, 2/3, -1/12).
    //
    internal class SavitzkyGolayDerivativeProvider : IDerivativeProvider
    {
        // Hard-coded in since we need five points to calculate the derivative
        private const int mNumberOfCoefficients = 5;

        // The current index which is cycled through
        private int mStorageIndex = 0;
        /// <summary>
        /// Must stay equal to mValues.Length - 1, or the ring index skips a slot or runs past the
        /// array.
        /// </summary>
        private int mMaxIndex = 4;
        /// <summary>
        /// Walks backwards from the newest slot during Calculate and is reset to mStorageIndex on
        /// every call.
        /// </summary>
        private int mCalculationIndex = 0;

        // Used for saving the values, since only 5 points are specified  
        private double?[] mValues = new double?[5];

        // The coefficients applied to the stored points
        private readonly double[] mCoefficients = new double[] { 1.0 / 12, -2.0 / 3, 0, 2.0 / 3, -1.0 / 12 };

        /// <summary>
        /// Last result of Calculate, returned by Current until the next call.
        /// </summary>
        private double? mCurrent = null;

        private double? mCalculatedDerivative = null;


        internal SavitzkyGolayDerivativeProvider()
        {
        }

        #region IDerivativeProvider Members

        /// <summary>
        /// Stores value and returns the derivative at the middle of the last five points, two
        /// samples behind the newest. Returns null until five values are stored, and for five calls
        /// after a null input, because that null stays in the ring until it is overwritten.
        /// Example: oldest to newest 0,1,2,3,4 gives 0 - 2/3 + 0 + 2 - 1/3 = 1.
        /// </summary>
        public double? Calculate(double? value)
        {
            mValues[mStorageIndex] = value;
            mCalculationIndex = mStorageIndex; // Initial set point

            // Must start non-null, since adding to a null double? keeps it null.
            mCalculatedDerivative = 0;

            // The point we are calculating already has been added, so start at the
            // newest point and go down from there.
            for (int i = mNumberOfCoefficients - 1; i >= 0; i--)
            {
                if (mValues[mCalculationIndex].HasValue)
                {
                    // i counts down, so the newest point takes mCoefficients[4] (-1/12) and the
                    // oldest takes mCoefficients[0] (1/12).
                    mCalculatedDerivative += mValues[mCalculationIndex].Value * mCoefficients[i];
                }
                else
                {
                    // If the points are missing, invalidate the rest
                    // of the calculation and set no value.
                    mCalculatedDerivative = null;
                    break;
                }

                // Step back one slot, wrapping from 0 to mMaxIndex.
                mCalculationIndex = mCalculationIndex == 0 ? mMaxIndex : --mCalculationIndex;
            }

            // Hold the calculation (otherwise, it may change between the request
            // for the value and when is is consumed).
            mCurrent = mCalculatedDerivative;

            // Get the index of the next point to be stored.
            mStorageIndex = mStorageIndex == mMaxIndex ? 0 : ++mStorageIndex;

            return mCurrent;
        }

        public double? Current
        {
            get { return mCurrent; }
        }

        #endregion

    }
}
