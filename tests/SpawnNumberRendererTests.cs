/*
 * Feeds markers straight to a renderer on a GameClient and checks which labels are drawn, where
 * the first lands, and that a false delegate or ShowTierNumbers set false stops all drawing.
 */
using System;
using System.Linq;
using Vintagestory.API.Client;
using Vintagestory.API.MathTools;
using Xunit;

namespace SpawnHighlightReborn.Tests
{
    public class SpawnNumberRendererTests
    {
        [Fact]
        public void DrawsLabelsInRadiusCentredOnTheirProjection()
        {
            var client = new GameClient();
            // Placed so the label of the marker at (0, 10, -5) is expected at the centre of the
            // 1280 by 720 frame.
            client.Entity.CameraPos = new Vec3d(0.5, 11.02, 0.5);
            var config = new SpawnHighlightConfig();
            bool enabled = true;
            var renderer = new SpawnNumberRenderer(client, config, () => enabled);
            client.RegisterRenderer(renderer, EnumRenderStage.Ortho);
            // Only the first two are expected: one is 30 blocks away, past the default radius 16,
            // one lies behind the camera and one has TierNone.
            renderer.SetMarkers(new[]
            {
                new TierMarker(0, 10, -5, 2),
                new TierMarker(3, 7, -6, SpawnTier.TierStar),
                new TierMarker(0, 10, -30, 1),
                new TierMarker(0, 10, 5, 3),
                new TierMarker(0, 10, -3, SpawnTier.TierNone),
            });

            client.RenderFrame();
            Assert.Equal(new[] { "2", "4*" }, client.Draws.Select(d => d.Text));
            var (ahead, star) = (client.Draws[0], client.Draws[1]);
            Assert.Equal((640, 360), (Math.Round(ahead.Left + ahead.Width / 2), Math.Round(ahead.Top + ahead.Height / 2)));
            // Top grows downward, so a marker right of and below the camera lands past the centre
            // on both axes.
            Assert.True(star.Left > 640 && star.Top > 360);

            enabled = false;
            client.RenderFrame();
            Assert.Empty(client.Draws);
            enabled = true;
            config.ShowTierNumbers = false;
            client.RenderFrame();
            Assert.Empty(client.Draws);
        }
    }
}
