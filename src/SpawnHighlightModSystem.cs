/*
 * Loads the settings, registers a renderer at the Ortho stage, binds Ctrl+L to flip a flag and
 * schedules a tick every 1000 ms. The tick, only while the flag is set, collects blocks in a
 * sphere around the camera that have a solid top face under an empty block. It tags each with
 * SpawnTier.MaxTierAt for its height and hands the array to the renderer, which reads the same
 * flag through a delegate.
 */
using System;
using System.Collections.Generic;
using Vintagestory.API.Client;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;

namespace SpawnHighlightReborn
{
    /// <summary>Ctrl+L toggles the highlights; while on, spawnable blocks are scanned each second.</summary>
    public class SpawnHighlightModSystem : ModSystem
    {
        private const string ConfigFile = "spawnhighlightreborn.json";
        private const string HotkeyCode = "spawnhighlights";

        private ICoreClientAPI _capi;
        private SpawnHighlightConfig _config;
        private SpawnNumberRenderer _renderer;
        private bool _highlightsEnabled;

        public override void StartClientSide(ICoreClientAPI api)
        {
            _capi = api;
            // A null from the loader falls back to defaults; storing straight away writes the file
            // so it exists for editing.
            _config = api.LoadModConfig<SpawnHighlightConfig>(ConfigFile) ?? new SpawnHighlightConfig();
            api.StoreModConfig(_config, ConfigFile);
            // A delegate rather than the bool's value, so the renderer sees each toggle on its
            // next frame without waiting for a scan.
            _renderer = new SpawnNumberRenderer(api, _config, () => _highlightsEnabled);
            api.Event.RegisterRenderer(_renderer, EnumRenderStage.Ortho);
            api.Input.RegisterHotKey(HotkeyCode, "Toggle spawn highlights", GlKeys.L, HotkeyType.HelpAndOverlays, ctrlPressed: true);
            api.Input.SetHotKeyHandler(HotkeyCode, _ =>
            {
                _highlightsEnabled = !_highlightsEnabled;
                return true;
            });
            api.Event.RegisterGameTickListener(ScanSpawnableBlocks, 1000);
        }

        private void ScanSpawnableBlocks(float deltaTime)
        {
            EntityPlayer player = _capi.World.Player?.Entity;
            if (!_highlightsEnabled || player == null)
            {
                return;
            }

            var blocks = _capi.World.BlockAccessor;
            int r = _config.TierNumberRadius;
            Vec3d cam = player.CameraPos;
            // Floor rather than a cast, so -0.5 gives -1, not 0.
            int cx = (int)Math.Floor(cam.X), cy = (int)Math.Floor(cam.Y), cz = (int)Math.Floor(cam.Z);
            var markers = new List<TierMarker>();
            for (int x = cx - r; x <= cx + r; x++)
            {
                for (int y = cy - r; y <= cy + r; y++)
                {
                    for (int z = cz - r; z <= cz + r; z++)
                    {
                        int dx = x - cx, dy = y - cy, dz = z - cz;
                        // The distance test runs first, so no block lookups happen outside the
                        // sphere: with r 16, offset (12, 12, 0) gives 288 > 256 and is skipped.
                        if (dx * dx + dy * dy + dz * dz <= r * r && blocks.GetBlock(new BlockPos(x, y, z)).SideSolid[BlockFacing.UP.Index]
                            && blocks.GetBlock(new BlockPos(x, y + 1, z)).Id == 0)
                        {
                            markers.Add(new TierMarker(x, y, z, SpawnTier.MaxTierAt(y, _capi.World.SeaLevel, blocks.MapSizeY)));
                        }
                    }
                }
            }
            _renderer.SetMarkers(markers.ToArray());
        }

        public override void Dispose()
        {
            _renderer?.Dispose();
        }
    }
}
