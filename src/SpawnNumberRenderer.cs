using System;
using Vintagestory.API.Client;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;

namespace SpawnHighlightReborn
{
    /// <summary>
    /// World-space tier number labels rendered above each scanned spawnable block. Each label
    /// is a small text texture (one per code) projected to screen space every frame and blit
    /// with Render2DTexture.
    /// </summary>
    internal class SpawnNumberRenderer : IRenderer, IDisposable
    {
        private readonly ICoreClientAPI _capi;
        private readonly SpawnHighlightConfig _config;
        private readonly Func<bool> _highlightsEnabled;

        // Index == tier code; null until the first frame with highlights enabled.
        private LoadedTexture[] _textures;
        /// <summary>
        /// Set after a failed generation so it is not retried, and the error not logged again, on
        /// every frame.
        /// </summary>
        private bool _textureGenFailed;

        // Render thread is the only reader; the scanner only publishes a fresh array.
        private volatile TierMarker[] _markers = Array.Empty<TierMarker>();

        public double RenderOrder => 0.9;
        public int RenderRange => 99;

        public SpawnNumberRenderer(ICoreClientAPI capi, SpawnHighlightConfig config, Func<bool> highlightsEnabled)
        {
            _capi = capi;
            _config = config;
            _highlightsEnabled = highlightsEnabled;
        }

        public void SetMarkers(TierMarker[] markers)
        {
            // Null becomes an empty array, so the render loop never needs a null check.
            _markers = markers ?? Array.Empty<TierMarker>();
        }

        public void OnRenderFrame(float deltaTime, EnumRenderStage stage)
        {
            if (!_highlightsEnabled() || !_config.ShowTierNumbers)
            {
                return;
            }

            // Read the volatile field once so a publish from the scanner mid-loop cannot swap the
            // array being iterated.
            TierMarker[] markers = _markers;
            if (markers.Length == 0)
            {
                return;
            }

            EnsureTextures();
            if (_textures == null)
            {
                return;
            }

            EntityPlayer player = _capi.World.Player?.Entity;
            if (player == null)
            {
                return;
            }

            IRenderAPI render = _capi.Render;
            Vec3d cam = player.CameraPos;
            double[] proj = render.PerspectiveProjectionMat;
            double[] modelView = render.PerspectiveViewMat;
            int frameW = render.FrameWidth;
            int frameH = render.FrameHeight;

            // Configured radius with a little slack for the label's own size so
            // edge-of-radius labels still read.
            double radius = _config.TierNumberRadius + 2;
            double radiusSq = radius * radius;

            foreach (TierMarker m in markers)
            {
                // Skips TierNone (-1) and any code without a texture slot.
                if (m.Tier < 0 || m.Tier >= _textures.Length)
                {
                    continue;
                }

                // World-space point just above the block's xz center (slightly above a full
                // cube so the label never sits inside the spawnable block itself).
                double wx = m.X + 0.5;
                double wy = m.Y + 1.02;
                double wz = m.Z + 0.5;

                double dx = wx - cam.X;
                double dy = wy - cam.Y;
                double dz = wz - cam.Z;
                double distSq = dx * dx + dy * dy + dz * dz;
                if (distSq > radiusSq)
                {
                    continue;
                }

                Vec3d screen = MatrixToolsd.Project(new Vec3d(wx, wy, wz), proj, modelView, frameW, frameH);
                if (screen.Z < 0)
                {
                    // Behind the camera.
                    continue;
                }

                LoadedTexture tex = _textures[m.Tier];
                if (tex == null)
                {
                    continue;
                }

                double dist = Math.Sqrt(distSq);

                // Roughly constant on-screen height, clamped so it can't balloon at
                // point-blank range or vanish far away. Render2DTexture takes the top-left
                // corner, hence the half offsets to center on MatrixToolsd.Project's point
                // (its Y is flipped to screen space, 0 at the top).
                double labelH = GameMath.Clamp(190d / Math.Max(dist, 1d), 11d, 30d);
                // Scales width by the same factor as height, which keeps the texture's aspect
                // ratio.
                double labelW = tex.Width * (labelH / tex.Height);

                double left = screen.X - labelW / 2d;
                // Flips Project's bottom-up Y to a top-down screen coordinate.
                double top = frameH - screen.Y - labelH / 2d;

                render.Render2DTexture(tex.TextureId, (float)left, (float)top, (float)labelW, (float)labelH, 20f, null);
            }
        }

        private void EnsureTextures()
        {
            if (_textures != null || _textureGenFailed)
            {
                return;
            }
            try
            {
                // One slot per code from 0 to TierStar, which is six entries indexed directly by
                // tier.
                var textures = new LoadedTexture[SpawnTier.TierStar + 1];
                var background = new TextBackground
                {
                    FillColor = new double[] { 0, 0, 0, 0.35 },
                    Padding = 3,
                    Radius = 2
                };
                for (int code = 0; code < textures.Length; code++)
                {
                    var font = CairoFont.WhiteMediumText()
                        .WithFontSize(34f)
                        .WithColor(TierColor(code))
                        .WithStroke(new double[] { 0, 0, 0, 1 }, 3.0);
                    textures[code] = _capi.Gui.TextTexture.GenTextTexture(SpawnTier.Label(code), font, background);
                }
                // Published only after every code succeeded, so the render loop never sees a
                // partly filled array.
                _textures = textures;
            }
            catch (Exception e)
            {
                _textureGenFailed = true;
                _capi.Logger.Error("[SpawnHighlightReborn] Failed to generate tier-number textures: {0}", e);
            }
        }

        private static double[] TierColor(int code)
        {
            switch (code)
            {
                case 0: return new double[] { 0.55, 1.0, 0.45, 1.0 };  // green
                case 1: return new double[] { 1.0, 0.95, 0.30, 1.0 };  // yellow
                case 2: return new double[] { 1.0, 0.60, 0.15, 1.0 };  // orange
                case 3: return new double[] { 1.0, 0.35, 0.20, 1.0 };  // red-orange
                case 4: return new double[] { 1.0, 0.20, 0.30, 1.0 };  // red
                case SpawnTier.TierStar: return new double[] { 0.75, 0.45, 1.0, 1.0 };  // spawn star — purple
                default: return new double[] { 1.0, 1.0, 1.0, 1.0 };   // white
            }
        }

        public void Dispose()
        {
            if (_textures == null)
            {
                return;
            }
            foreach (LoadedTexture tex in _textures)
            {
                tex?.Dispose();
            }
            // Cleared so a later EnsureTextures call would rebuild the textures rather than use
            // disposed ones.
            _textures = null;
        }
    }
}
