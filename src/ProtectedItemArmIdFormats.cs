namespace RcmCommonUtils
{
    /// <summary>
    /// Provides formats for various Protected Item ARM Identifiers.
    /// </summary>
    public static class ProtectedItemArmIdFormats
    {
        /// <summary>
        /// ReplicationProtectedItem Arm Id.
        /// First element is subscription id.
        /// Second element is resourcegroup name.
        /// Third element is resource namespace.
        /// Fourth element is vault name.
        /// Fifth element is replication fabric name.
        /// Sixth element is replication protection container name.
        /// Seventh element is protection entity id.
        /// </summary>
        public const string ProtectedItemArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}/vaults/{3}/replicationFabrics/{4}/replicationProtectionContainers/{5}/replicationProtectedItems/{6}";

        /// <summary>
        /// ReplicationMigrationItem Arm Id.
        /// First element is subscription id.
        /// Second element is resourcegroup name.
        /// Third element is resource namespace.
        /// Fourth element is vault name.
        /// Fifth element is replication fabric name.
        /// Sixth element is replication protection container name.
        /// Seventh element is protection entity id.
        /// </summary>
        public const string MigratedItemArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}/vaults/{3}/replicationFabrics/{4}/replicationProtectionContainers/{5}/replicationMigrationItems/{6}";

        /// <summary>
        /// ReplicationProtectedItem Arm ID format.
        /// First element is Subscription ID.
        /// Second element is resourcegroup name.
        /// Third element is resource namespace.
        /// Fourth element is vault Name.
        /// Fifth element is protection entity id.
        /// </summary>
        public const string ReplicationVaultProtectedItemArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}/replicationVaults/{3}/protectedItems/{4}";


        /// <summary>
        /// Vault Resource Arm Id.
        /// First element is subscription id.
        /// Second element is resourcegroup name.
        /// Third element is resource namespace.
        /// Fourth element is vault name.
        /// </summary>
        public const string VaultResourceArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}/vaults/{3}";

        /// <summary>
        /// ReplicationVault Resource Arm Id.
        /// First element is subscription id.
        /// Second element is resourcegroup name.
        /// Third element is resource namespace.
        /// Fourth element is vault name.
        /// </summary>
        public const string ReplicationVaultResourceArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}/replicationVaults/{3}";

        /// <summary>
        /// Resource Provider Arm Id.
        /// First element is subscription id.
        /// Second element is resourcegroup name
        /// Third element is resource namespace.
        /// </summary>
        public const string ResourceProviderArmIdFormat = "/subscriptions/{0}/resourceGroups/{1}/providers/{2}";
        
        /// <summary>
        /// DRms RP namespace.
        /// </summary>
        public const string DataReplicationResourceProvider = "Microsoft.DataReplication";
    }
}
