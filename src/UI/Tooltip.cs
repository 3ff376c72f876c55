/*
 * Builds and draws a tooltip. Build measures the lines with the small font and places a dark box
 * centered horizontally on pos, ending 15 above it. It shifts the box so it stays between 0 and
 * 1280 horizontally. SetPos moves the tooltip later using the size already measured, so Build must
 * run first; the list constructor does this. Draw paints the box, then a faint inner box inset by
 * one pixel, then the lines, with the first in bold as a title. GetText supplies the lines for a
 * block name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TerTD.UI
{
    public class Tooltip
    {
        private List<string> text = new List<string>();
        private float txt_h = 0;
        private Vector2 text_len = new Vector2();
        private Rectangle bgbox = new Rectangle();
        private Rectangle bgbox2 = new Rectangle();
        public Vector2 pos = new Vector2();
        /// <summary>
        /// Total padding: half goes on each side of the text.
        /// </summary>
        private int padding = 10;

        public Tooltip()
        {
        }

        public Tooltip(List<String> _text, Vector2 _pos)
        {
            text = _text;
            pos = _pos;
            Build();
        }

        public void SetPos(Vector2 newpos)
        {
            pos = newpos;
            // Example: with text 200 wide and pos.X at 1250, 1250 + 100 + 5 = 1355 exceeds 1280.
            // So pos.X becomes 1280 - 100 - 5 = 1175, and the box's right edge sits at 1280.
            if (pos.X + text_len.X / 2f + padding / 2 > 1280)
            {
                pos.X = 1280 - text_len.X / 2f - padding / 2;
            }
            else if (pos.X - text_len.X / 2f - padding / 2 < 0)
            {
                pos.X = text_len.X / 2f + padding / 2;
            }

            bgbox = new Rectangle((int)pos.X - padding / 2 - (int)text_len.X / 2, (int)pos.Y - padding / 2 - (int)text_len.Y - 15, padding + (int)text_len.X, (int)text_len.Y + padding);
            bgbox2 = new Rectangle((int)pos.X - padding / 2 - (int)text_len.X / 2 + 1, (int)pos.Y - padding / 2 - (int)text_len.Y - 15 + 1, padding + (int)text_len.X - 2, (int)text_len.Y + padding - 2);
        }

        public void Build()
        {
            Vector2 temp = new Vector2();

            // The width is that of the widest line, and text_len.X only ever grows, so it keeps
            // the largest width measured.
            foreach (string t in text)
            {
                temp = GUI.fontsmall.MeasureString(t);
                if (temp.X > text_len.X)
                {
                    text_len.X = temp.X;
                }
            }

            // The height assumes every line is as tall as the last one measured. With an empty
            // list, temp stays zero and the box holds only padding.
            text_len.Y = temp.Y * text.Count;
            txt_h = temp.Y;

            if (pos.X + text_len.X/2f + padding / 2 > 1280)
            {
                pos.X = 1280 - text_len.X / 2f - padding / 2;
            }
            else if(pos.X - text_len.X/2f - padding / 2  < 0)
            {
                pos.X = text_len.X / 2f + padding / 2;
            }

            // The box top is pos.Y minus the text height, half the padding and 15, so the whole
            // box lies above pos.
            bgbox = new Rectangle((int)pos.X - padding/2 - (int)text_len.X/2, (int)pos.Y - padding/2 - (int)text_len.Y-15, padding + (int)text_len.X, (int)text_len.Y + padding);
            bgbox2 = new Rectangle((int)pos.X - padding / 2 - (int)text_len.X / 2 + 1, (int)pos.Y - padding / 2 - (int)text_len.Y - 15 + 1, padding + (int)text_len.X - 2, (int)text_len.Y + padding - 2);
        }

        public void Draw()
        {
            Game.spriteBatch.Draw(Game.line, bgbox, new Color(0, 0, 0, 180));
            Game.spriteBatch.Draw(Game.line, bgbox2, new Color(220, 220, 220, 10));

            for (int i = 0; i < text.Count; i++)
            {
                // The first line is the title in bold; the others use the regular small font, each
                // one txt_h lower.
                if(i > 0)
                {
                    Game.spriteBatch.DrawString(GUI.fontsmall, text[i], new Vector2(pos.X - (int)text_len.X / 2, pos.Y - (int)text_len.Y+txt_h * i - 15), new Color(30, 30, 30, 220));
                }
                else
                {
                    Game.spriteBatch.DrawString(GUI.fontsmallbold, text[i], new Vector2(pos.X - (int)text_len.X / 2, pos.Y - (int)text_len.Y + txt_h * i - 15), new Color(30, 30, 30, 220));
                }
            }
        }

        public static List<string> GetText(string name)
        {
            List<string> t = new List<string>();

            // Unknown names fall back to the spring block text, and "speed" and "speed2" share one
            // text.
            switch (name)
            {
                case "jumper":
                    t.Add("Spring Block");
                    t.Add("");
                    t.Add("Blockings will bounce off.");
                    break;

                case "block":
                    t.Add("Block");
                    t.Add("");
                    t.Add("Simple static Block.");
                    break;

                case "speed":
                    t.Add("Speed Block");
                    t.Add("");
                    t.Add("Increases or decreases Blockings speed, depending");
                    t.Add("on the direction of the Blocking.");
                    break;

                case "speed2":
                    t.Add("Speed Block");
                    t.Add("");
                    t.Add("Increases or decreases Blockings speed, depending");
                    t.Add("on the direction of the Blocking.");
                    break;

                default:
                    t.Add("Spring Block");
                    t.Add("");
                    t.Add("Blockings will bounce off");
                    break;
            }

            return t;
        }
    }
}
