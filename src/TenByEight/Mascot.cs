using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	/// <summary>
	/// Animated mascot with one sprite per mood. Only the sprite for the current mood is kept
	/// visible.
	/// </summary>
	public class Mascot : Node
	{
		public static Mascot Instance;
		List<TBESpriteTile> mascotSprites;

		/// <summary>
		/// The index into this array is the mood number used everywhere: 3 is Anxious and 5 is
		/// Lose. mascotSprites must hold at least this many entries in the same order.
		/// </summary>
		string[] moodNames = new string[6] { "Idle", "Happy", "VeryHappy", "Anxious", "Thinking", "Lose" };
		List<string> mascotPrefixes = new List<string>()
		{
			"zig",
			"tuffy",
			"freakBlue",
			"freakRed",
			"cat",
			"ahab",
			"cloak",
			"manatops",
			"octopus",
			"robot",
			"steeley",
			"stone",
			"trackie"
		};

		//Animation
		int frame = 0,
		    lastFrame = 3;
		float frameTime;
		float frameLengthInSeconds = 0.2f;

		float moodTimer;
		int currentMood;

		/// <summary>
		/// -1 means no mascot has been chosen yet. This value is saved into the options file.
		/// </summary>
		int currentMascot = -1;

		public int CurrentMascot { get { return currentMascot; } }

		public Mascot()
		{
			Name = "Mascot";
			mascotSprites = new List<TBESpriteTile>();

		}

		/// <summary>
		/// Builds one sprite per mood for the chosen mascot, each a strip of lastFrame + 1 frames,
		/// and shows the current mood.
		/// </summary>
		public void LoadMascot(int mascot)
		{
			RemoveAllChildren(true);
			mascotSprites.Clear();

			foreach (string mood in moodNames)
			{
				TBESpriteTile sprite = Support.TiledSpriteFromFile("/Application/assets/images/mascots/" + mascotPrefixes[mascot] + mood + ".png", lastFrame + 1, 1);
				sprite.Visible = false;
				mascotSprites.Add(sprite);
				AddChild(sprite);
			}
			mascotSprites[currentMood].Visible = true;

			currentMascot = mascot;
		}

		public void Render()
		{
			PushTransform();
			DrawHierarchy();
			PopTransform();
		}

		/// <summary>
		/// Advances the mood timer and the mascot animation.
		/// </summary>
		public void Tick(float dt)
		{
			// Subtracting the frame length instead of resetting to zero carries leftover time into
			// the next frame. With a dt of 0.25, one frame advances and 0.05 is kept.
			frameTime += dt;

			//Mood timer
			if (moodTimer > 0)
			{
				moodTimer -= dt;
				//Mood time expired.
				if (moodTimer <= 0)
				{
					DefaultMood();
				}
			}

			//Animate our mascot
			if (frameTime >= frameLengthInSeconds)
			{
				frameTime -= frameLengthInSeconds;

				if (++frame > lastFrame)
				{
					frame = 0;
				}

				//Show the current frame on the sprite of the current mood.
				mascotSprites[currentMood].TileIndex1D = frame;
			}

			// Runs every tick, so while the mood is Idle or Anxious it is re-evaluated against the
			// board each frame.
			Instance.RefreshDefault();
		}

		/// <summary>
		/// A mood length of -1 or less sets no timer, so the mood lasts until something changes it.
		/// The Lose mood, 5, can only be left when overrideLoseMood is true.
		/// </summary>
		public void ChangeMood(int mood, float moodLength = 2.0f, bool overrideLoseMood = false)
		{
			if (currentMood == MascotMoods.Lose && !overrideLoseMood)
				return;

			//If we are in the mood already
			if (currentMood == mood)
			{
				moodTimer = moodLength; //Just timeout the mood
				return;
			}

			//If very happy mood, restart anim.
			if(mood == MascotMoods.VeryHappy)
			{
				frame = 0;
				frameTime = 0;
			}


			moodTimer = moodLength;
			currentMood = mood;

			//Show only the sprite of the chosen mood
			for (int i = 0; i < moodNames.Length; i++)
			{
				//Make this mood visible
				if (i == mood)
				{
					mascotSprites[i].Visible = true;
					mascotSprites[i].TileIndex1D = frame;
				}
				else //Make other moods invisible
				{
					mascotSprites[i].Visible = false;
				}
			}
		}

		public void RefreshDefault()
		{
			// Only the two state-driven moods are refreshed; a timed mood such as Happy is left
			// until its timer runs out.
			if (currentMood == MascotMoods.Idle || currentMood == MascotMoods.Anxious)
			{
				DefaultMood();
			}
		}

		public void DefaultMood()
		{
			// Idle passes true for the override, so returning to default also leaves the Lose
			// mood.
			switch (Game.Instance.Board.GameMode)
			{
				case GameModes.Endless:
					if (Game.Instance.Board.DangerInBottomRows(3))
						ChangeMood(MascotMoods.Anxious, -1, false);
					else
						ChangeMood(MascotMoods.Idle, -1, true);
					break;

				case GameModes.Timed:
					if (Game.Instance.Board.Timer <= 30)
						ChangeMood(MascotMoods.Anxious, -1, false);
					else
						ChangeMood(MascotMoods.Idle, -1, true);
					break;

				case GameModes.Zen:
					ChangeMood(MascotMoods.Idle, -1, true);
					break;
			}
		}
	}
}
