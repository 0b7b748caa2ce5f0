namespace RcmCommonUtils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using RcmContract;

    /// <summary>
    /// Provides RCM utilities.
    /// </summary>
    public static class RcmUtilities
    {
        /// <summary>
        /// Size of the truncated string.
        /// </summary>
        public const int ShortenedStringSize = 40000;

        /// <summary>
        /// Create GUID by using the following Stable Hash function:
        ///   1.  concatenate the request namespace GUID to the given input name (in network byte order)
        ///   2.  compute the SHA-256 hash of the string concatenated in #1 
        ///   3.  output the first 128 bits of the hash as the resulting GUID 
        /// </summary>
        /// <param name="name">Name for the resource, or an empty string if the name is not known.</param>
        /// <remarks>
        ///   See section 4.3 of http://www.ietf.org/rfc/rfc4122.txt for the method.
        /// </remarks>
        /// <returns>GUID.</returns>
        public static Guid CreateGuidFromName(string name)
        {
            // Changing this namespace GUID changes every generated ID, so names would no longer
            // map to the GUIDs already stored for them.
            const string namespaceGuid = "c6c258c8-7109-4d39-8673-5c673d515468";

            // use Version 5 to indicate SHA-256
            const int version = 5;

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // The same name always yields the same GUID. An empty string is allowed and still
            // hashes with the namespace.
            byte[] nameBytes = Encoding.UTF8.GetBytes(name);

            byte[] nameSpaceBytes = new Guid(namespaceGuid).ToByteArray();
            // Guid.ToByteArray puts the first three fields little-endian, and the swap makes them
            // big-endian (network order) before hashing.
            SwapByteOrder(nameSpaceBytes);

            byte[] hash;

            using (var sha256 = SHA256.Create()) 
            {
                sha256.TransformBlock(nameSpaceBytes, 0, nameSpaceBytes.Length, null, 0);
                sha256.TransformFinalBlock(nameBytes, 0, nameBytes.Length);
                hash = sha256.Hash;
            }

            var output = new byte[16];
            Array.Copy(hash, 0, output, 0, 16);

            // step 5
            output[6] = (byte)((output[6] & 0x0F) | (version << 4));
            // Keeps the top two bits of byte 8 as binary 10, the RFC 4122 variant.
            output[8] = (byte)((output[8] & 0x3F) | 0x80);

            //// step 6
            SwapByteOrder(output);

            // The swap before this turns the big-endian bytes back into Guid's own byte layout, so
            // the printed GUID shows the intended version nibble.
            return new Guid(output);
        }

        /// <summary>
        /// Swap byte order
        /// </summary>
        /// <param name="guid">Guid for which byte order needs to be swapped.</param>
        /// <returns>guid with swapped byte order.</returns>
        public static Guid SwapByteOrder(Guid guid)
        {
            var array = guid.ToByteArray();
            SwapByteOrder(array);
            // Applying this twice returns the original GUID.
            return new Guid(array);
        }

        /// <summary>
        /// Sha256 hash of first string.
        /// </summary>
        /// <param name="inputString">First string.</param>
        /// <returns>Hash string.</returns>
        public static string Sha256(this string inputString)
        {
            using (var sha256Hash = new SHA256CryptoServiceProvider())
            {
                // Gives 64 lowercase hex characters with no separators. A null input throws in
                // Encoding.GetBytes.
                return BitConverter.ToString(sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(inputString))).Replace("-", String.Empty).ToLower();
            }
        }

        /// <summary>
        /// Sha256 hash of the inputDictionary.
        /// </summary>
        /// <param name="inputDictionary">Input dictionary.</param>
        /// <returns>Hash string.</returns>
        public static string Sha256(this Dictionary<string, string> inputDictionary)
        {
            var keyHashSet = new SortedSet<string>();
            foreach (var key in inputDictionary.Keys)
            {
                // Sorting the "key_value" strings makes the hash independent of dictionary order.
                // Pairs that join to the same text, such as "a_b"+"c" and "a"+"b_c", hash the
                // same.
                keyHashSet.Add(String.Join("_", key, inputDictionary[key]));
            }

            // need to override with the ordered list first
            return Sha256(keyHashSet.ToList<string>());
        }

        /// <summary>
        /// Sha256 hash of the input string list.
        /// </summary>
        /// <param name="inputList">Input list.</param>
        /// <returns>Hash string.</returns>
        public static string Sha256(this List<string> inputList)
        {
            var combinedString = new StringBuilder();
            foreach (string element in inputList)
            {
                // Elements are joined with no separator, so ["ab","c"] and ["a","bc"] hash the
                // same. The list order matters.
                combinedString.Append(element);
            }

            return Sha256(combinedString.ToString());
        }

        /// <summary>
        /// Check whether the lists contain same elements.
        /// </summary>
        /// <typeparam name="T">The type of list elements.</typeparam>
        /// <param name="firstList">First list.</param>
        /// <param name="secondList">Second list.</param>
        /// <returns>True if lists contain same elements, false otherwise.</returns>
        public static bool DoListsContainSameElements<T>(List<T> firstList, List<T> secondList)
        {
            if (firstList == null)
            {
                firstList = new List<T>();
            }

            if (secondList == null)
            {
                secondList = new List<T>();
            }

            // Compares as sets, so duplicates and order are ignored: [1,1,2] equals [2,1]. Null is
            // treated as empty.
            var firstListAsHashSet = new HashSet<T>(firstList);
            return firstListAsHashSet.SetEquals(secondList);
        }

        /// <summary>
        /// Convert uri scheme of base uri from http to https
        /// </summary>
        /// <param name="uri">Base Uri</param>
        /// <returns>uri with the scheme as https</returns>
        public static string ConvertUriToHttpsScheme(string uri)
        {
            string modifiedUri = uri;
            if (Uri.IsWellFormedUriString(uri, UriKind.Absolute))
            {
                var uriBuilder = new UriBuilder(uri);
                // Read before the scheme changes, because after the change the port would be
                // judged against the https default.
                var isDefaultPort = uriBuilder.Uri.IsDefaultPort;

                if (uriBuilder.Scheme == Uri.UriSchemeHttp)
                {
                    uriBuilder.Scheme = Uri.UriSchemeHttps;
                    // -1 drops the port so https uses its own default; an explicit non-default
                    // port such as 8080 is kept.
                    uriBuilder.Port = isDefaultPort ? -1 : uriBuilder.Port;

                    // UriBuilder.ToString may differ in form from the input, for example by adding
                    // a trailing slash.
                    modifiedUri = uriBuilder.ToString();
                }
            }

            return modifiedUri;
        }

        /// <summary>
        /// Get the shortened string for the input string. If it is less than the defined size then the same string is returned.
        /// </summary>
        /// <param name="message">Message which needs to be shortened.</param>
        /// <param name="sizeLimit">Size to which it needs to be truncated.</param>
        /// <returns>Truncated string.</returns>
        public static string ShortenedString(this string message, int sizeLimit = ShortenedStringSize)
        {
            // If the message takes less than sizeLimit bytes (two per character) return the same
            // message instead of truncating it
            if (string.IsNullOrWhiteSpace(message) || (message.Length * 2) < sizeLimit)
            {
                return message;
            }

            // Keeps sizeLimit/2 characters. With the default of 40000 that is 20000 characters, so
            // a 20000-character message is cut to itself.
            return message.Substring(0, sizeLimit / 2);
        }

        /// <summary>
        ///   Get Value for given Key. Create and return the value if key is not found.
        /// </summary>
        /// <typeparam name="TKey">type of key.</typeparam>
        /// <typeparam name="TValue">type of value.</typeparam>
        /// <param name="keyValueMap">key value map.</param>
        /// <param name="key">key.</param>
        /// <param name="valueFactory">delegate to create value.</param>
        /// <returns>Value for key.</returns>
        public static TValue GetOrAdd<TKey, TValue>(
            this Dictionary<TKey, TValue> keyValueMap,
            TKey key,
            Func<TKey, TValue> valueFactory)
        {
            TValue value;
            if (!keyValueMap.TryGetValue(key, out value))
            {
                value = valueFactory(key);
                // Not thread-safe. A factory that adds the same key itself makes Add throw.
                keyValueMap.Add(key, value);
            }

            return value;
        }

        /// <summary>
        /// Performs the specified action on each element of the list if list isn't null.
        /// </summary>
        /// <typeparam name="T">The type of list elements.</typeparam>
        /// <param name="list">List whose elements need to be processed.</param>
        /// <param name="action">Action which needs to be performed on each element.</param>
        public static void ForEachWithNullCheck<T>(this List<T> list, Action<T> action)
        {
            if (list != null)
            {
                list.ForEach(action);
            }
        }

        /// <summary>
        /// Returns the input typed as System.Collections.Generic.IEnumerable<T>. If it is null, returns an empty sequence.
        /// </summary>
        /// <typeparam name="T">Any type</typeparam>
        /// <param name="source">Enumerable that we want to.</param>
        /// <returns>source if source is not null. An empty sequence if it is null.</returns>
        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Gets the backoff time between retries.
        /// </summary>
        /// <param name="retryAttempt">Retry attempt.</param>
        /// <param name="deltaBackoffTime">Delta Backoff Time within which exponential backoff is calculated.</param>
        /// <param name="maxBackoffTime">Maximum backoff timeout. Set to TimeSpan.Zero for infinite.</param>
        /// <returns>Backoff time for next retry attempt.</returns>
        public static TimeSpan GetExponentialBackoffTime(int retryAttempt, TimeSpan deltaBackoffTime, TimeSpan maxBackoffTime)
        {
            TimeSpan currentBackoffTime;
            // The delta is chosen uniformly from [80%, 120%) of the base to spread out retries.
            // Example: a 1 s base gives 800 to 1199 ms. A fresh Random per call seeded from the
            // clock can repeat values under tight loops.
            int delta = new Random().Next((int)(deltaBackoffTime.TotalMilliseconds * 0.8), (int)(deltaBackoffTime.TotalMilliseconds * 1.2));
            // Doubles each attempt: attempt 1 gives delta, attempt 3 gives 4*delta. Attempt 0
            // gives half the delta.
            double backoff = (Math.Pow(2, retryAttempt - 1) * delta);

            // A zero or negative maximum means no cap, so a large attempt count can make
            // TimeSpan.FromMilliseconds overflow.
            if (maxBackoffTime.Ticks > 0 &&
                backoff > maxBackoffTime.TotalMilliseconds)
            {
                currentBackoffTime = maxBackoffTime;
            }
            else
            {
                currentBackoffTime = TimeSpan.FromMilliseconds(backoff);
            }

            return currentBackoffTime;
        }

        /// <summary>
        /// Swap Byte order.
        /// </summary>
        /// <param name="guid">Guid for which byte order needs to be swapped.</param>
        private static void SwapByteOrder(byte[] guid)
        {
            // Reverses bytes 0 to 3, then 4 to 5, then 6 to 7, which are the Data1, Data2 and
            // Data3 fields. Bytes 8 to 15 are left alone.
            SwapBytes(guid, 0, 3);
            SwapBytes(guid, 1, 2);
            SwapBytes(guid, 4, 5);
            SwapBytes(guid, 6, 7);
        }

        /// <summary>
        /// Swap bytes.
        /// </summary>
        /// <param name="guid">Guid for which byte order needs to be swapped.</param>
        /// <param name="left">Left.</param>
        /// <param name="right">Right.</param>
        private static void SwapBytes(byte[] guid, int left, int right)
        {
            byte temp = guid[left];
            guid[left] = guid[right];
            guid[right] = temp;
        }

        /// <summary>
        /// Checks if the value is in the range or not.
        /// </summary>
        /// <param name="value">Value which needs to be verified</param>
        /// <param name="minimum">Minimum Requirement</param>
        /// <param name="maximum">Maximum Requirement</param>
        /// <returns>true if the value is in the range false otherwise.</returns>
        public static bool IsWithin(this int value, int minimum, int maximum)
        {
            return value >= minimum && value <= maximum;
        }

        /// <summary>
        /// Formats the distro name by replacing the '.' and '-' with '__' and '_' respectively.
        /// </summary>
        /// <param name="distroName">Distro name.</param>
        /// <returns>The formatted distro name.</returns>
        public static string FormatDistroName(this string distroName)
        {
            // '.' must be replaced before '-', and UnFormatDistroName undoes it in the reverse
            // order. A name that already contains '_' does not round-trip: "a_b" comes back as
            // "a-b".
            return distroName.Replace(".", "__").Replace("-", "_");
        }

        /// <summary>
        /// Unformats the distro name by replacing the '__' and '_' with '.' and '-' respectively.
        /// </summary>
        /// <param name="distroName">Distro name.</param>
        /// <returns>The unformatted distro name.</returns>
        public static string UnFormatDistroName(this string distroName)
        {
            // "__" is matched before "_", so "x__y" becomes "x.y". Odd runs such as "___" come
            // back as ".-".
            return distroName.Replace("__", ".").Replace("_", "-");
        }

        /// <summary>
        /// Returns the list of GeoNames that is acceptable for customer's data storage.
        /// </summary>
        /// <returns>The accepable geoNames.</returns>
        public static List<string> AcceptableGeoNames()
        {
            return Enum.GetNames(typeof(MobilityAgentSupportedGeoName)).ToList();
        }

        /// <summary>
        /// Returns true if the version string is in the format "major.minor.build.revision". Returns the corresponding
        /// <see cref="MobilityAgentVersion"/> object in the version parameter.
        /// </summary>
        /// <param name="fullVersion">The version string</param>
        /// <param name="version">The out parameter where MobilityAgentVersion object is returned</param>
        /// <returns>True if the version string was parsed, false otherwise.</returns>
        public static bool TryParseFullVersion(string fullVersion, out MobilityAgentVersion version)
        {
            version = null;
            if (string.IsNullOrWhiteSpace(fullVersion))
            {
                return false;
            }

            // Exactly four dot-separated digit groups are needed. A group too large for int makes
            // TryParse fail, and the method returns false rather than throwing.
            var match = Regex.Match(fullVersion, @"^(?<major>\d+)\.(?<minor>\d+)\.(?<build>\d+)\.(?<revision>\d+)$");
            int major, minor, build, revision;
            if (match.Success &&
                int.TryParse(match.Groups["major"].Value, out major) &&
                int.TryParse(match.Groups["minor"].Value, out minor) &&
                int.TryParse(match.Groups["build"].Value, out build) &&
                int.TryParse(match.Groups["revision"].Value, out revision))
            {
                version = new MobilityAgentVersion(major, minor, build, revision);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the version string is in the format "major.minor". Returns the corresponding
        /// <see cref="MobilityAgentMajorMinorVersion"/> object in the version parameter.
        /// </summary>
        /// <param name="majorMinorversion">The version string</param>
        /// <param name="version">The out parameter where MobilityAgentMajorMinorVersion object is returned</param>
        /// <returns>True if the version string was parsed, false otherwise.</returns>
        public static bool TryParseMajorMinorVersion(string majorMinorversion, out MobilityAgentMajorMinorVersion version)
        {
            version = null;
            if (string.IsNullOrWhiteSpace(majorMinorversion))
            {
                return false;
            }

            var match = Regex.Match(majorMinorversion, @"^(?<major>\d+)\.(?<minor>\d+)$");
            int major, minor;
            if (match.Success &&
                int.TryParse(match.Groups["major"].Value, out major) &&
                int.TryParse(match.Groups["minor"].Value, out minor))
            {
                version = new MobilityAgentMajorMinorVersion(major, minor);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Given a filepath computes the hash of the file contents.
        /// </summary>
        /// <param name="hash">Type of Hashing Algorithm Implementation to initialize</param>
        /// <param name="filePath">Path of the file to read</param>
        /// <typeparam name="T">Type of Hashing Algorithm Implementation</typeparam>
        /// <returns>Hash computed for the file contents</returns>
        public static string ComputeHash<T>(T hash, string filePath) where T : HashAlgorithm
        {
            string computedHashValue;
            using (FileStream fStream = File.OpenRead(filePath))
            {
                // Uppercase hex without separators, unlike Sha256, which is lowercase. The caller
                // keeps ownership of the hash instance and its disposal.
                computedHashValue = BitConverter.ToString(hash.ComputeHash(fStream)).Replace("-", string.Empty);
            }

            return computedHashValue;
        }

        /// <summary>
        /// Given a buffer, index and number of bytes computes the hash.
        /// </summary>
        /// <param name="hash">Type of Hashing Algorithm Implementation to initialize</param>
        /// <param name="buffer">buffer to read data</param>
        /// <param name="index">Offset</param>
        /// <param name="count">No of Bytes</param>
        /// <typeparam name="T">Type of Hashing Algorithm Implementation</typeparam>
        /// <returns>Hash computed for the data in the buffer</returns>
        public static string ComputeHash<T>(T hash, byte[] buffer, int index, int count) where T : HashAlgorithm
        {
            return BitConverter.ToString(hash.ComputeHash(buffer, index, count)).Replace("-", string.Empty);
        }

        /// <summary>
        /// Validates the file against expected hash value
        /// </summary>
        /// <param name="hash">Type of Hashing Algorithm Implementation to initialize</param>
        /// <param name="filePath">file to be validated</param>
        /// <param name="expectedHashValue">Hash value to compare</param>
        /// <param name="computedHashValue">Hash value read from filePath</param>
        /// <typeparam name="T">Type of Hashing Algorithm Implementation</typeparam>
        /// <returns>Returns true if file is trusted. False otherwise</returns>
        public static bool ValidateHashData<T>(T hash, string filePath, string expectedHashValue, out string computedHashValue) where T : HashAlgorithm
        {
            computedHashValue = ComputeHash(hash, filePath);
            // The comparison ignores case, so it matches an expected value in either case.
            return string.Compare(expectedHashValue, computedHashValue, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Rounds down the date time to the value passed. Eg. 10 seconds passed as TimeSpan will round down to every
        /// 10 seconds.
        /// </summary>
        /// <param name="dt">date time value.</param>
        /// <param name="ts">timespan to round down</param>
        /// <returns>resulting date time value.</returns>
        public static DateTime RoundDown(this DateTime dt, TimeSpan ts)
        {
            // Works on raw ticks, so a zero TimeSpan throws DivideByZeroException. Example:
            // 12:00:17 with 10 s gives 12:00:10.
            var modulo = dt.Ticks % ts.Ticks;
            return new DateTime(dt.Ticks - modulo, dt.Kind);
        }

        /// <summary>
        /// Converts the number of bytes to giga byte, first number after decimal will be rounded down.
        /// </summary>
        /// <param name="numberOfBytes">Number of bytes.</param>
        /// <returns>Number in giga bytes.</returns>
        public static long ConvertBytesToGigaBytes(long numberOfBytes)
        {
            // Integer division by 2^30 truncates, so 1.9 GiB gives 1 and anything under 1 GiB
            // gives 0.
            return (numberOfBytes / 1073741824L);
        }
    }
}
