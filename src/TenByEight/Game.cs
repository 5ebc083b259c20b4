using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TenByEight;

using TenByEightUI;

using Sce.PlayStation.HighLevel.UI;

using static TenByEight.Support;
using Scene = Sce.PlayStation.HighLevel.GameEngine2D.Scene;

namespace TenByEight
{
    // Container class for scenes and miscellaneous data the game requires.
    public class Game
    {
        public static Game Instance;

        private Scene splashScene;
        private Scene playScene;
        private Board board;
        private TitleScreenUI titleSceneUI;
        private Background background;
        private Tutorial tutorial;

        private TBESpriteTile logo;

        public Scene PlayScene
        {
            get
            {
                return playScene;
            }
        }

        public Board Board
        {
            get
            {
                return board;
            }
        }

        public Background bg
        {
            get
            {
                return background;
            }
        }

        public Tutorial Tut
        {
            get
            { return tutorial; }
        }

        //Random number provider.
        public Random Random = new Random ();

        public TBESpriteRenderer tbeSpriteRenderer;

        //Record amount of time in splash screen
        float splashTimer = 0;

        public Game()
        {
        }

        //Sets up the game as soon as the program begins execution.
        public void Initialize()
        {
           // Both scenes are created here, but the play scene is filled only after the splash ends
           // in EndSplash.
           splashScene = new Scene(); 
           playScene = new Scene();

           //Set up splash scene.
           Vector2 size = new Vector2(960, 544);
           Camera2D camera = (splashScene.Camera) as Camera2D;
           camera.SetViewFromHeightAndCenter(size.Y, size / 2);
         
           //Show splash scene for a brief period.
           logo = Support.SpriteFromFile("/Application/assets/images/splash.png");
           splashScene.AddChild(logo);
           // Updating once straight away lets the splash scene become current before the first
           // frame is drawn.
           Director.Instance.RunWithScene(splashScene, true);
           Director.Instance.Update();
           //Clean up sprites and nodes in splash scene when we change scenes (delete from memory).
           splashScene.RegisterDisposeOnExitRecursive();       
           StartSplash();
        }

        //Start splash start counter.
        public void StartSplash()
        {
            splashTimer = 0;
            Scheduler.Instance.Schedule(splashScene, TickSplash, 0, false);
        }

        
        //Show splash scene for a few frames.
        public void TickSplash(float dt)
        {
            //Play star here because it has a longer sound file.
            if (splashTimer == 0)
            {
                SoundSystem.Instance.Play("star.wav");
            }

            splashTimer = splashTimer + dt;

            // With a 3 second threshold, at 60 frames a second the splash lasts about 180 ticks
            // before unscheduling itself.
            if (splashTimer >= 3)
            {
                Scheduler.Instance.Unschedule(splashScene, TickSplash);
                EndSplash();
            }
        }

        public void EndSplash()
        {
            //Preload sound cache to prevent sound effects from lagging.
            SoundSystem.Instance.PreloadCache();

            OptionsSaveData data = DataManager.LoadOptions();
            // With no saved options, music and sound stay on and the cat mascot is the default.
            if( data != null)
            {
                if( ! data.musicOn)
                {
                    MusicSystem.Instance.MuteMusic();
                }
                if( ! data.sfxOn)
                {
                    SoundSystem.Instance.MuteSfx();
                }

                Mascot.Instance.LoadMascot(data.selectedMascot);
            }
            else
            {
                Mascot.Instance.LoadMascot(Mascots.Cat);
            }

            //Set up gamescene.
            playScene.Name = "Play Scene";

            //Next, load in scene UIs.
            titleSceneUI= new TitleScreenUI();

            //Create game background elements.
            background = new Background();
            playScene.AddChild(background);

            //Create game board and scoreboard.
            board = new Board();
            playScene.AddChild(board);

            //Create mascot
            playScene.AddChild(Mascot.Instance);

            //Set up tutorial scene.
            tutorial = new Tutorial();
            playScene.AddChild(tutorial);

            //Play main gamescene.
            Director.Instance.ReplaceScene(playScene);

            // First launch shows the intro tutorial with the scoreboard hidden; later launches go
            // to the title.
            bool tutorialPlayed = DataManager.HasPlayedGame();

            //Let the player choose show what they want to do when they play the game for the first time.
            if (tutorialPlayed)
            {
                StartTitle();
            }
            else
            {
                board.ScoreBoard.HideUI();
                StartTutorial(GameModes.IntroTutorial);
            }
            
            //Run logic functions in scenes.
            Scheduler.Instance.Schedule(playScene, board.Tick, 0, false);
            Scheduler.Instance.Schedule(background, background.Tick, 0, false);
            Scheduler.Instance.Schedule(Mascot.Instance, Mascot.Instance.Tick, 0, false);
            Scheduler.Instance.Schedule(playScene, tutorial.Tick, 0, false);
        }
        
