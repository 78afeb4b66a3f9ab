using System;

namespace EyeSaviorCommon.Util
{
    /// <summary>
    /// Interpolates through control points with strictly increasing x. Values outside the range
    /// take the end points' values.
    /// </summary>
    public abstract class Spline
    {
        protected readonly float[] mX;
        protected readonly float[] mY;

        protected Spline(float[] x, float[] y)
        {
            mX = x;
            mY = y;
        }

        public abstract float Interpolate(float x);

        /// <summary>
        /// A monotone cubic spline when the y values are monotonic, else a linear one. Throws
        /// ArgumentException when x is not strictly increasing or the lengths differ.
        /// </summary>
        public static Spline CreateSpline(float[] x, float[] y)
        {
            if (x == null || y == null || x.Length != y.Length || x.Length < 2)
            {
                throw new ArgumentException("There must be at least two control points and the arrays must be of equal length.");
            }
            bool increasing = true, decreasing = true;
            for (int i = 1; i < x.Length; i++)
            {
                if (x[i] <= x[i - 1])
                {
                    throw new ArgumentException("The control points must have strictly increasing X values.");
                }
                increasing &= y[i] >= y[i - 1];
                decreasing &= y[i] <= y[i - 1];
            }
            return increasing || decreasing ? new MonotoneCubicSpline(x, y) : new LinearSpline(x, y);
        }

        /// <summary>
        /// Index i of the segment [x[i], x[i+1]] holding x, or -1 / last index outside the range.
        /// </summary>
        protected int Segment(float x)
        {
            if (float.IsNaN(x) || x <= mX[0])
            {
                return -1;
            }
            int i = 0;
            while (i < mX.Length - 1 && x >= mX[i + 1])
            {
                i++;
            }
            return i;
        }

        private class LinearSpline : Spline
        {
            public LinearSpline(float[] x, float[] y) : base(x, y) { }

            public override float Interpolate(float x)
            {
                int i = Segment(x);
                if (i < 0) return mY[0];
                if (i == mX.Length - 1) return mY[i];
                return mY[i] + (mY[i + 1] - mY[i]) * (x - mX[i]) / (mX[i + 1] - mX[i]);
            }
        }

        /// <summary>
        /// Fritsch-Carlson: secant slopes averaged at the points, then limited so no segment
        /// overshoots its end values.
        /// </summary>
        private class MonotoneCubicSpline : Spline
        {
            private readonly float[] mM;

            public MonotoneCubicSpline(float[] x, float[] y) : base(x, y)
            {
                int n = x.Length;
                float[] d = new float[n - 1];
                mM = new float[n];
                for (int i = 0; i < n - 1; i++)
                {
                    d[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]);
                }
                mM[0] = d[0];
                mM[n - 1] = d[n - 2];
                for (int i = 1; i < n - 1; i++)
                {
                    mM[i] = (d[i - 1] + d[i]) * 0.5f;
                }
                for (int i = 0; i < n - 1; i++)
                {
                    if (d[i] == 0f)
                    {
                        mM[i] = 0f;
                        mM[i + 1] = 0f;
                        continue;
                    }
                    float a = mM[i] / d[i];
                    float b = mM[i + 1] / d[i];
                    float h = (float)Math.Sqrt(a * a + b * b);
                    if (h > 3f)
                    {
                        float t = 3f / h;
                        mM[i] = t * a * d[i];
                        mM[i + 1] = t * b * d[i];
                    }
                }
            }

            public override float Interpolate(float x)
            {
                int i = Segment(x);
                if (i < 0) return mY[0];
                if (i == mX.Length - 1) return mY[i];
                float h = mX[i + 1] - mX[i];
                float t = (x - mX[i]) / h;
                return (mY[i] * (1 + 2 * t) + h * mM[i] * t) * (1 - t) * (1 - t)
                    + (mY[i + 1] * (3 - 2 * t) + h * mM[i + 1] * (t - 1)) * t * t;
            }
        }
    }
}
