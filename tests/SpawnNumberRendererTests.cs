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
            client.Entity.CameraPos = new Vec3d(0.5, 11.02, 0.5);
            var config = new SpawnHighlightConfig { TierNumberRadius = 8 };
            bool enabled = true;
            var renderer = new SpawnNumberRenderer(client, config, () => enabled);
            client.RegisterRenderer(renderer, EnumRenderStage.Ortho);
            renderer.SetMarkers(new[]
            {
                new TierMarker(0, 10, -5, 2),
                new TierMarker(3, 7, -6, SpawnTier.TierStar),
                new TierMarker(0, 10, -20, 1),
                new TierMarker(0, 10, 5, 3),
                new TierMarker(0, 10, -3, SpawnTier.TierNone),
            });

            client.RenderFrame();
            Assert.Equal(new[] { "2", "4*" }, client.Draws.Select(d => d.Text));
            Vec3d star = MatrixToolsd.Project(new Vec3d(3.5, 8.02, -5.5), client.PerspectiveProjectionMat, client.PerspectiveViewMat, 1280, 720);
            Assert.True(star.X > 640 && star.Y < 360);
            Draw[] draws = client.Draws.ToArray();
            Assert.Equal(new[] { 640, Math.Round(star.X, 1) }, draws.Select(d => Math.Round(d.Left + d.Width / 2d, 1)));
            Assert.Equal(new[] { 360, Math.Round(720 - star.Y, 1) }, draws.Select(d => Math.Round(d.Top + d.Height / 2d, 1)));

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
