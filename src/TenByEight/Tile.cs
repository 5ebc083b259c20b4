using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using static TenByEight.Support;

namespace TenByEight
{
    public partial class Tile : Node
    {
        //Types:
        //-1 is blank tile
        // 0 is garbage
        // 1 is star
        // 2-5 are tile colors
        int type;
        
        TBESpriteTile sprite;

        TBESpriteTile starSprite;
        float starRotation;
        float starRotateSpeed;
        float baseStarRotateSpeed;
        float baseStarRotateSpeedHighlighted;
        float starScale;
        float baseStarScale;

        int clacksPlayed = 0;
        public bool atBottom;
        /// <summary>
        /// Volumes for the first, second and third bounce clack; only the first two are used by
        /// BounceEaseOut, via indices 0 and 1.
        /// </summary>
        float[] clackVolumes = { 1.0f, 0.3f, 0.1f };

        //Queued number of times this tile should fall.
        int fallQueue;
        
        //Steps between this tile and its future tile.
        int spawnOffset;

        //Where a fall ends, how long it has run and how long it takes.
        Vector2 fallTarget;
        float fallTime;
        float fallDuration = 0.6f;
        
        //Flag to prevent recursive fills.
        public bool checkedFlag;
        
        //Flag to prevent multiple star formation if a tile is hit twice
        public int willFormStar;
        
        // The steps of the star animation.
        int[] gleamAnim = { 1, 2, 3, 4, 1 };
        
        // The current frame of the animation.
        int frame;
        
        // Amount of time we've spent on this animation thus far.
        float frameTime;
        
        // Are we gleaming right now?
        bool gleaming;
        
        // FPS of the gleam animation.
        float framesPerSecond = 15f;

        public Tile()
        {
            sprite = Support.TiledSpriteFromFile("/Application/assets/images/tiles.png", 5, 7);
            
            starSprite = Support.TiledSpriteFromFile("/Application/assets/images/star.png", 1, 2);
            // The star texture has two frames stacked vertically, so a quarter of its height is
            // the centre of one frame; it spins about that point.
            starSprite.Pivot = new Vector2(starSprite.TextureInfo.TextureSizef.X / 2, starSprite.TextureInfo.TextureSizef.Y / 4);
            starRotation = 0.0f;
            starRotateSpeed = -0.25f;
            baseStarRotateSpeed = -0.5f;
            baseStarRotateSpeedHighlighted = -5f;
            starScale = 1.0f;
            baseStarScale = 1.0f;

            // Pivot at one tile size on both axes.
            sprite.Pivot = new Vector2(Board.TileSize);
            AddChild(sprite);
            AddChild(starSprite);
            
            SetType(TileTypes.Blank);
            fallQueue = 0;
            spawnOffset = 0;
            checkedFlag = false;
            willFormStar = 0;
        }

        /// <summary>
        /// Rolls one random number against stacked ranges: below danger is garbage, below danger
        /// plus star is a star, anything else is a colour from 2 to 5. For example, with danger 0.1
        /// and star 0.05, a roll of 0.12 gives a star.
        /// </summary>
        public void RandomizeType()
        {
            checkedFlag = false;
            Board board = Game.Instance.Board;
            double dangerProbability = board.DangerProbability;
            double starProbability = board.StarProbability;

            double probability = Game.Instance.Random.NextDouble();
            
            int tileIndex = board.GetIndexOfTile(this);
            Vector2i coordinates = board.GetCoordinatesFromIndex(tileIndex);

			// Garbage can never spawn in the left or right column or at Y 0, nor before any clear
			// action; there the danger chance is forced to zero.
			if (!(coordinates.X != 0 && coordinates.X != board.BoardSize.X - 1 && coordinates.Y != 0 && board.ClearActions != 0))
            { dangerProbability = 0;}

			if (probability < dangerProbability)
            {
                SetType(TileTypes.Danger);
                SoundSystem.Instance.PlayNoClobber("garbagespawn.wav");
            }
            else if (probability < dangerProbability + starProbability)
            {
                SetType(TileTypes.Star);
            }
            else
            {
                // Random.Next's upper bound is exclusive, so this yields colours 2 to 5.
                SetType(Game.Instance.Random.Next(2, 6));
            }
        }
        
