/*
 * Runs the mod on a GameClient through a toggle cycle: no labels before Ctrl+L, two after it and a
 * scan, none after a second press.
 */
using System.Linq;
using Vintagestory.API.Client;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Xunit;

namespace SpawnHighlightReborn.Tests
{
    public class SpawnHighlightModSystemTests
    {
        [Fact]
        public void CtrlLTogglesTierLabelsAboveSpawnableBlocksInTheConfiguredRadius()
        {
            var client = new GameClient();
            // Written before StartClientSide so the loader reads radius 12 from disk.
            client.StoreModConfig(new SpawnHighlightConfig { TierNumberRadius = 12 }, "spawnhighlightreborn.json");
            var solid = new Block { Id = 1, SideSolid = new[] { true, true, true, true, true, true } };
            client.SetBlock(0, 20, -2, solid);
            client.SetBlock(1, 25, -4, solid);
            // This block covers the one at 25, so only the one at 26 is spawnable.
            client.SetBlock(1, 26, -4, solid);
            client.SetBlock(2, 30, -4, new Block { Id = 2 });
            // The camera floors to (1, 30, 3), so dz is -13 and 169 > 144 leaves this block out.
            client.SetBlock(1, 30, -10, solid);
            client.Entity.CameraPos = new Vec3d(1.5, 30, 3);
            new SpawnHighlightModSystem().StartClientSide(client);

            client.Tick();
            client.RenderFrame();
            Assert.Empty(client.Draws);

            client.PressCtrlKey(GlKeys.L);
            client.Tick();
            client.RenderFrame();
            Assert.Equal(new[] { "3", "4*" }, client.Draws.Select(d => d.Text).OrderBy(t => t));

            client.PressCtrlKey(GlKeys.L);
            // No Tick here: the labels go away through the renderer's flag alone.
            client.RenderFrame();
            Assert.Empty(client.Draws);
        }
    }
}
