/*
 * A level tile that pairs a 0.32-unit square Farseer body with a Krypton shadow hull; positions
 * are in physics units and are multiplied by 100 to get pixels. Update runs each frame: it tints
 * coloured door blocks, switches collision by the active flag, lets blocks placed by a contact
 * player shut off, records snapshots while playing and steps back through them during rewind. In
 * edit mode Update also handles click-drag and right-click removal. Deactivate and Activate switch
 * the body and hull together, and Dispose removes both and the block from Level.blocks. Subclasses
 * hook in through OnClick, WhileClicked, AfterUpdate, AfterDraw and OnCollision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Contacts;

namespace TerTD.Blocks
{
    public class Block
    {
        /// <summary>
        /// Draw depth of the sprite; the shadow is drawn at layer - 1 and the grass and subclass
        /// overlays at layer + 1.
        /// </summary>
        public int layer = 2;
        public Texture2D sprite;
        public Texture2D grass;
        public Texture2D shadow;
        public Texture2D shadow_bot;
        public Body b;
        public Krypton.ShadowHull s;
        /// <summary>
        /// True only for blocks made with a placing Player; rewinding past their first snapshot
        /// disposes them.
        /// </summary>
        public bool built;
        public bool active = true;

        public double lastsnap = 0;
        public List<Snapshot> snapshots = new List<Snapshot>();

        /// <summary>
        /// Player that placed this block, or null for level blocks.
        /// </summary>
        public Player powner = null;
        public bool clicked = false;

        public Color drawclr = Color.White;
        /// <summary>
        /// Door colour name; "white" counts as uncoloured, while any other value, the empty default
        /// included, makes Update record snapshots for the block.
        /// </summary>
        public string doorcolor = "";
        
        public Block(Vector2 _pos)
        {
            built = false;
            
            shadow  = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            sprite  = Game.content.Load<Texture2D>("sprites/blocks/default");
            grass   = Game.content.Load<Texture2D>("sprites/blocks/default_grass2");

            // 0.32 units is 32 px at the 100× scale the drawing uses.
            b = FarseerPhysics.Factories.BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "block";
            b.CollisionGroup = 2;
            b.Position = _pos;

            // The 32×1 hull is placed 16 px below the centre, along the bottom edge of the 32 px
            // tile. Example: _pos (1.6, 3.2) puts it at (160, 336).
            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }
        public Block(Vector2 _pos, string _clr)
        {
            built = false;

            grass = Game.content.Load<Texture2D>("sprites/blocks/default_grass2");
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            sprite = Game.content.Load<Texture2D>("sprites/blocks/default");

            b = FarseerPhysics.Factories.BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "block";
            b.CollisionGroup = 2;
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
            doorcolor = _clr;
        }
        
        /// <summary>
        /// Block placed by a player: no grass texture is loaded, so Draw never draws grass on it.
        /// </summary>
        public Block(Vector2 _pos, Player p)
        {
            powner = p;
            built = true;
            
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            sprite = Game.content.Load<Texture2D>("sprites/blocks/default");

            b = FarseerPhysics.Factories.BodyFactory.CreateRectangle(Game.world, 0.32f, 0.32f, 1);
            b.UserData = "block";
            b.CollisionGroup = 2;
            b.Position = _pos;

            s = Krypton.ShadowHull.CreateRectangle(new Vector2(32, 1));
            s.Position = _pos * 100 + new Vector2(0, 16);
            s.Visible = true;
            Game.krypton.Hulls.Add(s);
        }
        public void Deactivate()
        {
            // Removing the hull as well means an inactive block casts no shadow.
            active = false;
            b.Enabled = false;
            Game.krypton.Hulls.Remove(s);
        }
        public void Activate()
        {
            active = true;
            b.Enabled = true;
            // The Contains check keeps the hull from being added twice when an already active
            // block is activated.
            if (!Game.krypton.Hulls.Contains(s))
                Game.krypton.Hulls.Add(s);
        }
        /// <summary>
        /// Leaves every field to the subclass constructor that calls it.
        /// </summary>
        public Block()
        {
            
        }

        /// <summary>
        /// The Farseer return value accepts or rejects the contact: group 0 fixtures pass through,
        /// group 1 fixtures collide only while the block is active, and all others pass through.
        /// </summary>
        public virtual bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {
            if (f2.CollisionGroup == 0)
            {
                return false;
            }

            if (f2.CollisionGroup == 1 && active)
            {
                return true;
            }

            return false;
        }
        public virtual void OnClick()
        {

        }
        public virtual void WhileClicked()
        {
            // Integer division snaps the mouse to the nearest multiple of 32 px before dividing by
            // 100. Example: X 70 gives (86 / 32) × 32 = 64, so body X 0.64.
            b.Position = new Vector2((((HandleInput.ms.X + 16) / 32) * 32), (((HandleInput.ms.Y + 16) / 32) * 32)) / 100f;
       
            if (s != null)
            {
                s.Position = b.Position * 100 + new Vector2(0, 16);
            }
        }
        public void Update()
        {
            // Reset each frame so a block that loses its colour goes back to white.
            drawclr = Color.White;
            if (doorcolor != "white")
            {
                // Only bodies tagged "block" are tinted, so levers keep their white base.
                if (b.UserData.ToString() == "block")
                {
                    drawclr = Level.GetColor(doorcolor);
                }
            }


            if (Level.isPlaying())
            {
                if (active)
                {
                    b.CollidesWith = (Category.All);
                }
                else
                {
                    b.CollidesWith = Category.None;
                }

                if (active && powner != null)
                {
                    // A contact player's block shuts off once that player's contact count reaches
                    // Level.maxContacts.
                    if (powner.type == "contact" && powner.contacts >= Level.maxContacts)
                    {
                        Deactivate();
                    }
                    if (powner.closestBlock != null && Level.allowGlasRevert)
                    {
                        powner.closestBlock.Activate();
                    }

                }


                if (Level.DoSnap())
                {

                    if (this.built || doorcolor != "white")
                    {
                        // Recorded only on frames where Level.DoSnap holds; the id equals the list
                        // index the snapshot gets.
                        snapshots.Add(new Snapshot(this, snapshots.Count));
                    }
                }
            }
            if (Level.status == PlayType.Rewind && Level.DoRewind())
            {
                if (built || doorcolor != "white")
                {
                    // Loading the newest snapshot truncates the list from its id, so each rewind
                    // tick removes one entry. Example: ids 0, 1, 2 go to 2 entries, then 1, and
                    // then the list is cleared and a built block is disposed.
                    if (snapshots.Count > 1)
                    {
                        snapshots[snapshots.Count - 1].Load(this);
                    }
                    else
                    {
                        snapshots.Clear();
                        if (built)
                        {
                            Dispose();
                        }                          
                    }
                }
            }


            if (Level.edit)
            {
                // 32×32 pixel hit box centred on the body.
                Rectangle r = new Rectangle((int)(b.Position.X * 100) - 16, (int)(b.Position.Y * 100) - 16, 32, 32);
                if (HandleInput.mRect.Intersects(r) && HandleInput.ClickedOnce(0) && !HandleInput.leftclicked)
                {
                    // Claiming the shared left-click latch stops other handlers from reacting to
                    // the same press.
                    HandleInput.leftclicked = true;
                    clicked = true;
                    this.OnClick();
                }
                if (HandleInput.mRect.Intersects(r) && HandleInput.IsClicked(1) && !HandleInput.rightclicked)
                {
                    this.Dispose();
                }
                // Dragging stops on the frame the left button is released; until then WhileClicked
                // runs every frame.
                if (clicked && HandleInput.ReleasedOnce(0))
                {

                    clicked = false;
                }

                if (clicked)
                {
                    this.WhileClicked();
                }
            }

            AfterUpdate();
        }
        public virtual void AfterUpdate()
        {
            
        }
        public virtual void Draw()
        {
            if (active)
            {
                if (shadow != null)
                {
                    // The shadow uses the sprite's centre as origin and sits 2 px up and left of
                    // the sprite.
                    Game.spriteBatch.Draw(shadow, b.Position * 100 - new Vector2(2f, 2f), null, Color.White, b.Rotation, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, layer - 1);
                }
                Game.spriteBatch.Draw(sprite, b.Position * 100, null, drawclr, b.Rotation, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, layer);

                if (grass != null)
                {
                    // Grass only tops untinted level blocks, drawn 1 px higher than the sprite.
                    if (!built && drawclr == Color.White)
                    {
                        Game.spriteBatch.Draw(grass, b.Position * 100 - new Vector2(0f, 1f), null, drawclr, b.Rotation, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, layer + 1);
                    }
                }
            }


            // Runs even when the block is inactive, so subclasses must check active themselves.
            AfterDraw();
        }
        public virtual void AfterDraw()
        {
            
        }
        /// <summary>
        /// Removes the hull, the body and the list entry; the block is unusable afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            snapshots.Clear();
            this.active = false;
            Game.krypton.Hulls.Remove(this.s);
            Game.world.RemoveBody(this.b);
            Level.blocks.Remove(this);
        }
    }
}
