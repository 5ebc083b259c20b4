/*
 * Builds the in-game pause dialog. InitializeWidget creates a frame image, two labels and four
 * image buttons, and SetWidgetLayout positions them for landscape or portrait. The constructor
 * then fits this default look to the running game: it reads the score from Game.Instance.Board,
 * swaps in larger fonts and new button images, picks icons from the music and sound mute states,
 * and chooses a frame for the game mode. Resume hides the dialog, and the Hiding handler unpauses
 * the board unless the game is over. Home opens a HomeConfirmation linked back to this dialog,
 * while the music and sound buttons toggle their system and redraw their own icon.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using TenByEight;

namespace TenByEightUI
{
    /// <summary>
    /// Must be constructed while Game.Instance.Board is available, because the constructor reads
    /// its score and game mode.
    /// </summary>
    public class PauseDialog : Dialog
    {
        /// <summary>
        /// Child widgets are created and added in InitializeWidget and placed by SetWidgetLayout;
        /// the constructor and the refresh methods later replace some of their images, fonts and
        /// text.
        /// </summary>
        private ImageBox ImageBox_1;
        private Label PausedText;
        private Button ResumeButton;
        private Button HomeButton;
        private Label ScoreLabel;
        private Button SfxButton;
        private Button MusicButton;

        private void InitializeWidget()
        {
            // Passes Horizontal, which SetWidgetLayout handles in its default branch, so the
            // dialog starts at 960 by 544.
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Every child is created before any is styled or placed, so SetWidgetLayout and
        /// UpdateLanguage, called at the end, find all widgets non-null.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            // Instantiate all widgets
            this.ImageBox_1 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
            this.ImageBox_1.Name = "ImageBox_1";
            this.PausedText = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.PausedText.Name = "PausedText";
            this.ResumeButton = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.ResumeButton.Name = "ResumeButton";
            this.HomeButton = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.HomeButton.Name = "HomeButton";
            this.ScoreLabel = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.ScoreLabel.Name = "ScoreLabel";
            this.SfxButton = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.SfxButton.Name = "SfxButton";
            this.MusicButton = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.MusicButton.Name = "MusicButton";

            // ImageBox_1
            this.ImageBox_1.Image = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/pauseFrame.png");
            
            // PausedText
            this.PausedText.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(246f / 255f, 163f / 255f, 59f / 255f, 255f / 255f);
            // Colour channels are written as 0–255 values divided by 255, so 246f / 255f is about
            // 0.965 and 255f / 255f is 1. The constructor later replaces this 72-point bold font.
            this.PausedText.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 72, FontStyle.Bold);
            this.PausedText.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
            this.PausedText.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
            // The shadow is offset 2 units right and 2 down in grey, at alpha 127/255, which is
            // about half opacity.
            this.PausedText.TextShadow = new TextShadowSettings {
                Color = new UIColor(128f / 255f, 128f / 255f, 128f / 255f, 127f / 255f),
                HorizontalOffset = 2.0f,
                VerticalOffset = 2.0f,
            };
            
            // ResumeButton
            this.ResumeButton.IconImage = null;
            // With the Custom style the button draws its backgrounds from the CustomImage settings
            // below. IconImage is cleared, so only those images appear.
            this.ResumeButton.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            // A zero nine-patch margin gives the image no fixed border, so it scales as one piece.
            // No disabled image is set.
            this.ResumeButton.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings { 
                BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/resume8.png"),
                BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/resumePressed.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // HomeButton
            this.HomeButton.IconImage = null;
            this.HomeButton.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.HomeButton.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings { 
                BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/home8.png"),
                BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/homeDarkPushed.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // ScoreLabel
            this.ScoreLabel.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(246f / 255f, 163f / 255f, 59f / 255f, 255f / 255f);
            // Uses the same colour, alignment and shadow as PausedText but regular weight. The
            // constructor replaces both its font and its text.
            this.ScoreLabel.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 72, FontStyle.Regular);
            this.ScoreLabel.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
            this.ScoreLabel.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
            this.ScoreLabel.TextShadow = new TextShadowSettings {
                Color = new UIColor(128f / 255f, 128f / 255f, 128f / 255f, 127f / 255f),
                HorizontalOffset = 2.0f,
                VerticalOffset = 2.0f,
            };
            
            // SfxButton
            this.SfxButton.IconImage = null;
            this.SfxButton.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.SfxButton.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings { 
                BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/sfxOnWhite8.png"),
                BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/sfxOnPressedWhite.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // MusicButton
            this.MusicButton.IconImage = null;
            this.MusicButton.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.MusicButton.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings { 
                BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/musicOnWhite8.png"),
                BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/images/musicOnPressedWhite.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // Custom background with no image, filled with black at alpha 127/255 (about 0.5) and
            // a 34-unit nine-patch margin on each side.
            this.BackgroundStyle = global::Sce.PlayStation.HighLevel.UI.DialogBackgroundStyle.Custom;
            this.CustomBackgroundImage = null;
            this.CustomBackgroundNinePatchMargin = new NinePatchMargin(34, 34, 34, 34);
            this.CustomBackgroundColor = new UIColor(0f / 255f, 0f / 255f, 0f / 255f, 127f / 255f);
            // Children are appended in this order, so the frame image comes first and the labels
            // and buttons follow it.
            this.AddChildLast(this.ImageBox_1);
            this.AddChildLast(this.PausedText);
            this.AddChildLast(this.ResumeButton);
            this.AddChildLast(this.HomeButton);
            this.AddChildLast(this.ScoreLabel);
            this.AddChildLast(this.SfxButton);
            this.AddChildLast(this.MusicButton);
            // The constructor clears this tilt-drop hide effect at its end.
            this.HideEffect = new TiltDropEffect {
            };

            // Update Position, Layout and Language
            SetWidgetLayout(orientation);
            // Runs after layout. Its fixed score string is overwritten in the constructor by the
            // board's actual score.
            UpdateLanguage();
        }

        /// <summary>
        /// Gives the dialog and each child fixed coordinates, then records the orientation. Both
        /// branches make every widget visible and unanchored.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch(orientation) {
            // Portrait: the dialog becomes 544 wide by 960 tall.
            case LayoutOrientation.Vertical:
                this.SetPosition(0f, 0f);
                this.SetSize(544f, 960f);
                this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ImageBox_1.SetPosition(140f, 96f);
                this.ImageBox_1.SetSize(200f, 200f);
                this.ImageBox_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ImageBox_1.Visible = true;
                this.PausedText.SetPosition(183f, 78f);
                this.PausedText.SetSize(214f, 36f);
                this.PausedText.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.PausedText.Visible = true;
                this.ResumeButton.SetPosition(447f, 396f);
                this.ResumeButton.SetSize(214f, 56f);
                this.ResumeButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ResumeButton.Visible = true;
                this.HomeButton.SetPosition(113f, 396f);
                this.HomeButton.SetSize(214f, 56f);
                this.HomeButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.HomeButton.Visible = true;
                this.ScoreLabel.SetPosition(307f, 229f);
                this.ScoreLabel.SetSize(214f, 36f);
                this.ScoreLabel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ScoreLabel.Visible = true;
                this.SfxButton.SetPosition(505f, 265f);
                this.SfxButton.SetSize(214f, 56f);
                this.SfxButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.SfxButton.Visible = true;
                this.MusicButton.SetPosition(567f, 26f);
                this.MusicButton.SetSize(214f, 56f);
                this.MusicButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.MusicButton.Visible = true;
                break;

            // Horizontal and any other orientation land here: a 960 by 544 dialog with the frame
            // and labels on the left and Music, Sfx and Resume in a column at x 731. Those three
            // start at y 9, 198 and 387 and are each 142 tall, so the gaps are 198 − 151 = 47 and
            // 387 − 340 = 47.
            default:
                this.SetPosition(0f, 0f);
                this.SetSize(960f, 544f);
                this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ImageBox_1.SetPosition(5f, 9f);
                this.ImageBox_1.SetSize(671f, 521f);
                this.ImageBox_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ImageBox_1.Visible = true;
                // PausedText shares the frame's top-left corner at (5, 9). ScoreLabel starts at y
                // 175, which is 9 + 166, so the two labels touch.
                this.PausedText.SetPosition(5f, 9f);
                this.PausedText.SetSize(670f, 166f);
                this.PausedText.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.PausedText.Visible = true;
                this.ResumeButton.SetPosition(731f, 387f);
                this.ResumeButton.SetSize(159f, 142f);
                this.ResumeButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ResumeButton.Visible = true;
                this.HomeButton.SetPosition(28f, 365f);
                this.HomeButton.SetSize(159f, 142f);
                this.HomeButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.HomeButton.Visible = true;
                this.ScoreLabel.SetPosition(5f, 175f);
                this.ScoreLabel.SetSize(670f, 175f);
                this.ScoreLabel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ScoreLabel.Visible = true;
                this.SfxButton.SetPosition(731f, 198f);
                this.SfxButton.SetSize(159f, 142f);
                this.SfxButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.SfxButton.Visible = true;
                this.MusicButton.SetPosition(731f, 9f);
                this.MusicButton.SetSize(159f, 142f);
                this.MusicButton.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.MusicButton.Visible = true;
                break;
            }
            // Stored last, after every widget has been placed.
            _currentLayoutOrientation = orientation;
        }

        // Update Text
        public void UpdateLanguage()
        {
            // PausedText keeps this text; the constructor replaces ScoreLabel's.
            PausedText.Text = "PAUSED";
            this.ScoreLabel.Text = "10505";
        }

        private void onShowing(object sender, EventArgs e)
        {
            switch(_currentLayoutOrientation) {
            case LayoutOrientation.Vertical:
                break;
            default:
                break;
            }
        }
        
        private void onShown(object sender, EventArgs e)
        {
            switch(_currentLayoutOrientation) {
            case LayoutOrientation.Vertical:
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Only SetWidgetLayout writes this. After construction it holds Horizontal, because the
        /// parameterless InitializeWidget passes that value.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        /// <summary>
        /// Order matters here. InitializeWidget must build the widgets before handlers attach and
        /// before their images are disposed. The icon fields must also be loaded before
        /// RefreshMusicIcon and RefreshSfxIcon assign them.
        /// </summary>
        public PauseDialog() : base(null, null)
        {
            InitializeWidget();

            ResumeButton.ButtonAction += ResumeButtonAction;
            HomeButton.ButtonAction += HomeButtonAction;
            MusicButton.ButtonAction += MusicButtonAction;
            SfxButton.ButtonAction += SfxButtonAction;

            // OnHiding runs on every hide of this dialog, including the one Resume triggers.
            this.Hiding += this.OnHiding;

            musicOn = new ImageAsset("/Application/assets/images/musicOnWhite.png");
            musicOnPressed = new ImageAsset("/Application/assets/images/musicOnPressedWhite.png");
            musicOff = new ImageAsset("/Application/assets/images/musicOffWhite.png");
            musicOffPressed = new ImageAsset("/Application/assets/images/musicOffPressedWhite.png");
            sfxOn = new ImageAsset("/Application/assets/images/sfxOnWhite.png");
            sfxOnPressed = new ImageAsset("/Application/assets/images/sfxOnPressedWhite.png");
            sfxOff = new ImageAsset("/Application/assets/images/sfxOffWhite.png");
            sfxOffPressed = new ImageAsset("/Application/assets/images/sfxOffPressedWhite.png");

            // Setting the icons from the current mute state here makes the dialog match the audio
            // settings kept by MusicSystem and SoundSystem. The images assigned in
            // InitializeWidget are disposed and overwritten straight away.
            MusicButton.CustomImage.BackgroundNormalImage.Dispose();
            MusicButton.CustomImage.BackgroundPressedImage.Dispose();
            SfxButton.CustomImage.BackgroundNormalImage.Dispose();
            SfxButton.CustomImage.BackgroundPressedImage.Dispose();
            RefreshMusicIcon();
            RefreshSfxIcon();

            // The score is read once at construction; nothing in this class updates the label
            // while the dialog is open.
            ScoreLabel.Text = TenByEight.Game.Instance.Board.ScoreBoard.Score.ToString();

            // Replaces the 72-point system fonts from InitializeWidget with a 180-point font
            // loaded from the app's assets. The colour, shadow and centring set there stay.
            PausedText.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 180, FontStyle.Regular);
            ScoreLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 180, FontStyle.Regular);

            // This changes only the normal image, disposing the one set in InitializeWidget. The
            // pressed images set there stay in place.
            ResumeButton.CustomImage.BackgroundNormalImage.Dispose();
            ResumeButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/resume.png");
            HomeButton.CustomImage.BackgroundNormalImage.Dispose();
            HomeButton.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/images/homeDark.png");
        
            // Called only here, so the frame reflects the game mode at the moment the dialog is
            // built.
            RefreshPanelColor();

            // Clears the tilt-drop effect set in InitializeWidget, so HideEffect is null for every
            // later hide.
            HideEffect = null;
        }

        private void ResumeButtonAction(object sender, TouchEventArgs e)
        {
            // Only hides the dialog. Unpausing and the sound happen in OnHiding when the Hiding
            // event fires.
            this.Hide();
        }

        private void HomeButtonAction(object sender, TouchEventArgs e)
        {
            // Tells the confirmation dialog whether the board is in Endless mode.
            bool endless = (TenByEight.Game.Instance.Board.GameMode == GameModes.Endless);
            HomeConfirmation dialog = new HomeConfirmation(endless);

            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);

            // The link back to this dialog is set before Show, so the confirmation has it from the
            // moment it appears.
            dialog.SetPauseDialog(this);
            dialog.Show();
        }

        private void MusicButtonAction(object sender, TouchEventArgs e)
        {
            // Toggles first and refreshes afterwards, so the icon shows the state after the
            // change.
            TenByEight.Support.MusicSystem.Instance.ToggleMusic();
            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);

            RefreshMusicIcon();
        }

        private void SfxButtonAction(object sender, TouchEventArgs e)
        {
            // As with music, the toggle comes before RefreshSfxIcon so the icon matches the new
            // SoundSystem state.
            TenByEight.Support.SoundSystem.Instance.ToggleSfx();
            TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);

            RefreshSfxIcon();
        }

        private void OnHiding(object sender, DialogEventArgs e)
        {
            // When the game is over, the board is left as it is and no sound plays.
            if (!TenByEight.Game.Instance.Board.IsGameOver) {
                TenByEight.Game.Instance.Board.UnpauseGame();
                TenByEight.Support.SoundSystem.Instance.Play("swap.wav", 1f);
            }
        }

        /// <summary>
        /// Assigns the cached assets instead of loading new ones, so repeated toggles reuse the
        /// same images. The normal and pressed images always change together.
        /// </summary>
        private void RefreshMusicIcon()
        {
            if (TenByEight.Support.MusicSystem.Instance.IsMuted()) {
                MusicButton.CustomImage.BackgroundNormalImage = musicOff;
                MusicButton.CustomImage.BackgroundPressedImage = musicOffPressed;

            } else {
                MusicButton.CustomImage.BackgroundNormalImage = musicOn;
                MusicButton.CustomImage.BackgroundPressedImage = musicOnPressed;
            }
        }

        private void RefreshSfxIcon()
        {
            // Reads SoundSystem's mute state, which is separate from MusicSystem's.
            if (TenByEight.Support.SoundSystem.Instance.IsMuted()) {
                SfxButton.CustomImage.BackgroundNormalImage = sfxOff;
                SfxButton.CustomImage.BackgroundPressedImage = sfxOffPressed;

            } else {
                SfxButton.CustomImage.BackgroundNormalImage = sfxOn;
                SfxButton.CustomImage.BackgroundPressedImage = sfxOnPressed;
            }
        }

        /// <summary>
        /// Chooses the frame image from Board.GameMode, which is compared against the GameModes
        /// constants. For a mode other than Endless, Timed or Zen, the image from
        /// InitializeWidget stays and nothing is disposed.
        /// </summary>
        private void RefreshPanelColor()
        {
            switch (TenByEight.Game.Instance.Board.GameMode) {
            case GameModes.Endless:
                ImageBox_1.Image.Dispose();
                ImageBox_1.Image = new ImageAsset("/Application/assets/images/pauseFrameEndless.png");
                break;

            case GameModes.Timed:
                ImageBox_1.Image.Dispose();
                ImageBox_1.Image = new ImageAsset("/Application/assets/images/pauseFrame.png");
                break;

            case GameModes.Zen:
                ImageBox_1.Image.Dispose();
                ImageBox_1.Image = new ImageAsset("/Application/assets/images/pauseFrameZen.png");
                break;
            }
        }

        /// <summary>
        /// Loaded once in the constructor and kept for the dialog's lifetime. RefreshMusicIcon and
        /// RefreshSfxIcon switch between these eight assets without disposing them.
        /// </summary>
        private ImageAsset musicOn;
        private ImageAsset musicOnPressed;
        private ImageAsset musicOff;
        private ImageAsset musicOffPressed;
        private ImageAsset sfxOn;
        private ImageAsset sfxOnPressed;
        private ImageAsset sfxOff;
        private ImageAsset sfxOffPressed;
    }
}
