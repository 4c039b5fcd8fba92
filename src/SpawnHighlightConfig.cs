namespace SpawnHighlightReborn
{
    /// <summary>The mod's settings, filled by the game's JSON mod-config loader.</summary>
    public class SpawnHighlightConfig
    {
        /// <summary>Draw the tier number above each spawnable block.</summary>
        public bool ShowTierNumbers { get; set; } = true;

        /// <summary>How far from the player, in blocks, spawnable blocks get a tier number.</summary>
        public int TierNumberRadius { get; set; } = 16;
    }
}
