namespace RcmCommonUtils.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using RcmContract;
    using Xunit;

    /// <summary>
    /// Tests of RcmUtilities.
    /// </summary>
    public class RcmUtilitiesTests
    {
        /// <summary>SHA-256 of "hello", worked out outside the library.</summary>
        private const string HelloSha256 = "2cf24dba5fb0a30e26e83b2ac5b9e29e1b161e5c1fa7425e73043362938b9824";

        /// <summary>Job 11: a name always maps to the same name-based GUID (SHA-256, version 5).</summary>
        [Fact]
        public void CreateGuidFromNameIsStable()
        {
            Assert.Equal(new Guid("aebc297a-350f-531a-8947-1a1138a57dbf"), RcmUtilities.CreateGuidFromName("vm01"));
            Assert.Equal(new Guid("83501fc1-ebe9-584b-9c79-504d5a1f844d"), RcmUtilities.CreateGuidFromName(string.Empty));
            Assert.Throws<ArgumentNullException>(() => RcmUtilities.CreateGuidFromName(null));

            var guid = new Guid("00112233-4455-6677-8899-aabbccddeeff");
            Assert.Equal(new Guid("33221100-5544-7766-8899-aabbccddeeff"), RcmUtilities.SwapByteOrder(guid));
        }

        /// <summary>Job 12: SHA-256 of a string, of a dictionary in key order, of a list joined.</summary>
        [Fact]
        public void Sha256HashesStringDictionaryAndList()
        {
            Assert.Equal(HelloSha256, "hello".Sha256());
            Assert.Equal(HelloSha256, new List<string> { "hel", "lo" }.Sha256());
            Assert.Equal(
                "bfd49dc9971983d49c0a367a9032008588c52272810363f2de84f2779d6901d9",
                new Dictionary<string, string> { { "b", "2" }, { "a", "1" } }.Sha256());
        }

        /// <summary>Job 13: lists compare as sets, null as empty.</summary>
        [Fact]
        public void DoListsContainSameElementsComparesAsSets()
        {
            Assert.True(RcmUtilities.DoListsContainSameElements(new List<int> { 1, 1, 2 }, new List<int> { 2, 1 }));
            Assert.False(RcmUtilities.DoListsContainSameElements(new List<int> { 1, 2 }, new List<int> { 1, 3 }));
            Assert.True(RcmUtilities.DoListsContainSameElements(null, new List<int>()));
            Assert.False(RcmUtilities.DoListsContainSameElements(new List<int> { 1 }, null));
        }

        /// <summary>Job 14: http becomes https, a non-default port is kept, anything else is untouched.</summary>
        [Fact]
        public void ConvertUriToHttpsSchemeSwitchesScheme()
        {
            Assert.Equal("https://host/path", RcmUtilities.ConvertUriToHttpsScheme("http://host/path"));
            Assert.Equal("https://host:8080/path", RcmUtilities.ConvertUriToHttpsScheme("http://host:8080/path"));
            Assert.Equal("https://host:8443/path", RcmUtilities.ConvertUriToHttpsScheme("https://host:8443/path"));
            Assert.Equal("not a uri", RcmUtilities.ConvertUriToHttpsScheme("not a uri"));
        }

        /// <summary>Job 15: a string is cut to half the byte limit in characters.</summary>
        [Fact]
        public void ShortenedStringCutsLongMessages()
        {
            Assert.Equal("abc", "abcdefgh".ShortenedString(6));
            Assert.Equal("ab", "ab".ShortenedString(6));
            Assert.Null(((string)null).ShortenedString(6));
            Assert.Equal(20000, new string('x', 30000).ShortenedString().Length);
        }

        /// <summary>Job 16: GetOrAdd, ForEachWithNullCheck and OrEmptyIfNull.</summary>
        [Fact]
        public void CollectionHelpers()
        {
            var map = new Dictionary<string, int>();
            int calls = 0;
            Assert.Equal(3, map.GetOrAdd("abc", k => { calls++; return k.Length; }));
            Assert.Equal(3, map.GetOrAdd("abc", k => { calls++; return 0; }));
            Assert.Equal(1, calls);

            var seen = new List<int>();
            new List<int> { 1, 2 }.ForEachWithNullCheck(seen.Add);
            ((List<int>)null).ForEachWithNullCheck(seen.Add);
            Assert.Equal(new[] { 1, 2 }, seen);

            Assert.Empty(((IEnumerable<int>)null).OrEmptyIfNull());
            Assert.Equal(new[] { 5 }, new[] { 5 }.OrEmptyIfNull());
        }

        /// <summary>Job 17: the back-off doubles each attempt around a random delta, up to the maximum.</summary>
        [Fact]
        public void GetExponentialBackoffTimeDoublesWithinCap()
        {
            var delta = TimeSpan.FromSeconds(1);
            Assert.InRange(RcmUtilities.GetExponentialBackoffTime(3, delta, TimeSpan.Zero).TotalMilliseconds, 3200, 4796);
            Assert.InRange(RcmUtilities.GetExponentialBackoffTime(1, delta, TimeSpan.Zero).TotalMilliseconds, 800, 1199);
            Assert.Equal(TimeSpan.FromSeconds(5), RcmUtilities.GetExponentialBackoffTime(10, delta, TimeSpan.FromSeconds(5)));
        }

        /// <summary>Job 18: both ends of the range are inside.</summary>
        [Fact]
        public void IsWithinIncludesBothEnds()
        {
            Assert.True(1.IsWithin(1, 5));
            Assert.True(5.IsWithin(1, 5));
            Assert.False(6.IsWithin(1, 5));
            Assert.False(0.IsWithin(1, 5));
        }

        /// <summary>Job 19: a distro name goes to its stored form and back.</summary>
        [Fact]
        public void DistroNameRoundTrips()
        {
            Assert.Equal("RHEL_7__9", "RHEL-7.9".FormatDistroName());
            Assert.Equal("RHEL-7.9", "RHEL_7__9".UnFormatDistroName());
        }

        /// <summary>Job 20: the geographies where customer data may be stored.</summary>
        [Fact]
        public void AcceptableGeoNamesListsSupportedGeographies()
        {
            Assert.Equal(
                new[] { "Asia", "Australia", "Brazil", "Canada", "Europe", "India", "Japan", "UnitedKingdom", "UnitedStates" },
                RcmUtilities.AcceptableGeoNames());
        }

        /// <summary>Job 21: full and major.minor versions parse; other forms do not.</summary>
        [Fact]
        public void TryParseVersions()
        {
            MobilityAgentVersion version;
            Assert.True(RcmUtilities.TryParseFullVersion("9.52.0.1", out version));
            Assert.Equal(new[] { 9, 52, 0, 1 }, new[] { version.Major, version.Minor, version.Build, version.Revision });
            Assert.False(RcmUtilities.TryParseFullVersion("9.52", out version));
            Assert.Null(version);

            MobilityAgentMajorMinorVersion majorMinor;
            Assert.True(RcmUtilities.TryParseMajorMinorVersion("9.52", out majorMinor));
            Assert.Equal(new[] { 9, 52 }, new[] { majorMinor.Major, majorMinor.Minor });
            Assert.False(RcmUtilities.TryParseMajorMinorVersion("9.52.0", out majorMinor));
            Assert.Null(majorMinor);
        }

        /// <summary>Blank input and numbers too large for int are not versions, and do not throw.</summary>
        [Fact]
        public void TryParseVersionsRejectsBlankAndOverflow()
        {
            Assert.False(RcmUtilities.TryParseFullVersion(" ", out _));
            Assert.False(RcmUtilities.TryParseFullVersion("1.2.3.99999999999", out _));
            Assert.False(RcmUtilities.TryParseMajorMinorVersion(null, out _));
            Assert.False(RcmUtilities.TryParseMajorMinorVersion("99999999999.1", out _));
        }

        /// <summary>Job 22: hash of a file and of part of a buffer; a file checked against a hash.</summary>
        [Fact]
        public void ComputeAndValidateHash()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "hello");
                using (var sha = SHA256.Create())
                {
                    string computed;
                    Assert.Equal(HelloSha256.ToUpperInvariant(), RcmUtilities.ComputeHash(sha, path));
                    Assert.Equal(HelloSha256.ToUpperInvariant(), RcmUtilities.ComputeHash(sha, Encoding.UTF8.GetBytes("[hello]"), 1, 5));
                    Assert.True(RcmUtilities.ValidateHashData(sha, path, HelloSha256, out computed));
                    Assert.Equal(HelloSha256.ToUpperInvariant(), computed);
                    Assert.False(RcmUtilities.ValidateHashData(sha, path, HelloSha256.Replace('2', '3'), out computed));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>Job 23: a date is rounded down to the step and keeps its kind.</summary>
        [Fact]
        public void RoundDownToStep()
        {
            var rounded = new DateTime(2026, 1, 2, 12, 0, 17, 500, DateTimeKind.Utc).RoundDown(TimeSpan.FromSeconds(10));
            Assert.Equal(new DateTime(2026, 1, 2, 12, 0, 10, DateTimeKind.Utc), rounded);
            Assert.Equal(DateTimeKind.Utc, rounded.Kind);
        }

        /// <summary>Job 24: bytes to whole gigabytes, rounded down.</summary>
        [Fact]
        public void ConvertBytesToGigaBytesRoundsDown()
        {
            Assert.Equal(0, RcmUtilities.ConvertBytesToGigaBytes(1073741823));
            Assert.Equal(1, RcmUtilities.ConvertBytesToGigaBytes(2147483647));
            Assert.Equal(2, RcmUtilities.ConvertBytesToGigaBytes(2147483648));
        }
    }
}
