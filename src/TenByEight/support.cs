/*
 * Caches textures by filename and builds sprite lists and sprites from them. Two nested singletons
 * play audio from fixed asset folders: SoundSystem keeps one reusable player per effect name, and
 * MusicSystem holds at most one looping track. Sound players are created lazily through CheckCache
 * or in bulk by PreloadCache, and every play call is skipped while effects are muted. Both toggle
 * methods persist the new setting through DataManager.SaveOptions.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Imaging;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	public static class Support
	{
		/// <summary>
		/// Both dictionaries are cleared together so that a later load rebuilds a texture and its
		/// TextureInfo as a pair.
		/// </summary>
		public static void ClearTextureCache()
		{
			Support.TextureCache.Clear();
			Support.TextureInfoCache.Clear();				
		}
		/// <summary>
		/// A file first loaded here gets a 1x1 TextureInfo, and any later tiled request for the
		/// same filename reuses that untiled info.
		/// </summary>
		public static Texture2D TextureFromFilename(string filename)
		{
			if(!Support.TextureCache.ContainsKey(filename))
			{
				Support.TextureCache[filename] = new Texture2D(filename, false);
				Support.TextureInfoCache[filename] = new TextureInfo(Support.TextureCache[filename], new Vector2i(1, 1));
			}
			return Support.TextureCache[filename];
		}
		/// <summary>
		/// The caches are keyed only by filename, so x and y matter only on first load: after a
		/// call with (4, 2), a call with (8, 8) still returns a 4x2 tiling.
		/// </summary>
		public static TBESpriteList TiledTBESpriteListFromFile(string filename, int x, int y)
		{
			if(!Support.TextureCache.ContainsKey(filename))
			{
				Support.TextureCache[filename] = new Texture2D(filename, false);
				Support.TextureInfoCache[filename] = new TextureInfo(Support.TextureCache[filename], new Vector2i(x, y));
			}
			Texture2D texture = Support.TextureCache[filename];
			TextureInfo texture_info = Support.TextureInfoCache[filename];
			
			TBESpriteList spritelist = new TBESpriteList(texture_info);
			// The filter is reapplied to the shared texture on every call, so a change to
			// DefaultTextureFilterMode takes effect the next time a list is built.
			texture.SetFilter(Support.DefaultTextureFilterMode);
			return spritelist;
		}
		
		/// <summary>
		/// A sprite with its own TextureInfo, the file cut into x by y tiles. As with the sprite
		/// lists, the tiling is fixed by whichever call loads the file first.
		/// </summary>
		public static TBESpriteTile TiledSpriteFromFile(string filename, int x, int y)
		{
			return new TBESpriteTile(TiledTBESpriteListFromFile(filename, x, y).TextureInfo);
		}

		/// <summary>
		/// This gives a 1x1 tiling only if the file has not already been loaded with another
		/// tiling.
		/// </summary>
		public static TBESpriteTile SpriteFromFile(string filename)
		{
			return TiledSpriteFromFile(filename, 1, 1);
		}
		
		/// <summary>
		/// This is read each time a sprite list is built, not only when a texture is loaded.
		/// </summary>
		public static TextureFilterMode DefaultTextureFilterMode = TextureFilterMode.Linear;
		public static Dictionary<string, Texture2D> TextureCache = new Dictionary<string, Texture2D>();
		public static Dictionary<string, TextureInfo> TextureInfoCache = new Dictionary<string, TextureInfo>();
		
		public class SoundSystem
		{
			public string AssetsPrefix;
			
			// Filename to SoundPlayer
			public Dictionary<string, SoundPlayer> SoundDatabase;
			
			/// <summary>
			/// This only ever holds 0 or 1. It is both the mute gate and the volume multiplier.
			/// </summary>
			private float sfxVolume = 1.0f;
			/// <summary>
			/// PlayClack sets this and then ignores calls while it is true, so outside code must
			/// reset it before another clack can sound.
			/// </summary>
			public bool playedClack;
			
			public SoundSystem(string assets_prefix)
			{
				this.AssetsPrefix = assets_prefix;
				this.SoundDatabase = new Dictionary<string, SoundPlayer>();
			}
			
			public void PreloadCache()
			{
				string[] preload_filenames = {
					"chainjingle.wav",
					"gameover.wav",
					"gameoverjingle.wav",
					"garbagecrack.wav",
					"garbagespawn.wav",
					"laser.wav",
					"miss.wav",
					"pause.wav",
					"plink.wav",
					"release.wav",
					"star.wav",
					"starchain.wav",
					"starclear.wav",
					"swap.wav",
					"tick.wav",
					"touch.wav"
				};
				
				// Each filename, with its extension, is also the key that Play and the other
				// methods expect.
				foreach(string filename in preload_filenames)
				{
					CheckCache(filename);
				}
				
				// Load clear/drone separately
				for(int i=1; i <= 5; i++)
				{
					// This loads clear1.wav through clear5.wav and drone1.wav through drone5.wav.
					string clear_name = "clear" + i.ToString() + ".wav";
					string drone_name = "drone" + i.ToString() + ".wav";
					
					CheckCache(clear_name);
					CheckCache(drone_name);
				}
				
				// Load clack
				for(int i=0; i < 10; i++)
				{
					// The keys clack0 to clack9 have no extension and each gets its own player of
					// the same clack.wav file, so clacks from different columns can overlap.
					string name = "clack" + i.ToString();
					// Only the Sound is disposed here. The SoundPlayer created from it stays in
					// the database.
					using(Sound clack = new Sound(this.AssetsPrefix + "clack.wav"))
					{
						SoundPlayer player = clack.CreatePlayer();
						this.SoundDatabase[name] = player;
						Console.WriteLine("Adding " + name + " to the sound cache");
					}
				}
				
				// Load plucks
				for(int i=1; i <= 20; i++)
				{
					string name = "pluck" + i.ToString() + ".wav";
					CheckCache(name);
				}
			}
			
			/// <summary>
			/// A name is loaded once from AssetsPrefix plus name. Later calls return early and
			/// reuse the same player.
			/// </summary>
			public void CheckCache(string name)
			{
				if(this.SoundDatabase.ContainsKey(name))
					return;
				
				Console.WriteLine("Adding " + name + " to sound cache");
				using(Sound sound = new Sound(this.AssetsPrefix + name))
				{
					SoundPlayer player = sound.CreatePlayer();
					this.SoundDatabase[name] = player;
				}
			}
			
			public void ToggleSfx()
			{
				// Any value other than exactly 1 switches to 1, so the volume stays two-state.
				if(this.sfxVolume.Equals(1.0f))
					this.sfxVolume = 0.0f;
				else
					this.sfxVolume = 1.0f;
				DataManager.SaveOptions();
			}
			public void MuteSfx()
			{
				this.sfxVolume = 0.0f;
			}
			/// <summary>
			/// Loop is cleared on each call because PlayLooping may have set it on the same shared
			/// player.
			/// </summary>
			public void Play(string name, float playbackRate=1.0f)
			{
				if (this.sfxVolume==0.0f)
					return;
				
				CheckCache(name);
				this.SoundDatabase[name].Loop = false;
				this.SoundDatabase[name].PlaybackRate = playbackRate;
				this.SoundDatabase[name].Play();
				this.SoundDatabase[name].Volume = 1.0f*this.sfxVolume;
			}
			/// <summary>
			/// If the sound is already playing, the call returns, so calling this every frame does
			/// not restart the loop.
			/// </summary>
			public void PlayLooping(string name)
			{
				if (this.sfxVolume==0.0f)
					return;
				
				CheckCache(name);
				if(this.SoundDatabase[name].Status == SoundStatus.Playing)
					return;
				this.SoundDatabase[name].Loop = true;
				this.SoundDatabase[name].Volume = 1.0f*this.sfxVolume;
				this.SoundDatabase[name].Play();
			}
			/// <summary>
			/// This is not gated by mute. A sound that was never loaded is loaded just so it can be
			/// stopped.
			/// </summary>
			public void Stop(string name)
			{
				CheckCache(name);
				this.SoundDatabase[name].Stop();
			}
			/// <summary>
			/// Unlike Play, this leaves Loop and PlaybackRate as they were last set.
			/// </summary>
			public void PlayNoClobber(string name)
			{
				if (this.sfxVolume==0.0f)
					return;
				
				CheckCache(name);
				
				if(this.SoundDatabase[name].Status == SoundStatus.Playing)
					return;
				
				this.SoundDatabase[name].Play();
				this.SoundDatabase[name].Volume = 1.0f*this.sfxVolume;
			}
			/// <summary>
			/// Column 3 maps to the key clack3. Columns 0 to 9 are preloaded, and any other column
			/// gets a clack.wav player created on first use.
			/// </summary>
			public void PlayClack(int column, float volume)
			{
				if(this.playedClack || this.sfxVolume==0.0f)
					return;
				
				this.playedClack = true;
				
				string name = "clack" + column.ToString();
				
				if(this.SoundDatabase.ContainsKey(name))
				{
					this.SoundDatabase[name].Play();
					this.SoundDatabase[name].Volume = volume*this.sfxVolume;
				}
				else
				{
					Console.WriteLine("Adding " + name + " to sound cache");
					using(Sound clack = new Sound(this.AssetsPrefix + "clack.wav"))
					{
						SoundPlayer player = clack.CreatePlayer();
						this.SoundDatabase[name] = player;
					}
					this.SoundDatabase[name].Play();
					this.SoundDatabase[name].Volume = volume*this.sfxVolume;
				}
			}
			public bool IsMuted()
			{
				return this.sfxVolume == 0;
			}
			
			public static SoundSystem Instance = new SoundSystem("/Application/assets/sounds/"); 	
		}
		
		public class MusicSystem
		{
			// Filename to BgmPlayer
			public Dictionary<string, BgmPlayer> MusicDatabase;
			
			/// <summary>
			/// Players receive half this value, so full music volume is 0.5 and muted is 0.
			/// </summary>
			public float bgmVolume=1.0f;
			public string AssetsPrefix;
						
			public MusicSystem(string assets_prefix)
			{
				this.AssetsPrefix = assets_prefix;
				this.MusicDatabase = new Dictionary<string, BgmPlayer>();
			}
			
			/// <summary>
			/// Stopping each player before disposing it and clearing the dictionary ensures that no
			/// entry is left holding a disposed player.
			/// </summary>
			public void ClearMusicCache()
			{
				Console.WriteLine("Clearing music cache");
				foreach(BgmPlayer player in this.MusicDatabase.Values)
				{
					player.Stop();
					player.Dispose();
				}
				this.MusicDatabase.Clear();
			}
			
			public void ToggleMusic()
			{
				if(this.bgmVolume.Equals(1.0f))
					this.bgmVolume = 0.0f;
				else
					this.bgmVolume = 1.0f;
			
				foreach(BgmPlayer player in this.MusicDatabase.Values)
				{
					player.Volume = 0.5f*this.bgmVolume;
				}
				DataManager.SaveOptions();
			}
			public void MuteMusic()
			{
				this.bgmVolume = 0;
				foreach(BgmPlayer player in this.MusicDatabase.Values)
				{
					player.Volume = 0f;
				}
			}
			public void StopAll()
			{
				foreach(var pair in this.MusicDatabase)
				{
					pair.Value.Stop();
					pair.Value.Dispose();	
				}
				this.MusicDatabase.Clear();
			}
			public void Pause()
			{
				foreach(var pair in this.MusicDatabase)
				{
					pair.Value.Pause();
				}
			}
			public void Resume()
			{
				foreach(var pair in this.MusicDatabase)
				{
					pair.Value.Resume();
				}				
			}
			
			/// <summary>
			/// StopAll runs first, so the database never holds more than one track, and every call
			/// starts a new player from the beginning.
			/// </summary>
			private void Play(string name)
			{
				this.StopAll();
				using (Bgm bgm = new Bgm(AssetsPrefix + name))
				{
					BgmPlayer player = bgm.CreatePlayer();
					this.MusicDatabase[name] = player;
					player.Loop = true;
					this.MusicDatabase[name].Play();
					this.MusicDatabase[name].Volume = 0.5f*this.bgmVolume;
				}
			}
			/// <summary>
			/// The name is ignored. Whatever track is loaded is stopped and disposed.
			/// </summary>
			public void Stop(string name)
			{
				this.StopAll();
			}
			/// <summary>
			/// If the requested track is already playing, only its volume is refreshed. Otherwise,
			/// including when another track is playing, Play replaces the track.
			/// </summary>
			public void PlayNoClobber(string name)
			{
				if(this.MusicDatabase.ContainsKey(name))
				{
					if(this.MusicDatabase[name].Status == BgmStatus.Playing)
					{
						this.MusicDatabase[name].Volume = 0.5f*this.bgmVolume;
						return;
					}
				}
				
				this.Play(name);
			}
			public bool IsMuted()
			{
				return this.bgmVolume == 0;
			}
			
			public static MusicSystem Instance = new MusicSystem("/Application/assets/music/");
		}
	}
}
