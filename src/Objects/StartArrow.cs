/*
 * A draggable level-start arrow that bobs in place and writes the spawn setup into Level's shared
 * fields. Its direction index sets Level.startforce and Level.arrowRota. Level.startpos is derived
 * from the arrow's pixel position, stepped back against the direction. In edit mode, a left press
 * on the arrow starts a drag that follows the mouse until release. A right click rotates it a
 * quarter turn and recomputes all three fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TerTD.Objects
{
    public class StartArrow
    {
        /// <summary>
        /// Holds screen pixels; this is the sprite centre used by the hitbox and by Draw's rotation
        /// origin.
        /// </summary>
        public Vector2 startpos;
        /// <summary>
        /// The bobbing phase, kept between 0 and 1; Draw turns it into a shift of up to 20 pixels.
        /// </summary>
        public float offset;
        public Texture2D sprite;
        public bool clicked = false;
        public Rectangle hitbox;
        /// <summary>
        /// The index means 0 up, 1 right, 2 down and 3 left. Any other value leaves
        /// Level.startforce and Level.arrowRota as they were.
        /// </summary>
        public int rota;
        public bool up = true;

        public StartArrow(Vector2 _pos, int _rota)
        {
            rota = _rota;
            startpos = _pos;
            sprite = Game.content.Load<Texture2D>("sprites/level/arrow");
            switch (rota)
            {
                case 0:
                    Level.startforce = new Vector2(0, -1);
                    Level.arrowRota = 0;
                    break;
                case 1:
                    Level.startforce = new Vector2(1, 0);
                    Level.arrowRota = MathHelper.ToRadians(90);
                    break;
                case 2:
                    Level.startforce = new Vector2(0, 1);
                    Level.arrowRota = MathHelper.ToRadians(180);
                    break;
                case 3:
                    Level.startforce = new Vector2(-1, 0);
                    Level.arrowRota = MathHelper.ToRadians(270);
                    break;
                default:
                    break;
            }
            // Dividing by 100 converts to simulation units, then the result steps 1.7 units back
            // against the direction. At (500,300) facing right, this gives (5 - 1.7, 3) = (3.3,
            // 3).
            Level.startpos = startpos / 100f + -Level.startforce * 1.7f;
        }

        public void WhileClicked()
        {
            startpos = HandleInput.GetMousePosition();
            Level.startpos = startpos / 100f + -Level.startforce * 1.7f;
        }

        public void Update()
        {
            // The hitbox is centred on startpos to match the sprite, which Draw places around its
            // centre.
            hitbox = new Rectangle((int)startpos.X - sprite.Width / 2, (int)startpos.Y - sprite.Height / 2, sprite.Width, sprite.Height);
            if (up)
            {
                // At 1.5 per second, rising from 0 to 1 takes about 0.67 seconds.
                offset = offset + (float)Game.gameTime.ElapsedGameTime.TotalSeconds * 1.5f; 
            }
            else
            {
                offset = offset - (float)Game.gameTime.ElapsedGameTime.TotalSeconds * 1.5f;
            }

            // Clamping and reversing at each end makes offset swing back and forth between 0 and
            // 1.
            if (offset > 1f)
            {
                up = false;
                offset = 1f;
            }
            if (offset < 0f)
            {
                up = true;
                offset = 0f;
            }

            if (Level.edit)
            {
                // A drag starts only when a new left press happens over the hitbox while
                // leftclicked is false.
                if (HandleInput.mRect.Intersects(hitbox))
                {
                    if(!HandleInput.leftclicked)
                    {
                        if (HandleInput.ClickedOnce(0))
                        {
                            clicked = true;
                        }
                    }
                }

                if (HandleInput.mRect.Intersects(hitbox))
                {
                    if (!HandleInput.rightclicked)
                    {
                        if (HandleInput.ClickedOnce(1))
                        {
                            // Each right click cycles the index 0 to 3 and back to 0, then sets
                            // the force, angle and start position the same way the constructor
                            // does.
                            rota++;
                            if (rota > 3)
                                rota = 0;

                            switch (rota)
                            {
                                case 0:
                                    Level.startforce = new Vector2(0, -1);
                                    Level.arrowRota = 0;
                                    break;
                                case 1:
                                    Level.startforce = new Vector2(1, 0);
                                    Level.arrowRota = MathHelper.ToRadians(90);
                                    break;
                                case 2:
                                    Level.startforce = new Vector2(0, 1);
                                    Level.arrowRota = MathHelper.ToRadians(180);
                                    break;
                                case 3:
                                    Level.startforce = new Vector2(-1, 0);
                                    Level.arrowRota = MathHelper.ToRadians(270);
                                    break;
                                default:
                                    break;
                            }

                            Level.startpos = startpos / 100f + -Level.startforce * 1.7f;
                        }
                    }
                }

                if (clicked)
                {
                    // The release test is not tied to the hitbox, so the drag keeps following the
                    // mouse even if the cursor moves off the arrow.
                    if (HandleInput.ReleasedOnce(0))
                    {
                        clicked = false;
                    }
                }
                
                // This runs after the release test, so the arrow does not move on the frame the
                // button is let go.
                if (clicked)
                {
                    WhileClicked();
                }
            }
        }

        public void Draw()
        {
            // The rectangle's corner is at startpos, but the centre origin passed to Draw centres
            // the sprite on it. By default the bob lifts the sprite up to 20 pixels.
            Rectangle b = new Rectangle((int)startpos.X,(int)startpos.Y - (int)(20 * offset),sprite.Width,sprite.Height);
            // For horizontal arrows the bob moves along X instead, shifting left by up to 20
            // pixels.
            if (Level.startforce.X != 0)
                b = new Rectangle((int)startpos.X - (int)(20 * offset), (int)startpos.Y, sprite.Width, sprite.Height);
            Game.spriteBatch.Draw(sprite, b, null, Color.White,Level.arrowRota,new Vector2(sprite.Width/2,sprite.Height/2),SpriteEffects.None,10);
        }

        
    }
}
