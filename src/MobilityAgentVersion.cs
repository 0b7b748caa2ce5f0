namespace RcmContract
{
    /// <summary>
    /// Represents a mobility agent version in the form major.minor.build.revision.
    /// </summary>
    public class MobilityAgentVersion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MobilityAgentVersion"/> class.
        /// </summary>
        /// <param name="major">The major version number.</param>
        /// <param name="minor">The minor version number.</param>
        /// <param name="build">The build number.</param>
        /// <param name="revision">The revision number.</param>
        public MobilityAgentVersion(int major, int minor, int build, int revision)
        {
            this.Major = major;
            this.Minor = minor;
            this.Build = build;
            this.Revision = revision;
        }

        /// <summary>Gets the major version number.</summary>
        public int Major { get; }

        /// <summary>Gets the minor version number.</summary>
        public int Minor { get; }

        /// <summary>Gets the build number.</summary>
        public int Build { get; }

        /// <summary>Gets the revision number.</summary>
        public int Revision { get; }
    }
}
