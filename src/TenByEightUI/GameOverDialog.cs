/*
 * Builds the game-over dialog's widgets in code. InitializeWidget creates a backdrop, three
 * labels, two custom-image buttons and two icons, styles them, attaches them as children, sets
 * show and hide effects, and then calls SetWidgetLayout and UpdateLanguage. SetWidgetLayout places
 * every widget at fixed coordinates for landscape or portrait and records the orientation, which
 * onShowing and onShown switch on. Both layout and text methods dereference the widget fields, so
 * they can only run after InitializeWidget has created them. The constructor in
 * GameOverDialog.user.cs calls InitializeWidget and then overrides texts, fonts, button images and
 * the hide effect set here.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using TenByEight;
	
namespace TenByEightUI
{
	public partial class GameOverDialog : Dialog
	{
		/// <summary>
		/// These widget fields stay null until InitializeWidget runs, and every other method in
		/// this class reads them.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox Backdrop;
		private Sce.PlayStation.HighLevel.UI.Label ScoreLabel;
		private Sce.PlayStation.HighLevel.UI.Label ActionsLabel;
		private Sce.PlayStation.HighLevel.UI.Label TilesLabel;
		private Sce.PlayStation.HighLevel.UI.Button HomeButton;
		private Sce.PlayStation.HighLevel.UI.Button ReplayButton;
		private Sce.PlayStation.HighLevel.UI.ImageBox TilesIcon;
		private Sce.PlayStation.HighLevel.UI.ImageBox ActionsIcon;
		/// <summary>
		/// Holds the orientation last passed to SetWidgetLayout, and onShowing and onShown branch
		/// on it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// The constructor uses this overload, so the dialog is always first built for landscape.
		/// </summary>
		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Landscape);
		}

		/// <summary>
		/// Steps run in this order: create, configure, attach, set effects, lay out, set text.
		/// Nested settings objects such as TextShadow and CustomImage get a new instance before
		/// their properties are written.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Create each of the widgets
			this.Backdrop = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.Backdrop.Name = "Backdrop";
			this.ScoreLabel = new Sce.PlayStation.HighLevel.UI.Label();
			this.ScoreLabel.Name = "ScoreLabel";
			this.ActionsLabel = new Sce.PlayStation.HighLevel.UI.Label();
			this.ActionsLabel.Name = "ActionsLabel";
			this.TilesLabel = new Sce.PlayStation.HighLevel.UI.Label();
			this.TilesLabel.Name = "TilesLabel";
			this.HomeButton = new Sce.PlayStation.HighLevel.UI.Button();
			this.HomeButton.Name = "HomeButton";
			this.ReplayButton = new Sce.PlayStation.HighLevel.UI.Button();
			this.ReplayButton.Name = "ReplayButton";
			this.TilesIcon = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.TilesIcon.Name = "TilesIcon";
			this.ActionsIcon = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.ActionsIcon.Name = "ActionsIcon";
			
			// Set property values
			this.Backdrop.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/optionsFrame.png");
			// UIColor takes red, green, blue and alpha, each from 0 to 1, and all three labels use
			// this same text color and the same shadow color.
			this.ScoreLabel.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.964705884f, 0.6392157f, 0.23137255f, 1f);
			this.ScoreLabel.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 72, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			// Character line breaking lets text wrap at any character rather than only between
			// words.
			this.ScoreLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.ScoreLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			// A new shadow settings object is created for this label and then filled in, with the
			// shadow offset by 2 on each axis.
			ScoreLabel.TextShadow = new Sce.PlayStation.HighLevel.UI.TextShadowSettings ();
			ScoreLabel.TextShadow.Color = new Sce.PlayStation.HighLevel.UI.UIColor (0.501960814f, 0.501960814f, 0.501960814f, 0.498039216f);
			ScoreLabel.TextShadow.HorizontalOffset = 2.0f;
			ScoreLabel.TextShadow.VerticalOffset = 2.0f;
			this.ActionsLabel.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.964705884f, 0.6392157f, 0.23137255f, 1f);
			// The two smaller labels use 25-point system text against the score's 72, and the
			// constructor later replaces all three fonts.
			this.ActionsLabel.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.ActionsLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			ActionsLabel.TextShadow = new Sce.PlayStation.HighLevel.UI.TextShadowSettings ();
			ActionsLabel.TextShadow.Color = new Sce.PlayStation.HighLevel.UI.UIColor (0.501960814f, 0.501960814f, 0.501960814f, 0.498039216f);
			ActionsLabel.TextShadow.HorizontalOffset = 2.0f;
			ActionsLabel.TextShadow.VerticalOffset = 2.0f;
			this.TilesLabel.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.964705884f, 0.6392157f, 0.23137255f, 1f);
			this.TilesLabel.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.TilesLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			TilesLabel.TextShadow = new Sce.PlayStation.HighLevel.UI.TextShadowSettings ();
			TilesLabel.TextShadow.Color = new Sce.PlayStation.HighLevel.UI.UIColor (0.501960814f, 0.501960814f, 0.501960814f, 0.498039216f);
			TilesLabel.TextShadow.HorizontalOffset = 2.0f;
			TilesLabel.TextShadow.VerticalOffset = 2.0f;
			this.HomeButton.IconImage = null;
			// In the custom style the button is drawn from CustomImage, with one image for the
			// normal state and one for the pressed state; a zero nine-patch margin scales each
			// image as a single piece.
			this.HomeButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.HomeButton.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings();
			this.HomeButton.CustomImage.BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/home8.png");
			this.HomeButton.CustomImage.BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/homePushed.png");
			this.HomeButton.CustomImage.BackgroundDisabledImage = null;
			this.HomeButton.CustomImage.BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0);
			this.ReplayButton.IconImage = null;
			this.ReplayButton.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.ReplayButton.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings();
			this.ReplayButton.CustomImage.BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/again8.png");
			this.ReplayButton.CustomImage.BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/againPushed.png");
			this.ReplayButton.CustomImage.BackgroundDisabledImage = null;
			this.ReplayButton.CustomImage.BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0);
			this.TilesIcon.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/tilesIcon.png");
			this.ActionsIcon.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/actionsIcon.png");
			// The dialog uses a custom background with no image, a 34-unit nine-patch margin on
			// every side, and a black color at alpha of about 0.1.
			this.BackgroundStyle = Sce.PlayStation.HighLevel.UI.DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = null;
			this.CustomBackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(34, 34, 34, 34);
			this.CustomBackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 0.09803922f);
			
			// Add widgets as children
			this.AddChildLast(this.Backdrop);
			// Children are appended in this order, so the backdrop, added first, is drawn beneath
			// the labels, buttons and icons added after it.
			this.AddChildLast(this.ScoreLabel);
			this.AddChildLast(this.ActionsLabel);
			this.AddChildLast(this.TilesLabel);
			this.AddChildLast(this.HomeButton);
			this.AddChildLast(this.ReplayButton);
			this.AddChildLast(this.TilesIcon);
			this.AddChildLast(this.ActionsIcon);

			// Set initial visual effects for dialog
			this.ShowEffect = new Sce.PlayStation.HighLevel.UI.FadeInEffect();
			// The constructor replaces this tilt-drop hide effect with a fade-out.
			this.HideEffect = new Sce.PlayStation.HighLevel.UI.TiltDropEffect();
			
			// Layout and text come last because both write to the widgets created above.
			this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}

		/// <summary>
		/// Repositions widgets appropriately for landscape and portrait orientations.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Any other orientation value reaches the default case and leaves every widget where
			// it was, although the value is still recorded below.
			switch (orientation)
			{
				case LayoutOrientation.Landscape:
					// Reset the dialog's position, size, and anchors
					this.SetPosition(0.0f, 0.0f);
					// The landscape dialog is 960 by 544, and the portrait case swaps the two
					// values.
					this.SetSize(960.0f, 544.0f);
					this.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
				
					// Reposition and resize each child of the dialog
					this.Backdrop.SetPosition(90.0f, 11.0f);
					// Coordinates are set directly, and Anchors None keeps each widget at these
					// values instead of tracking its parent's edges when the parent resizes.
					this.Backdrop.SetSize(779.0f, 360.0f);
					this.Backdrop.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.Backdrop.Visible = true;
					this.ScoreLabel.SetPosition(0.0f, 0.0f);
					// The score label spans the full 960 width and centers its text, so a score of
					// any length sits in the middle horizontally.
					this.ScoreLabel.SetSize(960.0f, 169.0f);
					this.ScoreLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ScoreLabel.Visible = true;
					this.ActionsLabel.SetPosition(448.0f, 261.0f);
					this.ActionsLabel.SetSize(128.0f, 92.0f);
					this.ActionsLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ActionsLabel.Visible = true;
					// The tiles label starts at y 169 and is 92 high, so it ends at 261, where the
					// actions label begins, and the two stack with no gap.
					this.TilesLabel.SetPosition(448.0f, 169.0f);
					this.TilesLabel.SetSize(128.0f, 92.0f);
					this.TilesLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.TilesLabel.Visible = true;
					// Both buttons share y 380; Home ends at x 440 (281 + 159) and Replay starts
					// at 520, which leaves 80 units between them.
					this.HomeButton.SetPosition(281.0f, 380.0f);
					this.HomeButton.SetSize(159.0f, 142.0f);
					this.HomeButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.HomeButton.Visible = true;
					this.ReplayButton.SetPosition(520.0f, 380.0f);
					this.ReplayButton.SetSize(159.0f, 146.0f);
					this.ReplayButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ReplayButton.Visible = true;
					// Each 45-square icon sits at x 386, left of its label at 448, and 31 below
					// that label's top (169 + 31 = 200 and 261 + 31 = 292).
					this.TilesIcon.SetPosition(386.0f, 200.0f);
					this.TilesIcon.SetSize(45.0f, 45.0f);
					this.TilesIcon.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.TilesIcon.Visible = true;
					this.ActionsIcon.SetPosition(386.0f, 292.0f);
					this.ActionsIcon.SetSize(45.0f, 45.0f);
					this.ActionsIcon.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ActionsIcon.Visible = true;
					break;
				// The portrait case places the same widgets in a 544 by 960 dialog, with 214 by 36
				// labels and buttons and 200-unit icons.
				case LayoutOrientation.Portrait:
					// Reset the dialog's position, size, and anchors
					this.SetPosition(0.0f, 0.0f);
					this.SetSize(544.0f, 960.0f);
					this.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
				
					// Reposition and resize each child of the dialog
					this.Backdrop.SetPosition(60.0f, 204.0f);
					this.Backdrop.SetSize(200.0f, 200.0f);
					this.Backdrop.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.Backdrop.Visible = true;
					this.ScoreLabel.SetPosition(323.0f, 92.0f);
					this.ScoreLabel.SetSize(214.0f, 36.0f);
					this.ScoreLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ScoreLabel.Visible = true;
					this.ActionsLabel.SetPosition(187.0f, 321.0f);
					this.ActionsLabel.SetSize(214.0f, 36.0f);
					this.ActionsLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ActionsLabel.Visible = true;
					this.TilesLabel.SetPosition(580.0f, 352.0f);
					this.TilesLabel.SetSize(214.0f, 36.0f);
					this.TilesLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.TilesLabel.Visible = true;
					this.HomeButton.SetPosition(205.0f, 433.0f);
					this.HomeButton.SetSize(214.0f, 56.0f);
					this.HomeButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.HomeButton.Visible = true;
					this.ReplayButton.SetPosition(513.0f, 453.0f);
					this.ReplayButton.SetSize(214.0f, 56.0f);
					this.ReplayButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ReplayButton.Visible = true;
					this.TilesIcon.SetPosition(35.0f, 283.0f);
					this.TilesIcon.SetSize(200.0f, 200.0f);
					this.TilesIcon.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.TilesIcon.Visible = true;
					this.ActionsIcon.SetPosition(438.0f, 263.0f);
					this.ActionsIcon.SetSize(200.0f, 200.0f);
					this.ActionsIcon.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.ActionsIcon.Visible = true;
					break;
				default:
					break;
			}
			
			// The orientation is stored after the switch, so a value that no case handles is still
			// recorded.
			this._currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Allocates all of the localized strings for widgets in the dialog.
		/// </summary>
		public void UpdateLanguage()
		{
			// The constructor overwrites these three texts with the board's score, clear-action
			// count and tiles-cleared count right after InitializeWidget returns.
			this.ScoreLabel.Text = "10505";
			this.ActionsLabel.Text = "clear actions";
			this.TilesLabel.Text = "tiles cleared";
		}
		
		private void onShowing(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
				case LayoutOrientation.Landscape:
					break;
				case LayoutOrientation.Portrait:
					break;
				default:
					break;
			}
		}
		
		private void onShown(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{
				case LayoutOrientation.Landscape:
					break;
				case LayoutOrientation.Portrait:
					break;
				default:
					break;
			}
		}
	}
}
