/*
 * Builds one list-panel row from three labels and two image boxes. The constructor calls
 * InitializeWidget, which creates the children, gives them black text and 25-point system fonts,
 * adds them, lays them out as a horizontal row and fills in placeholder text. The constructor then
 * switches all three labels to a 60-point font from the app's assets. Callers set real text and
 * images through the public label and icon properties, and SetWidgetLayout can rearrange the same
 * children into a vertical layout.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	public class ProfileItem : ListPanelItem
	{
        /// <summary>
        /// Child widgets created in InitializeWidget; the public properties below return these same
        /// instances.
        /// </summary>
        private Label Description;
        private Label Number;
        private ImageBox LeftImage;
        private ImageBox RightImage;
        private Label DescriptionB;

        public Label DescriptionLabel
        {
            get { return Description; }
            set { Description = value; }
        }

        public Label DescriptionBLabel
        {
            get { return DescriptionB; }
            set { DescriptionB = value; }
        }

        public Label NumberLabel
        {
            get { return Number; }
            set { Number = value; }
        }

        public ImageBox LeftIcon
        {
            get { return LeftImage; }
            set { LeftImage = value; }
        }

        public ImageBox RightIcon
        {
            get { return RightImage; }
            set { RightImage = value; }
        } 

        /// <summary>
        /// Last orientation given to SetWidgetLayout, read by the two effect methods.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        private void InitializeWidget()
        {
            // The constructor comes through here, so every item starts in the horizontal layout.
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        private void InitializeWidget(LayoutOrientation orientation)
        {

            // All five children must exist before the property setup below and before
            // SetWidgetLayout positions them.
            Description = new global::Sce.PlayStation.HighLevel.UI.Label();
            Number = new global::Sce.PlayStation.HighLevel.UI.Label();
            LeftImage = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
            RightImage = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
            DescriptionB = new global::Sce.PlayStation.HighLevel.UI.Label();

            // 
            // Description
            // 
            Description.Name = "Description";
            // Opaque black text: red, green and blue 0, alpha 1.
            Description.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            // A 25-point system font, which the constructor later replaces with a 60-point font
            // from the app's assets.
            Description.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, 25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // Character line breaking lets a long string wrap between any two characters, not only
            // at spaces.
            Description.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
            // 
            // Number
            // 
            Number.Name = "Number";
            Number.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            Number.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, 25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            Number.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
            // Right alignment puts the number's end at the label's right edge, which in the
            // horizontal layout is 190 + 569 = 759, just inside the 780-wide row.
            Number.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Right;
            // 
            // LeftImage
            // 
            LeftImage.Name = "LeftImage";
            // Left empty until a caller assigns an image through LeftIcon.
            LeftImage.Image = null;
            // 
            // RightImage
            // 
            RightImage.Name = "RightImage";
            RightImage.Image = null;
            // 
            // DescriptionB
            // 
            DescriptionB.Name = "DescriptionB";
            DescriptionB.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            DescriptionB.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, 25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            DescriptionB.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;


            // A zero alpha leaves the row's own background transparent.
            this.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 0.0f);
            // Children are appended in this order, which is also the order they are stacked in
            // when drawn.
            AddChildLast(Description);
            AddChildLast(Number);
            AddChildLast(LeftImage);
            AddChildLast(RightImage);
            AddChildLast(DescriptionB);

            // Runs after the children are added so their sizes, positions and visibility are set,
            // and records the orientation.
            SetWidgetLayout(orientation);

            //Update the language
            UpdateLanguage();


        }

        /// <summary>
        /// Any orientation other than Vertical takes the default branch, which is the 780 by 70 row
        /// layout.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    // The vertical case makes the item 70 wide by 780 tall, places the children at
                    // separate coordinates and shows both 200-square images.
                    this.SetSize(70.0f, 780.0f);
                    this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    Description.SetPosition(53.0f, 16.0f);
                    Description.SetSize(214.0f, 36.0f);
                    Description.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    Description.Visible = true;
                    Number.SetPosition(439.0f, 16.0f);
                    Number.SetSize(214.0f, 36.0f);
                    Number.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    Number.Visible = true;
                    LeftImage.SetPosition(172.0f, -69.0f);
                    LeftImage.SetSize(200.0f, 200.0f);
                    LeftImage.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    LeftImage.Visible = true;
                    RightImage.SetPosition(380.0f, -60.0f);
                    RightImage.SetSize(200.0f, 200.0f);
                    RightImage.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    RightImage.Visible = true;
                    DescriptionB.SetPosition(160.0f, 20.0f);
                    DescriptionB.SetSize(214.0f, 36.0f);
                    DescriptionB.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    DescriptionB.Visible = true;
                    break;
                default:
                    // In the row, Description spans x 0 to 580 and DescriptionB spans x 146 to
                    // 560, so the two labels overlap.
                    this.SetSize(780.0f, 70.0f);
                    this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    Description.SetPosition(0.0f, 0.0f);
                    Description.SetSize(580.0f, 70.0f);
                    Description.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    Description.Visible = true;
                    Number.SetPosition(190.0f, 0.0f);
                    Number.SetSize(569.0f, 70.0f);
                    Number.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    Number.Visible = true;
                    // A 65-square image at y 2 sits inside the 70-high row and ends at y 67.
                    LeftImage.SetPosition(75.0f, 2.0f);
                    LeftImage.SetSize(65.0f, 65.0f);
                    LeftImage.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    LeftImage.Visible = true;
                    RightImage.SetPosition(694.0f, 2.0f);
                    RightImage.SetSize(65.0f, 65.0f);
                    RightImage.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    // The right icon stays hidden in the row layout even after an image is
                    // assigned.
                    RightImage.Visible = false;
                    DescriptionB.SetPosition(146.0f, 0.0f);
                    DescriptionB.SetSize(414.0f, 70.0f);
                    DescriptionB.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    DescriptionB.Visible = true;
                    break;
            }

            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Update language
        /// </summary>
        public void UpdateLanguage()
        {
            // Fixed English placeholder strings; callers overwrite them through DescriptionLabel,
            // NumberLabel and DescriptionBLabel.
            Description.Text = "total points";
            Number.Text = "a million";
            DescriptionB.Text = "label";
        }

        /// <summary>
        /// Initial setup for default effect
        /// </summary>
        public void InitializeDefaultEffect()
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Horizontal:
                    return;
                case LayoutOrientation.Vertical:
                    return;
            }
        }

        /// <summary>
        /// Play the default effect
        /// </summary>
        public void StartDefaultEffect()
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Horizontal:
                    return;
                case LayoutOrientation.Vertical:
                    return;
            }
        }
        
        /// <summary>
        /// Static factory typed as ListPanelItem so it can be passed where a creator delegate is
        /// expected.
        /// </summary>
        public static ListPanelItem Creator() {
           return new ProfileItem();	
        }
        
        public ProfileItem()
        {
            // Must come first, because the fonts below are set on the labels that InitializeWidget
            // creates.
            InitializeWidget();
            // Each label gets its own UIFont object for the same 60-point file font, replacing the
            // 25-point system fonts.
            Description.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            DescriptionB.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            Number.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
        }
	}
}
