/*
 * Floating text that drifts right and up, shrinks and fades. It removes itself from GUI.dmglbl
 * once 1500 ms have passed since it was created.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TerTD.UI
{
    public class DamageLabel
    {
        double starttime = 0;
        Vector2 pos = new Vector2();
        Color clr = Color.White;
        Color startclr = Color.White;
        string txt = "";
        float alpha = 1.0f;
        float size = 4.0f;

        public DamageLabel(Color _clr, string _txt, Vector2 _pos)
        {
            startclr = _clr;
            clr = _clr;
            txt = _txt;
            pos = _pos;
            starttime = Game.gameTime.TotalGameTime.TotalMilliseconds;
        }

        public void Update()
        {
            // The rates are per millisecond. Over 1500 ms, alpha falls by 0.9 to 0.1 and the text
            // moves 22.5 pixels right and 60 pixels up.
            alpha -= 0.0006f * (float)Game.gameTime.ElapsedGameTime.TotalMilliseconds;
            // Size falls from 4 to its floor of 1 after 500 ms.
            size -= 0.006f * (float)Game.gameTime.ElapsedGameTime.TotalMilliseconds;
            pos.X += 0.015f * (float)Game.gameTime.ElapsedGameTime.TotalMilliseconds;
            pos.Y -= 0.04f * (float)Game.gameTime.ElapsedGameTime.TotalMilliseconds;
            
            if (starttime + 1500 < Game.gameTime.TotalGameTime.TotalMilliseconds)
            {
                // The rest of this Update still runs after the label is removed.
                Dispose();
            }

            // The colour channels fade with alpha and are darkened by a further 0.9. At alpha 0.5,
            // white becomes A 127 with R, G and B at 114, because the byte cast truncates.
            clr.A = (byte)(startclr.A * alpha);
            clr.R = (byte)(startclr.R * alpha * 0.9);
            clr.G = (byte)(startclr.G * alpha * 0.9);
            clr.B = (byte)(startclr.B * alpha * 0.9); 

            if (size < 1)
                size = 1;
        }

        public void Draw()
        {
            // A black copy one pixel down and right acts as a drop shadow; both copies use half
            // the current alpha.
            Game.spriteBatch.DrawString(GUI.fontsmallbold, txt, pos + new Vector2(1, 1), new Color(0, 0, 0, clr.A / 2));
            Game.spriteBatch.DrawString(GUI.fontsmallbold, txt, pos, new Color(clr.R, clr.G, clr.B, clr.A / 2));
        }

        public void Dispose()
        {
            GUI.dmglbl.Remove(this);
        }
    }
}
