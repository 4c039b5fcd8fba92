namespace SpawnHighlightReborn
{
    /// <summary>The mod's settings, filled by the game's JSON mod-config loader.</summary>
    public class SpawnHighlightConfig
    {
        /// <summary>Draw the tier numbers.</summary>
        public bool ShowTierNumbers { get; set; } = true;

        /// <summary>How far around the player, in blocks, to scan and label.</summary>
        public int TierNumberRadius { get; set; } = 16;
    }
}