        /// <summary>
        /// The tile sheet has one row per type, blank first, and a blank cell shows nothing. A new
        /// type starts unhighlighted.
        /// </summary>
        public void SetType(int newType)
        {
            type = newType;
            sprite.TileIndex2D = new Vector2i(0, type + 1);
            sprite.Visible = (type != TileTypes.Blank);
            starSprite.Visible = (type == TileTypes.Star);
        }

        //Turns clump of 4, 5 or 6 tiles into a star.
        public void FormStar()
        {
            SetType(TileTypes.Star);
            SoundSystem.Instance.Play("star.wav");
            SpinStar();

        }
        
        //Queue up some number of lower empty tiles to fall.
        public void AddToFallQueue(int steps)
        {
            fallQueue += steps;
        }
        
        //Add some steps between this tile and the tile above it,
        //so the decision to spawn a star or garbage can happen before this tile is actually spawned.
        public void AddToSpawnOffset(int steps)
        {
            spawnOffset += steps;
        }

        /// <summary>
        /// Starts the fall queued by RefillBoard, which has already moved this tile to its new
        /// index. An empty tile first rises spawnOffset cells above its old cell and becomes a new
        /// tile there. The board stays locked until the tile lands.
        /// </summary>
        public void Fall()
        {
            if (fallQueue > 0)
            {
                if (type == TileTypes.Blank)
                {
                    Position += new Vector2(0.0f, spawnOffset * Board.TileSize);
                    RandomizeType();
                }

                fallTarget = Position - new Vector2(0.0f, fallQueue * Board.TileSize);
                fallTime = 0.0f;
                clacksPlayed = 0;
                Game.Instance.Board.LockBoard();
            }

            spawnOffset = 0;
        }

        /// <summary>
        /// Bounces a falling tile down to its cell and keeps a star spinning. A spin eases back to
        /// the resting speed (faster while highlighted) and the scale back to its base.
        /// </summary>
        public void Tick(float dt)
        {
            if (fallQueue > 0)
            {
                fallTime += dt;

                if (fallTime < fallDuration)
                {
                    float startY = fallTarget.Y + fallQueue * Board.TileSize;
                    Position = new Vector2(fallTarget.X, BounceEaseOut(fallTime, startY, fallTarget.Y - startY, fallDuration));
                }
                else
                {
                    Position = fallTarget;
                    fallQueue = 0;
                    Game.Instance.Board.UnlockBoard();
                    Game.Instance.Board.CheckBottomRow();
                }
            }

            if (type == TileTypes.Star)
            {
                float restSpeed = (sprite.TileIndex2D.X == 0) ? baseStarRotateSpeed : baseStarRotateSpeedHighlighted;
                starRotateSpeed += (restSpeed - starRotateSpeed) * 4.0f * dt;
                starScale += (baseStarScale - starScale) * 4.0f * dt;
                starRotation += starRotateSpeed;
                starSprite.Rotation = starRotation * FMath.DegToRad;
                starSprite.Scale = new Vector2(starScale);
            }
        }

        //Game over: the tile tumbles down off the screen.
        public void DropOffBoard()
        {
            float duration = 1.0f + (float)Game.Instance.Random.NextDouble();
            MoveTo(new Vector2(Position.X, -2 * Board.TileSize), duration);
            RotateBy(((float)Game.Instance.Random.NextDouble() - 0.5f) * 2 * FMath.PI, duration);
        }

        public void MoveTo(Vector2 position, float duration)
        {
            MoveTo moveToAction = new MoveTo(position, duration);
            moveToAction.Set = delegate(Node target, Vector2 topLeft) { target.Position = topLeft; };
            moveToAction.Get = delegate(Node target) { return target.Position; };
            RunAction(moveToAction);
        }

        public void RotateBy(float rotation, float duration)
        {
            Sce.PlayStation.HighLevel.GameEngine2D.RotateBy action = new Sce.PlayStation.HighLevel.GameEngine2D.RotateBy(new Vector2(rotation), duration);
            action.Set = delegate(Node target, Vector2 val) { target.Rotation = val.X; };
            action.Get = delegate(Node target) { return new Vector2(target.Rotation, target.Rotation); };
            RunAction(action);
        }

