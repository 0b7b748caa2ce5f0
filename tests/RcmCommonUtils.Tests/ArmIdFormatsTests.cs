/*
 * Checks that the ARM id format strings, once filled by string.Format, give the expected resource
 * paths, and that GetVmArmIdFormat picks a VM format by scenario name and throws
 * NotImplementedException for a name it does not know.
 */
namespace RcmCommonUtils.Tests
{
    using System;
    using Xunit;

    /// <summary>
    /// Tests of ProtectedItemArmIdFormats and VMArmIdFormats.
    /// </summary>
    public class ArmIdFormatsTests
    {
        /// <summary>Job 4: protected-item, vault and provider ARM ids.</summary>
        [Fact]
        public void ProtectedItemFormatsBuildArmIds()
        {
            // The seven arguments fill, in order, subscription, resource group, provider, vault,
            // fabric, container and protected item.
            Assert.Equal(
                "/subscriptions/sub/resourceGroups/rg/providers/Microsoft.RecoveryServices/vaults/v/replicationFabrics/f/replicationProtectionContainers/c/replicationProtectedItems/i",
                string.Format(ProtectedItemArmIdFormats.ProtectedItemArmIdFormat, "sub", "rg", "Microsoft.RecoveryServices", "v", "f", "c", "i"));
            // Passes for this path only if DataReplicationResourceProvider equals
            // "Microsoft.DataReplication".
            Assert.Equal(
                "/subscriptions/sub/resourceGroups/rg/providers/Microsoft.DataReplication/replicationVaults/v/protectedItems/i",
                string.Format(ProtectedItemArmIdFormats.ReplicationVaultProtectedItemArmIdFormat, "sub", "rg", ProtectedItemArmIdFormats.DataReplicationResourceProvider, "v", "i"));
            Assert.Equal(
                "/subscriptions/sub/resourceGroups/rg/providers/Microsoft.RecoveryServices/vaults/v",
                string.Format(ProtectedItemArmIdFormats.VaultResourceArmIdFormat, "sub", "rg", "Microsoft.RecoveryServices", "v"));
            // Takes three arguments and ends at the providers segment, with nothing after the
            // provider name.
            Assert.Equal(
                "/subscriptions/sub/resourceGroups/rg/providers/Microsoft.DataReplication",
                string.Format(ProtectedItemArmIdFormats.ResourceProviderArmIdFormat, "sub", "rg", ProtectedItemArmIdFormats.DataReplicationResourceProvider));
        }

        /// <summary>Job 5: a scenario's VM ARM id; an unknown scenario throws.</summary>
        [Fact]
        public void GetVmArmIdFormatBuildsIdAndRejectsUnknownScenario()
        {
            Assert.Equal(
                "/subscriptions/sub/resourceGroups/rg/providers/Microsoft.Compute/virtualMachines/vm01",
                string.Format(VMArmIdFormats.GetVmArmIdFormat("AzureToAzure"), "sub", "rg", "Microsoft.Compute", "vm01"));
            // "azuretoazure" differs from the accepted "AzureToAzure" only in case, so the
            // scenario lookup must be case-sensitive.
            Assert.Throws<NotImplementedException>(() => VMArmIdFormats.GetVmArmIdFormat("azuretoazure"));
        }

        /// <summary>Each scenario maps to the format of its machine kind.</summary>
        [Theory]
        [InlineData("CbtVMwareToAzureBlobStorage", "/subscriptions/s/resourceGroups/r/providers/Microsoft.OffAzure/VMwareSites/site/machines/m")]
        [InlineData("PhysicalToAzure", "/subscriptions/s/resourceGroups/r/providers/Microsoft.OffAzure/ServerSites/site/machines/m")]
        [InlineData("AzureToOnPrem", "/subscriptions/s/resourceGroups/r/providers/site/virtualMachines/m")]
        public void GetVmArmIdFormatMapsEachScenario(string scenario, string expected)
        {
            // Every scenario gets the same four arguments. The OffAzure formats fix the provider
            // and use the third argument as the site name, while AzureToOnPrem puts it in the
            // provider position.
            Assert.Equal(expected, string.Format(VMArmIdFormats.GetVmArmIdFormat(scenario), "s", "r", "site", "m"));
        }
    }
}
