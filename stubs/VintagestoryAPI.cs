// Stand-in for Vintage Story (no registry serves it): what the mod calls of its API, and a plain client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Vintagestory.API.Client;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;

namespace Vintagestory.API.MathTools
{
    public class Vec3d(double x, double y, double z)
    {
        public double X = x, Y = y, Z = z;
    }

    public class Vec4f
    {
    }

    public class BlockPos(int x, int y, int z)
    {
        public int X = x, Y = y, Z = z;
    }

    public class BlockFacing(int index)
    {
        public static readonly BlockFacing UP = new(4);
        public readonly int Index = index;
    }

    public static class GameMath
    {
        public static double Clamp(double val, double min, double max) => Math.Max(min, Math.Min(max, val));
    }
}

namespace Vintagestory.API.Common
{
    public delegate bool ActionConsumable<T>(T t1);

    public abstract class ModSystem
    {
        public virtual void StartClientSide(ICoreClientAPI api)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    public class Block
    {
        public int Id;
        public bool[] SideSolid = new bool[6];
    }

    public class EntityPlayer
    {
        public Vec3d CameraPos = new(0, 0, 0);
    }
}

namespace Vintagestory.API.Client
{
    public enum EnumRenderStage
    {
        Ortho
    }

    public enum GlKeys
    {
        L
    }

    public enum HotkeyType
    {
        HelpAndOverlays
    }

    public class KeyCombination
    {
    }

    public interface IRenderer : IDisposable
    {
        double RenderOrder { get; }
        int RenderRange { get; }
        void OnRenderFrame(float deltaTime, EnumRenderStage stage);
    }

    public interface IRenderAPI
    {
        double[] PerspectiveProjectionMat { get; }
        double[] PerspectiveViewMat { get; }
        int FrameWidth { get; }
        int FrameHeight { get; }
        void Render2DTexture(int textureid, float posX, float posY, float width, float height, float z = 50, Vec4f color = null);
    }

    public interface ICoreClientAPI
    {
        GameClient World { get; }
        IRenderAPI Render { get; }
        GameClient Gui { get; }
        GameClient Logger { get; }
        GameClient Event { get; }
        GameClient Input { get; }
        T LoadModConfig<T>(string jsonfilename);
        void StoreModConfig<T>(T jsonSerializeableData, string filename);
    }

    public class LoadedTexture(ICoreClientAPI capi, int textureId, int width, int height) : IDisposable
    {
        protected ICoreClientAPI capi = capi;
        public int TextureId = textureId, Width = width, Height = height;

        /// <summary>
        /// Only zeroes the id here; the real LoadedTexture also deletes the texture on the GPU.
        /// </summary>
        public void Dispose() => TextureId = 0;
    }

    public class TextBackground
    {
        public double[] FillColor;
        public int Padding;
        public double Radius;
    }

    public class CairoFont
    {
        public double UnscaledFontsize = 20;

        public static CairoFont WhiteMediumText() => new();

        public CairoFont WithFontSize(float fontSize)
        {
            UnscaledFontsize = fontSize;
            return this;
        }

        /// <summary>
        /// The color is dropped in this stub, while the real CairoFont keeps it for drawing;
        /// WithStroke below ignores its arguments likewise.
        /// </summary>
        public CairoFont WithColor(double[] color) => this;

        public CairoFont WithStroke(double[] color, double width) => this;
    }

    public static class MatrixToolsd
    {
        /// <summary>Y counts from the bottom; Z is negative behind the camera.</summary>
        public static Vec3d Project(Vec3d pos, double[] projection, double[] view, int viewportWidth, int viewportHeight)
        {
            double[] clip = Mul(projection, Mul(view, new[] { pos.X, pos.Y, pos.Z, 1 }));
            return new Vec3d((clip[0] / clip[3] + 1) * viewportWidth / 2, (clip[1] / clip[3] + 1) * viewportHeight / 2, clip[2]);
        }

        private static double[] Mul(double[] m, double[] v)
        {
            var result = new double[4];
            for (int i = 0; i < 16; i++)
            {
                result[i % 4] += m[i] * v[i / 4];
            }
            return result;
        }
    }

    public class GameClient : ICoreClientAPI, IRenderAPI
    {
        private static readonly Block Air = new();
        private readonly Dictionary<(int, int, int), Block> _blocks = new();
        private readonly List<string> _textureTexts = new();
        private readonly List<(IRenderer, EnumRenderStage)> _renderers = new();
        private readonly List<Action<float>> _tickListeners = new();
        private readonly Dictionary<string, (GlKeys, bool)> _hotkeys = new();
        private readonly Dictionary<string, ActionConsumable<KeyCombination>> _handlers = new();

