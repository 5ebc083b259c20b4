/*
 * Builds a scoreboard scene that shows a score, a timer, an action count and a tile count, plus
 * two clipped panels that each overlay a label on an image. The constructor calls
 * InitializeWidget, which creates and styles the widgets and applies the horizontal layout; it
 * then swaps in a TTF font and a different image, and sets the two timer colors. SetWidgetLayout
 * records the orientation it applied, and the Showing and Shown handlers read it: the four main
 * labels are hidden as the scene starts to show and faded in once it is shown. Callers update text
 * through write-only properties, get the two panels directly to show or hide them, and recolor the
 * timer with FreezeClock and UnfreezeClock.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using UI = Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	/// <summary>
	/// A Scene from the high-level UI toolkit, so RootWidget, Transition, Title and the Showing and
	/// Shown events come from the base class.
	/// </summary>
	public class ScoreBoardOverlay : Scene
	{
		private UI.Label ScoreLabel;

		private UI.Label TimerLabel;

		private UI.Label ActionsLabel;

		private UI.Label TilesLabel;

		private UI.ImageBox TempScoreBox;

		private UI.Label TempScoreLabel;

		/// <summary>
		/// Container for TempScoreBox and TempScoreLabel. The TempScore property hands it to
		/// callers, and the horizontal layout leaves it hidden until they show it.
		/// </summary>
		private UI.Panel TempScorePanel;

		private UI.ImageBox MultiplierBox;

		private UI.Label MultiplierLabel;

		/// <summary>
		/// Container for MultiplierBox and MultiplierLabel, handed out by the Multiplier property.
		/// It is hidden by the horizontal layout in the same way as TempScorePanel.
		/// </summary>
		private UI.Panel MultiplierPanel;

		/// <summary>
		/// Orientation last passed to SetWidgetLayout; onShowing and onShown switch on it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		/// <summary>
		/// Same RGB as the timer's initial text color, so UnfreezeClock restores the original look.
		/// </summary>
		private UI.UIColor normalColor;
		/// <summary>
		/// Full red and blue with no green, which gives the pink that FreezeClock's comment
		/// mentions.
		/// </summary>
		private UI.UIColor frozenColor;

		/// <summary>
		/// Any orientation other than Vertical takes the default branch of SetWidgetLayout, so this
		/// overload gives the 960x544 landscape layout.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Order matters: every widget is created before any is styled or nested, then the nested
		/// widgets are attached to the root. SetWidgetLayout and UpdateLanguage dereference the
		/// fields, so they run last.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.ScoreLabel = new UI.Label();
			this.ScoreLabel.Name = "ScoreLabel";
			this.TimerLabel = new UI.Label();
			this.TimerLabel.Name = "TimerLabel";
			this.ActionsLabel = new UI.Label();
			this.ActionsLabel.Name = "ActionsLabel";
			this.TilesLabel = new UI.Label();
			this.TilesLabel.Name = "TilesLabel";
			this.TempScoreBox = new UI.ImageBox();
			this.TempScoreBox.Name = "TempScoreBox";
			this.TempScoreLabel = new UI.Label();
			this.TempScoreLabel.Name = "TempScoreLabel";
			this.TempScorePanel = new UI.Panel();
			this.TempScorePanel.Name = "TempScorePanel";
			this.MultiplierBox = new UI.ImageBox();
			this.MultiplierBox.Name = "MultiplierBox";
			this.MultiplierLabel = new UI.Label();
			this.MultiplierLabel.Name = "MultiplierLabel";
			this.MultiplierPanel = new UI.Panel();
			this.MultiplierPanel.Name = "MultiplierPanel";
			// Channels are written as 0-255 values divided by 255. For example, 246f/255f is about
			// 0.965.
			this.ScoreLabel.TextColor = new UIColor(246f/255f, 163f/255f, 59f/255f, 255f/255f);
			// The constructor replaces this font and the other label fonts right after this method
			// returns.
			this.ScoreLabel.Font = new UIFont(FontAlias.System, 72, FontStyle.Regular);
			this.ScoreLabel.TextTrimming = UI.TextTrimming.None;
			this.ScoreLabel.LineBreak = UI.LineBreak.Character;
			this.ScoreLabel.HorizontalAlignment = UI.HorizontalAlignment.Center;
			this.ScoreLabel.VerticalAlignment = UI.VerticalAlignment.Top;
			this.ScoreLabel.TextShadow = new UI.TextShadowSettings { Color = new UIColor(128f/255f, 128f/255f, 128f/255f, 127f/255f), HorizontalOffset = 2f, VerticalOffset = 2f };
			this.TimerLabel.TextColor = new UIColor(247f/255f, 189f/255f, 100f/255f, 255f/255f);
			this.TimerLabel.Font = new UIFont(FontAlias.System, 40, FontStyle.Regular);
			this.TimerLabel.TextTrimming = UI.TextTrimming.None;
			this.TimerLabel.LineBreak = UI.LineBreak.Character;
			this.ActionsLabel.TextColor = new UIColor(247f/255f, 189f/255f, 100f/255f, 255f/255f);
			this.ActionsLabel.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.ActionsLabel.TextTrimming = UI.TextTrimming.None;
			this.ActionsLabel.LineBreak = UI.LineBreak.Character;
			this.TilesLabel.TextColor = new UIColor(247f/255f, 189f/255f, 100f/255f, 255f/255f);
			this.TilesLabel.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.TilesLabel.TextTrimming = UI.TextTrimming.None;
			this.TilesLabel.LineBreak = UI.LineBreak.Character;
			// The constructor replaces this image with scoreAdd.png.
			this.TempScoreBox.Image = new ImageAsset("/Application/assets/images/scoreAdd8.png");
			this.TempScoreLabel.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			this.TempScoreLabel.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.TempScoreLabel.LineBreak = UI.LineBreak.Character;
			this.TempScoreLabel.HorizontalAlignment = UI.HorizontalAlignment.Right;
			// Alpha 0 makes the background invisible. Clip crops the image and label to the
			// panel's 87x45 bounds in the horizontal layout.
			this.TempScorePanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			this.TempScorePanel.Clip = true;
			// The label is added after the image, so it comes later in the child order and draws
			// over it.
			this.TempScorePanel.AddChildLast(this.TempScoreBox);
			this.TempScorePanel.AddChildLast(this.TempScoreLabel);
			this.MultiplierBox.Image = new ImageAsset("/Application/assets/images/scoreAdd8.png");
			this.MultiplierLabel.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			this.MultiplierLabel.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.MultiplierLabel.TextTrimming = UI.TextTrimming.None;
			this.MultiplierLabel.LineBreak = UI.LineBreak.Character;
			this.MultiplierLabel.HorizontalAlignment = UI.HorizontalAlignment.Right;
			this.MultiplierPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			this.MultiplierPanel.Clip = true;
			this.MultiplierPanel.AddChildLast(this.MultiplierBox);
			this.MultiplierPanel.AddChildLast(this.MultiplierLabel);
			// The panels are added after the labels, so they come last among the root's children.
			RootWidget.AddChildLast(this.ScoreLabel);
			RootWidget.AddChildLast(this.TimerLabel);
			RootWidget.AddChildLast(this.ActionsLabel);
			RootWidget.AddChildLast(this.TilesLabel);
			RootWidget.AddChildLast(this.TempScorePanel);
			RootWidget.AddChildLast(this.MultiplierPanel);
			Transition = new UI.CrossFadeTransition();
			// The handlers are subscribed here. The constructor calls InitializeWidget once, so
			// each handler is attached once.
			Showing+= new EventHandler(onShowing);
			Shown+= new EventHandler(onShown);
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}

		/// <summary>
		/// Sets the design size and each widget's position, size and visibility, then stores the
		/// orientation for the show handlers. Calling it again re-shows the four main labels. In
		/// the default branch it also hides both panels again.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
			case LayoutOrientation.Vertical:
				{
					DesignWidth = 544f;
					DesignHeight = 960f;
					this.ScoreLabel.SetPosition(641f, 41f);
					this.ScoreLabel.SetSize(214f, 36f);
					this.ScoreLabel.Anchors = UI.Anchors.None;
					this.ScoreLabel.Visible = true;
					this.TimerLabel.SetPosition(714f, 170f);
					this.TimerLabel.SetSize(214f, 36f);
					this.TimerLabel.Anchors = UI.Anchors.None;
					this.TimerLabel.Visible = true;
					this.ActionsLabel.SetPosition(653f, 252f);
					this.ActionsLabel.SetSize(214f, 36f);
					this.ActionsLabel.Anchors = UI.Anchors.None;
					this.ActionsLabel.Visible = true;
					this.TilesLabel.SetPosition(775f, 256f);
					this.TilesLabel.SetSize(214f, 36f);
					this.TilesLabel.Anchors = UI.Anchors.None;
					this.TilesLabel.Visible = true;
					this.TempScoreBox.SetPosition(421f, 75f);
					this.TempScoreBox.SetSize(200f, 200f);
					this.TempScoreBox.Anchors = UI.Anchors.None;
					this.TempScoreBox.Visible = true;
					this.TempScoreLabel.SetPosition(187f, 300f);
					this.TempScoreLabel.SetSize(214f, 36f);
					this.TempScoreLabel.Anchors = UI.Anchors.None;
					this.TempScoreLabel.Visible = true;
					this.TempScorePanel.SetPosition(138f, 85f);
					this.TempScorePanel.SetSize(100f, 100f);
					this.TempScorePanel.Anchors = UI.Anchors.None;
					this.TempScorePanel.Visible = true;
					this.MultiplierBox.SetPosition(421f, 75f);
					this.MultiplierBox.SetSize(200f, 200f);
					this.MultiplierBox.Anchors = UI.Anchors.None;
					this.MultiplierBox.Visible = true;
					this.MultiplierLabel.SetPosition(187f, 300f);
					this.MultiplierLabel.SetSize(214f, 36f);
					this.MultiplierLabel.Anchors = UI.Anchors.None;
					this.MultiplierLabel.Visible = true;
					this.MultiplierPanel.SetPosition(138f, 85f);
					this.MultiplierPanel.SetSize(100f, 100f);
					this.MultiplierPanel.Anchors = UI.Anchors.None;
					this.MultiplierPanel.Visible = true;
				}

				break;
			// Landscape 960x544. Each image is as large as its panel (87x45). The right-aligned
			// 75-wide label leaves a 12 px gap before the panel's right edge.
			default:
				{
					DesignWidth = 960f;
					DesignHeight = 544f;
					this.ScoreLabel.SetPosition(659f, 7f);
					this.ScoreLabel.SetSize(301f, 155f);
					this.ScoreLabel.Anchors = UI.Anchors.None;
					this.ScoreLabel.Visible = true;
					this.TimerLabel.SetPosition(780f, 149f);
					this.TimerLabel.SetSize(195f, 96f);
					this.TimerLabel.Anchors = UI.Anchors.None;
					this.TimerLabel.Visible = true;
					this.ActionsLabel.SetPosition(755f, 241f);
					this.ActionsLabel.SetSize(115f, 59f);
					this.ActionsLabel.Anchors = UI.Anchors.None;
					this.ActionsLabel.Visible = true;
					this.TilesLabel.SetPosition(870f, 241f);
					this.TilesLabel.SetSize(96f, 60f);
					this.TilesLabel.Anchors = UI.Anchors.None;
					this.TilesLabel.Visible = true;
					this.TempScoreBox.SetPosition(0f, 0f);
					this.TempScoreBox.SetSize(87f, 45f);
					this.TempScoreBox.Anchors = UI.Anchors.None;
					this.TempScoreBox.Visible = true;
					this.TempScoreLabel.SetPosition(0f, 0f);
					this.TempScoreLabel.SetSize(75f, 45f);
					this.TempScoreLabel.Anchors = UI.Anchors.None;
					this.TempScoreLabel.Visible = true;
					// Multiplier panel sits 40 px below this one (y 170 vs 130), in the same
					// column at x 840.
					this.TempScorePanel.SetPosition(840f, 130f);
					this.TempScorePanel.SetSize(87f, 45f);
					this.TempScorePanel.Anchors = UI.Anchors.None;
					this.TempScorePanel.Visible = false;
					this.MultiplierBox.SetPosition(0f, 0f);
					this.MultiplierBox.SetSize(87f, 45f);
					this.MultiplierBox.Anchors = UI.Anchors.None;
					this.MultiplierBox.Visible = true;
					this.MultiplierLabel.SetPosition(0f, 0f);
					this.MultiplierLabel.SetSize(75f, 45f);
					this.MultiplierLabel.Anchors = UI.Anchors.None;
					this.MultiplierLabel.Visible = true;
					this.MultiplierPanel.SetPosition(840f, 170f);
					this.MultiplierPanel.SetSize(87f, 45f);
					this.MultiplierPanel.Anchors = UI.Anchors.None;
					this.MultiplierPanel.Visible = false;
				}

				break;
			}
			// Recorded only after the widgets are placed, so the handlers see the orientation that
			// is actually on screen.
			this._currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Writes placeholder text: "0" for the counters and "label" for the panel labels. Calling
		/// it after play has started would overwrite the live values.
		/// </summary>
		public void UpdateLanguage()
		{
			this.ScoreLabel.Text = "0";
			this.TimerLabel.Text = "0";
			this.ActionsLabel.Text = "0";
			this.TilesLabel.Text = "0";
			this.TempScoreLabel.Text = "label";
			this.MultiplierLabel.Text = "label";
			this.Title = "ScoreBoard";
		}

		/// <summary>
		/// Both branches hide the same four labels, so the fade-in that onShown starts begins from
		/// hidden. The panels are left as the layout set them.
		/// </summary>
		private void onShowing(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				{
					this.ScoreLabel.Visible = false;
					this.TimerLabel.Visible = false;
					this.ActionsLabel.Visible = false;
					this.TilesLabel.Visible = false;
				}

				break;
			default:
				{
					this.ScoreLabel.Visible = false;
					this.TimerLabel.Visible = false;
					this.ActionsLabel.Visible = false;
					this.TilesLabel.Visible = false;
				}

				break;
			}
		}

		/// <summary>
		/// Creates one FadeInEffect per label and starts each at once, so all four fades run
		/// together. Both branches are identical.
		/// </summary>
		private void onShown(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				{
					var w = new UI.FadeInEffect();
					w.Widget = this.ScoreLabel;
					w.Start();
				}

				{
					var w = new UI.FadeInEffect();
					w.Widget = this.TimerLabel;
					w.Start();
				}

				{
					var w = new UI.FadeInEffect();
					w.Widget = this.ActionsLabel;
					w.Start();
				}

				{
					var w = new UI.FadeInEffect();
					w.Widget = this.TilesLabel;
					w.Start();
				}

				break;
			default:
				{
					var w = new UI.FadeInEffect();
					w.Widget = this.ScoreLabel;
					w.Start();
				}

				{
					var w = new UI.FadeInEffect();
					w.Widget = this.TimerLabel;
					w.Start();
				}

				{
					var w = new UI.FadeInEffect();
					w.Widget = this.ActionsLabel;
					w.Start();
				}

				{
					var w = new UI.FadeInEffect();
					w.Widget = this.TilesLabel;
					w.Start();
				}

				break;
			}
		}

		/// <summary>
		/// Sets the value of the label in ScoreLabel to the given text.
		/// </summary>
		public string ScoreLabelText
		{
			// Write-only: there is no getter. The text stays until it is set again or
			// UpdateLanguage resets it.
			set
			{
				this.ScoreLabel.Text = value;
			}
		}

		/// <summary>
		/// Sets the value of the label in TimerLabel to the given text.
		/// </summary>
		public string TimerLabelText
		{
			set
			{
				this.TimerLabel.Text = value;
			}
		}

		/// <summary>
		/// Sets the value of the label in ActionsLabel to the given text.
		/// </summary>
		public string ActionsLabelText
		{
			set
			{
				this.ActionsLabel.Text = value;
			}
		}

		/// <summary>
		/// Sets the value of the label in TilesLabel to the given text.
		/// </summary>
		public string TilesLabelText
		{
			set
			{
				this.TilesLabel.Text = value;
			}
		}

		/// <summary>
		/// Sets the value of the label in TempScoreLabel to the given text.
		/// </summary>
		public string TempScoreLabelText
		{
			set
			{
				this.TempScoreLabel.Text = value;
			}
		}

		/// <summary>
		/// Sets the value of the label in MultiplierLabel to the given text.
		/// </summary>
		public string MultiplierLabelText
		{
			set
			{
				this.MultiplierLabel.Text = value;
			}
		}

		/// <summary>
		/// Returns the panel in TempScore.
		/// </summary>
		public UI.Panel TempScore
		{
			// Returns the live panel rather than its text, so callers can toggle Visible or move
			// it directly.
			get
			{
				return TempScorePanel;
			}
		}

		/// <summary>
		/// Returns the panel in Multiplier.
		/// </summary>
		public UI.Panel Multiplier
		{
			get
			{
				return MultiplierPanel;
			}
		}
		
		/// <summary>
		/// InitializeWidget must run first because the lines below dereference the widgets it
		/// creates.
		/// </summary>
		public ScoreBoardOverlay() {
			InitializeWidget();
			//additional edit to load a custom font:
			this.ScoreLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 160, FontStyle.Regular);
			// The TTF sizes replace the system sizes set in InitializeWidget. For example, the
			// score goes from 72 to 160, inside a 155-high label in the landscape layout.
			this.TimerLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 80, FontStyle.Regular);
			this.ActionsLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, FontStyle.Regular);
			this.TilesLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, FontStyle.Regular);
			
			this.TempScoreLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 40, FontStyle.Regular);
			this.MultiplierLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 40, FontStyle.Regular);
			// normalColor is set here and not at field declaration, so it exists before
			// UnfreezeClock can first be called.
			this.normalColor = new UIColor(247f/255f, 189f/255f, 100f/255f, 1f);
			this.frozenColor = new UIColor(1.0f, 0f, 1.0f, 1f);
			
			//loads the images:
			this.TempScoreBox.Image = new ImageAsset("/Application/assets/images/scoreAdd.png");
			// Both panels use the same image asset path.
			this.MultiplierBox.Image = new ImageAsset("/Application/assets/images/scoreAdd.png");

		}
		
		/// <summary>
		/// Changes only the timer's text color. Calling it twice has no further effect, and the
		/// timer text is left unchanged.
		/// </summary>
		public void FreezeClock() {
			//turns the timer pink:
			this.TimerLabel.TextColor = this.frozenColor;
		}
		
		/// <summary>
		/// Restores normalColor, which matches the color InitializeWidget gave the timer.
		/// </summary>
		public void UnfreezeClock() {
			//turns the timer back to normal:
			this.TimerLabel.TextColor = this.normalColor;
		}
	}
}
