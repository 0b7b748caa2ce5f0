namespace RcmContract
{
    /// <summary>
    /// Represents a mobility agent version in the form major.minor.
    /// </summary>
    public class MobilityAgentMajorMinorVersion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MobilityAgentMajorMinorVersion"/> class.
        /// </summary>
        /// <param name="major">The major version number.</param>
        /// <param name="minor">The minor version number.</param>
        public MobilityAgentMajorMinorVersion(int major, int minor)
        {
            this.Major = major;
            this.Minor = minor;
        }

        /// <summary>Gets the major version number.</summary>
        public int Major { get; }

        /// <summary>Gets the minor version number.</summary>
        public int Minor { get; }
    }
}
