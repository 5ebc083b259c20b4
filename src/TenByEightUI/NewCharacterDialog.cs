/*
 * A full-screen dialog announcing a new character: white text over a black bar, on a dimmed
 * background. The constructor builds the widgets, lays them out and subscribes two sets of
 * handlers. The lower-case handlers hide the text and bar while the dialog fades in, then slide
 * both parts in once it is shown. The upper-case handlers play a jingle on show and slide the
 * parts out on hide. After the dialog is gone, they ask the game board to check its bottom row.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	public class NewCharacterDialog : Dialog
	{
		private Label TextLabel;
		private Panel BlackBar;
		private LayoutOrientation _currentLayoutOrientation;
		
		public NewCharacterDialog() : base(null, null)
		{
			InitializeWidget();
			
			// Replaces the system font set in InitializeWidget, so this line must run after that
			// call.
			TextLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 120, FontStyle.Regular);
			
			
			Showing += OnShowing;
			Shown += OnShown;
			Hidden += OnHidden;
			Hiding += OnHide;

			// Overrides the TiltDropEffect set in InitializeWidget with a fade-out.
			HideEffect = new FadeOutEffect();
		}

		private void InitializeWidget ()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget (LayoutOrientation orientation)
		{
			#region Create widgets
			TextLabel = new Label ();
			BlackBar = new Panel ();
			#endregion Create widgets
			
			#region Setup widgets
			TextLabel.Name = "TextLabel";
			TextLabel.TextColor = new UIColor (1f, 1f, 1f, 1f);
			TextLabel.Font = new UIFont (FontAlias.System, 32, FontStyle.Regular);
			TextLabel.LineBreak = LineBreak.Character;
			TextLabel.HorizontalAlignment = HorizontalAlignment.Center;
			
			BlackBar.Name = "BlackBar";
			BlackBar.BackgroundColor = new UIColor (0f, 0f, 0f, 1f);
			BlackBar.Clip = true;
			BlackBar.AddChildLast(TextLabel);

			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = null;
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			this.CustomBackgroundColor = new UIColor (0f, 0f, 0f, 0.8f);
			this.AddChildLast(BlackBar);

			// effects
			this.ShowEffect = new FadeInEffect ();
			// The constructor later replaces this effect.
			this.HideEffect = new TiltDropEffect ();
			
			#endregion Setup widgets
			
			#region Setup Layout
			SetWidgetLayout (orientation);
			#endregion
			
			
			#region Setup event handler
			// These stay subscribed next to the handlers added in the constructor, so Showing and
			// Shown each run two handlers.
			this.Showing += onShowing;
			this.Shown += onShown;
			#endregion
			
			//Update language
			UpdateLanguage ();
		}
		
		/// <summary>
		/// Vertical selects a portrait 544 by 960 layout, and any other value selects landscape 960
		/// by 544. The chosen orientation is recorded for the show handlers.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation)
			{
			case LayoutOrientation.Vertical:
				this.SetPosition (0f, 0f);
				this.SetSize (544f, 960f);
				this.Anchors = Anchors.None;
				TextLabel.SetPosition (290f, 184f);
				TextLabel.SetSize (214f, 36f);
				TextLabel.Anchors = Anchors.None;
				TextLabel.Visible = true;
				BlackBar.SetPosition(272f, 186f);
				BlackBar.SetSize(100f, 100f);
				BlackBar.Anchors = Anchors.None;
				BlackBar.Visible = true;
				break;
			default:
				this.SetPosition (0f, 0f);
				this.SetSize (960f, 544f);
				this.Anchors = Anchors.None;
				TextLabel.SetPosition (0f, 0f);
				TextLabel.SetSize (960f, 142f);
				TextLabel.Anchors = Anchors.None;
				TextLabel.Visible = true;
				BlackBar.SetPosition (0f, 177f);
				BlackBar.SetSize (960f, 189f);
				BlackBar.Anchors = Anchors.None;
				BlackBar.Visible = true;
				break;
			}
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage ()
		{
			TextLabel.Text = "New character unlocked!";
		}
		
		/// <summary>
		/// Both branches hide the two parts while the dialog fades in, so neither is seen before
		/// onShown starts its slide.
		/// </summary>
		private void onShowing (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				TextLabel.Visible = false;
				BlackBar.Visible = false;
				break;
			default:
				TextLabel.Visible = false;
				BlackBar.Visible = false;
				break;
			}
		}
		
		/// <summary>
		/// In either orientation the text slides in moving left and the bar moving right.
		/// </summary>
		private void onShown(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				SlideInEffect seffectTextLabel = new SlideInEffect();
				seffectTextLabel.Widget = TextLabel;
				seffectTextLabel.MoveDirection = FourWayDirection.Left;
				seffectTextLabel.Start();
				SlideInEffect seffectBlackBar = new SlideInEffect();
				seffectBlackBar.Widget = BlackBar;
				seffectBlackBar.MoveDirection = FourWayDirection.Right;
				seffectBlackBar.Start();
				break;
			default:
				SlideInEffect lseffectTextLabel = new SlideInEffect();
				lseffectTextLabel.Widget = TextLabel;
				lseffectTextLabel.MoveDirection = FourWayDirection.Left;
				lseffectTextLabel.Start();
				SlideInEffect lseffectBlackBar = new SlideInEffect();
				lseffectBlackBar.Widget = BlackBar;
				lseffectBlackBar.MoveDirection = FourWayDirection.Right;
				lseffectBlackBar.Start();
				break;
			}
		}

		public void OnShowing(Object sender, EventArgs e)
		{
		}
		
		private void OnShown(Object sender, EventArgs e)
		{
			TenByEight.Support.SoundSystem.Instance.Play("chainjingle.wav");
		}
		
		/// <summary>
		/// Runs as hiding begins, sliding the parts out while the dialog itself fades.
		/// </summary>
		private void OnHide(Object sender, DialogEventArgs e)
		{
			SlideOutEffect seffectTextLabel = new SlideOutEffect();
			seffectTextLabel.Widget = TextLabel;
			seffectTextLabel.MoveDirection = FourWayDirection.Left;
			seffectTextLabel.Start();
			SlideOutEffect seffectBlackBar = new SlideOutEffect();
			seffectBlackBar.Widget = BlackBar;
			seffectBlackBar.MoveDirection = FourWayDirection.Right;
			seffectBlackBar.Start();
		}
		
		/// <summary>
		/// Once the dialog has finished hiding, control goes back to the board through a bottom-row
		/// check.
		/// </summary>
		private void OnHidden(Object sender, DialogEventArgs e)
		{
			TenByEight.Game.Instance.Board.CheckBottomRow();
		}
	}
}
