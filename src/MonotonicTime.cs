namespace RcmCommonUtils
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Represents a monotonic time stamp.
    /// </summary>
    /// <remarks>
    /// This struct IS safe to have in a dictionary.
    /// </remarks>
    public struct MonotonicTime : IComparable<MonotonicTime>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonotonicTime"/> struct.
        /// </summary>
        /// <param name="ticksInput">The input.</param>
        public MonotonicTime(long ticksInput)
        {
            this.ticks = ticksInput;
        }

        /// <summary>Gets the current time.</summary>
        /// <value>The current time.</value>
        public static MonotonicTime Now
        {
            get
            {
                // Stopwatch.GetTimestamp is not moved by wall-clock changes, so differences
                // between two stamps stay valid across clock adjustments. The raw value is in
                // Stopwatch ticks, not TimeSpan ticks.
                return new MonotonicTime(Stopwatch.GetTimestamp());
            }
        }

        /// <summary>Gets the current timestamp</summary>
        /// <value>The now ticks.</value>
        public static long NowTicks
        {
            get
            {
                return Stopwatch.GetTimestamp();
            }
        }

        /// <summary>Implements the subtraction operator.</summary>
        /// <param name="end">The end.</param>
        /// <param name="start">The start.</param>
        /// <returns>The result of the subtraction operator</returns>
        public static TimeSpan operator -(MonotonicTime end, MonotonicTime start)
        {
            // Both stamps are in Stopwatch ticks, so the difference is scaled to TimeSpan ticks.
            // Example: with a 10,000,000 Hz frequency the factor is 1.0; with 3,000,000 Hz,
            // 3,000,000 raw ticks become 10,000,000 ticks, one second. A start later than the end
            // gives a negative span.
            return TimeSpan.FromTicks(ToTimespanTicks(end.ticks - start.ticks));
        }

        /// <summary>Compares to.</summary>
        /// <param name="other">The other.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has the following meanings:  Value Meaning Less than zero This object is less than the <paramref name="other"/> parameter.  Zero This object is equal to <paramref name="other"/>.  Greater than zero This object is greater than <paramref name="other"/>. </returns>
        public int CompareTo(MonotonicTime other)
        {
            // Raw ticks are compared directly, which is only meaningful for stamps taken on the
            // same machine.
            return this.ticks.CompareTo(other.ticks);
        }

        /// <summary>Converts stopwatch ticks to timespan ticks.</summary>
        /// <param name="stopwatchTicks">The stopwatch ticks.</param>
        /// <returns>timespan ticks.</returns>
        private static long ToTimespanTicks(long stopwatchTicks)
        {
            // Multiplying in double loses precision for very large tick differences, and the cast
            // truncates toward zero.
            return (long)(stopwatchTicks * StopwatchTicksToTimeSpanTicks);
        }

        /// <summary>
        /// Timestamp ticks
        /// </summary>
        private readonly long ticks;

        /// <summary>The stopwatch ticks to time span ticks conversion</summary>
        private static readonly double StopwatchTicksToTimeSpanTicks = TimeSpan.TicksPerSecond / (double)Stopwatch.Frequency;
    }
}
