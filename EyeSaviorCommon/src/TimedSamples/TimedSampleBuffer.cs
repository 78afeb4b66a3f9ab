/*
 * Ring buffer of timestamp/value pairs held in two parallel arrays. Logical index 0 is the oldest
 * sample, at mStart. Add writes at mEnd and, when full, doubles and unwraps the arrays.
 * DiscardUpTo drops old samples from the front but always keeps one, pinning its time to the
 * cutoff. Its early stop relies on timestamps being added in ascending order.
 */
using App.Resources;
using EyeSaviorCommon.Extension;
using System;
using System.Text;

namespace TimedSamples
{
    /// <summary>
    /// 時刻付きの値を保持するリングバッファ
    /// </summary>
    class TimedSampleBuffer
    {
        /// <summary>
        /// 初期容量の余裕係数
        /// </summary>
        private const float GROWTH_FACTOR = 1.5f;

        /// <summary>
        /// Parallel to mTimestamps: slot i of each array belongs to the same sample.
        /// </summary>
        private float[] mValues;
        private long[] mTimestamps;
        /// <summary>
        /// Physical length of both arrays. It grows only by doubling in Add.
        /// </summary>
        private int mCapacity;
        /// <summary>
        /// Physical slot of the oldest sample.
        /// </summary>
        private int mStart;
        /// <summary>
        /// Physical slot for the next write. It equals mStart both when empty and when full, so
        /// mSize tells them apart.
        /// </summary>
        private int mEnd;
        /// <summary>
        /// Number of stored samples, from 0 to mCapacity.
        /// </summary>
        private int mSize;
        public TimedSampleBuffer(long rate, int horizon)
        {
            // Capacity is ceil(horizon * 1.5 / rate); horizon 1000 and rate 100 give 15 slots.
            mCapacity = (int) Math.Ceiling(horizon * GROWTH_FACTOR / rate);
            mValues = new float[mCapacity];
            mTimestamps = new long[mCapacity];
        }
        /// <summary>
        /// indexが指す値
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public float ValueAt(int index)
        {
            // Offset rejects indexes outside 0..mSize-1 with IndexOutOfRangeException.
            return mValues[this.Offset(index)];
        }
        /// <summary>
        /// indexが指す時刻
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public long TimestampAt(int index)
        {
            // Same mapping as ValueAt, so both return parts of the same sample.
            return mTimestamps[this.Offset(index)];
        }
        /// <summary>
        /// 時刻と値をバッファに追加する
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="value"></param>
        public void Add(long timestamp, float value)
        {
            // Normally the write goes at mEnd; the growth branch replaces this.
            int nextEnd = mEnd;
            // 領域が一杯なら容量を2倍にする
            if(mSize == mCapacity)
            {
                int newCapacity = mCapacity * 2;
                float[] newValues = new float[newCapacity];
                long[] newTimestamps = new long[newCapacity];
                // Number of slots from the oldest sample to the array's end. Example: capacity 4,
                // start 2 copies slots 2,3 to 0,1, then 0,1 to 2,3.
                int length = mCapacity - mStart;
                // 先頭から配列の末尾までをコピーする
                Array.Copy(mValues, mStart, newValues, 0, length);
                Array.Copy(mTimestamps, mStart, newTimestamps, 0, length);
                // 配列の先頭に折り返した部分を続けてコピーする
                if(mStart != 0)
                {
                    Array.Copy(mValues, 0, newValues, length, mStart);
                    Array.Copy(mTimestamps, 0, newTimestamps, length, mStart);
                }
                mValues = newValues;
                mTimestamps = newTimestamps;
                // The buffer was full, so mSize equals the old capacity and the next free slot
                // follows the copied samples.
                nextEnd = mCapacity;
                mCapacity = newCapacity;
                // After unwrapping, the oldest sample sits at slot 0.
                mStart = 0;
            }
            mTimestamps[nextEnd] = timestamp;
            mValues[nextEnd] = value;
            mEnd = nextEnd + 1;
            if(mEnd == mCapacity)
            {
                // Wraps the write position back to slot 0.
                mEnd = 0;
            }
            mSize++;
        }
        /// <summary>
        /// 指定された時刻以降の記録を保持し、
        /// それより古いものを削除する
        /// </summary>
        /// <param name="cutoffTime"></param>
        public void DiscardUpTo(long cutoffTime)
        {
            if(mSize == 0)
            {
                // An empty buffer has no head to adjust.
                return;
            }
            // cutoffTime以前の記録を先頭から削除する
            while(mSize > 1)
            {
                // The head advances only if the next sample is also at or before cutoffTime.
                // Example: 100,200,300 with cutoff 250 drops 100 and stops at 200.
                int nextStart = mStart + 1;
                if(nextStart >= mCapacity)
                {
                    nextStart -= mCapacity;
                }
                // 次の記録の時刻がcutoffTimeより新しければ終了
                if(mTimestamps[nextStart] > cutoffTime)
                {
                    break;
                }
                // 先頭を進める
                mStart = nextStart;
                mSize--;
            }
            // 先頭の時刻がcutoffTimeより古ければcutoffTimeに揃える
            if(mTimestamps[mStart] < cutoffTime)
            {
                // Pins the remaining head to the cutoff. In the example, 200 becomes 250, giving
                // 250,300.
                mTimestamps[mStart] = cutoffTime;
            }
        }
        /// <summary>
        /// サイズを得る
        /// </summary>
        /// <returns></returns>
        public int Length()
        {
            // Counts logical samples, not capacity.
            return mSize;
        }
        /// <summary>
        /// 配列の先頭を指す変数の初期化
        /// </summary>
        public void Clear()
        {
            // Array contents stay in place. They can no longer be reached because Offset checks
            // mSize.
            mStart = 0;
            mEnd = 0;
            mSize = 0;
        }
        /// <summary>
        /// 文字列表現を得る
        /// ms単位で配列間の時刻間隔を返す
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each entry shows the value and the time until the next sample. The last entry is
            // measured against the current time in milliseconds from GetTicksMs.
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            for(int i = 0; i < mSize; i++)
            {
                // For the newest sample, the span runs to now, which matches only when timestamps
                // use GetTicksMs units.
                long now = i + 1 < mSize ? TimestampAt(i + 1) : System.DateTime.Now.GetTicksMs();
                if(i != 0)
                {
                    builder.Append(StringTable.GetText35());
                }
                builder.Append(this.ValueAt(i));
                builder.Append(StringTable.GetText36());
                builder.Append(now - TimestampAt(i));
                builder.Append(StringTable.GetText37());
            }
            builder.Append("]");
            return builder.ToString();
        }
        /// <summary>
        /// クラス内部の添字から、配列の添字を得る
        /// 範囲外の添字は例外とし、配列の末尾を超えたら先頭に折り返す
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        private int Offset(int offset)
        {
            // Valid logical indexes are 0..mSize-1. Anything else throws before any array access.
            if(offset >= mSize || offset < 0)
            {
                throw new IndexOutOfRangeException(offset.ToString());
            }
            // Shifts by the head position; one subtraction suffices because both parts are below
            // mCapacity.
            offset += mStart;
            if(offset >= mCapacity)
            {
                offset -= mCapacity;
            }
            return offset;
        }
    }
}
