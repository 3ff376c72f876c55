/*
 * Updates and draws the in-game overlay from static state: fonts and textures loaded once by
 * Initialize, a fading error message, a single tooltip slot, a list of tip dialogs of which only
 * the first is active, and floating damage labels. Update runs only while in game with the camera
 * at zoom 1; it handles the pause button and ticks the sub-GUIs. Draw assumes the caller's sprite
 * batch is already open and paints screen-space elements, while DrawWithCam opens its own
 * camera-transformed batch for the damage labels. Initialize must run before Draw, which uses the
 * loaded fonts and textures.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TerTD.UI;

namespace TerTD
{
    public static class GUI
    {
        public static List<DamageLabel> dmglbl = new List<DamageLabel>();

        public static SpriteFont fontsmallbold, fontsmall, fonthuge;
        public static Texture2D tooltip_spike, paused, top_selected, top_selected_hover, change, change_hover, btm_bg, play, rewind, forward, pause;
        /// <summary>
        /// Reset to null at the start of each in-game Update, so it is drawn only if something
        /// assigns it again after that reset.
        /// </summary>
        public static Tooltip tooltip = null;

        private static string errormsg = "";
        /// <summary>
        /// Set to 1 by ShowError and lowered in Update; the message shows only while this stays
        /// above 0.
        /// </summary>
        private static float erroralpha = 0;
        /// <summary>
        /// Only index 0 is updated and drawn, so later entries wait their turn.
        /// </summary>
        public static List<Dialog> tips = new List<Dialog>();
        
        public static void Initialize()
        {
            fontsmallbold = Game.content.Load<SpriteFont>("fontsmallbold");
            fontsmall = Game.content.Load<SpriteFont>("fontsmall");
            fonthuge = Game.content.Load<SpriteFont>("fonthuge");

            tooltip_spike = Game.content.Load<Texture2D>("sprites/gui/tooltip_spike");
            paused = Game.content.Load<Texture2D>("sprites/gui/icons/paused");

            top_selected = Game.content.Load<Texture2D>("sprites/gui/top_selected");
            top_selected_hover = Game.content.Load<Texture2D>("sprites/gui/top_selected_hover");

            change = Game.content.Load<Texture2D>("sprites/gui/change1");
            change_hover = Game.content.Load<Texture2D>("sprites/gui/change1_hover");

            btm_bg = Game.content.Load<Texture2D>("sprites/gui/bottom_bg2");

            play = Game.content.Load<Texture2D>("sprites/gui/btn_play");
            rewind = Game.content.Load<Texture2D>("sprites/gui/btn_rewind");
            forward = Game.content.Load<Texture2D>("sprites/gui/btn_forward");
            pause = Game.content.Load<Texture2D>("sprites/gui/btn_pause");
            

            // Initialize sub gui
            TerTD.UI.Editor.Initialize();
            TerTD.UI.SpawnBar.Initialize();
            TerTD.UI.ChangeMenu.Initialize();
        }

        /// <summary>
        /// Replaces any message already showing and restarts its fade at full strength.
        /// </summary>
        public static void ShowError(string _msg)
        {
            errormsg = _msg;
            erroralpha = 1;
        }

        public static void Update()
        {
            // Outside these conditions nothing here runs, so the error fade freezes and the pause
            // button is dead.
            if (Game.gamestate == GameState.Ingame && Game.camera.Zoom == 1)
            {
                if (erroralpha > 0)
                    erroralpha -= 0.6f * (float)Game.gameTime.ElapsedGameTime.TotalSeconds;

                tooltip = null;

                if (Level.isPlaying())
                {
                    Rectangle pausebtn = new Rectangle(1150, 50, 100, 100);
                    // Setting leftclicked marks the click as used, so this check cannot fire again
                    // while that flag stays set.
                    if (HandleInput.mRect.Intersects(pausebtn) && HandleInput.ClickedOnce(0)
                        && !HandleInput.leftclicked)
                    {
                        HandleInput.leftclicked = true;
                        Level.Pause();
                    }
                }

                // Update sub gui
                if(Level.edit)
                    TerTD.UI.Editor.Update();

                TerTD.UI.SpawnBar.Update();
                TerTD.UI.ChangeMenu.Update();

                for (int i = 0; i < dmglbl.Count; i++)
                    dmglbl[i].Update();

                if (tips.Count > 0)
                    tips[0].Update();
            }
        }

        public static void DrawWithCam()
        {
            // FrontToBack sorting, point sampling and the camera matrix place the labels in world
            // coordinates. The batch is closed before returning.
            Game.spriteBatch.Begin(SpriteSortMode.FrontToBack, null, SamplerState.PointClamp, null, null, null, Game.camera.get_transformation(true));
            for (int i = 0; i < dmglbl.Count; i++)
                dmglbl[i].Draw();
            Game.spriteBatch.End();
        }


        public static void Draw()
        {
            float opacity;

            if (Game.gamestate == GameState.Ingame)
            {
                // Darkens the screen if gamespeed is 0
                if(Level.speed == 0)
                    Game.spriteBatch.Draw(Game.line, new Rectangle(0,0,1280,720), null, new Color(0, 0, 0, 50), 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.0f);
                
                // Pause symbol
                if (Level.isPaused())
                {
                    // Blinks with a 1600 ms period and shows for the first 900 ms. At 2000 ms the
                    // remainder is 400, so the symbol is visible; at 2600 ms it is 1000, so it is
                    // hidden.
                    if (Game.gameTime.TotalGameTime.TotalMilliseconds % 1600 < 900)
                        Game.spriteBatch.Draw(paused, new Vector2(1180, 20), Color.White);
                }
                else
                {
                    Game.spriteBatch.DrawString(fonthuge, (Level.speed+"x"), new Vector2(1180, 20), Color.Black);
                }

                // Draw GUI
                TerTD.UI.SpawnBar.Draw();
                TerTD.UI.ChangeMenu.Draw();

                if (Level.edit)
                    TerTD.UI.Editor.Draw();

                if (tooltip != null)
                    tooltip.Draw();

                if (tips.Count > 0)
                    tips[0].Draw();

                // Red and alpha both scale with erroralpha, so 0.5 gives (127, 0, 0, 127) and the
                // text fades uniformly.
                opacity = 255 * erroralpha;

                if(erroralpha > 0)
                    Game.spriteBatch.DrawString(fonthuge, errormsg, new Vector2(930, 280) - fonthuge.MeasureString(errormsg), new Color((int)opacity, 0, 0, (int)opacity));
            }

            
            // Drawn in every game state, not only in game.
            Game.spriteBatch.DrawString(Game.font, Game.text, new Vector2(5, 35), Color.Black);

            for (int i = Game.chat.Count - 1; i >= 0; i--)
            {
                // Lines stack upward from y = 705 at 15 pixels each; with 3 lines they sit at y
                // 660, 675 and 690.
                Game.DrawDouble(Game.font, Game.chat[i], new Vector2(10, (705 - Game.chat.Count * 15) + (15 * i)), Color.White);
            }
        }
    }
}
