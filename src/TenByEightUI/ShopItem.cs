/*
 * One row of a shop list panel: the item's name on the left and its price right-aligned, both in a
 * large font set by the constructor. InitializeWidget creates the two labels and lays them out.
 * The static Creator returns a new row as a ListPanelItem, for use as an item factory. The two
 * effect methods do nothing in either orientation.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	public class ShopItem : ListPanelItem
	{
		/// <summary>
		/// Link to the item's data; it is not set anywhere in this class.
		/// </summary>
		public MascotItem mascotItem;

		public ShopItem() : base()
		{
			InitializeWidget();

			NameLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, FontStyle.Regular);
			PriceLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 60, FontStyle.Regular);

			// Lets the row receive touches that land on its child labels.
			HookChildTouchEvent = true;
		}
		
		private void InitializeWidget ()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget (LayoutOrientation orientation)
		{
			#region Create widgets
			ItemName = new Label ();
			ItemPrice = new Label ();
			#endregion Create widgets
			
			#region Setup widgets
			ItemName.Name = "ItemName";
			ItemName.TextColor = new UIColor (0f, 0f, 0f, 1f);
			ItemName.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			ItemName.LineBreak = LineBreak.Character;
			
			ItemPrice.Name = "ItemPrice";
			ItemPrice.TextColor = new UIColor (0f, 0f, 0f, 1f);
			ItemPrice.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			ItemPrice.LineBreak = LineBreak.Character;
			ItemPrice.HorizontalAlignment = HorizontalAlignment.Right;
			
			this.BackgroundColor = new UIColor (0f, 0f, 0f, 0f);
			this.AddChildLast(ItemName);
			this.AddChildLast(ItemPrice);
			#endregion Setup widgets
			
			#region Setup Layout
			SetWidgetLayout (orientation);
			#endregion
			
			//Update language
			UpdateLanguage ();
		}
		
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation)
			{
			case LayoutOrientation.Vertical:
				this.SetSize (100.0f, 740.0f);
				this.Anchors = Anchors.None;
				ItemName.SetPosition (126f, 24f);
				ItemName.SetSize (214f, 36f);
				ItemName.Anchors = Anchors.None;
				ItemName.Visible = true;
				ItemPrice.SetPosition (450f, 40f);
				ItemPrice.SetSize (214f, 36f);
				ItemPrice.Anchors = Anchors.None;
				ItemPrice.Visible = true;
				break;
			default:
				// In landscape the name box (10 to 450) overlaps the price box (320 to 720); the
				// price is right-aligned, so its text sits at the far end of the row.
				this.SetSize (740.0f, 100.0f);
				this.Anchors = Anchors.None;
				ItemName.SetPosition (10f, 0f);
				ItemName.SetSize (440f, 100f);
				ItemName.Anchors = Anchors.None;
				ItemName.Visible = true;
				ItemPrice.SetPosition (320f, 0f);
				ItemPrice.SetSize (400f, 100f);
				ItemPrice.Anchors = Anchors.None;
				ItemPrice.Visible = true;
				break;
			}
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage ()
		{
			// Both labels show "label" until their text is set through NameLabel and PriceLabel.
			ItemName.Text = "label";
			ItemPrice.Text = "label";
		}
		
		public void InitializeDefaultEffect ()
		{
			switch (_currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		
		public void StartDefaultEffect ()
		{
			switch (_currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		
		public static ListPanelItem Creator ()
		{
			return new ShopItem ();
		}
		
		#region Accessors
		
		/// <summary>
		/// Exposes the inner labels for setting text and fonts; the setters only swap the field and
		/// do not add the new label to the row.
		/// </summary>
		public Label NameLabel {
			get {
				return ItemName;
			}
			set {
				ItemName = value;
			}
		}
		
		public Label PriceLabel {
			get {
				return ItemPrice;
			}
			set {
				ItemPrice = value;
			}
		}
		
		#endregion
		
		private Label ItemName;
		private Label ItemPrice;
		private LayoutOrientation _currentLayoutOrientation;
	}
}