        //Start a new game.
        public void StartGame(int mode, bool forceStart)
        {
            bool needTutorial = false;

            // Any other mode never asks for a tutorial.
            switch(mode)
            {
                case GameModes.Endless:
                    needTutorial = ! DataManager.HasPlayedEndless();
                    break;
                case GameModes.Timed:
                    needTutorial = ! DataManager.HasPlayedTimed();
                    break;
                case GameModes.Zen:
                    needTutorial = ! DataManager.HasPlayedZen();
                    break;
            }


            // forceStart skips the first-play tutorial check, so a start can bypass the tutorial
            // even when that mode has not been played.
            if (needTutorial && !forceStart)
            {
                StartTutorial(mode);
            }
            else
            {
                // When muted, music stops at once; otherwise it fades out over frames in
                // FadeOutMusic.
                if (MusicSystem.Instance.IsMuted ())
                {
                    MusicSystem.Instance.StopAll();
                }
                else
                {
                    Scheduler.Instance.Schedule(playScene, FadeOutMusic, 0, false);
                }

                //Hide UI.
                UISystem.PopScene();

                // The mode is set before Refresh so the reset board uses that mode's rules.
                board.InitGameMode(mode);

                //Set the score to zero.
                board.Refresh();
                Game.Instance.Board.ScoreBoard.DisplayUI();
            }
        }

        //Start title screen.
        public void StartTitle(bool doNotClearMusicCache = false)
        {
            UISystem.SetScene(titleSceneUI);

            Game.Instance.Board.ScoreBoard.HideUI();

            // Passing true keeps cached music so the menu track can carry on without reloading.
            if( ! doNotClearMusicCache)
            {
                MusicSystem.Instance.ClearMusicCache();
            }

            if (! MusicSystem.Instance.IsMuted ())
            {
                //Start background music.
                MusicSystem.Instance.PlayNoClobber("MenuByEight.mp3");
            }
        }

        //Start tutorial
        public void StartTutorial(int tutorialMode)
        {
            UISystem.SetScene(new TutorialScene(tutorialMode));

            if (! MusicSystem.Instance.IsMuted ())
            {
                //Start background music.
                MusicSystem.Instance.PlayNoClobber("MenuByEight.mp3");
            }
        }


        //Fade out music during transition to game.
        public void FadeOutMusic(float dt)
        {
            // Volume drops by 3 per second, so from 1 it reaches zero in about a third of a
            // second, roughly 20 frames at 60 a second. PlayNoClobber keeps the same track playing
            // while the volume changes.
            if( MusicSystem.Instance.bgmVolume > 0)
            {
                MusicSystem.Instance.bgmVolume = MusicSystem.Instance.bgmVolume - 3 * dt;
                MusicSystem.Instance.PlayNoClobber("MenuByEight.mp3");
            }
            else
            {
                MusicSystem.Instance.StopAll();
                // Volume is reset to full after stopping, so the next track does not start silent.
                MusicSystem.Instance.bgmVolume = 1f;
                Scheduler.Instance.Unschedule(playScene, FadeOutMusic);
            }
        }

        //Advance tutorial.

        public void TickTutorial(float dt)
        {
        }

        //Change background colors
        public void ChangeBGColor(int newColor)
        {
            background.FadeToColor(newColor);
        }
    }
}
