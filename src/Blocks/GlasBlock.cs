/*
 * A glass block: a square physics body that tells walking figures when they touch it. On contact
 * it sets the figure's closestBlock and closestContact, but only while the block is active. On
 * separation it clears closestBlock if that still points here, so the figure's reference follows
 * what it is touching now. The two constructors differ only in whether the block came with the
 * level or was built for a figure (powner, built).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using ProjectMercury;
using TerTD.Objects;

namespace TerTD
{
    namespace Blocks
    {
        public class GlasBlock : Block
        {
            public GlasBlock(Vector2 _pos)
            {
                built = false;

                sprite = Game.content.Load<Texture2D>("sprites/blocks/block_glas");
                shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");

                // The side length is 32/100 in physics units. UserData "glasblock" is the tag
                // Player.AfterCollision looks for.
                b = BodyFactory.CreateRectangle(Game.world, 32f / 100f, 32f / 100f, 1f);
                b.UserData = "glasblock";
                b.CollisionGroup = 2;
                b.OnCollision += OnCollision;
                b.OnSeparation += OnSeperation;
                b.owner = this;
                b.Position = _pos;
            }

            public GlasBlock(Vector2 _pos, Player p)
            {
                powner = p;
                built = true;
                sprite = Game.content.Load<Texture2D>("sprites/blocks/block_glas");
                shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");

                b = BodyFactory.CreateRectangle(Game.world, 32f / 100f, 32f / 100f, 1f);
                b.UserData = "glasblock";
                b.CollisionGroup = 2;
                b.OnCollision += OnCollision;
                b.OnSeparation += OnSeperation;
                b.owner = this;
                b.Position = _pos;
            }

            public void OnSeperation(Fixture f1, Fixture f2)
            {
                // Only figures hold closestBlock, so other bodies are ignored here.
                if (f2.Body.UserData.ToString() == "player")
                {
                    Player p = (Player)f2.Body.owner;
                    if (p.closestBlock == this)
                    {
                        p.closestBlock = null;
                    }
                }
            }

            public override bool OnCollision(Fixture f1, Fixture f2, Contact c)
            {
                // Only figures (group 1) collide, and only while the block is active; anything
                // else passes through.
                if (f2.CollisionGroup == 0) { return false; }
                if (f2.CollisionGroup != 1 || !active) { return false; }
                if (f2.Body.UserData.ToString() == "player")
                {
                    Player p = (Player)f2.Body.owner;
                    p.closestContact = c;
                    // The latest touch wins here, and Player.AfterCollision then keeps whichever
                    // touched block is nearest.
                    p.closestBlock = this;
                }
                return true;
            }
        }
    }
}
