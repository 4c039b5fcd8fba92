/*
 * Checks SpawnTier.MaxTierAt against a table of heights, sea levels and map heights, each row
 * giving the tier expected.
 */
using Xunit;

namespace SpawnHighlightReborn.Tests
{
    public class SpawnTierTests
    {
        [Theory]
        [InlineData(-1, 100, 200, SpawnTier.TierNone)]
        [InlineData(10, 100, 200, SpawnTier.TierStar)]
        [InlineData(23, 100, 200, 4)]
        [InlineData(35, 100, 200, 3)]
        [InlineData(55, 100, 200, 2)]
        [InlineData(89, 100, 200, 1)]
        [InlineData(200, 100, 200, 0)]
        [InlineData(201, 100, 200, SpawnTier.TierNone)]
        [InlineData(5, 0, 200, 0)]
        [InlineData(150, 100, 100, 0)]
        public void MaxTierFollowsTheDepthBands(int posY, int seaLevel, int mapSizeY, int tier)
        {
            // With sea level 100 and map height 200, y -1 and 201 give no tier while 200 still
            // gives 0.
            Assert.Equal(tier, SpawnTier.MaxTierAt(posY, seaLevel, mapSizeY));
        }
    }
}
