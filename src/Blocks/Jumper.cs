/*
 * A spring block: a 0.32 by 0.32 physics rectangle whose collision handler bounces the player,
 * plus a thin shadow hull registered with the lighting system. The constructor without an owner
 * makes an unbuilt block. The owner constructor marks it built and keeps the player, so its
 * contacts can be counted. Each bounce pushes the player straight up or down, harder the faster it
 * arrived vertically.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Factories;
using Krypton.Lights;

namespace TerTD.Blocks
{
    public class Jumper : Block
    {
        public Jumper(Vector2 _pos)
        {
            built = false;
            sprite = Game.content.Load<Texture2D>("sprites/blocks/jumper");
            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1f);
            b.UserData = "jumpblock";
            b.CollisionGroup = 2;
            b.OnCollision += new OnCollisionEventHandler(OnCollision);
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            // The body position is in simulation units, so multiplying by 100 gives the pixel
            // space of the hull, which is then moved 16 pixels down.
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        public Jumper(Vector2 _pos, Player p)
        {
            powner = p;
            built = true;
            sprite = Game.content.Load<Texture2D>("sprites/blocks/jumper");
            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1f);
            b.UserData = "jumpblock";
            b.CollisionGroup = 2;
            b.OnCollision += new OnCollisionEventHandler(OnCollision);
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        public override bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {
            // Fixtures in group 0, groups other than 1, and any contact while the block is
            // inactive return false, which makes Farseer skip the contact.
            if (f2.CollisionGroup != 0)
            if (f2.CollisionGroup == 1 && active)
            {
                if (f2.Body.UserData.ToString() == "player")
                {
                    Player p = (Player)f2.Body.owner;

                    // Only the vertical part of the manifold normal is kept, so the push is purely
                    // up or down.
                    Vector2 n = new Vector2(0,c.Manifold.LocalNormal.Y);

                    // Rounding away from zero turns any nonzero Y into a whole unit, so 0.7
                    // becomes 1 and -0.3 becomes -1. Zero stays zero and gives no impulse.
                    if (n.Y > 0) n.Y = (float)Math.Ceiling(n.Y);
                    else { if (n.Y < 0) n.Y = (float)Math.Floor(n.Y); }

                    // At a vertical speed of 5 with n.Y of -1, the impulse is -(5 * 1.9 + 3) =
                    // -12.5.
                    p.b.ApplyLinearImpulse(n * Math.Abs(p.b.LinearVelocity.Y) * 1.9f + n * 3);
                    SoundManager.PlaySound("spring");
                }
                // This is counted for every group-1 contact, players or not, when the owner's type
                // is "contact" and a level is playing.
                if(powner != null)
                if (powner.type == "contact" && Level.isPlaying())
                {
                    powner.contacts++;
                }
                return true;
            }
            return false;
        }
    }
}
