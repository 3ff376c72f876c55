/*
 * The game: opens the 1280x720 window and holds, as statics, what every part of it shares (content,
 * sprite batch, physics world, camera, lighting, fonts and flags). Each fixed 60 Hz step reads the
 * input, then updates the level selection or the level and the GUI over it, and draws them.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Krypton;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TerTD
{
    public class Game : Microsoft.Xna.Framework.Game
    {
        public static GraphicsDeviceManager graphics;
        public static ContentManager content;
        public static SpriteBatch spriteBatch;
        /// <summary>
        /// This is an empty value until the first Update stores the frame's GameTime here, which is
        /// where Level.Update reads its elapsed milliseconds from.
        /// </summary>
        public static GameTime gameTime = new GameTime();
        public static World world;
        public static Camera camera;
        public static KryptonEngine krypton;
        /// <summary>
        /// Draw shows the level only in the Ingame state; the level selection draws in LevelSelect.
        /// </summary>
        public static GameState gamestate = GameState.LevelSelect;
        public static Texture2D line;
        public static Texture2D lighttex;
        public static SpriteFont font;
        /// <summary>
        /// Draw refreshes this once a second with the frame count while debug is on, and clears it
        /// otherwise.
        /// </summary>
        public static string text = "";
        public static List<string> chat = new List<string>();
        public static bool debug = false;
        public static bool edit = true;
        public static bool switchfps = false;
        public static bool showTips = true;
        public static float colors = 1f;

        /// <summary>
        /// Draw counts its calls since framesSince, the total game milliseconds at the last reset.
        /// </summary>
        private int frames = 0;
        private double framesSince = 0;

        public Game()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            // Content is kept in a static, so constructors such as GlasBlock's can load textures
            // without a reference to the game.
            content = Content;
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // This is a single white pixel, which SpriteBatch can stretch and tint into any solid
            // shape.
            line = new Texture2D(GraphicsDevice, 1, 1);
            line.SetData(new[] { Color.White });
            font = content.Load<SpriteFont>("font");
            camera = new Camera();
            // Gravity is 6 physics units per second squared downward, which at 100 pixels to a
            // unit is 600 pixels per second squared.
            world = new World(new Vector2(0, 6));
            krypton = new KryptonEngine();

            // These four run after content, the sprite batch, the world, the camera and lighting
            // are set.
            GUI.Initialize();
            SoundManager.Initialize(this);
            LevelSelection.Initialize();
            Level.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            Game.gameTime = gameTime;

            // The Y key asks for the frame rate display to start or stop.
            if (switchfps)
            {
                // Resetting the counter here makes the next reading cover a full second from now,
                // and the display empties at once.
                switchfps = false;
                frames = 0;
                framesSince = gameTime.TotalGameTime.TotalMilliseconds;
                text = "";
            }

            HandleInput.Update();
            camera.Update();
            // The level selection updates in every state; only the level is limited to Ingame.
            LevelSelection.Update();
            if (gamestate == GameState.Ingame)
                Level.Update();
            GUI.Update();

            // ms and ks are copied into prems and preks only after every update has read them, so
            // during the next frame the two pairs hold that frame's state and this one's.
            HandleInput.prems = HandleInput.ms;
            HandleInput.preks = HandleInput.ks;
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            frames++;
            // For example, 60 Draw calls within 1000 ms show "60 fps".
            if (gameTime.TotalGameTime.TotalMilliseconds - framesSince >= 1000)
            {
                text = debug ? frames + " fps" : "";
                frames = 0;
                framesSince = gameTime.TotalGameTime.TotalMilliseconds;
            }

            GraphicsDevice.Clear(new Color(120, 180, 230));

            if (gamestate == GameState.LevelSelect)
            {
                LevelSelection.Draw();
            }
            else if (gamestate == GameState.Ingame)
            {
                // The level is drawn through the camera transform with depth sorting. PointClamp
                // samples textures without smoothing between pixels.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, camera.get_transformation(true));
                Level.Draw();
                spriteBatch.End();
                GUI.DrawWithCam();
            }

            // The GUI is drawn in every state in a batch with no transform, so it stays in screen
            // pixels on top of the level.
            spriteBatch.Begin();
            GUI.Draw();
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws text over a black shadow one pixel to the lower right.
        /// </summary>
        public static void DrawDouble(SpriteFont font, string text, Vector2 pos, Color color)
        {
            DrawDouble(font, text, pos, color, Color.Black);
        }

        public static void DrawDouble(SpriteFont font, string text, Vector2 pos, Color color, Color shadow)
        {
            // The shadow is drawn first, so the text lands over it.
            spriteBatch.DrawString(font, text, pos + new Vector2(1, 1), shadow);
            spriteBatch.DrawString(font, text, pos, color);
        }

        /// <summary>
        /// Turns a point about an origin by the given degrees, clockwise on screen.
        /// </summary>
        public static Vector2 Rotate(Vector2 point, Vector2 origin, float degrees)
        {
            float angle = MathHelper.ToRadians(degrees);
            Vector2 d = point - origin;
            // For example, the point (1, 0) turned 90 degrees about (0, 0) gives (1·0 − 0·1, 1·1 +
            // 0·0) = (0, 1), which is below the origin because screen Y points down.
            return origin + new Vector2(d.X * (float)Math.Cos(angle) - d.Y * (float)Math.Sin(angle),
                                        d.X * (float)Math.Sin(angle) + d.Y * (float)Math.Cos(angle));
        }
    }
}
