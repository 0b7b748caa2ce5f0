namespace RcmCommonUtils
{
    using System;

    /// <summary>
    /// Provides formats for various VM ARM IDs.
    /// </summary>
    public static class VMArmIdFormats
    {
        /// <summary>
        /// VM Arm Id.
        /// First element is subscription ID.
        /// Second element is resource group.
        /// Third element is provider namespace.
        /// Fourth element is VM ID.
        /// </summary>
        public const string VirtualMachineArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}/virtualMachines/{3}";

        /// <summary>
        /// VM Arm Id.
        /// First element is subscription ID.
        /// Second element is resource group.
        /// Third element is site name.
        /// Fourth element is VM ID.
        /// </summary>
        public const string VMwareVirtualMachineArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/Microsoft.OffAzure/VMwareSites/{2}/machines/{3}";

        /// <summary>
        /// Machine Arm Id.
        /// First element is subscription ID.
        /// Second element is resource group.
        /// Third element is site name.
        /// Fourth element is Machine ID.
        /// </summary>
        public const string PhysicalMachineArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/Microsoft.OffAzure/ServerSites/{2}/machines/{3}";

        /// <summary>
        /// Returns VM Arm ID format for a replication scenario. Will throw by default to catch forgetting to extend
        /// scenario cases in the code.
        /// </summary>
        /// <param name="replicationScenario">The replication scenario</param>
        /// <returns>The VM Arm ID format for the scenario.</returns>
        public static string GetVmArmIdFormat(string replicationScenario)
        {
            switch (replicationScenario)
            {
                case "AzureToAzure":
                    // Both Azure-based scenarios share the generic template, where the provider
                    // namespace is the third argument.
                    return VirtualMachineArmIdFormat;
                case "CbtVMwareToAzureBlobStorage":
                case "CbtVMwareToAzureManagedDisk":
                case "VMwareToAzure" :  // Keep until V1 scenarios are obsolete.
                    return VMwareVirtualMachineArmIdFormat;
                case "PhysicalToAzure":
                    return PhysicalMachineArmIdFormat;
                case "AzureToOnPrem":
                    return VirtualMachineArmIdFormat;
                default :
                    // Unknown scenario strings, including null, throw on purpose so every new
                    // scenario has to be mapped here. The match is case-sensitive.
                    throw new NotImplementedException("Forgot to add handler for '" + replicationScenario + "'.");
            }
        }
    }
}
