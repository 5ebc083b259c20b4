/*
 * Shows a slide-by-slide tutorial as a UI scene: a header, body copy, and back, next and exit
 * buttons, while the game's Tutorial node draws each slide's animation. The constructor builds the
 * full slide list, creates the widgets, picks an inclusive range of slide indices from the game
 * mode, then calls Refresh. Back and next step through that range. Stepping past either end, or
 * pressing exit, clears the animation and leaves for the title screen or the mode's game. Refresh
 * and every exit call LoadGraphic on Game.Instance.Tut, so that node must exist whenever they run.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using TenByEight;


namespace TenByEightUI
{	
	public class TutorialScene : Scene
	{
		private Sce.PlayStation.HighLevel.UI.ImageBox Frame;

		private Sce.PlayStation.HighLevel.UI.Button BackButton;

		private Sce.PlayStation.HighLevel.UI.Label HeaderLabel;

		private Sce.PlayStation.HighLevel.UI.Label CopyLabel;

		private Sce.PlayStation.HighLevel.UI.Button NextButton;

		private Sce.PlayStation.HighLevel.UI.Button ExitButton;
		
		/// <summary>
		/// Orientation last applied by SetWidgetLayout; onShowing and onShown branch on it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// Index into slides, kept between minSlide and maxSlide by the back and next handlers and
		/// read by Refresh.
		/// </summary>
		public int currentSlide; // current slide in the tut
		
		/// <summary>
		/// GameModes value from the constructor; it picks both the slide range and where
		/// ExitTutorial goes.
		/// </summary>
		int tutorialType;

		/// <summary>
		/// Inclusive bounds on currentSlide, fixed in the constructor. Pressing back on minSlide
		/// returns to the title, and pressing next on maxSlide exits the tutorial.
		/// </summary>
		int minSlide;
		
		int maxSlide;
		
		/// <summary>
		/// Every slide in a fixed order. The mode ranges are hard-coded indices into this list, so
		/// inserting or removing a slide shifts them.
		/// </summary>
		List<Slide> slides;

		private void InitializeWidget()
		{
			// Starts in the horizontal layout.
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// Builds the six widgets, styles them, attaches them to RootWidget and wires the show
		/// events, then applies the layout and fixed texts. The constructor replaces several of
		/// these fonts and images straight after.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Create each widgets
			this.Frame = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.Frame.Name = "Frame";
		
			this.BackButton = new Sce.PlayStation.HighLevel.UI.Button();
			this.BackButton.Name = "BackButton";

			this.HeaderLabel = new Sce.PlayStation.HighLevel.UI.Label();
			this.HeaderLabel.Name = "HeaderLabel";

			this.CopyLabel = new Sce.PlayStation.HighLevel.UI.Label();
			this.CopyLabel.Name = "CopyLabel";

			this.NextButton = new Sce.PlayStation.HighLevel.UI.Button();
			this.NextButton.Name = "NextButton";

			this.ExitButton = new Sce.PlayStation.HighLevel.UI.Button();
			this.ExitButton.Name = "ExitButton";
			
			// Set each widgets
			this.Frame.Image = new ImageAsset("/Application/assets/images/pauseFrame.png");
			this.BackButton.IconImage = null;
			this.BackButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// The normal images set on the three buttons are swapped for other files in the
			// constructor; the pressed images set here stay.
			this.BackButton.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/images/backTutorial8.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/images/backTutorialPressed.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.HeaderLabel.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			// Replaced by a 120-point font loaded from file in the constructor.
			this.HeaderLabel.Font = new UIFont(FontAlias.System, 72, FontStyle.Regular);
			this.HeaderLabel.LineBreak = LineBreak.Character;
			this.HeaderLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.HeaderLabel.VerticalAlignment = Sce.PlayStation.HighLevel.UI.VerticalAlignment.Top;
			
			this.CopyLabel.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			// Replaced by a 72-point font loaded from file in the constructor. Copy too long for
			// the label is cut with an ellipsis.
			this.CopyLabel.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.CopyLabel.TextTrimming = TextTrimming.EllipsisCharacter;
			this.CopyLabel.LineBreak = LineBreak.Character;
			
			this.NextButton.IconImage = null;
			this.NextButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.NextButton.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/images/nextTutorial8.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/images/nextTutorialPressed.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			
			this.ExitButton.IconImage = null;
			this.ExitButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.ExitButton.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/images/tutorialEnd8.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/images/tutorialEndPressed.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			
			// Add each widgets to RootWidget
			this.RootWidget.AddChildLast(this.Frame);
			this.RootWidget.AddChildLast(this.BackButton);
			this.RootWidget.AddChildLast(this.HeaderLabel);
			this.RootWidget.AddChildLast(this.CopyLabel);
			this.RootWidget.AddChildLast(this.NextButton);
			this.RootWidget.AddChildLast(this.ExitButton);
			
			// Set up transition and event_handlers
			this.Transition = new CrossFadeTransition();
			// Showing hides every widget and Shown fades each one back in.
			this.Showing += this.onShowing;
			this.Shown += this.onShown;
			
			// Needs the widgets created above. It also records the orientation that the show
			// handlers read.
			this.SetWidgetLayout(orientation);
			
			// Sets fixed texts that Refresh overwrites when the constructor calls it.
			this.UpdateLanguage();
		}
	
		/// <summary>
		/// Sets the design size and each widget's rectangle. Vertical gets a 544 by 960 canvas, and
		/// any other value gets the 960 by 544 landscape one. Every widget ends up visible.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
			case LayoutOrientation.Vertical:
				this.DesignWidth = 544.0f;
				this.DesignHeight = 960.0f;
				this.Frame.SetPosition(460.0f, 100f);
				this.Frame.SetSize(200f, 200f);
				this.Frame.Anchors = Anchors.None;
				this.Frame.Visible = true;
				this.BackButton.SetPosition(40.0f, 320.0f);
				this.BackButton.SetSize(214f, 56f);
				this.BackButton.Anchors = Anchors.None;
				this.BackButton.Visible = true;
				this.HeaderLabel.SetPosition(466f, 100f);
				this.HeaderLabel.SetSize(214f, 36f);
				this.HeaderLabel.Anchors = Anchors.None;
				this.HeaderLabel.Visible = true;
				this.CopyLabel.SetPosition(280f, 224f);
				this.CopyLabel.SetSize(214f, 36f);
				this.CopyLabel.Anchors = Anchors.None;
				this.CopyLabel.Visible = true;
				this.NextButton.SetPosition(512f, 304f);
				this.NextButton.SetSize(214f, 56f);
				this.NextButton.Anchors = Anchors.None;
				this.NextButton.Visible = true;
				this.ExitButton.SetPosition(109f, 171f);
				this.ExitButton.SetSize(214f, 56f);
				this.ExitButton.Anchors = Anchors.None;
				this.ExitButton.Visible = true;
				break;
			default:
				this.DesignWidth = 960.0f;
				this.DesignHeight = 544.0f;
				this.Frame.SetPosition(289.0f, 19.0f);
				this.Frame.SetSize(671f, 521f);
				this.Frame.Anchors = Anchors.None;
				this.Frame.Visible = true;
				this.BackButton.SetPosition(10.0f, 388.0f);
				this.BackButton.SetSize(90f, 132f);
				this.BackButton.Anchors = Anchors.None;
				this.BackButton.Visible = true;
				// Same rectangle that Refresh gives the header on slides that have a graphic.
				this.HeaderLabel.SetPosition(300f, 40f);
				this.HeaderLabel.SetSize(630f, 160f);
				this.HeaderLabel.Anchors = Anchors.None;
				this.HeaderLabel.Visible = true;
				this.CopyLabel.SetPosition(323f, 180f);
				this.CopyLabel.SetSize(603f, 221f);
				this.CopyLabel.Anchors = Anchors.None;
				this.CopyLabel.Visible = true;
				this.NextButton.SetPosition(850f, 388f);
				this.NextButton.SetSize(90f, 132f);
				this.NextButton.Anchors = Anchors.None;
				this.NextButton.Visible = true;
				this.ExitButton.SetPosition(887f, 27f);
				this.ExitButton.SetSize(63f, 63f);
				this.ExitButton.Anchors = Anchors.None;
				this.ExitButton.Visible = true;
				break;
			}
			
			this._currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Writes the same fixed text to both labels; slide text only appears once Refresh runs.
		/// </summary>
		public void UpdateLanguage()
		{
			this.HeaderLabel.Text = "label";
			this.CopyLabel.Text = "label";
		}
		
		/// <summary>
		/// Both branches hide all six widgets, ready for onShown to fade them in.
		/// </summary>
		private void onShowing(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				this.Frame.Visible = false;
				this.BackButton.Visible = false;
				this.HeaderLabel.Visible = false;
				this.CopyLabel.Visible = false;
				this.NextButton.Visible = false;
				this.ExitButton.Visible = false;
				break;
			default:
				this.Frame.Visible = false;
				this.BackButton.Visible = false;
				this.HeaderLabel.Visible = false;
				this.CopyLabel.Visible = false;
				this.NextButton.Visible = false;
				this.ExitButton.Visible = false;
				break;
			}
		}
		
		/// <summary>
		/// Starts one FadeInEffect per widget, all at once; both branches do the same.
		/// </summary>
		private void onShown(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				var verticalFrameFadeIn = new FadeInEffect();
				verticalFrameFadeIn.Widget = this.Frame;
				verticalFrameFadeIn.Start();
				var verticalBackButtonFadeIn = new FadeInEffect();
				verticalBackButtonFadeIn.Widget = this.BackButton;
				verticalBackButtonFadeIn.Start();
				var verticalHeaderLabelFadeIn = new FadeInEffect();
				verticalHeaderLabelFadeIn.Widget = this.HeaderLabel;
				verticalHeaderLabelFadeIn.Start();
				var verticalCopyLabelFadeIn = new FadeInEffect();
				verticalCopyLabelFadeIn.Widget = this.CopyLabel;
				verticalCopyLabelFadeIn.Start();
				var verticalNextButtonFadeIn = new FadeInEffect();
				verticalNextButtonFadeIn.Widget = this.NextButton;
				verticalNextButtonFadeIn.Start();
				var verticalExitButtonFadeIn = new FadeInEffect();
				verticalExitButtonFadeIn.Widget = this.ExitButton;
				verticalExitButtonFadeIn.Start();
				break;
			default:
				var frameFadeIn = new FadeInEffect();
				frameFadeIn.Widget = this.Frame;
				frameFadeIn.Start();
				var backButtonFadeIn = new FadeInEffect();
				backButtonFadeIn.Widget = this.BackButton;
				backButtonFadeIn.Start();
				var headerLabelFadeIn = new FadeInEffect();
				headerLabelFadeIn.Widget = this.HeaderLabel;
				headerLabelFadeIn.Start();
				var copyLabelFadeIn = new FadeInEffect();
				copyLabelFadeIn.Widget = this.CopyLabel;
				copyLabelFadeIn.Start();
				var nextButtonFadeIn = new FadeInEffect();
				nextButtonFadeIn.Widget = this.NextButton;
				nextButtonFadeIn.Start();
				var exitButtonFadeIn = new FadeInEffect();
				exitButtonFadeIn.Widget = this.ExitButton;
				exitButtonFadeIn.Start();
				break;
			}
		}
		
		/// <summary>
		/// Counts every slide, not just the current mode's range; e.g. 26 for the list built in the
		/// constructor.
		/// </summary>
		public int TotalSlides {
			get {
				return slides.Count;
			}
		}
		
		/// <summary>
		/// The type must be a GameModes value; any other value leaves the range at
		/// all slides, 0 to Count-1.
		/// </summary>
		public TutorialScene(int type)
		{
			// The third argument is the graphic number handed to Tutorial.LoadGraphic. -1 shows
			// none; any other value indexes that class's prefix and frame-count lists, e.g. 5
			// picks the timed frames. Slide 0 is the welcome.
			slides = new List<Slide>();
			
			slides.Add(new Slide("Welcome to Ten by Eight!","",-1));
			
			// First Section
			slides.Add(new Slide("Moving tiles", "Touch a tile.", 0));
			slides.Add(new Slide("Moving tiles", "You can push a tile up, down, left or right.", 0));
			slides.Add(new Slide("Moving tiles", "You can swap two tiles -- though only if\none of the tiles ends up connected to two or more tiles of the same color." , 0));
			
			// Second Section
			slides.Add(new Slide("Clearing tiles", "Touch a tile and drag a path over another tile of the same color.", 1));
			slides.Add(new Slide("Clearing tiles", "You can clear groups of three or more\ntiles.", 1));
			
			slides.Add(new Slide("Clearing tiles", "Don’t stop at three tiles! Try to build the\nlongest paths possible.", 2));
			slides.Add(new Slide("Clearing tiles", "More tiles = more points. Points are what you want!" , 2));
			
			// Third Section
			
			slides.Add(new Slide("Stars", "Stars are magical! Stars are also magical\nin this game.", 3));
			slides.Add(new Slide("Stars", "Use a star to connect one group of three\nor more tiles to another group of three or more tiles.", 3));
			slides.Add(new Slide("Stars", "Stars are wildcards: you can chain\ntogether multiple colors of tiles.", 3));
			
			slides.Add(new Slide("Advanced techniques", "Every star you clear in a path boosts the\npoints multiplier!", 3));
			slides.Add(new Slide("Advanced techniques", "Clear paths that touch both the top and\nthe bottom of the board for a points\nmultiplier!", 3));
			slides.Add(new Slide("Advanced techniques", "Clear paths that touch both the left and\nright of the board for a bigger points\nmultiplier!", 3));
			slides.Add(new Slide("Advanced techniques", "Touch the top, bottom, left, and right, for a\nsuper points multiplier!" , 3));

			slides.Add(new Slide("Secret techniques", "You might be able to make star tiles of\nyour own! Try to figure it out.", 3));
			slides.Add(new Slide("Secret techniques", "Not to spoil anything, though there also\nmight be a way to clear all tiles of one\ncolor from the board.", 3));
			slides.Add(new Slide("Secret techniques", "Also, there might be a million or so other\nsecret things you can do." , 3));
		
			// Timed rules
			
			slides.Add(new Slide("Timed Mode", "Get as many points as you can in\nthree minutes!", 5));
			slides.Add(new Slide("Timed Mode", "Don’t worry: the timer freezes while tiles\nare clearing." , 5));
		
			// Zen rules
			
			slides.Add(new Slide("Zen Mode", "No pressure: relax and clear tiles at your\nown pace." , 7));
			slides.Add(new Slide("Zen Mode", "See how many tiles you can clear in one\nmatch!" , 7));
		
			// Endless rules
			
			slides.Add(new Slide("Endless Mode", "Take your time; think carefully; clear long chains; get big points." , 6));
			
			slides.Add(new Slide("Endless Mode", "Look out: Stone Tiles will show up from\ntime to time." , 4));
			slides.Add(new Slide("Endless Mode", "If a Stone Tile touches the bottom of the\nscreen, it’s game over.", 4));
			slides.Add(new Slide("Endless Mode", "To destroy a Stone Tile, surround it in a\nclosed path of tiles, and then clear the\ntiles." , 4));
			
			// Must run before the font, image and handler changes below, which use the widgets it
			// creates.
			InitializeWidget();
		

			tutorialType = type;
			
			minSlide = 0;
			// Default range, kept for a type that matches no case below.
			maxSlide = slides.Count-1;
			
			switch (type)
			{
				// The full tutorial runs from 1 to the end, skipping only the welcome slide.
				case GameModes.FullTutorial:
				minSlide = 1;
				maxSlide = slides.Count-1;
				break;
				case GameModes.IntroTutorial:
				minSlide = 0;
				// Ends on the last secret-techniques slide, so the mode sections are left out.
				maxSlide = 17;
				break;
				case GameModes.Endless:
				minSlide = 22;
				maxSlide = 25;
				break;
				case GameModes.Timed:
				minSlide = 18;
				maxSlide = 19;
				break;
				case GameModes.Zen:
				minSlide = 20;
				maxSlide = 21;
				break;
			}
			
			// Every range starts at its lower bound; e.g. Timed opens on slide 18.
			currentSlide = minSlide;

			this.HeaderLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 120, FontStyle.Regular);
			this.CopyLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 72, FontStyle.Regular);
			
			// Only the normal images change; the pressed images from InitializeWidget remain.
			this.NextButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/nextTutorial.png");
			this.BackButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/backTutorial.png");
			this.ExitButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/tutorialEnd.png");
			
			this.BackButton.ButtonAction += backButtonAction;
			this.NextButton.ButtonAction += nextButtonAction;
			this.ExitButton.ButtonAction += exitButtonAction;
			
			// Shows currentSlide and loads its graphic into Game.Instance.Tut.
			this.Refresh();
		}
		
		/// <summary>
		/// Shows currentSlide's text and asks the Tutorial node for its graphic. Asking for the
		/// same graphic number again keeps that animation running.
		/// </summary>
		public void Refresh()
		{
			Slide displaySlide = slides[currentSlide];
			
			HeaderLabel.Text = displaySlide.header;
			CopyLabel.Text = displaySlide.copy;
			
			Game.Instance.Tut.LoadGraphic(displaySlide.graphic);
			
			// Graphic -1, the welcome slide, has no animation, so the header fills the frame's
			// rectangle and is centred vertically. Other slides get back the landscape layout's
			// top band.
			if (displaySlide.graphic == -1)
			{
				HeaderLabel.SetPosition(289f, 19f);
				HeaderLabel.SetSize(671f, 521f);
				HeaderLabel.VerticalAlignment = VerticalAlignment.Middle;
			}
			else
			{
				HeaderLabel.SetPosition(300f, 40f);
				HeaderLabel.SetSize(630f, 160f);
				HeaderLabel.VerticalAlignment = VerticalAlignment.Top;
			}
		}
		
		/// <summary>
		/// On the range's first slide this returns to the title for every tutorial type, not to the
		/// mode's game. E.g. in Timed (18 to 19), back on 19 shows 18, and back on 18 leaves.
		/// </summary>
		private void backButtonAction (object sender, TouchEventArgs e)
		{ /// back button
			
				if (currentSlide == minSlide)
				{
					// Clears the animation before leaving, as ExitTutorial does.
					TenByEight.Game.Instance.Tut.LoadGraphic(-1);
					Game.Instance.StartTitle(true);
				}
				else
				{
					currentSlide--;
					Refresh();
				}
			
				// Plays after either branch, including when leaving.
				Support.SoundSystem.Instance.Play("swap.wav", 1.0f);
		}
		
		/// <summary>
		/// On maxSlide this leaves through ExitTutorial. E.g. Zen shows 20, then 21, and the next
		/// press starts a Zen game.
		/// </summary>
		private void nextButtonAction (object sender, TouchEventArgs e)
		{
				if (currentSlide == maxSlide)
				{
					this.ExitTutorial();
				}
				else
				{
					currentSlide++;
					this.Refresh();
				}	
		
			// Plays after either branch, including on exit.
			Support.SoundSystem.Instance.Play("swap.wav", 1.0f);
		}
		
		/// <summary>
		/// Leaves from any slide, without the sound the other two buttons play.
		/// </summary>
		private void exitButtonAction (object sender, TouchEventArgs e)
		{ /// end button
			this.ExitTutorial();
		}
		
		/// <summary>
		/// Clears the animation, then goes to the title for the two tutorial types or starts the
		/// chosen mode's game. For any other type only the animation is cleared.
		/// </summary>
		private void ExitTutorial()
		{
			TenByEight.Game.Instance.Tut.LoadGraphic(-1);
			switch (tutorialType)
			{
			case GameModes.IntroTutorial:
			case GameModes.FullTutorial:
				Game.Instance.StartTitle(true);
				break;
			case GameModes.Timed:
				Game.Instance.StartGame(GameModes.Timed, true);
				break;
			case GameModes.Zen:
				Game.Instance.StartGame(GameModes.Zen, true);
				break;
			case GameModes.Endless:
				Game.Instance.StartGame(GameModes.Endless, true);
				break;
			}
			
		}
	}
	/// <summary>
	/// One tutorial page. Graphic -1 means no animation and the centred-header layout in Refresh.
	/// </summary>
	public struct Slide {
		public string header ;
		public string copy ;
		public int graphic ;
		
		public Slide(string Header, string Copy, int Graphic)
		{
			header = Header ; 
			copy = Copy ;
			graphic = Graphic ;
		}
	}

}
