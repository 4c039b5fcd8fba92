// Plays the game on the stand-in client with a 2x2 floor at each height given.
using System;
using System.Linq;
using SpawnHighlightReborn;
using Vintagestory.API.Client;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;

int[] heights = args.Length > 0 ? args.Select(int.Parse).ToArray() : new[] { 15, 24, 30 };
var client = new GameClient();
var solid = new Block { Id = 1, SideSolid = new[] { true, true, true, true, true, true } };
for (int i = 0; i < heights.Length * 4; i++)
{
    // Floor k takes x 3k and 3k+1 and z -8 and -7 at height heights[k], leaving an empty column
    // between floors; i = 5 gives k 1, x 4, z -8.
    client.SetBlock(i / 4 * 3 + i % 2, heights[i / 4], i % 4 / 2 - 8, solid);
}
// 1.5n - 0.5 is the middle of the floors' x span, and z 2 puts them about ten blocks ahead.
client.Entity.CameraPos = new Vec3d(1.5 * heights.Length - 0.5, heights.Average() + 1, 2);

var mod = new SpawnHighlightModSystem();
mod.StartClientSide(client);
// Switched on before Tick, because the scan returns early while off.
client.PressCtrlKey(GlKeys.L);
client.Tick();
client.RenderFrame();
Console.WriteLine($"Sea level {client.SeaLevel}, map height {client.MapSizeY}, {client.Draws.Count} labels:");
foreach (var draw in client.Draws)
{
    Console.WriteLine($"{draw.Text,-2} left {draw.Left:0} top {draw.Top:0} width {draw.Width:0} height {draw.Height:0}");
}
mod.Dispose();
