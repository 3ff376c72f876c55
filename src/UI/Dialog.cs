/*
 * Tip box built from textures stacked upward from a base point: a bottom piece, an optional spike,
 * one middle strip per text line, and a top piece. Two 53 by 19 click areas above the base point
 * either close this tip or toggle Game.showTips. Closing a tip while tips are turned off clears
 * every tip in GUI.tips.
 */
namespace TerTD.UI
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public class Dialog
    {
        private bool spiked;
        public Texture2D top;
        public Texture2D mid;
        public Texture2D bot;
        public Texture2D x;
        public List<string> text = new List<string>();
        public Texture2D spike;
        private Vector2 pos = new Vector2(50, 50);

        public Dialog(List<string> text, Vector2 _pos, bool spiked)
		{
            this.spiked = spiked;
            pos = _pos;
			top = Game.content.Load<Texture2D>("sprites/gui/tips_top");
			mid = Game.content.Load<Texture2D>("sprites/gui/tips_mid");
			bot = Game.content.Load<Texture2D>("sprites/gui/tips_bot");
			spike = Game.content.Load<Texture2D>("sprites/gui/tips_spike");
            x = Game.content.Load<Texture2D>("sprites/gui/x");
            this.text = text;
        }

        public void Close()
        {
            GUI.tips.Remove(this);
            if (!Game.showTips)
                GUI.tips.Clear();
        }

        public void Update()
        {

            // For pos (50,50), the close area is (342,31,53,19) and the toggle area on the same
            // row is (62,31,53,19).
            Rectangle r = new Rectangle((int)pos.X + 292, (int)pos.Y - 19, 53, 19);
            if (HandleInput.mRect.Intersects(r) && HandleInput.ClickedOnce(0))
            {
                Close();
            }
            Rectangle r2 = new Rectangle((int)pos.X + 12, (int)pos.Y - 19, 53, 19);
            if (HandleInput.mRect.Intersects(r2) && HandleInput.ClickedOnce(0))
            {
                Game.showTips = !Game.showTips;
            }
        }

        public void Draw()
        {         
			Game.spriteBatch.Draw (bot, new Vector2 (pos.X, pos.Y) - new Vector2(0, spike.Height), Color.White);
            if (spiked)
			    Game.spriteBatch.Draw (spike, new Vector2 (pos.X, pos.Y) + new Vector2(165, spike.Height / 2 - 4), Color.White);
			
            for (int i = 0; i < text.Count; i++) {
				// Strip i sits i strip-heights above the first one, so the first string is drawn
				// lowest and later strings stack upward.
				Game.spriteBatch.Draw (mid, new Vector2 (pos.X, pos.Y - i * mid.Height - bot.Height - spike.Height + 10), Color.White);
				Game.spriteBatch.DrawString (GUI.fontsmallbold, text [i], new Vector2 (pos.X + 13, pos.Y - i * mid.Height - bot.Height - spike.Height + 10), new Color(60, 60, 60, 255));
			}
            if (!Game.showTips)
            {
                // This mark lies inside the toggle area and shows that tips are turned off.
                Game.spriteBatch.Draw(x, new Vector2(pos.X + 15, pos.Y - 13), Color.White);
            }
			// The top piece goes above all strips, whether or not there is a spike, at the line
			// count times the strip height plus 40 above pos.
			Game.spriteBatch.Draw (top, new Vector2 (pos.X, pos.Y - text.Count * mid.Height - 40), Color.White);
		}
    }
}
