/*
 * Block that reverses the world's vertical gravity when a group-1 fixture touches it, at most once
 * per 200 ms of game time. The one-argument constructor makes level-placed blocks. Player-built
 * blocks carry their owner, and their contacts raise that owner's contact count.
 */
namespace TerTD.Blocks
{
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Factories;
    using Krypton;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using TerTD.Objects;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public class GravityBlock : Block {
        /// <summary>
        /// Game time in milliseconds of the last flip. Because it starts at 0, no flip can happen
        /// during the first 200 ms of game time.
        /// </summary>
        public double lastContact;
        public GravityBlock(Vector2 _pos)
        {
            built = false;
            sprite = Game.content.Load<Texture2D>("sprites/blocks/block_gravity");
            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "gravityblock";
            b.CollisionGroup = 2;
            b.OnCollision += new OnCollisionEventHandler(OnCollision);
            b.Position = _pos;
            s = ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        /// <summary>
        /// Same setup as the level constructor, but the block is marked built and tied to Player p.
        /// </summary>
        public GravityBlock(Vector2 _pos, Player p)
        {
            powner = p;
            built = true;
            sprite = Game.content.Load<Texture2D>("sprites/blocks/block_gravity");
            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "gravityblock";
            b.CollisionGroup = 2;
            b.OnCollision += new OnCollisionEventHandler(OnCollision);
            b.Position = _pos;
            s = ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        public override bool OnCollision(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact c)
        {
            if (f2.CollisionGroup == 0)
                return false;
            if (f2.CollisionGroup == 1 && active)
            {
                // Counted on every touching collision, including those the 200 ms window keeps
                // from flipping gravity.
                if (powner != null && powner.type == "contact" && Level.isPlaying())
                    powner.contacts++;
                // Example: contacts at 1000 ms and 1150 ms give only one flip, because 1000 + 200
                // < 1150 is false. A third contact at 1250 ms would flip again.
                if (lastContact + 200 < Game.gameTime.TotalGameTime.TotalMilliseconds)
                {
                    lastContact = Game.gameTime.TotalGameTime.TotalMilliseconds;
                    Game.world.Gravity.Y = -Game.world.Gravity.Y;
                }
                return true;
            }

            return false;
        }

    }
}
