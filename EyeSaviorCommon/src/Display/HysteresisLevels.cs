/*
 * Computes the lux thresholds that the ambient level must cross before the committed lux changes.
 * Percentages are stored in tenths of a percent, divided by 1000, and chosen by which band between
 * ascending lux boundaries the current lux falls into. The brightening threshold is lux × (1 +
 * factor) and the darkening threshold is lux × (1 − factor). The default constructor has no
 * boundaries, so every lux uses 10 % up and 20 % down.
 */
using System;
using Resources=global::EyeSaviorCommon.Properties.Resources;
namespace EyeSaviorCommon.Display
{
    public class HysteresisLevels
    {
        private const float HYSTERESIS_CONSTANT = 0.1f;
        private const float DEFAULT_BRIGHTENING_HYSTERESIS_PERCENTAGE = 0.2f;
        /**
    * Brightening hysteresis default constant = 0.1 (10%)
    */
        private static int[] DEFAULT_BRIGHTENING_HYSTERESIS_PERCENTAGES = new int[] {
        100
    };

        /**
         * Darkening hysteresis default constant = 0.2 (20%)
         */
        private static int[] DEFAULT_DARKENING_HYSTERESIS_PERCENTAGES = new int[] {
        200
    };

        /**
         * Ambient lux boundaries for index selecting.
         */
        private static int[] DEFAULT_LEVELS = new int[] {
        };

        /**
         * Brightening hysteresis constant percentages array.
         */
        private float[] mBrighteningHysteresisConstantsPercentages;

        /**
         * Darkening hysteresis constant percentages array.
         */
        private float[] mDarkeningHysteresisConstantsPercentages;

        /**
         * Ambient lux levels array.
         */
        private float[] mHysteresisLevels;


        /// <summary>
        /// Each band needs one percentage, so both percentage arrays must have one entry more than
        /// luxLevels; for example, boundaries {100, 1000} need three percentages each. Null arrays
        /// throw NullReferenceException at the length check.
        /// </summary>
        public HysteresisLevels(
            int[] brightLevels, int[] darkLevels, int[] luxLevels)
        {
            if (brightLevels.Length != darkLevels.Length
                || darkLevels.Length != luxLevels.Length + 1)
            {
                throw new ArgumentException(
                    Resources.ConstructorLengthMismatch
                    );
            }

            this.mBrighteningHysteresisConstantsPercentages = this.createLevelArray(
                brightLevels, 1e3f
            );

            this.mDarkeningHysteresisConstantsPercentages = this.createLevelArray(
                darkLevels, 1e3f
            );

            this.mHysteresisLevels = this.createLevelArray(
                luxLevels, 1
            );
        }
        public HysteresisLevels() : this(
            DEFAULT_BRIGHTENING_HYSTERESIS_PERCENTAGES,
            DEFAULT_DARKENING_HYSTERESIS_PERCENTAGES,
            DEFAULT_LEVELS
            ) { }

        public float getBrighteningThreshold(float lux)
        {
            float brightConstantFactor = this.getReferenceConstantByLevel(lux, this.mBrighteningHysteresisConstantsPercentages);
            // Example: lux 500 with the 0.1 default gives 550; lux 0 gives 0.
            return lux * (1.0f + brightConstantFactor);
        }

        public float getDarkeningThreshold(float lux)
        {
            float darkConstantFactor = this.getReferenceConstantByLevel(lux, this.mDarkeningHysteresisConstantsPercentages);
            // Example: lux 500 with the 0.2 default gives 400.
            return lux * (1.0f - darkConstantFactor);
        }

        /// <summary>
        /// The index is the number of boundaries at or below lux, so it never exceeds the boundary
        /// count and always fits the longer percentage array. Example with boundaries {100, 1000}:
        /// lux 50 gives 0, lux 100 gives 1 and lux 5000 gives 2.
        /// </summary>
        private float getReferenceConstantByLevel(float lux, float[] referenceArray)
        {
            int index = 0;
            while (this.mHysteresisLevels.Length > index)
            {
                if (lux < this.mHysteresisLevels[index])
                {
                    break;
                }
                index += 1;
            }

            return referenceArray[index];
        }

        private float[] createLevelArray(int[] inputLevel, float divisor)
        {
            float[] outLevel = new float[inputLevel.Length];
            for (int itr = 0;
                outLevel.Length > itr;
                itr++
            )
            {
                // With divisor 1e3, an input of 100 becomes 0.1; the lux levels use divisor 1 and
                // are kept as they are.
                outLevel[itr] = inputLevel[itr] / divisor;
            }

            return outLevel;
        }
    }
}
