// A stand-in for the console SDK: the 2D engine's node tree, frame, scheduler and actions, drawing nothing.
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class Node
	{
		List<Node> children = new List<Node>();

		public string Name { get; set; }
		public Vector2 Position { get; set; }
		public Vector2 Scale { get; set; } = new Vector2(1.0f);
		public Vector2 Pivot { get; set; }
		public float Rotation { get; set; }
		public float VertexZ { get; set; }
		public bool Visible { get; set; } = true;
		internal Node Parent { get; private set; }
		public List<Node> Children { get { return children; } }

		public void AddChild(Node child)
		{
			if (child.Parent != null)
				child.Parent.children.Remove(child);
			child.Parent = this;
			children.Add(child);
		}

		public void RemoveAllChildren(bool doCleanup)
		{
			foreach (Node child in children)
			{
				child.Parent = null;
				if (doCleanup)
					child.StopAllActions();
			}
			children.Clear();
		}

		public void RunAction(ActionBase action) { Director.Instance.RunAction(this, action); }
		public void StopAllActions() { Director.Instance.StopActions(this, a => true); }
		public void StopActionByTag(int tag) { Director.Instance.StopActions(this, a => a.Tag == tag); }

		/// <summary>
		/// Both are empty here, so no matrix is pushed or popped; the SDK's Node pushes its
		/// transform onto the graphics context's model matrix stack and pops it again.
		/// </summary>
		public void PushTransform() { }
		public void PopTransform() { }
		/// <summary>
		/// Empty here, so nothing is registered; the SDK's version registers the node and its
		/// descendants for disposal when they exit the scene.
		/// </summary>
		public void RegisterDisposeOnExitRecursive() { }

		/// <summary>Draws nothing: the game draws its sprites itself.</summary>
		public virtual void DrawHierarchy() { }
	}

	public class Scene : Node
	{
		public Camera2D Camera { get; } = new Camera2D();
	}

	public class SpriteTile : Node
	{
		public TextureInfo TextureInfo { get; set; }
		public Vector2i TileIndex2D;
		public TRS Quad = new TRS { S = new Vector2(1.0f) };
		public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		public SpriteTile() { }

		public SpriteTile(TextureInfo textureInfo)
		{
			TextureInfo = textureInfo;
			Quad.S = textureInfo.TileSizeInPixelsf;
		}

		/// <summary>The tile counted row by row through the texture's grid.</summary>
		public int TileIndex1D
		{
			get { return TileIndex2D.Y * Columns + TileIndex2D.X; }
			set { TileIndex2D = new Vector2i(value % Columns, value / Columns); }
		}

		int Columns { get { return TextureInfo == null ? 1 : TextureInfo.NumTiles.X; } }
	}

	public class SpriteList : Node
	{
		public TextureInfo TextureInfo { get; set; }

		public SpriteList(TextureInfo textureInfo) { TextureInfo = textureInfo; }
	}

	/// <summary>Runs the running scene one frame of 1/60 s at a time.</summary>
	public class Director
	{
		const float FrameTime = 1.0f / 60.0f;

		public static Director Instance;

		List<KeyValuePair<Node, ActionBase>> actions = new List<KeyValuePair<Node, ActionBase>>();
		bool paused;

		public GraphicsContextAlpha GL { get; private set; }
		public Scene CurrentScene { get; private set; }

		/// <summary>A new director starts with no scene, no scheduled callback and no action.</summary>
		public static void Initialize(int spritesCapacity, int drawHelpersCapacity, GraphicsContext context)
		{
			// The two capacities are ignored here; the SDK uses them to size its sprite and
			// draw-helper buffers.
			Instance = new Director { GL = new GraphicsContextAlpha { Context = context } };
			Scheduler.Instance = new Scheduler();
		}

		/// <summary>
		/// manualLoop is ignored and no loop runs here, since the scene is only stored; in the SDK,
		/// when manualLoop is false, this call runs the game loop itself and does not return until
		/// the program ends.
		/// </summary>
		public void RunWithScene(Scene scene, bool manualLoop) { CurrentScene = scene; }
		/// <summary>
		/// Only the scene reference is swapped here; the SDK's ReplaceScene also makes the old
		/// scene exit and the new one enter, running their exit and enter handlers.
		/// </summary>
		public void ReplaceScene(Scene scene) { CurrentScene = scene; }
		public void Pause() { paused = true; }
		public void Resume() { paused = false; }
		public void PostSwap() { }

		/// <summary>One frame: input is read, then, unless paused, the callbacks and the actions run.</summary>
		public void Update()
		{
			Input2.Refresh();
			if (paused)
				return;

			Scheduler.Instance.Update(FrameTime);
			foreach (KeyValuePair<Node, ActionBase> entry in actions.ToArray())
			{
				if (actions.Contains(entry) && entry.Value.Step(FrameTime))
					actions.Remove(entry);
			}
		}

		internal void RunAction(Node target, ActionBase action)
		{
			actions.Add(new KeyValuePair<Node, ActionBase>(target, action));
			action.Start(target);
		}

		internal void StopActions(Node target, Predicate<ActionBase> match)
		{
			actions.RemoveAll(entry => entry.Key == target && match(entry.Value));
		}
	}

	public class Scheduler
	{
		class Entry
		{
			public Node Target;
			public Action<float> Callback;
			public float Interval;
			public float Elapsed;
		}

		public static Scheduler Instance = new Scheduler();

		List<Entry> entries = new List<Entry>();

		/// <summary>The callback runs every interval seconds (every frame for 0); the game never starts one paused.</summary>
		public void Schedule(Node target, Action<float> callback, float interval, bool paused)
		{
			// paused is ignored here, so every entry runs from its first frame on; the SDK's
			// Scheduler can register a callback paused.
			entries.Add(new Entry { Target = target, Callback = callback, Interval = interval });
		}

		public void Unschedule(Node target, Action<float> callback)
		{
			entries.RemoveAll(e => e.Target == target && e.Callback == callback);
		}

		internal void Update(float dt)
		{
			foreach (Entry entry in entries.ToArray())
			{
				if (!entries.Contains(entry))
					continue;
				entry.Elapsed += dt;
				if (entry.Elapsed >= entry.Interval)
				{
					float elapsed = entry.Elapsed;
					entry.Elapsed = 0.0f;
					entry.Callback(elapsed);
				}
			}
		}
	}

	public abstract class ActionBase
	{
		public int Tag { get; set; }
		protected Node Target { get; private set; }

		internal virtual void Start(Node target) { Target = target; }

		/// <summary>Advances the action by dt seconds; true once it has finished.</summary>
		internal abstract bool Step(float dt);
	}

	public class Sequence : ActionBase
	{
		List<ActionBase> steps = new List<ActionBase>();
		int current;

		public void Add(ActionBase action) { steps.Add(action); }

		internal override void Start(Node target)
		{
			base.Start(target);
			foreach (ActionBase step in steps)
				step.Start(target);
		}

		/// <summary>Steps run in order; those that finish at once let the next one start in the same frame.</summary>
		internal override bool Step(float dt)
		{
			while (current < steps.Count)
			{
				if (!steps[current].Step(dt))
					return false;
				current++;
				dt = 0.0f;
			}
			return true;
		}
	}

	public class DelayTime : ActionBase
	{
		float elapsed;

		public float Duration { get; set; }

		public DelayTime() { }
		public DelayTime(float duration) { Duration = duration; }

		internal override bool Step(float dt)
		{
			elapsed += dt;
			return elapsed >= Duration && dt > 0.0f;
		}
	}

	public class CallFunc : ActionBase
	{
		Action func;

		public CallFunc(Action func) { this.func = func; }

		internal override bool Step(float dt)
		{
			func();
			return true;
		}
	}

	/// <summary>Tweens a Vector2 value of the target, read with Get and written with Set, over the duration.</summary>
	public abstract class Vector2Tween : ActionBase
	{
		Vector2 start;
		float elapsed;
		bool started;

		public Action<Node, Vector2> Set;
		public Func<Node, Vector2> Get;
		public float Duration { get; set; }

		protected abstract Vector2 End(Vector2 start);

		internal override bool Step(float dt)
		{
			if (!started)
			{
				start = Get(Target);
				started = true;
			}
			elapsed += dt;
			float t = Duration > 0.0f ? Math.Min(1.0f, elapsed / Duration) : 1.0f;
			Set(Target, start + (End(start) - start) * t);
			return t >= 1.0f;
		}
	}

	public class MoveTo : Vector2Tween
	{
		Vector2 target;

		public MoveTo(Vector2 target, float duration) { this.target = target; Duration = duration; }

		protected override Vector2 End(Vector2 start) { return target; }
	}

	public class RotateBy : Vector2Tween
	{
		Vector2 delta;

		public RotateBy(Vector2 delta, float duration) { this.delta = delta; Duration = duration; }

		protected override Vector2 End(Vector2 start) { return start + delta; }
	}
}

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public struct Vector2i
	{
		public int X;
		public int Y;

		public Vector2i(int x, int y) { X = x; Y = y; }
	}

	/// <summary>A quad from T spanning S.</summary>
	public struct TRS
	{
		public Vector2 T;
		public Vector2 S;

		public Vector2 Point00 { get { return T; } }
		public Vector2 Point10 { get { return T + new Vector2(S.X, 0.0f); } }
		public Vector2 Point01 { get { return T + new Vector2(0.0f, S.Y); } }
		public Vector2 Point11 { get { return T + S; } }
	}

	/// <summary>A texture cut into a grid of NumTiles tiles.</summary>
	public class TextureInfo
	{
		public Texture2D Texture { get; private set; }
		public Vector2i NumTiles { get; private set; }

		public TextureInfo(Texture2D texture, Vector2i numTiles)
		{
			Texture = texture;
			NumTiles = numTiles;
		}

		public Vector2 TextureSizef { get { return new Vector2(Texture.Width, Texture.Height); } }
		public Vector2 TileSizeInPixelsf { get { return new Vector2(TextureSizef.X / NumTiles.X, TextureSizef.Y / NumTiles.Y); } }

		public void Dispose() { Texture.Dispose(); }
	}

	public class GraphicsContextAlpha
	{
		public GraphicsContext Context;
	}

	/// <summary>World space is 960x544, y up, (0,0) at the bottom left, unless the view is set otherwise.</summary>
	public class Camera2D
	{
		Vector2 center = new Vector2(480.0f, 272.0f);
		float height = 544.0f;
		const float AspectRatio = 960.0f / 544.0f;

		public void SetViewFromHeightAndCenter(float height, Vector2 center)
		{
			this.height = height;
			this.center = center;
		}

		/// <summary>Maps -1..1 (y up) onto the view.</summary>
		public Vector2 NormalizedToWorld(Vector2 normalized)
		{
			return center + normalized * new Vector2(height * AspectRatio / 2.0f, height / 2.0f);
		}
	}

	/// <summary>The device's input as of the last Director frame, with Press and Release for one frame each.</summary>
	public static class Input2
	{
		public class ButtonState
		{
			public bool Press { get; private set; }
			public bool Down { get; private set; }
			public bool Release { get; private set; }

			internal void Set(bool down)
			{
				Press = down && !Down;
				Release = !down && Down;
				Down = down;
			}
		}

		public class TouchState : ButtonState
		{
			public Vector2 Pos { get; internal set; }
		}

		public class GamePadState
		{
			public Vector2 Dpad { get; internal set; }
			public ButtonState Start { get; } = new ButtonState();
			public ButtonState Cross { get; } = new ButtonState();
			public ButtonState Circle { get; } = new ButtonState();
			public ButtonState Triangle { get; } = new ButtonState();
			public ButtonState Square { get; } = new ButtonState();
		}

		public static TouchState Touch00 { get; } = new TouchState();
		public static GamePadState GamePad0 { get; } = new GamePadState();

		internal static void Refresh()
		{
			List<Sce.PlayStation.Core.Input.TouchData> touches = Sce.PlayStation.Core.Input.Touch.GetData(0);
			Touch00.Set(touches.Count > 0 && touches[0].Status != Sce.PlayStation.Core.Input.TouchStatus.Up);
			if (touches.Count > 0)
				Touch00.Pos = new Vector2(touches[0].X / 960.0f * 2.0f - 1.0f, 1.0f - touches[0].Y / 544.0f * 2.0f);

			Sce.PlayStation.Core.Input.GamePadButtons buttons = Sce.PlayStation.Core.Input.GamePad.GetData(0).Buttons;
			GamePad0.Dpad = new Vector2(Held(buttons, Core.Input.GamePadButtons.Right) - Held(buttons, Core.Input.GamePadButtons.Left),
			                            Held(buttons, Core.Input.GamePadButtons.Up) - Held(buttons, Core.Input.GamePadButtons.Down));
			GamePad0.Start.Set(Held(buttons, Core.Input.GamePadButtons.Start) > 0);
			GamePad0.Cross.Set(Held(buttons, Core.Input.GamePadButtons.Cross) > 0);
			GamePad0.Circle.Set(Held(buttons, Core.Input.GamePadButtons.Circle) > 0);
			GamePad0.Triangle.Set(Held(buttons, Core.Input.GamePadButtons.Triangle) > 0);
			GamePad0.Square.Set(Held(buttons, Core.Input.GamePadButtons.Square) > 0);
		}

		static float Held(Sce.PlayStation.Core.Input.GamePadButtons buttons, Sce.PlayStation.Core.Input.GamePadButtons button)
		{
			return (buttons & button) != 0 ? 1.0f : 0.0f;
		}
	}
}
