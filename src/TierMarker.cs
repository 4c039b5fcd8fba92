namespace SpawnHighlightReborn
{
    /// <summary>One scanned block's spawn tier and position, published as an immutable
    /// array for the renderer.</summary>
    internal readonly struct TierMarker
    {
        /// <summary>
        /// Readonly fields keep a marker's position and tier fixed once it has been built.
        /// </summary>
        public readonly int X;
        public readonly int Y;
        public readonly int Z;
        public readonly int Tier;

        public TierMarker(int x, int y, int z, int tier)
        {
            X = x;
            Y = y;
            Z = z;
            Tier = tier;
        }
    }
}