        #region Highlighting logic

        public void HighlightOn()
        {
            // Garbage (type 0) never highlights or gleams.
            if (type != TileTypes.Danger)
            {
                sprite.TileIndex2D.X = 1;
                
                if (type == TileTypes.Star)
                {
                    SoundSystem.Instance.Play("starchain.wav");
                    SpinStar();
                }
            }
        }
        
        public void HighlightOff()
        {
            if (type != TileTypes.Danger)
            {
                sprite.TileIndex2D.X = 0;
                gleaming = false;
            }
        }

        public void Clear()
        {
            Game.Instance.Board.ExplodeTile(this);
            SetType(TileTypes.Blank);
        }

        public void Tally()
        {
            Game.Instance.Board.ScoreBoard.TallyTile(this);
            Game.Instance.Board.IncrementTilesCleared(type);
        }

        public void SpinStar()
        {
            //Star rotation is in degrees.
            starRotateSpeed -= 15;
            // Each spin adds 15 degrees of speed, capped at -30, so a second spin in a row reaches
            // the cap.
            if (starRotateSpeed < -30)
                starRotateSpeed = -30;
            starScale = 1.25f;
        }

        public void Gleam()
        {
            if (type != TileTypes.Danger)
            {
                gleaming = true;
                //Reset the timer.
                frameTime = 0;
                frame = 0;
            }
        }

        public void UpdateGleam(float dt)
        {
            if (gleaming)
            {
                frameTime += dt;
                
                // At 15 frames a second each gleam frame lasts about 0.067 seconds. Subtracting
                // the frame time instead of zeroing it keeps any overshoot.
                if (frameTime >= 1 / framesPerSecond)
                {
                    // The frame advances before the check; once it passes the last entry, gleaming
                    // stops and the sprite keeps its last shown frame.
                    if ((frame = frame + 1) >= gleamAnim.Length)
                    {
                        gleaming = false;
                    }
                    else
                    {
                        sprite.TileIndex2D.X = gleamAnim[frame];
                        frameTime -= 1 / framesPerSecond;
                    }
                }
            }
        }
        #endregion //Highlight logic

        #region Easing functions
        /// <summary>
        /// Standard bounce-out easing: t is time, b the start, c the change and d the duration.
        /// Reaching the second and third arcs plays clacks 1 and 2.
        /// </summary>
        public float BounceEaseOut(float t, float b, float c, float d)
        {
            if ((t = t / d) < (1 / 2.75f))
            {
                return c * (7.5625f * t * t) + b;
            }
            else if (t < (2 / 2.75f))
            {
                PlayClack(1);
                return c * (7.5625f * (t -= (1.5f / 2.75f)) * t + .75f) + b;
            }
            else if (t < (2.5 / 2.75))
            {
                PlayClack(2);
                return c * (7.5625f * (t -= (2.25f / 2.75f)) * t + .9375f) + b;
            }
            else
            {
                return c * (7.5625f * (t -= (2.625f / 2.75f)) * t + .984375f) + b;
            }
        }

        public void PlayClack(int clack)
        {            
            // Each clack plays at most once per fall, and only when the tile is at the bottom,
            // because clacksPlayed only rises. A louder earlier clack comes first, then the
            // quieter one.
            if (clack > clacksPlayed && atBottom)
            {
                clacksPlayed = clack;
                Vector2i coords = Game.Instance.Board.GetCoordinatesOfTile(this);
                SoundSystem.Instance.PlayClack(coords.X, clackVolumes[clack - 1]);
            }
        }
        #endregion //Easing functions

        #region Drawing
        public override void DrawHierarchy()
        {
            base.DrawHierarchy();
        }
        #endregion //Drawing

        #region Accessors and mutators

        public int Type
        {
            get
            {
                return type;
            }
        }

        public TBESpriteTile Sprite
        {
            get
            {
                return sprite;
            }
        }

        public TBESpriteTile StarSprite
        {
            get { return starSprite; }
        }



        #endregion //Accessors and mutators
    }
}
