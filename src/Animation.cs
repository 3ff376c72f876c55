/*
 * Steps a sprite-sheet animation forward one frame every 200 ms of game time and turns the current
 * frame into a source rectangle. Start makes the animation its owner's current one and resets the
 * frame, timer and flags. Update must then run each frame to advance curx, and GetAnimRect reads
 * it. The direction overload picks one of three frame blocks laid side by side, each length frames
 * wide.
 */
using System;
using Microsoft.Xna.Framework;

namespace TerTD
{
    public class Animation
    {
        public string name = "";
        public bool finished = false;
        public bool loop = true;
        public Vector2 viewDir = new Vector2();
        public int startx = 0;
        public int starty = 0;
        public int length = 0;
        //Width
        public int animw = 0;
        //Height
        public int animh = 0;
        /// <summary>
        /// Column index in cells, not pixels; it runs from startx up to startx + length - 1 while
        /// looping.
        /// </summary>
        public int curx = 0;
        /// <summary>
        /// Total game time in milliseconds of the last frame step; Start sets it to 0 so the first
        /// Update steps at once.
        /// </summary>
        public double lastUpdate = 0;
        public bool paused = false;
        public Player owner;
        public Animation(Player p,string name, bool loop, int startx,int starty,int length, int animw, int animh)
        {
            this.owner = p;            
            this.loop = loop;
            this.name = name;
            this.startx = startx;
            this.starty = starty;
            this.length = length;
            this.animw = animw;
            this.animh = animh;
            this.curx = startx;
        }
        public void Start()
        {
            this.owner.curAnimation = this;
            this.curx = startx;
            this.lastUpdate = 0;
            finished = false;
            paused = false;
        }
        public void Update()
        {
            if (!paused)
            {
                // A frame only advances once more than 200 ms of game time have passed since the
                // last step, whatever the draw rate.
                if (lastUpdate + 200 < Game.gameTime.TotalGameTime.TotalMilliseconds)
                {
                    curx++;
                    if (curx < startx)
                    {
                        curx = startx;
                    }
                    // Example with startx 2 and length 4: curx steps 2, 3, 4, 5, then 6 is past
                    // the last frame, so a looping animation wraps back to 2 and any other sets
                    // finished.
                    if (curx > startx + length - 1 && loop)
                    {
                        curx = startx;
                    }
                    else if (curx > startx + length - 1)
                    {
                        finished = true;
                    }
                    lastUpdate = Game.gameTime.TotalGameTime.TotalMilliseconds;
                }
            }
        }
        public bool isFinished()
        {
            // Holds once curx sits one past the last frame, or once Update has set finished.
            return (curx == startx + length || finished);
        }
        public Rectangle GetAnimRect()
        {
            // Example: curx 3, starty 1 and a 32×48 cell give a source rectangle at (96, 48).
            Rectangle real = new Rectangle(curx*animw, starty*animh, animw, animh);            
            return real;
        }
        public Rectangle GetAnimRect(Vector2 dir)
        {
            int realstarty = 1;
            // A mostly sideways direction (|X| over 0.7) picks block 1, downward picks block 0,
            // upward picks block 2, and a zero vector keeps block 1.
            if (Math.Abs(dir.X) > 0.7f)
            {
                realstarty = 1;
            }
            else if (dir.Y > 0)
            {
                realstarty = 0;
            }
            else if (dir.Y < 0)
            {
                realstarty = 2;
            }
            Rectangle real;

            if (dir.Length() > 0)
            {
                // Example: length 4, animw 32 and an upward dir give block 2, so the frame sits
                // 256 px plus curx × 32 into the row.
                real = new Rectangle(curx * animw + realstarty * length * animw, starty * animh, animw, animh);
            }
            else
            {
                // With no movement the first column of the chosen block is shown, so curx has no
                // effect.
                real = new Rectangle(0 + realstarty * length * animw, starty * animh, animw, animh);
            }
            return real;
        }
    }
}
