namespace RcmCommonUtils.Example
{
    using System;
    using RcmContract;

    /// <summary>
    /// Shows the library at work on a name and an agent version given on the command line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Prints the name's GUID and SHA-256, the parsed version and a VM ARM id for the name.
        /// </summary>
        /// <param name="args">The name and the version.</param>
        /// <returns>0 on success, 1 when an argument is missing.</returns>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: RcmCommonUtils.Example <name> <major.minor.build.revision>");
                return 1;
            }

            string name = args[0];
            Console.WriteLine($"GUID from name: {RcmUtilities.CreateGuidFromName(name)}");
            Console.WriteLine($"SHA-256 of name: {name.Sha256()}");

            MobilityAgentVersion version;
            Console.WriteLine(RcmUtilities.TryParseFullVersion(args[1], out version)
                ? $"Version: major {version.Major}, minor {version.Minor}, build {version.Build}, revision {version.Revision}"
                : $"Version: '{args[1]}' is not in the form major.minor.build.revision");

            string vmArmId = string.Format(VMArmIdFormats.GetVmArmIdFormat("AzureToAzure"), "00000000-0000-0000-0000-000000000001", "example-rg", "Microsoft.Compute", name);
            Console.WriteLine($"VM ARM id: {vmArmId}");
            return 0;
        }
    }
}
