/*
 * Shows end-of-game results and handles the two buttons. The constructor builds the widgets, hooks
 * up button and dialog events, fills the labels from the board's score, clear actions and tiles
 * cleared, and then swaps in larger custom fonts and lighter button images. Replay resets and
 * redraws the board before hiding the dialog. Hiding returns to the title screen only when the
 * board still reports game over.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using TenByEight;
using static TenByEight.Support;

namespace TenByEightUI
{
	public partial class GameOverDialog : Dialog
	{
		public GameOverDialog() : base(null, null)
		{
			this.InitializeWidget();
			this.HomeButton.ButtonAction += HomeButtonAction;
			this.ReplayButton.ButtonAction += ReplayButtonAction;
			base.Showing += OnShowing;
			base.Hiding += OnHiding;
			// The label values are read only once, here, so they show the board as it stood when
			// the dialog was constructed.
			ScoreLabel.Text = Game.Instance.Board.ScoreBoard.Score.ToString ();
			ActionsLabel.Text = Game.Instance.Board.ClearActions.ToString ();
			TilesLabel.Text = Game.Instance.Board.TilesCleared.ToString ();
			// These fonts replace the 72- and 25-point system fonts set in InitializeWidget.
			ScoreLabel.Font = new UIFont ("/Application/assets/fonts/steelfish.ttf", 180, FontStyle.Regular);
			ActionsLabel.Font = new UIFont ("/Application/assets/fonts/steelfish.ttf", 90, FontStyle.Regular);
			TilesLabel.Font = new UIFont ("/Application/assets/fonts/steelfish.ttf", 90, FontStyle.Regular);
			HomeButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/homeLight.png");
			ReplayButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/again.png");
			base.HideEffect = new FadeOutEffect();
		}

		private void HomeButtonAction(object sender, TouchEventArgs e)
		{
			this.Hide();
		}

		private void ReplayButtonAction(object sender, TouchEventArgs e)
		{
			Game.Instance.Board.Reinit ();
			Game.Instance.Board.Refresh ();
			Game.Instance.Board.ScoreBoard.DisplayUI ();
			// Music restarts only when it is not muted, the same check OnShowing makes before it
			// plays the interlude.
			if (!MusicSystem.Instance.IsMuted())
				Game.Instance.Board.StartMusic ();
			SoundSystem.Instance.Play ("swap.wav", 1f);
			this.Hide ();
		}

		private void OnShowing(object sender, EventArgs e)
		{
			if (!MusicSystem.Instance.IsMuted())
				MusicSystem.Instance.PlayNoClobber("InterludeByEight.mp3");
		}

		private void OnHiding(object sender, DialogEventArgs e)
		{
			// The labels are hidden as soon as hiding starts, so they are gone before the fade-out
			// runs.
			ScoreLabel.Visible = false;
			ActionsLabel.Visible = false;
			TilesLabel.Visible = false;
			// Both buttons end by hiding the dialog, and this check decides whether the game then
			// goes back to the title.
			if (Game.Instance.Board.IsGameOver) {	
				SoundSystem.Instance.Play ("swap.wav", 1f);
				Game.Instance.ChangeBGColor (BackgroundColors.Orange);
				Game.Instance.StartTitle (false);
			}
		}

		/// <summary>
		/// Picks the backdrop image by game mode and disposes the current image before replacing
		/// it; any other mode keeps the existing image.
		/// </summary>
		public void RefreshColor()
		{
			switch (Game.Instance.Board.GameMode)
			{
			case GameModes.Endless:
				Backdrop.Image.Dispose();
				Backdrop.Image = new ImageAsset("/Application/assets/images/shopFrame.png");
				break;
			case GameModes.Timed:
				Backdrop.Image.Dispose();
				Backdrop.Image = new ImageAsset("/Application/assets/images/optionsFrame.png");
				break;
			}
		}

	}
}
