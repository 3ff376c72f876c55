/*
 * A clickable level thumbnail on the level picker. Hovering shows it at full brightness; otherwise
 * it is slightly dimmed. A click loads the named level, switches to play and sets the level id. It
 * also points the camera, zoomed far out, at the icon's center before restoring the view. The
 * title is drawn centered above the icon.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TerTD.UI;

namespace TerTD
{
    public class LevelIcon
    {
        private Texture2D sprite;
        private Vector2 pos;
        private Rectangle hitbox;
        private string name;
        private Vector2 textpos;
        private string title;
        private Color drawclr = Color.White;
        private int id = 1;

        public LevelIcon(string _levelname, Vector2 _pos, string _title, int _id)
        {
            id = _id;
            title = _title;
            pos = _pos;
            name = _levelname;
            // The icon texture is looked up by the lower-cased level name.
            sprite = Game.content.Load<Texture2D>("sprites/gui/levelicons/" + name.ToLower());
            hitbox = new Rectangle((int)pos.X, (int)pos.Y, sprite.Width, sprite.Height);
            // Centered on the icon's width, 14 above its top.
            textpos = pos + new Vector2((int)(sprite.Width / 2 - GUI.fontsmallbold.MeasureString(title).X / 2f), -14);
        }

        public void Update()
        {
            if(HandleInput.mRect.Intersects(hitbox))
            {
                drawclr = Color.White;
                if (HandleInput.ClickedOnce(0))
                {
                    Editor.Load(name);
                    Game.gamestate = GameState.Ingame;
                    // The camera target is the icon center offset by (-640, -360), with zoom set
                    // to 0.1 before RestoreScreen(3).
                    Game.camera.dynPos = new Vector2(-640+pos.X + sprite.Width/2, -360+pos.Y + sprite.Height / 2);
                    Game.camera.Zoom = 0.1f;
                    Game.camera.RestoreScreen(3);
                    Level.levelid = id;
                    // Runs one Level.Update immediately so the new level id takes effect in the
                    // same frame.
                    Level.Update();
                }
            }
            else
            {
                drawclr = new Color(220,220,220, 255);
            }
        }

        public void Draw()
        {
            Game.spriteBatch.Draw(sprite, pos, null, drawclr, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            Game.DrawDouble(GUI.fontsmallbold, title, textpos, Color.White, Color.Black);
        }
    }
}
