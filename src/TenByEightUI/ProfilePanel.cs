/*
 * Shows a scrollable list of the player's saved statistics inside a framed panel. The constructor
 * builds four parallel per-row lists (description, second description line, left-icon code and
 * value text) and a section collection whose counts add up to the same 34 rows, then loads the
 * saved stats. RefreshStats reloads the profile and PopulateValueList rebuilds the value strings
 * in a fixed order. When the list updates a row, ListItemUpdator uses the row index to look up all
 * four lists. It also picks tile icons, including a favorite-colour icon worked out from tile
 * counts.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	public class ProfilePanel : Sce.PlayStation.HighLevel.UI.Panel
	{
		/// <summary>
		/// Recorded by SetWidgetLayout and read by the effect methods to choose a branch.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		private ImageBox ImageBox_1;
		private Label ProfileLabel;
		private ListPanel ProfileList;
		
		//Values
		List<string> listItemDescriptionStr;
		/// <summary>
		/// Second line of text for each row, aligned by index with listItemDescriptionStr; most
		/// entries are empty, for rows that only need one line.
		/// </summary>
		List<string> listItemDescriptionBStr;
		/// <summary>
		/// Per-row left-icon code, checked in ListItemUpdator against the Star and Danger tile type
		/// constants; any other value hides the left icon.
		/// </summary>
		List<int> leftImage;
		/// <summary>
		/// Value text per row, filled by PopulateValueList; it starts empty, so it holds no rows
		/// until the first RefreshStats.
		/// </summary>
		List<string> listItemNumberStr;
		
		/// <summary>
		/// Row counts per section (11 + 10 + 9 + 4 = 34) must match the length of every per-row
		/// list, or a row index will run past the end of one of them.
		/// </summary>
		ListSectionCollection sections;
		ImageAsset starIcon;
		ImageAsset stoneIcon;
		ImageAsset circleIcon;
		ImageAsset squareIcon;
		ImageAsset triangleIcon;
		ImageAsset crossIcon;
		
		/// <summary>
		/// Loaded by RefreshStats and never null afterwards; PopulateValueList and FavoriteColor
		/// read it directly.
		/// </summary>
		TenByEight.ProfileSaveData profile;
		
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
			ProfileLabel = new Label();
			ProfileLabel.Name = "ProfileLabel";
			ProfileList = new ListPanel();
			ProfileList.Name = "ProfileList";
			
			ImageBox_1.Image = new ImageAsset("/Application/assets/images/profileFrame.png");
			ProfileLabel.TextColor = new UIColor(0.16862746f, 0.6039216f, 0.8784314f, 1f);
			ProfileLabel.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 72, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			ProfileLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			ProfileLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			ProfileLabel.TextShadow = new Sce.PlayStation.HighLevel.UI.TextShadowSettings{Color=new UIColor(0.5019608f, 0.5019608f, 0.5019608f, 0.49803922f), HorizontalOffset=2f, VerticalOffset=2f};
			ProfileList.ScrollBarVisibility = Sce.PlayStation.HighLevel.UI.ScrollBarVisibility.Visible;
			ProfileList.ShowItemBorder = false;
			ProfileList.ShowSection = false;
			ProfileList.ShowEmptySection = false;
			// The constructor replaces this creator with ListItemCreator and adds an updater.
			ProfileList.SetListItemCreator(new ListItemCreator(ProfileItem.Creator));
			
			this.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			// Clips children to the panel bounds, which matters in the vertical layout where the
			// list is 854 wide inside a 400-wide panel.
			Clip = true;
			AddChildLast(ImageBox_1);
			AddChildLast(ProfileLabel);
			AddChildLast(ProfileList);
			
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
				
				ImageBox_1.SetPosition(120f, 100f);
				ImageBox_1.SetSize(200f, 200f);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				
				ProfileLabel.SetPosition(246f, 42f);
				ProfileLabel.SetSize(214f, 36f);
				ProfileLabel.Anchors = Anchors.None;
				ProfileLabel.Visible = true;
				
				ProfileList.SetPosition(-8f, 124f);
				ProfileList.SetSize(854f, 400f);
				ProfileList.Anchors = Anchors.None;
				ProfileList.Visible = true;
				break;
			default:
				this.SetSize(779f, 360f);
				this.Anchors = Anchors.None;
				
				ImageBox_1.SetPosition(0f, 0f);
				ImageBox_1.SetSize(780f, 360f);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				
				ProfileLabel.SetPosition(0f, 0f);
				ProfileLabel.SetSize(780f, 117f);
				ProfileLabel.Anchors = Anchors.None;
				ProfileLabel.Visible = false;
				
				ProfileList.SetPosition(20f, 20f);
				ProfileList.SetSize(740f, 320f);
				ProfileList.Anchors = Anchors.None;
				ProfileList.Visible = true;
				break;
			}
			
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
			// The label is hidden in the default horizontal layout, so this text only shows in the
			// vertical one.
			ProfileLabel.Text = "PROFILE";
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
		
		//Models data
		
		public void PopulateValueList()
		{
			// Clearing first lets RefreshStats run repeatedly without appending a second copy of
			// the 34 values.
			listItemNumberStr.Clear();
			listItemNumberStr.Add(profile.totalScore.ToString());
			listItemNumberStr.Add(profile.totalTiles.ToString());
			listItemNumberStr.Add(FormatTime(profile.totalTime));
			// Row 3 gets no number; ListItemUpdator shows the favorite-colour icon on that row
			// instead.
			listItemNumberStr.Add("");
			listItemNumberStr.Add(profile.longestChain.ToString()+" tiles");
			listItemNumberStr.Add(profile.starsCleared.ToString());
			listItemNumberStr.Add(profile.starsGenerated.ToString());
			listItemNumberStr.Add(profile.twentyChains.ToString());
			listItemNumberStr.Add(profile.fiftyChains.ToString());
			listItemNumberStr.Add(profile.sixtyChains.ToString());
			listItemNumberStr.Add(profile.eightyChains.ToString());
			
			//Endless Mode
			listItemNumberStr.Add("");
			listItemNumberStr.Add(profile.endless_highScore.ToString());
			// The longest game is floored to whole seconds, so 12.7 shows as "12 seconds".
			listItemNumberStr.Add(Sce.PlayStation.Core.FMath.Floor(profile.endless_longestGame).ToString()+" seconds");
			listItemNumberStr.Add(profile.endless_longestChain.ToString()+" tiles");
			listItemNumberStr.Add(profile.endless_mostStarsInChain.ToString());
			listItemNumberStr.Add(profile.endless_starsCleared.ToString());
			listItemNumberStr.Add(profile.endless_stonesDestroyed.ToString());
			listItemNumberStr.Add(profile.endless_tilesCleared.ToString());
			listItemNumberStr.Add(FormatTime(profile.endless_totalTime));
			listItemNumberStr.Add(profile.endless_totalPoints.ToString());
			
			//Timed Mode
			listItemNumberStr.Add("");
			listItemNumberStr.Add(profile.timed_highScore.ToString());
			listItemNumberStr.Add(profile.timed_longestChain.ToString()+" tiles");
			listItemNumberStr.Add(profile.timed_mostStarsInChain.ToString());
			listItemNumberStr.Add(profile.timed_mostStarsInGame.ToString());
			listItemNumberStr.Add(profile.timed_mostTiles.ToString());
			listItemNumberStr.Add(profile.timed_tilesCleared.ToString());
			listItemNumberStr.Add(profile.timed_roundsPlayed.ToString());
			listItemNumberStr.Add(profile.timed_totalPoints.ToString());
			
			//Zen Mode
			listItemNumberStr.Add("");
			listItemNumberStr.Add(profile.zen_totalPoints.ToString());
			listItemNumberStr.Add(FormatTime(profile.zen_totalTime));
			listItemNumberStr.Add(profile.zen_longestChain.ToString()+" tiles");
		}
		
		//List item info
		
		public ProfilePanel()
		{
			//Descriptions and descriptionBs
			listItemDescriptionStr = new List<string>{
				"Total points", "Total tiles cleared", "Total time played", "Your favorite color", "Longest chain","Total", "Total", "20-49 tile chains", "50-59 tile chains", "60-79 tile chains", "80-tile chains",
				"        ENDLESS MODE","High score","Longest game","Longest chain","Most","Total","Total","Total tiles cleared","Total time spent playing", "Total points earned",
				"        TIMED MODE","High score","Longest chain","Most","Most","Most tiles cleared in one game","Total tiles cleared","Total rounds completed","Total points earned","        ZEN MODE",
				"Total points earned","Amount of time spent","Longest chain"
			};
			
			// Descriptions above and these second lines are read as one flat index sequence; the
			// source rows are not split by section (the ZEN MODE heading closes the third row),
			// and only the overall order must match PopulateValueList.
			listItemDescriptionBStr = new List<string>{
				"",
				"",
				"",
				"",
				"",
				"used",
				"generated",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"used in one chain",
				"used",
				"destroyed",
				"",
				"",
				"",
				"",
				"",
				"",
				"used in one chain",
				"used in one game",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				""
			};
			
			//Left image id code
			leftImage = new List<int>{
				-1, -1, -1, -1, -1, 1, 1, -1, -1, -1, -1, -1, -1, -1, -1,
				1, 1, 0, -1, -1, -1, -1, -1, -1,
				1, 1, -1, -1, -1, -1, -1, -1, -1, -1
			};
			
			//Numbers going to display
			listItemNumberStr = new List<string>{
			};
			
			// An empty title on the first section, since ShowSection is false and headings come
			// from description rows instead.
			sections = new ListSectionCollection{
				new ListSection("", 11),
				new ListSection("Endless Mode", 10),
				new ListSection("Timed Mode", 9),
				new ListSection("Zen Mode", 4)
			};
			
			// Icons are loaded once here and shared by every list row.
			starIcon = new ImageAsset("/Application/assets/images/starTileIcon.png");
			stoneIcon = new ImageAsset("/Application/assets/images/stoneTileIcon.png");
			circleIcon = new ImageAsset("/Application/assets/images/circleTileIcon.png");
			squareIcon = new ImageAsset("/Application/assets/images/squareTileIcon.png");
			triangleIcon = new ImageAsset("/Application/assets/images/triangleTileIcon.png");
			crossIcon = new ImageAsset("/Application/assets/images/crossTileIcon.png");
			
			// Must run before the calls below, because it creates ProfileList and ProfileLabel.
			InitializeWidget();
			// Overrides the ProfileItem.Creator set in InitializeWidget.
			ProfileList.SetListItemCreator(new Sce.PlayStation.HighLevel.UI.ListItemCreator(ListItemCreator));
			ProfileList.SetListItemUpdater(new Sce.PlayStation.HighLevel.UI.ListItemUpdater(ListItemUpdator));
			ProfileList.Sections = sections;
			
			// Replaces the 72-point system font set in InitializeWidget.
			ProfileLabel.Font = new UIFont("/Application/assets/fonts/steelfish.ttf", 120, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			
			// Runs last, after all per-row lists exist; PopulateValueList calls Clear on
			// listItemNumberStr, which would fail if the list were still null.
			RefreshStats();

		}
		
		private ProfileItem ListItemCreator()
		{
			return new ProfileItem();
		}
		
		private void ListItemUpdator(ListPanelItem item)
		{
			if(item is ProfileItem)
			{
				ProfileItem li = item as ProfileItem;
				// The same item.Index is used for all four per-row lists, so they must stay equal
				// in length and order.
				li.DescriptionLabel.Text = listItemDescriptionStr[item.Index];
				li.DescriptionBLabel.Text = listItemDescriptionBStr[item.Index];
				li.NumberLabel.Text = listItemNumberStr[item.Index];
				
				//Left id stuff
				if(leftImage[item.Index] == TenByEight.TileTypes.Star)
				{
					// The left icon is shown only for the two matched codes.
					li.LeftIcon.Image = starIcon;
					li.LeftIcon.Visible = true;
				}
				else if(leftImage[item.Index] == TenByEight.TileTypes.Danger)
				{
					li.LeftIcon.Image = stoneIcon;
					li.LeftIcon.Visible = true;
				}else
				{
					li.LeftIcon.Visible = false;
				}
				
				//Right id stuff
				if(item.Index == 3)
				{
					// Only row 3 uses the right icon; when no colour tiles have been counted,
					// FavoriteColor returns null and the icon is hidden.
					ImageAsset favoriteColor=FavoriteColor();
					if(favoriteColor != null)
					{
						li.RightIcon.Image = favoriteColor;
						li.RightIcon.Visible = true;
					}else
					{
						li.RightIcon.Visible = false;
					}
				}else
				{
					li.RightIcon.Visible = false;
				}
			}
		}
		
		public void RefreshStats()
		{
			// When no saved stats are found, a fresh ProfileSaveData is used so every value
			// formats from its default.
			profile = TenByEight.DataManager.LoadStats();
			
			if(profile == null)
			{
				profile = new TenByEight.ProfileSaveData();
			}
			
			// Rebuilds only the value strings; descriptions and icon codes stay fixed.
			PopulateValueList();
			
		}
		
		//Format time
		public string FormatTime(float seconds)
		{
			// Only hours, minutes and seconds are shown; whole days count as hours, so 90000
			// seconds (25 h) shows as "25:00:00".
			TimeSpan t = TimeSpan.FromSeconds(seconds);

			// Hours come from the truncated TotalHours, and Minutes and Seconds are components, so
			// 3725.9 seconds shows as "01:02:05".
			return string.Format("{0:D2}:{1:D2}:{2:D2}", 
			                (int)t.TotalHours, 
			                t.Minutes, 
			                t.Seconds);
			
		}
		
		public ImageAsset FavoriteColor()
		{
			// All four counts zero means there is no favorite, and null tells the caller to hide
			// the icon.
			if(profile.crosses==0 && profile.squares==0 && profile.circles==0 && profile.triangles==0)
			{
				return null;
			}
			
			// Circles win by default, and each later count must be strictly greater to take over.
			// With circles 5, crosses 5, squares 3 and triangles 2, the result stays Circle, so
			// ties go to the earlier-checked colour.
			int favorite = TenByEight.TileTypes.Circle;
			uint best = profile.circles;
			
			if(profile.crosses > best) { favorite = TenByEight.TileTypes.X; best = profile.crosses; }
			if(profile.squares > best) { favorite = TenByEight.TileTypes.Square; best = profile.squares; }
			// As the last comparison, best no longer needs updating.
			if(profile.triangles > best) favorite = TenByEight.TileTypes.Triangle;
			
			ImageAsset answer = null;
			switch(favorite)
			{
			case TenByEight.TileTypes.Circle:
				answer = circleIcon;
				break;
			case TenByEight.TileTypes.X:
				answer = crossIcon;
				break;
			case TenByEight.TileTypes.Square:
				answer = squareIcon;
				break;
			case TenByEight.TileTypes.Triangle:
				answer = triangleIcon;
				break;
			}
		
			
			return answer;
			
		}
	}
}
