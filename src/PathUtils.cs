namespace RcmCommonUtils
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Provides path utilities
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// Extends path to given length
        /// </summary>
        /// <param name="path">path to extend</param>
        /// <returns>A path that adheres to extended length paths standards</returns>
        public static string ToExtendedPath(this string path)
        {
            // Null, empty and whitespace-only input is rejected before Path.GetPathRoot runs.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException($"Path {path} is not a valid path.");
            }

            string extendedPath;

            // Paths that already carry the extended prefix are returned untouched, with no slash
            // normalization.
            if (path.StartsWith(@"\\?\") || path.StartsWith(@"\\?\UNC"))
            {
                extendedPath = path;
            }
            else
            {
                // examples 
                // UNC path => \\Machine\E$\Test
                // drive path => F:\OSD-25289-pkg_8106664836695169125-1_185b419b-3c32-48f2-ae3b-98bdb44e41ec\6401ec93-f258-4b10-9010-5f870277ca3b
                string pathRoot = Path.GetPathRoot(path);

                // A drive root such as "F:\" ends in a backslash; a relative or drive-relative
                // path such as "F:foo" does not, so it reaches the throw below.
                var isDriveBased = pathRoot.EndsWith(@"\");
                var isUnc = pathRoot.StartsWith(@"\\");

                extendedPath = path.Replace("/", @"\"); // normalize the path
                // Collapsing doubled separators also turns the leading "\\" of a UNC path into
                // "\", so "\\Machine\E$\Test" becomes "\\?\UNC\Machine\E$\Test".
                extendedPath = extendedPath.Replace(@"\\", @"\");

                if (isUnc)
                {
                    extendedPath = @"\\?\UNC" + extendedPath;
                }
                else if (isDriveBased)
                {
                    extendedPath = @"\\?\" + extendedPath;
                }
                else
                {
                    throw new ArgumentException($"Path {path} is not a valid path.");
                }
            }

            return extendedPath;
        }

        /// <summary>
        /// Sanitize the file name
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>Sanitized file name</returns>
        public static string SanitizedFileName(string fileName)
        {
            // Each invalid character is replaced with '_' in turn, so the result keeps the same
            // length as the input.
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c, '_'));
        }
    }
}
