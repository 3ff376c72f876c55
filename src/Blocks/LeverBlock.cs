/*
 * A block that opens doors: its body is tagged "leverblock" and routes Farseer contacts to
 * OnCollision. When a player body touches it while it is active, every active block tagged "block"
 * whose doorcolor matches targetclr is deactivated, and the lever icon is drawn in that colour.
 * Door blocks switched off this way come back only through the usual Activate paths, such as
 * rewinding their snapshots.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

namespace TerTD.Blocks
{
    public class LeverBlock : Block
    {
        public Texture2D leversprite;
        public string targetclr = "";
        /// <summary>
        /// Runs the empty base constructor, so every texture, the body and the hull are set up
        /// here; grass stays null and is never drawn.
        /// </summary>
        public LeverBlock(Vector2 _pos, string _targetclr)
        {
            targetclr = _targetclr;
            built = false;

            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            sprite = Game.content.Load<Texture2D>("sprites/blocks/default");
            leversprite = Game.content.Load<Texture2D>("sprites/blocks/lever4");

            b = FarseerPhysics.Factories.BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            // This tag keeps the lever out of Block.Update's door tinting and out of its own door
            // search.
            b.UserData = "leverblock";
            b.CollisionGroup = 2;
            // Subscribing here is what makes the override run on contact.
            b.OnCollision += new OnCollisionEventHandler(OnCollision);
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }
        public override void AfterUpdate()
        {
            
        }
        public override void AfterDraw()
        {
            if (active)
            {                
                // Offset 5 px and drawn at layer + 1 so the icon sits over the base sprite, tinted
                // with the target door colour.
                Game.spriteBatch.Draw(leversprite, b.Position * 100 + new Vector2(5f,5f), null, Level.GetColor(targetclr), b.Rotation, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, layer + 1);
            }
        }
        public override bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {
            if (f2.CollisionGroup == 0)
            {
                return false;
            }

            if (f2.CollisionGroup == 1 && active)
            {
                if (powner != null)
                {
                    // Counts a contact for its placing contact player only while the level is
                    // playing; Block.Update uses the count to shut the block off.
                    if (powner.type == "contact" && Level.isPlaying())
                    {
                        powner.contacts++;
                    }
                }

                if (f2.Body.UserData.ToString() == "player")
                {
                    foreach (Block ob in Level.blocks)
                    {
                        // Only door blocks are checked, so other levers are never switched.
                        if (ob.b.UserData.ToString() == "block")
                        {
                            if (ob.doorcolor == targetclr && ob.active)
                            {
                                ob.Deactivate();
                            }
                        }
                    }
                }

                // The contact stays solid for group 1 fixtures whether or not a player touched it.
                return true;
            }

            return false;
        }
    }
}
