// A stand-in for the console SDK: the UI toolkit, in screen pixels, drawing nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	public enum LayoutOrientation { Horizontal, Vertical, Landscape, Portrait }
	public enum Anchors { None }
	public enum LineBreak { Character }
	public enum HorizontalAlignment { Left, Center, Right }
	public enum VerticalAlignment { Top, Middle }
	public enum TextTrimming { None, EllipsisCharacter }
	public enum ButtonStyle { Custom, CustomImage }
	public enum DialogBackgroundStyle { Custom }
	public enum FourWayDirection { Left, Right, Up, Down }
	public enum ScrollBarVisibility { Visible, ScrollableVisible }
	public enum TouchEventType { Down, Up, Move }

	public struct UIColor
	{
		public float R, G, B, A;

		public UIColor(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}

	public struct NinePatchMargin
	{
		public int Left, Top, Right, Bottom;

		public NinePatchMargin(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	/// <summary>A font by alias or by file path; no file is read.</summary>
	public class UIFont
	{
		internal readonly FontAlias Alias;
		internal readonly string Path;
		internal readonly int Size;
		internal readonly FontStyle Style;

		public UIFont(FontAlias alias, int size, FontStyle style)
		{
			Alias = alias;
			Size = size;
			Style = style;
		}

		public UIFont(string path, int size, FontStyle style)
		{
			Path = path;
			Size = size;
			Style = style;
		}
	}

	/// <summary>An image by path; no file is read.</summary>
	public class ImageAsset : IDisposable
	{
		internal readonly string Path;
		internal bool Disposed;

		public ImageAsset(string path)
		{
			Path = path;
		}

		public void Dispose()
		{
			Disposed = true;
		}
	}

	public class TouchEvent
	{
		public TouchEventType Type { get; internal set; }
	}

	public class TouchEventCollection
	{
		public TouchEvent PrimaryTouchEvent { get; internal set; }
	}

	public class TouchEventArgs : EventArgs
	{
		public TouchEventCollection TouchEvents { get; private set; }

		internal TouchEventArgs(TouchEventType type)
		{
			TouchEvents = new TouchEventCollection { PrimaryTouchEvent = new TouchEvent { Type = type } };
		}
	}

	public class DialogEventArgs : EventArgs
	{
	}

	/// <summary>A rectangle at X,Y (relative to its parent) with children; later children lie above earlier ones.</summary>
	public class Widget
	{
		internal float X, Y, Width, Height;
		internal Widget Parent;
		internal readonly List<Widget> children = new List<Widget>();

		public string Name { get; set; }
		public bool Visible { get; set; } = true;
		public Anchors Anchors { get; set; }
		public float Alpha { get; set; } = 1f;
		public event EventHandler<TouchEventArgs> TouchEventReceived;

		public void SetPosition(float x, float y)
		{
			X = x;
			Y = y;
		}

		public void SetSize(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public void AddChildLast(Widget child)
		{
			Adopt(child);
			children.Add(child);
		}

		public void AddChildFirst(Widget child)
		{
			Adopt(child);
			children.Insert(0, child);
		}

		/// <summary>Takes the child from its old parent, if any.</summary>
		void Adopt(Widget child)
		{
			if (child == null)
				throw new ArgumentNullException("child");
			for (Widget w = this; w != null; w = w.Parent)
				if (w == child)
					throw new InvalidOperationException("a widget cannot contain itself");
			if (child.Parent != null)
				child.Parent.children.Remove(child);
			child.Parent = this;
		}

		/// <summary>A copy of the children, bottom to top (list panels build their items first).</summary>
		internal virtual Widget[] Children
		{
			get { return children.ToArray(); }
		}

		internal bool HasTouchHandlers
		{
			get { return TouchEventReceived != null; }
		}

		internal void RaiseTouchEventReceived(TouchEventArgs e)
		{
			EventHandler<TouchEventArgs> handler = TouchEventReceived;
			if (handler != null)
				handler(this, e);
		}
	}

	public class Panel : Widget
	{
		public UIColor BackgroundColor { get; set; }
		public bool Clip { get; set; }
	}

	public class TextShadowSettings
	{
		public UIColor Color { get; set; }
		public float HorizontalOffset { get; set; }
		public float VerticalOffset { get; set; }
	}

	public class Label : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont Font { get; set; }
		public LineBreak LineBreak { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		public TextTrimming TextTrimming { get; set; }
		public TextShadowSettings TextShadow { get; set; }
	}

	public class ImageBox : Widget
	{
		public ImageAsset Image { get; set; }
	}

	public class CustomButtonImageSettings
	{
		public ImageAsset BackgroundNormalImage { get; set; }
		public ImageAsset BackgroundPressedImage { get; set; }
		public ImageAsset BackgroundDisabledImage { get; set; }
		public NinePatchMargin BackgroundNinePatchMargin { get; set; }
	}

	public class Button : Widget
	{
		public ImageAsset IconImage { get; set; }
		public ButtonStyle Style { get; set; }
		public CustomButtonImageSettings CustomImage { get; set; }
		public event EventHandler<TouchEventArgs> ButtonAction;

		internal void RaiseButtonAction(TouchEventArgs e)
		{
			EventHandler<TouchEventArgs> handler = ButtonAction;
			if (handler != null)
				handler(this, e);
		}
	}

	public class Transition
	{
	}

	/// <summary>
	/// Empty here, and SetScene never reads a scene's Transition; the SDK's cross-fade transition
	/// blends the old scene into the new one.
	/// </summary>
	public class CrossFadeTransition : Transition
	{
	}

	/// <summary>A screen of widgets under RootWidget, a 960x544 panel at the top left.</summary>
	public class Scene
	{
		public Panel RootWidget { get; private set; }
		public Transition Transition { get; set; }
		public float DesignWidth { get; set; } = 960f;
		public float DesignHeight { get; set; } = 544f;
		public string Title { get; set; }
		public bool Visible { get; set; } = true;
		public event EventHandler Showing;
		public event EventHandler Shown;

		public Scene()
		{
			RootWidget = new Panel();
			RootWidget.SetSize(960f, 544f);
		}

		internal void RaiseShowing()
		{
			EventHandler handler = Showing;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		internal void RaiseShown()
		{
			EventHandler handler = Shown;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	/// <summary>A widget shown above the scene; the top open dialog takes every touch.</summary>
	public class Dialog : Widget
	{
		public DialogBackgroundStyle BackgroundStyle { get; set; }
		public ImageAsset CustomBackgroundImage { get; set; }
		public NinePatchMargin CustomBackgroundNinePatchMargin { get; set; }
		public UIColor CustomBackgroundColor { get; set; }
		public Effect ShowEffect { get; set; }
		public Effect HideEffect { get; set; }
		public event EventHandler Showing;
		public event EventHandler Shown;
		public event EventHandler<DialogEventArgs> Hiding;
		public event EventHandler<DialogEventArgs> Hidden;

		/// <summary>
		/// Both widgets are ignored here, so neither becomes part of the dialog; the SDK's Dialog
		/// uses them as its content and its background.
		/// </summary>
		public Dialog(Widget contentWidget, Widget backgroundWidget)
		{
		}

		/// <summary>
		/// Shown follows right after Showing here because the effect ends as soon as it starts; in
		/// the SDK, Shown comes only once the show effect has finished.
		/// </summary>
		public void Show()
		{
			UISystem.OpenDialog(this);
			Visible = true;
			EventHandler showing = Showing;
			if (showing != null)
				showing(this, EventArgs.Empty);
			Effect effect = ShowEffect;
			if (effect != null)
			{
				if (effect.Widget == null)
					effect.Widget = this;
				effect.Start();
			}
			EventHandler shown = Shown;
			if (shown != null)
				shown(this, EventArgs.Empty);
		}

		public void Hide()
		{
			EventHandler<DialogEventArgs> hiding = Hiding;
			if (hiding != null)
				hiding(this, new DialogEventArgs());
			Effect effect = HideEffect;
			if (effect != null)
			{
				effect.Widget = this;
				effect.Start();
			}
			UISystem.CloseDialog(this);
			EventHandler<DialogEventArgs> hidden = Hidden;
			if (hidden != null)
				hidden(this, new DialogEventArgs());
		}
	}

	/// <summary>An animation on a widget; here every effect finishes as soon as it starts, leaving the widget shown or hidden.</summary>
	public abstract class Effect
	{
		readonly bool shows;

		internal Effect(bool showsWidget)
		{
			shows = showsWidget;
		}

		public Widget Widget { get; set; }

		public void Start()
		{
			if (Widget == null)
				return;
			Widget.Visible = shows;
			if (shows)
				Widget.Alpha = 1f;
		}
	}

	public class FadeInEffect : Effect
	{
		public FadeInEffect() : base(true)
		{
		}
	}

	public class FadeOutEffect : Effect
	{
		public FadeOutEffect() : base(false)
		{
		}
	}

	public class TiltDropEffect : Effect
	{
		public TiltDropEffect() : base(false)
		{
		}
	}

	public class SlideInEffect : Effect
	{
		public SlideInEffect() : base(true)
		{
		}
		public FourWayDirection MoveDirection { get; set; }
	}

	public class SlideOutEffect : Effect
	{
		public SlideOutEffect() : base(false)
		{
		}
		public FourWayDirection MoveDirection { get; set; }
	}

	public class ListSection
	{
		public string Title { get; set; }
		public int ItemCount { get; set; }

		public ListSection(string title, int itemCount)
		{
			Title = title;
			ItemCount = itemCount;
		}
	}

	public class ListSectionCollection : IEnumerable<ListSection>
	{
		readonly List<ListSection> sections = new List<ListSection>();

		public void Add(ListSection section)
		{
			sections.Add(section);
		}

		public IEnumerator<ListSection> GetEnumerator()
		{
			return sections.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public delegate ListPanelItem ListItemCreator();
	public delegate void ListItemUpdater(ListPanelItem item);

	public class ListPanelItem : Panel
	{
		public int Index { get; set; }
		/// <summary>When set, touches on the item's children reach the item's TouchEventReceived.</summary>
		public bool HookChildTouchEvent { get; set; }
	}

	/// <summary>
	/// Rows stacked top down, one item per row of its sections. Items are built the first time
	/// they are needed (hit-testing, the screen print or UpdateItems), not when Sections is set.
	/// </summary>
	public class ListPanel : Widget
	{
		ListSectionCollection sections;
		ListItemCreator creator;
		ListItemUpdater updater;
		bool built;
		internal float ScrollOffset;

		/// <summary>
		/// ScrollBarVisibility, ShowSection, ShowItemBorder and ShowEmptySection are not read here,
		/// so no bar, border or section title row appears; the SDK's ListPanel can show each
		/// section's title above its items.
		/// </summary>
		public ScrollBarVisibility ScrollBarVisibility { get; set; }
		public bool ShowSection { get; set; }
		public bool ShowItemBorder { get; set; }
		public bool ShowEmptySection { get; set; }

		public ListSectionCollection Sections
		{
			get { return sections; }
			set
			{
				sections = value;
				Discard();
			}
		}

		public void SetListItemCreator(ListItemCreator itemCreator)
		{
			creator = itemCreator;
			Discard();
		}

		public void SetListItemUpdater(ListItemUpdater itemUpdater)
		{
			updater = itemUpdater;
		}

		/// <summary>Runs the updater again on every item, building them first if needed.</summary>
		public void UpdateItems()
		{
			Build();
			if (updater != null)
				foreach (Widget item in children.ToArray())
					if (item is ListPanelItem)
						updater((ListPanelItem)item);
			Layout();
		}

		internal override Widget[] Children
		{
			get
			{
				Build();
				return children.ToArray();
			}
		}

		void Discard()
		{
			foreach (Widget item in children)
				item.Parent = null;
			children.Clear();
			built = false;
			ScrollOffset = 0f;
		}

		void Build()
		{
			if (built || creator == null || sections == null)
				return;
			built = true;
			int index = 0;
			foreach (ListSection section in sections)
			{
				for (int i = 0; i < section.ItemCount; i++)
				{
					ListPanelItem item = creator();
					if (item == null)
						throw new InvalidOperationException("the list item creator returned null");
					item.Index = index++;
					AddChildLast(item);
					if (updater != null)
						updater(item);
				}
			}
			Layout();
		}

		/// <summary>Stacks the items top down by their own heights, shifted up by the scroll offset.</summary>
		void Layout()
		{
			float y = -ScrollOffset;
			foreach (Widget item in children)
			{
				item.SetPosition(0f, y);
				y += item.Height;
			}
		}

		internal float ContentHeight
		{
			get
			{
				Build();
				float height = 0f;
				foreach (Widget item in children)
					height += item.Height;
				return height;
			}
		}

		/// <summary>Moves the rows up by dy pixels (down if negative), within the content.</summary>
		internal void ScrollBy(float dy)
		{
			float max = Math.Max(0f, ContentHeight - Height);
			ScrollOffset = Math.Min(max, Math.Max(0f, ScrollOffset + dy));
			Layout();
		}
	}

	/// <summary>The current scene, the open dialogs above it, and the touch that reaches them.</summary>
	public static class UISystem
	{
		static Scene current;
		static readonly List<Dialog> dialogs = new List<Dialog>();
		static Widget downWidget;
		static ListPanel scrollList;
		static bool scrolled;
		static float lastY;

		/// <summary>
		/// graphics is ignored here; the SDK's UISystem keeps the context to draw the widgets with.
		/// </summary>
		public static void Initialize(Sce.PlayStation.Core.Graphics.GraphicsContext graphics)
		{
			current = null;
			dialogs.Clear();
			ResetTouch();
		}

		public static void SetScene(Scene scene)
		{
			current = scene;
			if (scene != null)
			{
				scene.RaiseShowing();
				scene.RaiseShown();
			}
		}

		/// <summary>
		/// Only the current scene is cleared here, leaving no scene at all; the SDK's PopScene goes
		/// back to the scene below it on its scene stack.
		/// </summary>
		public static void PopScene()
		{
			current = null;
		}

		/// <summary>
		/// Empty here, so nothing is drawn; the SDK's Render draws the current scene and its open
		/// dialogs.
		/// </summary>
		public static void Render()
		{
		}

		internal static void OpenDialog(Dialog dialog)
		{
			dialogs.Remove(dialog);
			dialogs.Add(dialog);
		}

		internal static void CloseDialog(Dialog dialog)
		{
			dialogs.Remove(dialog);
		}

		static void ResetTouch()
		{
			downWidget = null;
			scrollList = null;
			scrolled = false;
		}

		/// <summary>Gives the first touch to the widgets: down and up to the touch receiver, up to a button, a drag to a list.</summary>
		public static void Update(List<TouchData> touches, ref GamePadData gamePadData)
		{
			// gamePadData is ignored here, and only the first touch counts, whereas the SDK's
			// UISystem also turns button presses into key events for the focused widget.
			if (touches == null || touches.Count == 0)
				return;
			TouchData touch = touches[0];
			switch (touch.Status)
			{
				case TouchStatus.Down:
					ResetTouch();
					downWidget = HitTest(touch.X, touch.Y);
					for (Widget w = downWidget; w != null && scrollList == null; w = w.Parent)
						scrollList = w as ListPanel;
					lastY = touch.Y;
					Deliver(downWidget, TouchEventType.Down);
					break;
				case TouchStatus.Move:
					if (scrollList != null && touch.Y != lastY)
					{
						scrollList.ScrollBy(lastY - touch.Y);
						scrolled = true;
					}
					lastY = touch.Y;
					break;
				case TouchStatus.Up:
					bool wasScrolled = scrolled;
					Widget pressed = downWidget;
					ResetTouch();
					if (wasScrolled)
						break;
					Widget hit = HitTest(touch.X, touch.Y);
					Deliver(hit, TouchEventType.Up);
					Button button = hit as Button;
					if (button != null && button == pressed)
						button.RaiseButtonAction(new TouchEventArgs(TouchEventType.Up));
					break;
			}
		}

		/// <summary>Raises TouchEventReceived on the first widget from hit upwards that takes it.</summary>
		static void Deliver(Widget hit, TouchEventType type)
		{
			for (Widget w = hit; w != null; w = w.Parent)
			{
				ListPanelItem item = w as ListPanelItem;
				if (w.HasTouchHandlers && (w == hit || (item != null && item.HookChildTouchEvent)))
				{
					w.RaiseTouchEventReceived(new TouchEventArgs(type));
					return;
				}
			}
		}

		/// <summary>The topmost visible widget under the screen point, in the top dialog if one is open, else in the scene.</summary>
		internal static Widget HitTest(float x, float y)
		{
			Widget root;
			if (dialogs.Count > 0)
				root = dialogs[dialogs.Count - 1];
			else if (current != null && current.Visible)
				root = current.RootWidget;
			else
				return null;
			return HitIn(root, x, y);
		}

		/// <summary>x and y are in the coordinates of the widget's parent.</summary>
		static Widget HitIn(Widget widget, float x, float y)
		{
			if (!widget.Visible)
				return null;
			float lx = x - widget.X, ly = y - widget.Y;
			if (lx < 0f || ly < 0f || lx >= widget.Width || ly >= widget.Height)
				return null;
			Widget[] kids = widget.Children;
			for (int i = kids.Length - 1; i >= 0; i--)
			{
				Widget hit = HitIn(kids[i], lx, ly);
				if (hit != null)
					return hit;
			}
			return widget;
		}

		/// <summary>Prints the visible scene and the open dialogs, bottom to top, with their shown labels and buttons.</summary>
		internal static void PrintScreen(TextWriter writer)
		{
			if (current != null && current.Visible)
			{
				writer.WriteLine("scene " + current.GetType().Name);
				PrintWidget(writer, current.RootWidget, 0f, 0f, float.NegativeInfinity, float.NegativeInfinity, float.PositiveInfinity, float.PositiveInfinity);
			}
			foreach (Dialog dialog in dialogs.ToArray())
			{
				writer.WriteLine("dialog " + dialog.GetType().Name);
				PrintWidget(writer, dialog, 0f, 0f, float.NegativeInfinity, float.NegativeInfinity, float.PositiveInfinity, float.PositiveInfinity);
			}
		}

		/// <summary>ox,oy: the parent's screen position; the clip is the screen rectangle common to all ancestors.</summary>
		static void PrintWidget(TextWriter writer, Widget widget, float ox, float oy, float clipLeft, float clipTop, float clipRight, float clipBottom)
		{
			if (!widget.Visible)
				return;
			float left = ox + widget.X, top = oy + widget.Y;
			float right = left + widget.Width, bottom = top + widget.Height;
			if (!(left < clipRight && clipLeft < right && top < clipBottom && clipTop < bottom))
				return;
			Label label = widget as Label;
			if (label != null)
				writer.WriteLine("  label " + (label.Text ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
			else if (widget is Button)
				writer.WriteLine("  button " + widget.Name);
			foreach (Widget child in widget.Children)
				PrintWidget(writer, child, left, top, Math.Max(clipLeft, left), Math.Max(clipTop, top), Math.Min(clipRight, right), Math.Min(clipBottom, bottom));
		}
	}
}
