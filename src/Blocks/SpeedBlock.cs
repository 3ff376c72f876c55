/*
 * Defines a physics block that changes a player's movement speed by direction. Touching it sets
 * movespeed to 2 when the player heads the block's favoured way (right, or left when reversed) and
 * to 0.5 otherwise. Each constructor loads the sprite for the chosen direction, creates a
 * 0.32-unit square Farseer body in collision group 2 wired to OnCollision, and registers a thin
 * Krypton shadow hull under it. The variant that takes a player also marks the block built, and it
 * lets collisions count toward that owner's contacts.
 */
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics;

namespace TerTD.Blocks
{
    public class SpeedBlock : Block
    {
        /// <summary>
        /// Picks the favoured direction: false speeds up rightward movement and true speeds up
        /// leftward movement.
        /// </summary>
        public bool reversed;

        public SpeedBlock(Vector2 _pos, bool _reversed)
        {
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            reversed = _reversed;

            built = false;
            if (!_reversed)
                sprite = Game.content.Load<Texture2D>("sprites/blocks/block_speed");
            else
                sprite = Game.content.Load<Texture2D>("sprites/blocks/block_speed2");

            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "speedblock";
            b.CollisionGroup = 2;
            b.OnCollision += OnCollision;
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            // Multiplying by 100 turns physics units into pixels, so the 0.32 body matches the
            // 32-pixel hull. The 16-pixel drop is half the block height.
            s.Position = (_pos * 100) + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        public SpeedBlock(Vector2 _pos, bool _reversed, Player p)
        {
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            powner = p;
            reversed = _reversed;

            built = true;
            if (!_reversed)
                sprite = Game.content.Load<Texture2D>("sprites/blocks/block_speed");
            else
                sprite = Game.content.Load<Texture2D>("sprites/blocks/block_speed2");

            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "speedblock";
            b.CollisionGroup = 2;
            b.OnCollision += OnCollision;
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = (_pos * 100) + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        public override bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {
            // Returning false makes Farseer ignore the contact, so only group 1 fixtures collide
            // with this block and inactive blocks are passed through.
            if (f2.CollisionGroup != 1)
                return false;

            if (!active)
                return false;
            else
            {
                if(powner != null)
                    if (powner.type == "contact" && Level.isPlaying())
                        powner.contacts += 1;

                if (f2.Body.UserData.ToString() == "player")
                {
                    Player p = (Player)f2.Body.owner;

                    if (!reversed)
                    {
                        // Example: dir.X of 1 gives speed 2, while dir.X of -1 or 0 gives 0.5, so
                        // standing still counts as the slow case.
                        if (p.dir.X > 0)
                            p.movespeed = 2;
                        else
                            p.movespeed = 0.5f;
                    }
                    else
                    {
                        if (p.dir.X < 0)
                            p.movespeed = 2;
                        else
                            p.movespeed = 0.5f;
                    }
                }

                return true;
            }
        }
    }
}
