/*
 * Builds the title scene: three game-mode buttons, an options button, a tutorial button and three
 * images that form the title, each placed for either a portrait or a landscape design size. The
 * constructor calls InitializeWidget, which creates the widgets, gives them images, adds them to
 * the root widget, hooks the Showing and Shown events and applies a layout; only then does the
 * constructor attach button handlers and swap in new normal images. SetWidgetLayout records the
 * orientation it applied in _currentLayoutOrientation, which onShowing and onShown read when the
 * scene appears. Widgets are hidden as the scene starts showing, then faded or slid in once it is
 * shown. Button presses start a game or tutorial through the Game singleton, or replace the scene
 * with a new options scene, and each plays a sound.
 */
#pragma warning disable 1591

namespace TenByEightUI
{
	using System;
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.HighLevel.UI;
	
	/// <summary>
	/// A Scene whose widget fields are all assigned in InitializeWidget, so none of them may be
	/// used before the constructor has called it.
	/// </summary>
	public class TitleScreenUI : Scene
	{
		private Button endlessButton;
		
		private Button timedButton;
		
		private Button zenButton;
		
		private ImageBox ImageBox_1;
		
		private ImageBox ImageBox_2;
		
		private ImageBox ImageBox_3;
		
		private Button OptionsButton;
		
		private Button TutorialButton;