        public int SeaLevel = 110, MapSizeY = 256;
        /// <summary>
        /// Fixed at 1280 by 720, where the real client reports its window's current size.
        /// </summary>
        public int FrameWidth => 1280;
        public int FrameHeight => 720;
        public EntityPlayer Entity { get; } = new();
        public readonly List<(string Text, float Left, float Top, float Width, float Height)> Draws = new();
        public GameClient World => this;
        public GameClient Player => this;
        public GameClient BlockAccessor => this;
        public GameClient Gui => this;
        public GameClient TextTexture => this;
        public GameClient Logger => this;
        public GameClient Event => this;
        public GameClient Input => this;
        public IRenderAPI Render => this;

        public double[] PerspectiveViewMat => new[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, -Entity.CameraPos.X, -Entity.CameraPos.Y, -Entity.CameraPos.Z, 1 };

        /// <summary>90 degrees of vertical view, near plane 0.1, far plane 1000.</summary>
        public double[] PerspectiveProjectionMat => new[] { (double)FrameHeight / FrameWidth, 0, 0, 0, 0, 1, 0, 0, 0, 0, -1000.1 / 999.9, -1, 0, 0, -200 / 999.9, 0 };

        public void SetBlock(int x, int y, int z, Block block) => _blocks[(x, y, z)] = block;

        public Block GetBlock(BlockPos pos) => _blocks.GetValueOrDefault((pos.X, pos.Y, pos.Z), Air);

        /// <summary>
        /// Renders nothing: the id is the text's place in a list counted from 1 and the size an
        /// estimate from length and font size, where the real call draws the text into a texture.
        /// </summary>
        public LoadedTexture GenTextTexture(string text, CairoFont font, TextBackground background)
        {
            double size = font.UnscaledFontsize, padding = 2 * background.Padding;
            _textureTexts.Add(text);
            return new LoadedTexture(this, _textureTexts.Count, (int)(text.Length * size * 0.6 + padding), (int)(size * 1.2 + padding));
        }

        /// <summary>
        /// Records the draw instead of drawing it; z and color are ignored.
        /// </summary>
        public void Render2DTexture(int textureid, float posX, float posY, float width, float height, float z = 50, Vec4f color = null)
        {
            Draws.Add((_textureTexts[textureid - 1], posX, posY, width, height));
        }

        public void Error(string format, params object[] args) => Console.WriteLine("Error: " + string.Format(format, args));

        public void RegisterRenderer(IRenderer renderer, EnumRenderStage renderStage, string profilingName = null) => _renderers.Add((renderer, renderStage));

        /// <summary>
        /// Interval and delay are ignored: Tick calls each listener once with 1 second, not on a
        /// timer as the game does.
        /// </summary>
        public long RegisterGameTickListener(Action<float> onGameTick, int millisecondInterval, int initialDelayOffsetMs = 0)
        {
            _tickListeners.Add(onGameTick);
            return _tickListeners.Count;
        }

        /// <summary>
        /// Name and type are ignored, and only Ctrl with no other modifier is kept, which is all
        /// PressCtrlKey matches.
        /// </summary>
        public void RegisterHotKey(string hotkeyCode, string name, GlKeys key, HotkeyType type, bool altPressed = false, bool ctrlPressed = false, bool shiftPressed = false)
        {
            _hotkeys[hotkeyCode] = (key, ctrlPressed && !altPressed && !shiftPressed);
        }

        public void SetHotKeyHandler(string hotkeyCode, ActionConsumable<KeyCombination> handler) => _handlers[hotkeyCode] = handler;

        public T LoadModConfig<T>(string jsonfilename)
        {
            string path = Path.Combine("ModConfig", jsonfilename);
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) : default;
        }

        public void StoreModConfig<T>(T jsonSerializeableData, string filename)
        {
            Directory.CreateDirectory("ModConfig");
            File.WriteAllText(Path.Combine("ModConfig", filename), JsonSerializer.Serialize(jsonSerializeableData));
        }

        public void PressCtrlKey(GlKeys key)
        {
            foreach (string code in _hotkeys.Keys.Where(code => _hotkeys[code] == (key, true)))
            {
                _handlers[code](new KeyCombination());
            }
        }

        public void Tick() => _tickListeners.ForEach(listener => listener(1f));

        public void RenderFrame()
        {
            Draws.Clear();
            _renderers.ForEach(r => r.Item1.OnRenderFrame(1 / 60f, r.Item2));
        }
    }
}
