namespace RcmContract
{
    /// <summary>
    /// Geographies where customer data may be stored.
    /// </summary>
    public enum MobilityAgentSupportedGeoName
    {
        /// <summary>Asia.</summary>
        Asia,

        /// <summary>Australia.</summary>
        Australia,

        /// <summary>Brazil.</summary>
        Brazil,

        /// <summary>Canada.</summary>
        Canada,

        /// <summary>Europe.</summary>
        Europe,

        /// <summary>India.</summary>
        India,

        /// <summary>Japan.</summary>
        Japan,

        /// <summary>United Kingdom.</summary>
        UnitedKingdom,

        /// <summary>United States.</summary>
        UnitedStates
    }
}
