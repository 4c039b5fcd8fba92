namespace SpawnHighlightReborn
{
    /// <summary>
    /// Numeric spawn tiers based on a block's height relative to map sea level. Tier 5
    /// ("spawn star") is a narrower band inside the tier-4 band and takes its place there.
    /// </summary>
    internal static class SpawnTier
    {
        public const int TierNone = -1;
        public const int TierStar = 5;

        /// <summary>
        /// Normalized y: below-sea-level maps to 0..1, above-sea-level maps to 1..2 (ocean
        /// surface is 1). Returns 1 when the world has no usable layout.
        /// </summary>
        public static double NormalizedY(int posY, int seaLevel, int mapSizeY)
        {
            // A zero or negative sea level would break the division below, so such worlds count as
            // sea level.
            if (seaLevel <= 0)
            {
                return 1.0;
            }
            if (posY <= seaLevel)
            {
                // With sea level 110, y 55 gives 0.5.
                return (double)posY / seaLevel;
            }
            int land = mapSizeY - seaLevel;
            if (land <= 0)
            {
                return 1.0;
            }
            // With map height 256 and sea level 110, y 183 gives 1 + 73/146 = 1.5.
            return 1.0 + (double)(posY - seaLevel) / land;
        }

        /// <summary>Tier-4 band is y ~0-0.23, with the star band at 0.1-0.19 inside it;
        /// higher bands get progressively lower tiers.</summary>
        public static int MaxTierAtNormalizedY(double yRel)
        {
            // Only a negative posY gives a negative value here.
            if (yRel < 0)
            {
                return TierNone;
            }
            if (yRel <= 0.23)
            {
                // The star band is tested inside the tier-4 branch, so it overrides 4 only between
                // 0.1 and 0.19.
                return (yRel >= 0.1 && yRel <= 0.19) ? TierStar : 4;
            }
            if (yRel <= 0.35)
            {
                return 3;
            }
            if (yRel <= 0.55)
            {
                return 2;
            }
            if (yRel <= 0.89)
            {
                return 1;
            }
            // Values above 2, meaning above the map top, get no tier.
            if (yRel <= 2.0)
            {
                return 0;
            }
            return TierNone;
        }

        public static int MaxTierAt(int posY, int seaLevel, int mapSizeY)
        {
            return MaxTierAtNormalizedY(NormalizedY(posY, seaLevel, mapSizeY));
        }

        public static string Label(int code)
        {
            return code switch
            {
                0 => "0",
                1 => "1",
                2 => "2",
                3 => "3",
                4 => "4",
                TierStar => "4*",
                _ => "",
            };
        }
    }
}
