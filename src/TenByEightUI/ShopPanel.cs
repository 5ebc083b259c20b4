/*
 * Lists unlockable mascots with their prices and lets the player equip one by tapping a row. A
 * mascot counts as affordable when the player's lifetime total score, loaded by RefreshPoints,
 * reaches its price. Equipping does not subtract anything from that total. ListItemUpdator colours
 * and labels each row from the mascot at that index, the current mascot and the points. The tap
 * handler equips the mascot through TenByEight.Mascot, saves options and redraws every row.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	public class ShopPanel : Sce.PlayStation.HighLevel.UI.Panel
	{
		private LayoutOrientation _currentLayoutOrientation;
		private ImageBox ImageBox_1;
		private Label PointsLabel;
		private ListPanel ShopList;
		
		/// <summary>
		/// Total score from saved stats, 0 when none load; compared against each mascot's price.
		/// </summary>
		private uint points;
		
		/// <summary>
		/// Row data, indexed by list position; its Count sets the single section's row count.
		/// </summary>
		private List<MascotItem> mascotItems;
		
		ListSectionCollection sections;
		
		// This method is auto-generated. Please do not modify it.
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		// Use this method when you want to build the widget in different layout orientation
		private void InitializeWidget(LayoutOrientation orientation)
		{
			// create widgets and set properties
			ImageBox_1 = new ImageBox();
			ImageBox_1.Name = "ImageBox_1";
			PointsLabel = new Label();
			PointsLabel.Name = "PointsLabel";
			ShopList = new ListPanel();
			ShopList.Name = "ShopList";
			
			ImageBox_1.Image = new ImageAsset("/Application/assets/images/shopFrame.png");
			PointsLabel.TextColor = new UIColor(0f, 0f, 0f, 1f);
			PointsLabel.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 72, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			PointsLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			PointsLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			ShopList.ScrollBarVisibility = Sce.PlayStation.HighLevel.UI.ScrollBarVisibility.ScrollableVisible;
			ShopList.ShowSection = false;
			// Overridden in the constructor by ListItemCreator, which also hooks the tap handler.
			ShopList.SetListItemCreator(new ListItemCreator(ShopItem.Creator));
			
			this.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			Clip = true;
			AddChildLast(ImageBox_1);
			AddChildLast(PointsLabel);
			AddChildLast(ShopList);
			
			// apply layout with absolute coordinates
			SetWidgetLayout(orientation);
			
			// localize all the text from resource
			UpdateLanguage();
		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical:
				this.SetSize(400f, 780f);
				this.Anchors = Anchors.None;
				
				ImageBox_1.SetPosition(70f, 109f);
				ImageBox_1.SetSize(200f, 200f);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				
				PointsLabel.SetPosition(255f, 29f);
				PointsLabel.SetSize(214f, 36f);
				PointsLabel.Anchors = Anchors.None;
				PointsLabel.Visible = true;
				
				ShopList.SetPosition(-164f, 22f);
				ShopList.SetSize(854f, 400f);
				ShopList.Anchors = Anchors.None;
				ShopList.Visible = true;
				break;
			default:
				this.SetSize(779f, 360f);
				this.Anchors = Anchors.None;
				
				ImageBox_1.SetPosition(0f, 0f);
				ImageBox_1.SetSize(780f, 360f);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				
				PointsLabel.SetPosition(0f, 0f);
				PointsLabel.SetSize(780f, 80f);
				PointsLabel.Anchors = Anchors.None;
				PointsLabel.Visible = true;
				
				ShopList.SetPosition(20f, 87f);
				ShopList.SetSize(740f, 251f);
				ShopList.Anchors = Anchors.None;
				ShopList.Visible = true;
				break;
			}
			
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
			// RefreshPoints overwrites this at the end of the constructor; calling UpdateLanguage
			// afterwards puts this fixed text back.
			PointsLabel.Text = "YOUR TOTAL: 10505";
		}
		
		public void InitializeDefaultEffect()
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		
		public void StartDefaultEffect()
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		
		public ShopPanel()
		{
			
			// Price 0 makes the first two mascots affordable even with no saved score.
			mascotItems = new List<MascotItem>()
			{
				new MascotItem("Drippy", 0, TenByEight.Mascots.Cat), 
				new MascotItem("Tuffy", 0, TenByEight.Mascots.Tuffy),
				new MascotItem("Alien Freak Blue", 1000, TenByEight.Mascots.FreakBlue),
				new MascotItem("Alien Freak Red", 10000, TenByEight.Mascots.FreakRed),
				new MascotItem("Steeley", 30000, TenByEight.Mascots.Steeley),
				new MascotItem("Octopus", 50000, TenByEight.Mascots.Octopus),
				new MascotItem("Stone", 75000, TenByEight.Mascots.Stone),
				new MascotItem("Cloak", 100000, TenByEight.Mascots.Cloak),
				new MascotItem("Robot", 150000, TenByEight.Mascots.Robot),
				new MascotItem("Trackie", 250000, TenByEight.Mascots.Trackie),
				new MascotItem("Manatops", 350000, TenByEight.Mascots.Manatops),
				new MascotItem("Captain Ahab 20XX", 1000000, TenByEight.Mascots.Ahab),
				new MascotItem("The Last Human", 1500000, TenByEight.Mascots.Zig)
			};
			
			
			// Must come before ShopList is used below.
			InitializeWidget();
			
			// One hidden-title section holding every mascot, so row index maps directly to
			// mascotItems.
			sections = new ListSectionCollection{
				new ListSection("", mascotItems.Count),
			};
			ShopList.SetListItemCreator(new ListItemCreator(ListItemCreator));
			ShopList.SetListItemUpdater(new ListItemUpdater(ListItemUpdator));
			
			ShopList.Sections = sections;
			
			PointsLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 90, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			
			// Loads points before rows are drawn, so the affordability checks use the saved score.
			RefreshPoints();
		}
		
		public ShopItem ListItemCreator()
		{
			ShopItem item = new ShopItem();
			// Each created row gets the handler; the handler reads the row's mascotItem, which
			// ListItemUpdator assigns.
			item.TouchEventReceived += new System.EventHandler<TouchEventArgs>(itemButtonTapEventHandler);
			return item;
		}

		public void ListItemUpdator(ListPanelItem item)
		{
			if(item is ShopItem)
			{
				ShopItem li = item as ShopItem;
				li.NameLabel.Text = mascotItems[item.Index].name;
				li.mascotItem = mascotItems[item.Index];
				// The equipped mascot's row gets a green background, and all others are reset to
				// white because rows are restyled on every update.
				if(li.mascotItem.mascotCode == TenByEight.Mascot.Instance.CurrentMascot)
				{
					li.BackgroundColor=new UIColor(125f/255f, 243f/255f, 189f/255f, 1f);
				}else
				{
					li.BackgroundColor=new UIColor(1f, 1f, 1f, 1f);
				}
				// Unaffordable rows are drawn at half opacity.
				if(points >= li.mascotItem.price)
				{
					li.NameLabel.TextColor=new UIColor(0f, 0f, 0f, 1f);
					li.PriceLabel.TextColor=new UIColor(0f, 0f, 0f, 1f);
				}else
				{
					li.NameLabel.TextColor=new UIColor(0f, 0f, 0f, 0.5f);
					li.PriceLabel.TextColor=new UIColor(0f, 0f, 0f, 0.5f);
				}
				
				// Price text by case with 5000 points: the equipped Steeley shows "(30000)
				// EQUIPPED", Alien Freak Blue shows "(1000) tap to equip", Alien Freak Red shows
				// "10000", and a free equipped mascot shows just "EQUIPPED".
				if(li.mascotItem.mascotCode == TenByEight.Mascot.Instance.CurrentMascot)
				{
					if(li.mascotItem.price != 0)
					{
						li.PriceLabel.Text="("+li.mascotItem.price.ToString()+") EQUIPPED";
					}else
					{
						li.PriceLabel.Text="EQUIPPED";
					}
				}else
				{
					
					if(points >= li.mascotItem.price)
					{
						if(li.mascotItem.price != 0)
						{
							li.PriceLabel.Text="("+li.mascotItem.price.ToString()+") tap to equip";
						}else
						{
							li.PriceLabel.Text="tap to equip";
						}
						
					}else
					{
						li.PriceLabel.Text=""+li.mascotItem.price.ToString();
					}
				}
				
				
			}
		}
		
		//Tap things
		private void itemButtonTapEventHandler(object sender, TouchEventArgs e)
		{
			// Acts only on the touch-up event, so a single tap triggers once rather than on press
			// and release.
			if(sender is ShopItem && e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Up)
			{				
				//Check if points are enough
				
				ShopItem li = sender as ShopItem;
				
				// The price is only a threshold; points are not reduced, so any number of mascots
				// at or below the total can be equipped.
				if(points >= li.mascotItem.price)
				{
					// The success sound plays only when switching, but re-tapping the equipped
					// mascot still reloads and saves it.
					if(li.mascotItem.mascotCode != TenByEight.Mascot.Instance.CurrentMascot)
					{
						TenByEight.Support.SoundSystem.Instance.Play("starchain.wav", 1.0f);
					}
					
					TenByEight.Mascot.Instance.LoadMascot(li.mascotItem.mascotCode);
					TenByEight.DataManager.SaveOptions();
					// Redraws all rows so the highlight and EQUIPPED label move to the new mascot.
					ShopList.UpdateItems();
				}else
				{
					TenByEight.Support.SoundSystem.Instance.Play("miss.wav", 1.0f);
				}
				
				
				
			}
			
		}
		
		private void RefreshPoints()
		{
			// Reads the lifetime totalScore; it is only called from the constructor, so points
			// stay as loaded while the panel exists.
			TenByEight.ProfileSaveData profile = TenByEight.DataManager.LoadStats();
			
			points = 0;
			
			if(profile != null)
			{
				points = profile.totalScore;
			}
			
			PointsLabel.Text=points.ToString();
			
		}
		
	}
	
	public class MascotItem
	{
		public string name;
		public uint price;
		public int mascotCode;
		
		public MascotItem(string mascotName, uint mascotPrice, int code)
		{
			name = mascotName;
			price = mascotPrice;
			mascotCode = code;
		}
	}
}
