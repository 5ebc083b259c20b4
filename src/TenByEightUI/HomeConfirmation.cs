/*
 * Shows a full-screen confirmation dialog for leaving the current game and going back to the title
 * screen. The constructor builds and lays out the widgets, registers the Yes/No handlers and picks
 * the first question through SetState. The `state` field is shared by the handlers and SetState,
 * so Yes and No can step through further questions before acting. When the dialog opens, onShowing
 * hides every widget and onShown animates them back in. ReturnToTitle saves or erases an
 * unfinished endless game, switches to the title and also closes any dialog passed to
 * SetPauseDialog.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel;
using Sce.PlayStation.HighLevel.UI;

using TenByEight;
using static TenByEight.Support;

namespace TenByEightUI
{
	public class HomeConfirmation : Dialog
	{		
		/// <summary>
		/// Sits inside BlackBar, so its position is relative to the bar and not to the dialog.
		/// </summary>
		private Label TextLabel;
		private Panel BlackBar;
		private Button NoButton;
		private Button YesButton;
		/// <summary>
		/// Saved by SetWidgetLayout and read by onShowing and onShown to choose their branch.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		/// <summary>
		/// Stays null unless SetPauseDialog is called; ReturnToTitle closes it only when it is set.
		/// </summary>
		private Dialog pauseDialog = null;
		/// <summary>
		/// Holds a ConfirmationState value. The constructor always overwrites the initial 0 through
		/// SetState.
		/// </summary>
		private int state = 0;

		// Initialize(default)
		private void InitializeWidget()
		{
			// Any orientation other than Vertical falls into the default branch of
			// SetWidgetLayout, so Horizontal gets the 960x544 layout.
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		// Initialize
		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.TextLabel = new Label();
			this.TextLabel.Name = "TextLabel";
			this.BlackBar = new Panel();
			this.BlackBar.Name = "BlackBar";
			this.NoButton = new Button();
			this.NoButton.Name = "NoButton";
			this.YesButton = new Button();
			this.YesButton.Name = "YesButton";
			TextLabel.TextColor = new UIColor(1.000f, 1.000f, 1.000f, 1.000f);
			// The constructor later replaces this font with the steelfish font at size 80.
			TextLabel.Font = new UIFont(FontAlias.System, 32, FontStyle.Regular);
			TextLabel.LineBreak = LineBreak.Character;
			TextLabel.HorizontalAlignment = HorizontalAlignment.Center;
			TextLabel.VerticalAlignment = VerticalAlignment.Top;

			BlackBar.BackgroundColor = new UIColor(0.000f, 0.000f, 0.000f, 1.000f);
			BlackBar.Clip = true;
			BlackBar.AddChildLast(TextLabel);
			
			NoButton.IconImage = null;
			NoButton.Style = ButtonStyle.CustomImage;
			// The constructor later swaps the normal image for no.png; the pressed image set here
			// is kept.
			NoButton.CustomImage = new CustomButtonImageSettings() { 
				BackgroundNormalImage = new ImageAsset("/Application/assets/images/no8.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/images/noPressed.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
		   };

			YesButton.IconImage = null;
			YesButton.Style = ButtonStyle.CustomImage;
			YesButton.CustomImage = new CustomButtonImageSettings() { 
				BackgroundNormalImage = new ImageAsset("/Application/assets/images/yes8.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/images/yesPressed.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
		   };

			// You can customize dialog background.
			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = null;
			// Only the colour is set here. The nine-patch margin takes effect only if a background
			// image is assigned, which this class never does.
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin(34, 34, 34, 34);
			this.CustomBackgroundColor = new UIColor(0.000f, 0.000f, 0.000f, 0.8f);
			this.AddChildLast(BlackBar);
			this.AddChildLast(NoButton);
			this.AddChildLast(YesButton);
			
			// This event is at the time of dialog is about to be shown.
			this.Showing += new EventHandler(this.onShowing);
			// This event is after showing effect is complete.
			this.Shown += new EventHandler(this.onShown);

			// Layout
			this.SetWidgetLayout(orientation);
			// Sets a first label text; the constructor's SetState call then replaces it with the
			// text for the chosen state.
			this.UpdateLanguage();
		}

		// Dialog's layout switching process
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Switch layout
			switch (orientation) {
			// The two buttons are placed symmetrically: No spans x 281 to 440 and Yes spans 520 to
			// 679, which leaves 281 on each side of the 960-wide screen. Both start at y 260,
			// which is inside the bar's band from 160 to 349.
			default:
				this.SetPosition(0.0f, 0.0f);
				this.SetSize(960.0f, 544.0f);
				this.Anchors = Anchors.None;
				TextLabel.SetPosition(0.0f, 0.0f);
				TextLabel.SetSize(960.0f, 189.0f);
				TextLabel.Anchors = Anchors.None;
				TextLabel.Visible = true;
				BlackBar.SetPosition(0.0f, 160.0f);
				BlackBar.SetSize(960.0f, 189.0f);
				BlackBar.Anchors = Anchors.None;
				BlackBar.Visible = true;
				NoButton.SetPosition(281.0f, 260.0f);
				NoButton.SetSize(159.0f, 142.0f);
				NoButton.Anchors = Anchors.None;
				NoButton.Visible = true;
				YesButton.SetPosition(520.0f, 260.0f);
				YesButton.SetSize(159.0f, 146.0f);
				YesButton.Anchors = Anchors.None;
				YesButton.Visible = true;
				break;
			// In this layout, Yes is placed to the left of No, the reverse of the default layout.
			case LayoutOrientation.Vertical:
				this.SetPosition(0.0f, 0.0f);
				this.SetSize(544.0f, 960.0f);
				this.Anchors = Anchors.None;
				TextLabel.SetPosition(290.0f, 184.0f);
				TextLabel.SetSize(214.0f, 36.0f);
				TextLabel.Anchors = Anchors.None;
				TextLabel.Visible = true;
				BlackBar.SetPosition(272.0f, 186.0f);
				BlackBar.SetSize(100.0f, 100.0f);
				BlackBar.Anchors = Anchors.None;
				BlackBar.Visible = true;
				NoButton.SetPosition(536.0f, 251.0f);
				NoButton.SetSize(214.0f, 56.0f);
				NoButton.Anchors = Anchors.None;
				NoButton.Visible = true;
				YesButton.SetPosition(210.0f, 251.0f);
				YesButton.SetSize(214.0f, 56.0f);
				YesButton.Anchors = Anchors.None;
				YesButton.Visible = true;
				break;
			}
			// Save current layout orientation
			_currentLayoutOrientation = orientation;
		}

		// Localization process
		public void UpdateLanguage()
		{
			TextLabel.Text = "Sure you want to quit?";
		}

		// Show process
		private void onShowing(object sender, EventArgs e)
		{
			// Hide all Widgets under dialog manually
			// So that can be accomplished effect process
			switch (_currentLayoutOrientation) {
			// Both branches do the same thing. The widgets must start hidden so the slide and fade
			// effects in onShown can reveal them.
			default:
				TextLabel.Visible = false;
				BlackBar.Visible = false;
				NoButton.Visible = false;
				YesButton.Visible = false;
				break;
			case LayoutOrientation.Vertical:
				TextLabel.Visible = false;
				BlackBar.Visible = false;
				NoButton.Visible = false;
				YesButton.Visible = false;
				break;
			}
		}

		// Show Effect
		private void onShown(object sender, EventArgs e)
		{
			// The effects are created new on every showing and run at the same time: the text and
			// the bar slide in from opposite directions while both buttons fade in.
			switch (_currentLayoutOrientation) {
			default:
	            SlideInEffect SlideInEffect;
	            SlideInEffect = new SlideInEffect();
	            SlideInEffect.Widget = TextLabel;
	            SlideInEffect.MoveDirection = FourWayDirection.Left;
	            SlideInEffect.Start();
	            SlideInEffect SlideInEffect1;
	            SlideInEffect1 = new SlideInEffect();
	            SlideInEffect1.Widget = BlackBar;
	            SlideInEffect1.MoveDirection = FourWayDirection.Right;
	            SlideInEffect1.Start();
	            FadeInEffect FadeInEffect;
	            FadeInEffect = new FadeInEffect();
	            FadeInEffect.Widget = NoButton;
	            FadeInEffect.Start();
	            FadeInEffect FadeInEffect1;
	            FadeInEffect1 = new FadeInEffect();
	            FadeInEffect1.Widget = YesButton;
	            FadeInEffect1.Start();
				break;
			case LayoutOrientation.Vertical:
	            SlideInEffect SlideInEffect2;
	            SlideInEffect2 = new SlideInEffect();
	            SlideInEffect2.Widget = TextLabel;
	            SlideInEffect2.MoveDirection = FourWayDirection.Left;
	            SlideInEffect2.Start();
	            SlideInEffect SlideInEffect3;
	            SlideInEffect3 = new SlideInEffect();
	            SlideInEffect3.Widget = BlackBar;
	            SlideInEffect3.MoveDirection = FourWayDirection.Right;
	            SlideInEffect3.Start();
	            FadeInEffect FadeInEffect2;
	            FadeInEffect2 = new FadeInEffect();
	            FadeInEffect2.Widget = NoButton;
	            FadeInEffect2.Start();
	            FadeInEffect FadeInEffect3;
	            FadeInEffect3 = new FadeInEffect();
	            FadeInEffect3.Widget = YesButton;
	            FadeInEffect3.Start();
				break;
			}
		}

		/// <summary>
		/// If promptSave is true, the dialog first asks whether to save; otherwise it asks a plain
		/// quit question.
		/// </summary>
		public HomeConfirmation (bool promptSave) : base(null, null)
		{
			// Initialize widget
			this.InitializeWidget();
			
			// Register events
			YesButton.ButtonAction += YesButtonAction;
			NoButton.ButtonAction += NoButtonAction;
			
			// Set properties
			TextLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 80, FontStyle.Regular);
			// The CustomImage settings object built in InitializeWidget is changed in place, so
			// only the normal-state image changes.
			NoButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/no.png");
			YesButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/yes.png");
			
			// SetState must run after InitializeWidget, because it writes to TextLabel.
			if (promptSave)
				SetState(ConfirmationState.SaveAndQuit);
			else
				SetState(ConfirmationState.Quit);
				

			// Default effect name not use.
			this.HideEffect = null;
		}
		
		/// <summary>
		/// Registers another dialog, such as a pause menu, so that returning to the title also
		/// closes it.
		/// </summary>
		public void SetPauseDialog(Dialog dialog)
		{
			pauseDialog = dialog;
		}

		private void YesButtonAction(object sender, TouchEventArgs e)
		{		
			// Quit and SaveAndQuit leave right away. QuitWithoutSaving adds one more confirmation
			// (ResetGame), and only a Yes at that step leaves without saving. For example, with
			// promptSave true, pressing No and then Yes twice erases the game and returns to the
			// title.
			switch (state)
			{
			case ConfirmationState.Quit: // return to title
				ReturnToTitle(false);
				break;
				
			case ConfirmationState.SaveAndQuit: // save and return to title
				ReturnToTitle(true);
				break;
				
			case ConfirmationState.QuitWithoutSaving: // discard and return to title confirmation
				SetState(ConfirmationState.ResetGame);
				break;
				
			case ConfirmationState.ResetGame: // really return to title
				ReturnToTitle(false);
				break;
			}
		}

		private void NoButtonAction(object sender, TouchEventArgs e)
		{
			// From the save prompt, No goes to the question of quitting without saving; from any
			// other state, No closes the dialog.
			if (state == ConfirmationState.SaveAndQuit)
			{
				SetState(ConfirmationState.QuitWithoutSaving);
			}
			else
			{
				// For a No close, the constructor sets HideEffect to null. After ReturnToTitle has
				// run, it holds a TiltDropEffect instead.
				Hide();
				SoundSystem.Instance.Play("swap.wav", 1.0f);
			}
		}
		
		private void ReturnToTitle(bool save)
		{
			// The effect must be assigned before Hide is called to apply to this close.
			HideEffect = new TiltDropEffect();
			Hide();
			// Only an endless game that is still in progress is saved or erased; other modes, and
			// finished games, skip this step.
			if ((Game.Instance.Board.GameMode == GameModes.Endless) && !Game.Instance.Board.IsGameOver)
			{
				if (save)
					Game.Instance.Board.SaveEndlessGame();
				else
					DataManager.EraseEndlessGame();
			}
			// The score is reported whether or not the game was saved.
			Game.Instance.Board.ReportScore();
			Game.Instance.StartTitle(false);
			Game.Instance.Board.DisableBoard();
			
			Sce.PlayStation.HighLevel.GameEngine2D.Director.Instance.Resume();
			Game.Instance.ChangeBGColor(BackgroundColors.Orange);
			SoundSystem.Instance.Play("swap.wav", 1.0f);
			// The pause dialog gets the same tilt-drop close as this dialog.
			if (pauseDialog != null)
			{
				pauseDialog.HideEffect = new TiltDropEffect();
				pauseDialog.Hide();
			}
		}
		
		/// <summary>
		/// This is the only method that changes `state`, and it updates the question text to match.
		/// An unrecognized value leaves the text unchanged, and the Yes handler then does nothing.
		/// </summary>
		private void SetState(int newState)
		{
			state = newState;
			switch (state)
			{
			case ConfirmationState.Quit: // return to title
				TextLabel.Text = "Sure you want to quit?";
				break;
				
			case ConfirmationState.SaveAndQuit: // save and return to title
				TextLabel.Text = "Save and quit?";
				break;
				
			case ConfirmationState.QuitWithoutSaving: // discard and return to title confirmation
				TextLabel.Text = "Quit without saving?";
				break;
				
			case ConfirmationState.ResetGame: // really return to title
				 TextLabel.Text = "Your game data will not be saved. OK?";
				 break;
			}
		}
	}
}
