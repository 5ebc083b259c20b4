/*
 * Boots the game and then runs the main loop forever, with each pass handling system events,
 * updating, and rendering. Initialize has to set up the Director and the two singletons before
 * Game.Instance.Initialize runs, because that call uses Director.Instance and starts the
 * splash-to-play flow. Each frame, the current Director scene is drawn through the custom sprite
 * renderer and its camera, and then the UI is drawn on top.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using System.Collections.Generic;

namespace TenByEight
{
	public class AppMain
	{
		static GraphicsContext graphics;
		static TBESpriteRenderer spriteRenderer;
		static TBECamera tbeCamera;

		public static void Main (string[] args)
		{
			Initialize ();

			while (true) {
				SystemEvents.CheckEvents ();

				Update ();
				Render ();
			}
		}

		public static void Initialize ()
		{
			//Graphics Context
			graphics = new GraphicsContext();
			
			//TBE Specific Renderer & Camera
			ShaderProgram spriteProgram = new ShaderProgram("/Application/shaders/Sprite.cgx");
            spriteProgram.SetUniformBinding(0, "u_WorldMatrix");
            spriteRenderer = new TBESpriteRenderer(graphics, spriteProgram);
						
			//UI
			UISystem.Initialize(graphics);

			//Director
			Director.Initialize(500, 400, graphics);

            //Create game
            Game.Instance = new Game();

            //Create mascot
            Mascot.Instance = new Mascot();

            //Set up scenes and stuff
            Game.Instance.Initialize();

            //TBE Camera
            Vector2 size = new Vector2(960, 544);
			// PlayScene only exists after Game.Instance.Initialize, so this has to come after it;
			// for 960x544 the view is 544 high, centred on (480, 272).
			Camera2D camera = (Game.Instance.PlayScene.Camera) as Camera2D;
			camera.SetViewFromHeightAndCenter(size.Y, size / 2);

			tbeCamera = new TBECamera();
			tbeCamera.Center = size / 2;
			tbeCamera.Size = size;
		}

		public static void Update ()
		{
			//Update Game Controls
			GamePadData gamePadData = GamePad.GetData (0);
			List<TouchData> touchData = Touch.GetData (0);
			UISystem.Update (touchData, ref gamePadData);

			//Update Director
			Director.Instance.Update();
		}

		public static void Render()
		{	
			if( Director.Instance.CurrentScene != null) {
				spriteRenderer.DrawScene(Director.Instance.CurrentScene);
			}
			
			// Runs even when there is no current scene; the UI is rendered after it so it appears
			// over the sprites.
			spriteRenderer.Render(tbeCamera);
			UISystem.Render();
			Director.Instance.GL.Context.SwapBuffers();	
			// Follows SwapBuffers so the Director's end-of-frame work runs once the frame has been
			// presented.
			Director.Instance.PostSwap();
		}
	}
}
