namespace RcmCommonUtils.Tests
{
    using System;
    using System.Diagnostics;
    using Xunit;

    /// <summary>
    /// Tests of MonotonicTime and PathUtils.
    /// </summary>
    public class MonotonicTimeAndPathTests
    {
        /// <summary>Job 1: stamps, elapsed time and ordering.</summary>
        [Fact]
        public void MonotonicTimeMeasuresElapsedTimeAndOrders()
        {
            long before = Stopwatch.GetTimestamp();
            long nowTicks = MonotonicTime.NowTicks;
            MonotonicTime start = MonotonicTime.Now;
            MonotonicTime end = MonotonicTime.Now;

            Assert.InRange(nowTicks, before, Stopwatch.GetTimestamp());
            Assert.True(end - start >= TimeSpan.Zero);
            Assert.True(start.CompareTo(end) <= 0);

            // One second of stopwatch ticks scales to one second, and a later start gives a negative span.
            var zero = new MonotonicTime(0);
            var oneSecond = new MonotonicTime(Stopwatch.Frequency);
            Assert.Equal(TimeSpan.FromSeconds(1), oneSecond - zero);
            Assert.Equal(TimeSpan.FromSeconds(-1), zero - oneSecond);
            Assert.True(oneSecond.CompareTo(zero) > 0);
        }

        /// <summary>Job 2: an extended path is kept, blank input throws.</summary>
        [Fact]
        public void ToExtendedPathKeepsExtendedPathsAndRejectsBlank()
        {
            Assert.Equal(@"\\?\F:\x//y", @"\\?\F:\x//y".ToExtendedPath());
            Assert.Equal(@"\\?\UNC\Machine\E$", @"\\?\UNC\Machine\E$".ToExtendedPath());
            Assert.Throws<ArgumentException>(() => " ".ToExtendedPath());
            Assert.Throws<ArgumentException>(() => ((string)null).ToExtendedPath());
        }

        /// <summary>Job 3: every invalid file name character becomes '_'.</summary>
        [Fact]
        public void SanitizedFileNameReplacesInvalidCharacters()
        {
            Assert.Equal("a_b_c.txt", PathUtils.SanitizedFileName("a/b\0c.txt"));
            Assert.Equal("plain.txt", PathUtils.SanitizedFileName("plain.txt"));
        }
    }
}
