/*
 * Level exit block: a 0.32 by 0.32 Farseer rectangle. When the player touches it, it plays a sound
 * and then either loads the next level or returns to level selection. A one-pixel-high Krypton
 * hull along its bottom edge casts its light shadow.
 */
namespace TerTD.Blocks
{
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Factories;
    using Krypton;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using TerTD.Objects;
    using TerTD.UI;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;


    public class GoalBlock : Block{
        public GoalBlock(Vector2 _pos)
        {
            built = false;
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            sprite = Game.content.Load<Texture2D>("sprites/blocks/block_goal");
            b = BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "goalblock";
            b.CollisionGroup = 2;
            b.OnCollision += new OnCollisionEventHandler(OnCollision);
            b.Position = _pos;
            // The hull sits 16 px below the block's pixel position, which is the bottom edge of
            // the 32 px block.
            s = ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }

        public override bool OnCollision(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact c)
        {
            // In Farseer, returning false from OnCollision cancels the contact, so bodies in group
            // 0 pass through this block.
            if (f2.CollisionGroup == 0)
                return false;
            
            // Any group-1 fixture collides with the block while it is active, but only the body
            // tagged "player" finishes the level.
            if (f2.CollisionGroup == 1 && active)
            {
                if (f2.Body.UserData.ToString() == "player")
                {
                    SoundManager.PlaySound("completed");
                    // Levels 1 to 7 chain to the next one; for example, level 3 loads "Level4".
                    // Level 8, or any touch in edit mode, opens level selection instead.
                    if (Level.levelid < 8 && !Level.edit)
                    {
                        Level.levelid += 1;
                        Editor.Load("Level" + Level.levelid);
                    }
                    else
                    {
                        LevelSelection.Open();
                    }
                }
                return true;
            }
            
            return false;
        }

    }
}