		/// <summary>
		/// Written only as the last step of SetWidgetLayout and read by the show handlers to choose
		/// their branch.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// The parameterless form always builds the landscape layout, because it passes Horizontal.
		/// </summary>
		private void InitializeWidget ()
		{
			this.InitializeWidget (LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// Order matters here: every field must be constructed before its images are set, before it
		/// is added to RootWidget and before SetWidgetLayout runs, since SetWidgetLayout
		/// dereferences all eight fields.
		/// </summary>
		private void InitializeWidget (LayoutOrientation orientation)
		{
			this.endlessButton = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.endlessButton.Name = "endlessButton";
			this.timedButton = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.timedButton.Name = "timedButton";
			this.zenButton = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.zenButton.Name = "zenButton";
			this.ImageBox_1 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.ImageBox_1.Name = "ImageBox_1";
			this.ImageBox_2 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.ImageBox_2.Name = "ImageBox_2";
			this.ImageBox_3 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.ImageBox_3.Name = "ImageBox_3";
			this.OptionsButton = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.OptionsButton.Name = "OptionsButton";
			this.TutorialButton = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.TutorialButton.Name = "TutorialButton";

			// Custom style draws the button from CustomImage; the pressed image shows while it is
			// held, no disabled image is given, and the zero nine-patch margins set no fixed
			// border on any side. The normal images set in this block are replaced in the
			// constructor.
			this.endlessButton.IconImage = null;
			this.endlessButton.Style = ButtonStyle.Custom;
			this.endlessButton.CustomImage = new CustomButtonImageSettings {BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/endless8.png"), BackgroundPressedImage = new ImageAsset (@"/Application/assets/images/endlessPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			this.timedButton.IconImage = null;
			this.timedButton.Style = ButtonStyle.Custom;
			this.timedButton.CustomImage = new CustomButtonImageSettings {BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/timed8.png"), BackgroundPressedImage = new ImageAsset (@"/Application/assets/images/timedPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			this.zenButton.IconImage = null;
			this.zenButton.Style = ButtonStyle.Custom;
			this.zenButton.CustomImage = new CustomButtonImageSettings {BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/zen8.png"), BackgroundPressedImage = new ImageAsset (@"/Application/assets/images/zenPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			this.ImageBox_1.Image = new ImageAsset (@"/Application/assets/images/ten.png");
			this.ImageBox_2.Image = new ImageAsset (@"/Application/assets/images/by.png");
			this.ImageBox_3.Image = new ImageAsset (@"/Application/assets/images/eight.png");
			this.OptionsButton.IconImage = null;
			this.OptionsButton.Style = ButtonStyle.Custom;
			this.OptionsButton.CustomImage = new CustomButtonImageSettings {BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/gear8.png"), BackgroundPressedImage = new ImageAsset (@"/Application/assets/images/gearPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			this.TutorialButton.IconImage = null;
			this.TutorialButton.Style = ButtonStyle.Custom;
			this.TutorialButton.CustomImage = new CustomButtonImageSettings {BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/question8.png"), BackgroundPressedImage = new ImageAsset (@"/Application/assets/images/questionPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			// Only children of RootWidget become part of the scene, so a widget created above but
			// left out of this list would never appear.
			this.RootWidget.AddChildLast (this.endlessButton);
			this.RootWidget.AddChildLast (this.timedButton);
			this.RootWidget.AddChildLast (this.zenButton);
			this.RootWidget.AddChildLast (this.ImageBox_1);
			this.RootWidget.AddChildLast (this.ImageBox_2);
			this.RootWidget.AddChildLast (this.ImageBox_3);
			this.RootWidget.AddChildLast (this.OptionsButton);
			this.RootWidget.AddChildLast (this.TutorialButton);
			this.Transition = new Sce.PlayStation.HighLevel.UI.CrossFadeTransition();
			// Hooked here so the hide-then-animate sequence runs each time the scene appears, not
			// only the first time.
			this.Showing += this.onShowing;
			this.Shown += this.onShown;

			// Layout comes after the widgets exist, and UpdateLanguage runs last; it currently
			// does nothing.
			SetWidgetLayout(orientation);
			UpdateLanguage ();
		}

		/// <summary>
		/// Any orientation other than Vertical takes the landscape branch. Every branch sets
		/// Visible to true on all eight widgets, so calling this after onShowing has hidden them
		/// shows them again at once.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation) {
			switch(orientation) {
				case LayoutOrientation.Vertical:
			// Portrait design size is 544 wide by 960 high; these positions are absolute because
			// Anchors.None keeps widgets from following edges when the scene is resized.
			this.DesignWidth = 544;
			this.DesignHeight = 960;
			this.endlessButton.SetPosition(161f, 300f);
			this.endlessButton.SetSize(214f, 56f);
			this.endlessButton.Anchors = Anchors.None;
			this.endlessButton.Visible = true;
			this.timedButton.SetPosition(346f, 292f);
			this.timedButton.SetSize(214f, 56f);
			this.timedButton.Anchors = Anchors.None;
			this.timedButton.Visible = true;
			this.zenButton.SetPosition(608f, 306f);
			this.zenButton.SetSize(214f, 56f);
			this.zenButton.Anchors = Anchors.None;
			this.zenButton.Visible = true;
			this.ImageBox_1.SetPosition(104f, 88f);
			this.ImageBox_1.SetSize(200f, 200f);
			this.ImageBox_1.Anchors = Anchors.None;
			this.ImageBox_1.Visible = true;
			this.ImageBox_2.SetPosition(512f, 52f);
			this.ImageBox_2.SetSize(200f, 200f);
			this.ImageBox_2.Anchors = Anchors.None;
			this.ImageBox_2.Visible = true;
			this.ImageBox_3.SetPosition(434f, 200f);
			this.ImageBox_3.SetSize(200f, 200f);
			this.ImageBox_3.Anchors = Anchors.None;
			this.ImageBox_3.Visible = true;
			this.OptionsButton.SetPosition(708f, 351f);
			this.OptionsButton.SetSize(214f, 56f);
			this.OptionsButton.Anchors = Anchors.None;
			this.OptionsButton.Visible = true;
			this.TutorialButton.SetPosition(220f, 441f);
			this.TutorialButton.SetSize(214f, 56f);
			this.TutorialButton.Anchors = Anchors.None;
			this.TutorialButton.Visible = true;
					break;
				default :
			// Landscape design size is 960 by 544. The mode buttons sit at x 141, 400 and 660,
			// each 159 wide, so they end at 300, 559 and 819 and leave gaps of 100 and 101.
			this.DesignWidth = 960;
			this.DesignHeight = 544;
			this.endlessButton.SetPosition(141f, 266f);
			this.endlessButton.SetSize(159f, 162f);
			this.endlessButton.Anchors = Anchors.None;
			this.endlessButton.Visible = true;
			this.timedButton.SetPosition(400f, 266f);
			this.timedButton.SetSize(159f, 162f);
			this.timedButton.Anchors = Anchors.None;
			this.timedButton.Visible = true;
			this.zenButton.SetPosition(660f, 266f);
			this.zenButton.SetSize(159f, 162f);
			this.zenButton.Anchors = Anchors.None;
			this.zenButton.Visible = true;
			// The three title images share y 126 and abut: the first spans x 122 to 353 (122 +
			// 231), the second 353 to 501 (353 + 148), the third 501 to 838 (501 + 337).
			this.ImageBox_1.SetPosition(122f, 126f);
			this.ImageBox_1.SetSize(231f, 79f);
			this.ImageBox_1.Anchors = Anchors.None;
			this.ImageBox_1.Visible = true;
			this.ImageBox_2.SetPosition(353f, 126f);
			this.ImageBox_2.SetSize(148f, 111f);
			this.ImageBox_2.Anchors = Anchors.None;
			this.ImageBox_2.Visible = true;
			this.ImageBox_3.SetPosition(501f, 126f);
			this.ImageBox_3.SetSize(337f, 79f);
			this.ImageBox_3.Anchors = Anchors.None;
			this.ImageBox_3.Visible = true;
			// Options and tutorial sit in the lower-left corner, options spanning x 15 to 80 and
			// tutorial starting at 93.
			this.OptionsButton.SetPosition(15f, 468f);
			this.OptionsButton.SetSize(65f, 65f);
			this.OptionsButton.Anchors = Anchors.None;
			this.OptionsButton.Visible = true;
			this.TutorialButton.SetPosition(93f, 471f);
			this.TutorialButton.SetSize(61f, 61f);
			this.TutorialButton.Anchors = Anchors.None;
			this.TutorialButton.Visible = true;
					break;
				}

			// Stored last, so it always matches the layout just applied.
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Has no text to update, since every widget here shows only images.
		/// </summary>
		public void UpdateLanguage()
		{
		}

		/// <summary>
		/// Runs before the scene is displayed and hides every widget, so none is seen before its
		/// entrance effect begins in onShown. Both branches do the same thing.
		/// </summary>
		private void onShowing(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
				case LayoutOrientation.Vertical:
			this.endlessButton.Visible = false;
			this.timedButton.Visible = false;
			this.zenButton.Visible = false;
			this.ImageBox_1.Visible = false;
			this.ImageBox_2.Visible = false;
			this.ImageBox_3.Visible = false;
			this.OptionsButton.Visible = false;
			this.TutorialButton.Visible = false;
					break;
				default :
			this.endlessButton.Visible = false;
			this.timedButton.Visible = false;
			this.zenButton.Visible = false;
			this.ImageBox_1.Visible = false;
			this.ImageBox_2.Visible = false;
			this.ImageBox_3.Visible = false;
			this.OptionsButton.Visible = false;
			this.TutorialButton.Visible = false;
					break;
				}
		}
		
		/// <summary>
		/// Starts an entrance effect for each widget hidden in onShowing: the mode buttons fade in,
		/// the title images slide in moving left, down and right, and options and tutorial slide in
		/// moving up. Both branches are identical, so orientation does not change the animation.
		/// </summary>
		private void onShown(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
				case LayoutOrientation.Vertical:
			new FadeInEffect {Widget = this.endlessButton}.Start();
			new FadeInEffect {Widget = this.timedButton}.Start();
			new FadeInEffect {Widget = this.zenButton}.Start();
			new SlideInEffect {Widget = this.ImageBox_1, MoveDirection = FourWayDirection.Left}.Start();
			new SlideInEffect {Widget = this.ImageBox_2, MoveDirection = FourWayDirection.Down}.Start();
			new SlideInEffect {Widget = this.ImageBox_3, MoveDirection = FourWayDirection.Right}.Start();
			new SlideInEffect {Widget = this.OptionsButton, MoveDirection = FourWayDirection.Up}.Start();
			new SlideInEffect {Widget = this.TutorialButton, MoveDirection = FourWayDirection.Up}.Start();
					break;
				default :
			new FadeInEffect {Widget = this.endlessButton}.Start();
			new FadeInEffect {Widget = this.timedButton}.Start();
			new FadeInEffect {Widget = this.zenButton}.Start();
			new SlideInEffect {Widget = this.ImageBox_1, MoveDirection = FourWayDirection.Left}.Start();
			new SlideInEffect {Widget = this.ImageBox_2, MoveDirection = FourWayDirection.Down}.Start();
			new SlideInEffect {Widget = this.ImageBox_3, MoveDirection = FourWayDirection.Right}.Start();
			new SlideInEffect {Widget = this.OptionsButton, MoveDirection = FourWayDirection.Up}.Start();
			new SlideInEffect {Widget = this.TutorialButton, MoveDirection = FourWayDirection.Up}.Start();
					break;
				}
		}
		/// <summary>
		/// Handlers are attached only after InitializeWidget, because the button fields are null
		/// until it runs.
		/// </summary>
		public TitleScreenUI()
		{
			InitializeWidget ();
			endlessButton.ButtonAction += endlessButtonAction;
			timedButton.ButtonAction += timedButtonAction;
			zenButton.ButtonAction += zenButtonAction;
			OptionsButton.ButtonAction += optionsButtonAction;
			TutorialButton.ButtonAction += tutorialButtonAction;
			// Replaces each button's normal image with a different file on the same CustomImage
			// objects created in InitializeWidget; the pressed images set there stay as they were.
			endlessButton.CustomImage.BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/endless.png");
			timedButton.CustomImage.BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/timed.png");
			zenButton.CustomImage.BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/zen.png");
			OptionsButton.CustomImage.BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/gear.png");
			TutorialButton.CustomImage.BackgroundNormalImage = new ImageAsset (@"/Application/assets/images/question.png");
		}
		
		private void endlessButtonAction(object sender, TouchEventArgs e)
		{
			// Each mode button passes its own mode to StartGame, and the sound plays after
			// the game is asked to start.
			TenByEight.Game.Instance.StartGame(TenByEight.GameModes.Endless, false);
TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);
		}
		
		private void timedButtonAction(object sender, TouchEventArgs e)
		{
			TenByEight.Game.Instance.StartGame(TenByEight.GameModes.Timed, false);
TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);
		}
		
		private void zenButtonAction(object sender, TouchEventArgs e)
		{
			TenByEight.Game.Instance.StartGame(TenByEight.GameModes.Zen, false);
TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);
		}
		
		/// <summary>
		/// A new OptionsScene is built on each press and replaces this scene through UISystem; the
		/// sound is played after the scene is set.
		/// </summary>
		private void optionsButtonAction(object sender, TouchEventArgs e)
		{
			UISystem.SetScene(new OptionsScene());
TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);
		}
		
		private void tutorialButtonAction(object sender, TouchEventArgs e)
		{
			// The tutorial button goes through StartTutorial with the full tutorial, not through
			// StartGame like the mode buttons.
			TenByEight.Game.Instance.StartTutorial(TenByEight.GameModes.FullTutorial);
TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);
		}
	}
}
