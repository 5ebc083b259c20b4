/*
 * Builds a tabbed options screen where three buttons along the top choose which of three content
 * panels shows inside one clipped container, and a back button returns to the title screen. The
 * constructor first calls InitializeWidget, which creates the widgets, adds them to the root,
 * hooks the Showing and Shown events and applies the horizontal layout. It then wires the button
 * handlers, swaps in new normal-state images and adds the panels. SetWidgetLayout records the
 * orientation in a field that OnShowing and OnShown read, so the widgets are hidden before the
 * scene appears and then animated in. Each tab handler sets Alpha and Visible on all three panels,
 * plays a sound and changes the game's background color.
 */
namespace TenByEightUI
{
	using System;
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.HighLevel.UI;

	public class OptionsScene : Scene
	{
		private Button OptionsButton;
		private Panel ActivePanel;
		private Button ProfileButton;
		private Button ShopButton;
		private Button BackButton;
		/// <summary>
		/// Written only at the end of SetWidgetLayout and read by OnShowing and OnShown to pick
		/// their branch.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// The constructor uses this overload, so the scene always starts in the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Every widget is created and added to RootWidget before SetWidgetLayout runs, because
		/// that method sets the position and size of each field directly.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.OptionsButton = new Button();
			this.OptionsButton.Name = "OptionsButton";
			this.ActivePanel = new Panel();
			this.ActivePanel.Name = "ActivePanel";
			this.ProfileButton = new Button();
			this.ProfileButton.Name = "ProfileButton";
			this.ShopButton = new Button();
			this.ShopButton.Name = "ShopButton";
			this.BackButton = new Button();
			this.BackButton.Name = "BackButton";
			this.OptionsButton.IconImage = null;
			this.OptionsButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// With a zero nine-patch margin, no border region of the image is kept at fixed size
			// when the image is fitted to the button. The normal-state image set here is replaced
			// in the constructor, while the pressed image stays.
			this.OptionsButton.CustomImage = new CustomButtonImageSettings() { BackgroundNormalImage = new ImageAsset("/Application/assets/images/options8.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/images/optionsPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			// The zero alpha leaves the container itself transparent. Clip keeps the child panels
			// from drawing outside its 779×360 bounds in the horizontal layout.
			this.ActivePanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			this.ActivePanel.Clip = true;
			this.ProfileButton.IconImage = null;
			this.ProfileButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.ProfileButton.CustomImage = new CustomButtonImageSettings() { BackgroundNormalImage = new ImageAsset("/Application/assets/images/profile8.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/images/profilePressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			this.ShopButton.IconImage = null;
			this.ShopButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.ShopButton.CustomImage = new CustomButtonImageSettings() { BackgroundNormalImage = new ImageAsset("/Application/assets/images/shop8.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/images/shopOff.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			this.BackButton.IconImage = null;
			this.BackButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.BackButton.CustomImage = new CustomButtonImageSettings() { BackgroundNormalImage = new ImageAsset("/Application/assets/images/back8.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/images/backPressed.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			// The order of AddChildLast calls is the order of the root's children, with the
			// container added second.
			this.RootWidget.AddChildLast(this.OptionsButton);
			this.RootWidget.AddChildLast(this.ActivePanel);
			this.RootWidget.AddChildLast(this.ProfileButton);
			this.RootWidget.AddChildLast(this.ShopButton);
			this.RootWidget.AddChildLast(this.BackButton);
			// This fade is used when UISystem switches to this scene.
			this.Transition = new CrossFadeTransition();
			this.Showing += OnShowing;
			this.Shown += OnShown;

			this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}

		/// <summary>
		/// Horizontal uses a 960×544 design space: three 159×146 tab buttons at x = 252, 487 and
		/// 720, all at y = 7, with the content panel at (150, 160) below them and the back button
		/// at the lower left. Vertical swaps the design size to 544×960 and uses 214×56 buttons.
		/// For any other enum value no widget is moved, but the field below is still updated.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case LayoutOrientation.Horizontal:
					this.DesignWidth = 960.0f;
					this.DesignHeight = 544.0f;
					this.OptionsButton.SetPosition(252.0f, 7.0f);
					this.OptionsButton.SetSize(159.0f, 146.0f);
					this.OptionsButton.Anchors = Anchors.None;
					this.OptionsButton.Visible = true;
					this.ActivePanel.SetPosition(150.0f, 160.0f);
					this.ActivePanel.SetSize(779.0f, 360.0f);
					this.ActivePanel.Anchors = Anchors.None;
					this.ActivePanel.Visible = true;
					this.ProfileButton.SetPosition(487.0f, 7.0f);
					this.ProfileButton.SetSize(159.0f, 146.0f);
					this.ProfileButton.Anchors = Anchors.None;
					this.ProfileButton.Visible = true;
					this.ShopButton.SetPosition(720.0f, 7.0f);
					this.ShopButton.SetSize(159.0f, 146.0f);
					this.ShopButton.Anchors = Anchors.None;
					this.ShopButton.Visible = true;
					this.BackButton.SetPosition(19.0f, 379.0f);
					this.BackButton.SetSize(92.0f, 157.0f);
					this.BackButton.Anchors = Anchors.None;
					this.BackButton.Visible = true;
					break;
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544.0f;
					this.DesignHeight = 960.0f;
					this.OptionsButton.SetPosition(180.0f, 92.0f);
					this.OptionsButton.SetSize(214.0f, 56.0f);
					this.OptionsButton.Anchors = Anchors.None;
					this.OptionsButton.Visible = true;
					this.ActivePanel.SetPosition(133.0f, 192.0f);
					this.ActivePanel.SetSize(100.0f, 100.0f);
					this.ActivePanel.Anchors = Anchors.None;
					this.ActivePanel.Visible = true;
					this.ProfileButton.SetPosition(344.0f, 30.0f);
					this.ProfileButton.SetSize(214.0f, 56.0f);
					this.ProfileButton.Anchors = Anchors.None;
					this.ProfileButton.Visible = true;
					this.ShopButton.SetPosition(526.0f, 24.0f);
					this.ShopButton.SetSize(214.0f, 56.0f);
					this.ShopButton.Anchors = Anchors.None;
					this.ShopButton.Visible = true;
					this.BackButton.SetPosition(-25.0f, 334.0f);
					this.BackButton.SetSize(214.0f, 56.0f);
					this.BackButton.Anchors = Anchors.None;
					this.BackButton.Visible = true;
					break;
				default:
					break;
			}
			// This is stored after the switch so that the show handlers later branch on the layout
			// actually applied.
			this._currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage()
		{
		}

		/// <summary>
		/// Runs before the scene appears. It hides all five widgets so that none is drawn at its
		/// final place before OnShown starts the entrance effects. The two branches are identical,
		/// and any other orientation leaves visibility unchanged.
		/// </summary>
		private void OnShowing(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
				case LayoutOrientation.Horizontal:
					this.OptionsButton.Visible = false;
					this.ActivePanel.Visible = false;
					this.ProfileButton.Visible = false;
					this.ShopButton.Visible = false;
					this.BackButton.Visible = false;
					break;
				case LayoutOrientation.Vertical:
					this.OptionsButton.Visible = false;
					this.ActivePanel.Visible = false;
					this.ProfileButton.Visible = false;
					this.ShopButton.Visible = false;
					this.BackButton.Visible = false;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The tab buttons slide in moving down, the back button slides in moving right, and the
		/// content panel fades in. Each effect is started and not kept, so nothing here waits for
		/// one to finish.
		/// </summary>
		private void OnShown(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
				case LayoutOrientation.Horizontal:
					new SlideInEffect() { Widget = this.OptionsButton, MoveDirection = FourWayDirection.Down }.Start();
					new FadeInEffect() { Widget = this.ActivePanel }.Start();
					new SlideInEffect() { Widget = this.ProfileButton, MoveDirection = FourWayDirection.Down }.Start();
					new SlideInEffect() { Widget = this.ShopButton, MoveDirection = FourWayDirection.Down }.Start();
					new SlideInEffect() { Widget = this.BackButton, MoveDirection = FourWayDirection.Right }.Start();
					break;
				case LayoutOrientation.Vertical:
					new SlideInEffect() { Widget = this.OptionsButton, MoveDirection = FourWayDirection.Down }.Start();
					new FadeInEffect() { Widget = this.ActivePanel }.Start();
					new SlideInEffect() { Widget = this.ProfileButton, MoveDirection = FourWayDirection.Down }.Start();
					new SlideInEffect() { Widget = this.ShopButton, MoveDirection = FourWayDirection.Down }.Start();
					new SlideInEffect() { Widget = this.BackButton, MoveDirection = FourWayDirection.Right }.Start();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so these three panels already exist
		/// when the constructor adds them to ActivePanel.
		/// </summary>
		OptionsPanel optionsPanel = new OptionsPanel();
		ProfilePanel profilePanel = new ProfilePanel();
		ShopPanel shopPanel = new ShopPanel();
		public OptionsScene()
		{
			this.InitializeWidget();
			this.ActivePanel.AddChildFirst(optionsPanel);
			this.OptionsButton.ButtonAction += optionsButtonAction;
			this.ProfileButton.ButtonAction += profileButtonAction;
			this.ShopButton.ButtonAction += shopButtonAction;
			this.BackButton.ButtonAction += backButtonAction;
			// These replace the normal-state images set in InitializeWidget by changing the
			// existing CustomImage settings; the pressed images are kept.
			this.OptionsButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/options.png");
			this.ProfileButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/profile.png");
			this.ShopButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/shop.png");
			this.BackButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/back.png");
			this.ActivePanel.AddChildFirst(optionsPanel);
			// AddChildFirst inserts at the start of ActivePanel's child list, so each later call
			// places its panel ahead of the ones added before it.
			this.ActivePanel.AddChildFirst(profilePanel);
			this.ActivePanel.AddChildFirst(shopPanel);
			// Only the options panel stays visible at first, which matches the options tab as the
			// starting selection. Its Alpha is left at whatever the panel sets.
			this.profilePanel.Visible = false;
			this.shopPanel.Visible = false;
		}

		/// <summary>
		/// All three tab handlers follow one pattern: set Alpha to 1 on the chosen panel and 0 on
		/// the others, play the swap sound, then set Visible the same way, so exactly one panel
		/// shows. The background color follows the tab: Orange for options, Blue for profile, Green
		/// for shop.
		/// </summary>
		private void optionsButtonAction(object sender, TouchEventArgs e)
		{
			this.optionsPanel.Alpha = 1.0f;
			this.profilePanel.Alpha = 0.0f;
			this.shopPanel.Alpha = 0.0f;
            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1.0f);
			this.optionsPanel.Visible = true;
			this.profilePanel.Visible = false;
			this.shopPanel.Visible = false;
			TenByEight.Game.Instance.ChangeBGColor(TenByEight.BackgroundColors.Orange);
		}

		private void profileButtonAction(object sender, TouchEventArgs e)
		{
			this.optionsPanel.Alpha = 0.0f;
			this.profilePanel.Alpha = 1.0f;
			this.shopPanel.Alpha = 0.0f;
            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1.0f);
			this.optionsPanel.Visible = false;
			this.profilePanel.Visible = true;
			this.shopPanel.Visible = false;
			TenByEight.Game.Instance.ChangeBGColor(TenByEight.BackgroundColors.Blue);
		}
		private void shopButtonAction(object sender, TouchEventArgs e)
		{
			this.optionsPanel.Alpha = 0.0f;
			this.profilePanel.Alpha = 0.0f;
			this.shopPanel.Alpha = 1.0f;
            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1.0f);
			this.optionsPanel.Visible = false;
			this.profilePanel.Visible = false;
			this.shopPanel.Visible = true;
			TenByEight.Game.Instance.ChangeBGColor(TenByEight.BackgroundColors.Green);
		}
		/// <summary>
		/// A new TitleScreenUI is built on each press and this scene is not kept here. The
		/// background goes back to Orange, the same color as the options tab.
		/// </summary>
		private void backButtonAction(object sender, TouchEventArgs e)
		{
			UISystem.SetScene(new TitleScreenUI());
            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1.0f);
			TenByEight.Game.Instance.ChangeBGColor(TenByEight.BackgroundColors.Orange);
		}

	}
}
