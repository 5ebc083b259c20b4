/*
 * Builds an options panel with a framed title and two image buttons that toggle music and sound
 * effects. The constructor first runs InitializeWidget, which creates the child widgets, styles
 * them, adds them to the panel, applies the horizontal layout and sets the title text. It then
 * attaches the button handlers, loads the on and off image pairs, and sets each button's images
 * from the current mute state. Each press toggles the shared MusicSystem or SoundSystem instance,
 * requests a swap sound and refreshes that button's images. The panel stores the orientation last
 * applied, and the effect methods branch on it.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using static TenByEight.Support;

namespace TenByEightUI
{
    public class OptionsPanel : Panel
    {

        #region Fields

        private ImageBox ImageBox_1;
        private Label Label_1;
        private Button MusicButton;
        private Button SfxButton;
        /// <summary>
        /// Set only at the end of SetWidgetLayout and read by InitializeDefaultEffect and
        /// StartDefaultEffect.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        /// <summary>
        /// Image pairs that the refresh methods assign to the buttons. The constructor loads them
        /// after InitializeWidget and before the first refresh calls, so the refreshes never assign
        /// unloaded fields.
        /// </summary>
        private ImageAsset musicOn;
        private ImageAsset musicOnPressed;
        private ImageAsset musicOff;
        private ImageAsset musicOffPressed;

        private ImageAsset sfxOn;
        private ImageAsset sfxOnPressed;
        private ImageAsset sfxOff;
        private ImageAsset sfxOffPressed;

        #endregion

        /// <summary>
        /// Parameterless overload that builds the panel with the horizontal layout.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        private void InitializeWidget(LayoutOrientation orientation)
        {
            ImageBox_1 = new ImageBox();
            ImageBox_1.Name = "ImageBox_1";
            Label_1 = new Label();
            Label_1.Name = "Label_1";
            MusicButton = new Button();
            MusicButton.Name = "MusicButton";
            SfxButton = new Button();
            SfxButton.Name = "SfxButton";

            ImageBox_1.Image = new ImageAsset("/Application/assets/images/optionsFrame.png");
            Label_1.TextColor = new UIColor(0.9647059f, 0.6392157f, 0.2313726f, 1.0f);
            Label_1.Font = new UIFont(FontAlias.System, 72, FontStyle.Regular);
            Label_1.LineBreak = LineBreak.Character;
            Label_1.HorizontalAlignment = HorizontalAlignment.Center;
            Label_1.TextShadow = new TextShadowSettings() {
                Color = new UIColor(0.5019608f, 0.5019608f, 0.5019608f, 0.4980392f),
                HorizontalOffset = 2.0f,
                VerticalOffset = 2.0f,
             };
            MusicButton.IconImage = null;
            MusicButton.Style = ButtonStyle.Custom;
            // These starting images are replaced during construction, when RefreshMusicIcon picks
            // the on or off pair from MusicSystem.
            MusicButton.CustomImage = new CustomButtonImageSettings() {
                BackgroundNormalImage = new ImageAsset("/Application/assets/images/musicOn8.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/images/musicOnPressed.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
             };
            SfxButton.IconImage = null;
            SfxButton.Style = ButtonStyle.Custom;
            SfxButton.CustomImage = new CustomButtonImageSettings() {
                BackgroundNormalImage = new ImageAsset("/Application/assets/images/sfxOn8.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/images/sfxOnPressed.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
             };

            // The alpha of 0 makes the grey fill fully transparent, so only the frame image shows
            // as the panel's backdrop.
            BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
            Clip = true;

            // The frame is added first, so the label and buttons come after it among the children.
            AddChildLast(ImageBox_1);
            AddChildLast(Label_1);
            AddChildLast(MusicButton);
            AddChildLast(SfxButton);

            // The widgets must already exist here, because SetWidgetLayout positions each of them
            // through its field.
            SetWidgetLayout(orientation);
            UpdateLanguage();
        }

        /// <summary>
        /// Any value other than Vertical uses the default branch, which is the horizontal layout.
        /// There the panel is 779 by 360, the frame fills it, and the two 159-wide buttons sit at x
        /// 160 and 460. The music button's right edge is at 319, which leaves a 141-pixel gap
        /// before the sfx button.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    this.SetSize(400.0f, 780.0f);
                    this.Anchors = Anchors.None;
                    ImageBox_1.SetPosition(-8.0f, 160.0f);
                    ImageBox_1.SetSize(200.0f, 200.0f);
                    ImageBox_1.Anchors = Anchors.None;
                    ImageBox_1.Visible = true;
                    Label_1.SetPosition(196.0f, 66.0f);
                    Label_1.SetSize(214.0f, 36.0f);
                    Label_1.Anchors = Anchors.None;
                    Label_1.Visible = true;
                    MusicButton.SetPosition(86.0f, 210.0f);
                    MusicButton.SetSize(214.0f, 56.0f);
                    MusicButton.Anchors = Anchors.None;
                    MusicButton.Visible = true;
                    SfxButton.SetPosition(437.0f, 219.0f);
                    SfxButton.SetSize(214.0f, 56.0f);
                    SfxButton.Anchors = Anchors.None;
                    SfxButton.Visible = true;
                    break;

                default:
                    this.SetSize(779.0f, 360.0f);
                    this.Anchors = Anchors.None;
                    ImageBox_1.SetPosition(0.0f, 0.0f);
                    ImageBox_1.SetSize(779.0f, 360.0f);
                    ImageBox_1.Anchors = Anchors.None;
                    ImageBox_1.Visible = true;
                    Label_1.SetPosition(0.0f, 0.0f);
                    Label_1.SetSize(780.0f, 139.0f);
                    Label_1.Anchors = Anchors.None;
                    Label_1.Visible = true;
                    MusicButton.SetPosition(160.0f, 180.0f);
                    MusicButton.SetSize(159.0f, 142.0f);
                    MusicButton.Anchors = Anchors.None;
                    MusicButton.Visible = true;
                    SfxButton.SetPosition(460.0f, 180.0f);
                    SfxButton.SetSize(159.0f, 142.0f);
                    SfxButton.Anchors = Anchors.None;
                    SfxButton.Visible = true;
                    break;
            }

            // Stored after the widgets are placed, so the effect methods see the orientation that
            // was actually applied.
            _currentLayoutOrientation = orientation;
        }

        public void UpdateLanguage()
        {
            Label_1.Text = "OPTIONS";
        }

        public void InitializeDefaultEffect()
        {
            switch (_currentLayoutOrientation)
            {                
                case LayoutOrientation.Vertical:
                    break;
            }
        }

        public void StartDefaultEffect()
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    break;
            }
        }

        #region Constructors/Destructors

        /// <summary>
        /// Order matters here. InitializeWidget creates the buttons before the handlers are
        /// attached, and the eight assets load before the refresh calls read them.
        /// </summary>
        public OptionsPanel() {
            InitializeWidget();
            MusicButton.ButtonAction += MusicButtonAction;
            SfxButton.ButtonAction += SfxButtonAction;

            musicOn = new ImageAsset("/Application/assets/images/musicOn.png");
            musicOnPressed = new ImageAsset("/Application/assets/images/musicOnPressed.png");
            musicOff = new ImageAsset("/Application/assets/images/musicOff.png");
            musicOffPressed = new ImageAsset("/Application/assets/images/musicOffPressed.png");
            sfxOn = new ImageAsset("/Application/assets/images/sfxOn.png");
            sfxOnPressed = new ImageAsset("/Application/assets/images/sfxOnPressed.png");
            sfxOff = new ImageAsset("/Application/assets/images/sfxOff.png");
            sfxOffPressed = new ImageAsset("/Application/assets/images/sfxOffPressed.png");

            RefreshMusicIcon();
            RefreshSfxIcon();

            // Runs after InitializeWidget, so this 120-point font file replaces the 72-point
            // system font set there.
            this.Label_1.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 120, FontStyle.Regular);
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Toggles music, then asks for the menu track through PlayNoClobber only when the toggle
        /// left music unmuted.
        /// </summary>
        private void MusicButtonAction(object sender, TouchEventArgs e)
        {
            MusicSystem.Instance.ToggleMusic();

            if (!MusicSystem.Instance.IsMuted()) {
                MusicSystem.Instance.PlayNoClobber("MenuByEight.mp3");
            }

            // The icon refresh comes last, so it reads the mute state that ToggleMusic just set.
            SoundSystem.Instance.Play("swap.wav", 1.0f);

            RefreshMusicIcon();
        }

        private void SfxButtonAction(object sender, TouchEventArgs e)
        {
            // The toggle happens before Play, so the swap sound is requested under the new sfx
            // setting, and the refresh then shows that setting.
            SoundSystem.Instance.ToggleSfx();
            SoundSystem.Instance.Play("swap.wav", 1.0f);
			RefreshSfxIcon();
        }

        #endregion

        /// <summary>
        /// Picks the image pair from MusicSystem's current IsMuted result rather than a local flag.
        /// A change made elsewhere therefore shows up on the next refresh.
        /// </summary>
        private void RefreshMusicIcon() 
        {
            if (MusicSystem.Instance.IsMuted()) {
                MusicButton.CustomImage.BackgroundNormalImage = musicOff;
                MusicButton.CustomImage.BackgroundPressedImage = musicOffPressed;
            } else {
                MusicButton.CustomImage.BackgroundNormalImage = musicOn;
                MusicButton.CustomImage.BackgroundPressedImage = musicOnPressed;
            }
        }

        /// <summary>
        /// Mirrors RefreshMusicIcon for SoundSystem. While muted, both the normal and the pressed
        /// images use the off pair.
        /// </summary>
        private void RefreshSfxIcon()
        {
            if (SoundSystem.Instance.IsMuted()) {
                SfxButton.CustomImage.BackgroundNormalImage = sfxOff;
                SfxButton.CustomImage.BackgroundPressedImage = sfxOffPressed;
            } else {
                SfxButton.CustomImage.BackgroundNormalImage = sfxOn;
                SfxButton.CustomImage.BackgroundPressedImage = sfxOnPressed;
            }
        }
    }
}
