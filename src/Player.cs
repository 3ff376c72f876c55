/*
 * Drives one walking figure: a round physics body that waits out a start countdown, then walks at
 * a fixed horizontal speed and turns around on hitting a wall. The physics callbacks OnCollision
 * and AfterCollision set the walking direction and track the nearest glass block. GlasBlock also
 * writes and clears that block through closestBlock. Update runs every frame: it advances the
 * countdown and animation, handles selection by click and records snapshots. On rewind it replays
 * snapshots until one is left, then returns the figure to the spawn bar and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using ProjectMercury;
using TerTD.UI;

namespace TerTD
{ 
    public class Player
    {
        public Texture2D sprite;
        public Vector2 dir = new Vector2();
        public Body b;
        public SpriteEffects walkdir;
        public Color drawcolor = Color.White;
        public bool active = true;
        public Rectangle hitbox = new Rectangle();
        public AnimState animation;
        public Animation curAnimation;
        public Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        public float movespeed = 1f;

        /// <summary>
        /// Set when the first contact arrives after the countdown has run out. From then on Update
        /// drives the horizontal velocity, and side walls can turn the figure.
        /// </summary>
        public bool firstColl = false;
        /// <summary>
        /// Nearest glass block being touched. AfterCollision sets it by distance, GlasBlock sets it
        /// on contact and clears it on separation, and a reverting timed figure reactivates it.
        /// </summary>
        public Blocks.Block closestBlock;
        public double lastsnap = 0;
        public Blocks.Block morph;
        /// <summary>
        /// Milliseconds since the last contact: AfterCollision resets it to zero and Update adds
        /// each frame's elapsed time.
        /// </summary>
        public double airtime = 0.0;
        /// <summary>
        /// Start countdown in milliseconds, reduced by frame time times Level.speed. While it is
        /// above zero, OnCollision disables every contact.
        /// </summary>
        public double startcd = 500;
        public Contact closestContact;
        public int contacts = 0;

        /// <summary>
        /// Layer depth passed to the sprite batch; it becomes 5 once the countdown ends.
        /// </summary>
        public int layer = -1;
        /// <summary>
        /// Level.leveltime at which a timed figure went inactive; Update reverts it once leveltime
        /// passes this by 3000.
        /// </summary>
        public double morphstart = 0;
        public Vector2 force = new Vector2();
        public List<Snapshot> snapshots = new List<Snapshot>();
        public string type = "normal";

        public Player(Vector2 _startpos, Vector2 _startdir, string _type)
        {
            type = _type;
            sprite = Game.content.Load<Texture2D>("sprites/player/charsprite3");

            b = BodyFactory.CreateCircle(Game.world, 0.15f, 1f);
            // Collision group 1 marks figures, and OnCollision uses it to keep figures from
            // colliding with each other.
            b.CollisionGroup = 1;
            b.BodyType = BodyType.Dynamic;
            // Infinite inertia keeps contacts from spinning the body, so its rotation is only what
            // UpdateAnimation sets.
            b.Inertia = float.MaxValue;
            b.Mass = 1f;

            b.OnCollision += OnCollision;
            b.FixtureList[0].AfterCollision += AfterCollision;
            b.UserData = "player";
            // owner lets GlasBlock callbacks get from the body back to this figure, and UserData
            // "player" is the tag they check.
            b.owner = this;

            b.Position = new Vector2(_startpos.X, _startpos.Y);
            dir = _startdir;
            b.ApplyLinearImpulse(Level.startforce*4.15f);

            animations.Add("Walking", new Animation(this, "Walking", true, 0, 0, 2, 22, 31));
            curAnimation = animations["Walking"];
        }

        public bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {  
            // Contacts with group 0 fixtures are ignored entirely.
            if (f2.CollisionGroup == 0) return false;

            // A nearly horizontal normal (X beyond ±0.7, Y within ±0.1) counts as a side wall, and
            // the walking direction takes the normal's sign. For example, a normal of (-0.98,
            // 0.05) sets dir to (-1, 0), while floor contacts leave dir alone.
            if (c.Manifold.LocalNormal.X < -0.7f && Math.Abs(c.Manifold.LocalNormal.Y) < 0.1f && firstColl)
            {
                dir = new Vector2(-1f, 0f);
            }
            else if (c.Manifold.LocalNormal.X > 0.7f && Math.Abs(c.Manifold.LocalNormal.Y) < 0.1f && firstColl)
            {            
                dir = new Vector2(1f, 0f);
            }
            
            // firstColl is set only after the countdown, so contacts made while the body is still
            // dropping in do not start walking.
            if (!firstColl && startcd <= 0)
            {
                firstColl = true;
            }

            // A contact takes effect only after the countdown and never between two figures (group
            // 1); returning false lets the bodies pass through.
            if(startcd <= 0.0 && f2.CollisionGroup != 1)
            {
                return true;
            }

            return false;
        }

        public void AfterCollision(Fixture f1, Fixture f2, Contact c)
        {
            airtime = 0.0;
            // Of the glass blocks touched, keeps the one whose center is nearest the figure's
            // center.
            if (f2.Body.UserData.ToString() == "glasblock")
            {
                if(closestBlock == null)
                {
                    closestBlock = (Blocks.Block) f2.Body.owner;
                    return;
                }

                if (Vector2.Distance(b.Position, f2.Body.Position) < Vector2.Distance(b.Position, closestBlock.b.Position))
                {
                    closestBlock = (Blocks.Block)f2.Body.owner;
                }
            }
        }

        public void UpdateAnimation()
        {
            // A moving figure animates, while a still one pauses on the first frame of Walking.
            if(dir.Length() > 0)
            {
                curAnimation.paused = false;
            }
            else if(dir.Length() == 0 && curAnimation.name == "Walking")
            {
                curAnimation.paused = true;
                curAnimation.curx = curAnimation.startx;
            }

            // Inverted gravity (negative Y) both flips the sprite and rotates the body by pi; in
            // that case the flip applies whatever dir is.
            if (dir.X < 0f || Game.world.Gravity.Y < 0)
            {
                walkdir = SpriteEffects.FlipHorizontally;
            }
            else
            {
                walkdir = SpriteEffects.None;
            }

            if(Game.world.Gravity.Y < 0)
            {
                b.Rotation = (float)Math.PI;
            }
            else
            {
                b.Rotation = 0f;
            }

            // A finished one-shot animation falls back to Walking.
            if (curAnimation.finished && !curAnimation.loop)
            {
                Animation a = animations["Walking"];
                a.Start();
            }

            curAnimation.Update();
        }

        public void ChangeAnimation()
        {
            // Restarts Walking only when some other animation is current.
            Animation nextanim = animations["Walking"];
            if (nextanim.name != curAnimation.name)
            {
                nextanim.Start();
            }
        }

        public void Select()
        {
            ChangeMenu.selected = this;
            ChangeMenu.Build();
        }

        public void Deactivate()
        {
            active = false;
            b.Enabled = false;
        }

        public void Activate()
        {
            active = true;
            b.Enabled = true;
        }

        public void Update()
        {
            // A deactivated timed figure reverts once Level.leveltime passes morphstart by 3000.
            // The glass block it touched comes back if the level allows it, morph is deactivated
            // and the figure resumes.
            if(type == "timed" && !active)
            {
                if(morphstart + 3000 < Level.leveltime)
                {
                    if(closestBlock != null && Level.allowGlasRevert) closestBlock.Activate();
                    morph.Deactivate();
                    Activate();
                }
            }
            if (active)
            {
                // The hitbox is 22 by 31 and centered on the body position scaled by 100. Click
                // selection, the debug overlay and the silhouette test all use it.
                hitbox = new Rectangle((int)(b.Position.X*100) - 11, (int)(b.Position.Y*100) - 15, 22, 31);
                // At speed zero the animation is frozen.
                if (Level.speed != 0)
                {
                    UpdateAnimation();
                    ChangeAnimation();
                }
               
            }

            if (Level.isPlaying())
            {
                if (active)
                {
                    airtime += Game.gameTime.ElapsedGameTime.TotalMilliseconds;
                    if(startcd <= 0)
                    {
                        layer = 5;
                    }
                    // Once walking, the horizontal velocity is forced every frame to dir.X *
                    // movespeed, and vertical velocity is left to physics. Before that, only the
                    // countdown advances, scaled by Level.speed: at speed 2 the 500 ms wait takes
                    // 250 ms.
                    if (firstColl)
                    {
                        b.LinearVelocity = new Vector2(dir.X * movespeed, b.LinearVelocity.Y);
                    }
                    else if(Level.isPlaying())
                    {
                        startcd -= Game.gameTime.ElapsedGameTime.TotalMilliseconds*Level.speed;
                    }
                }
                if (Level.DoSnap())
                {
                    // The snapshot index is the list count, so indices run 0, 1, 2 in recording
                    // order.
                    snapshots.Add(new Snapshot(this, snapshots.Count));
                }
                
            }

            // A click selects only an active figure under the mouse.
            if (HandleInput.mRect.Intersects(hitbox) && !HandleInput.leftclicked && HandleInput.ClickedOnce(0) && active)
            {
                Select();
            }

            if (Level.status == PlayType.Rewind)
            {
                if (Level.DoRewind())
                {
                    // Rewind replays the newest snapshot while more than one remain. When only one
                    // is left, the figure's type goes back to the front of the spawn bar and the
                    // figure is removed.
                    if(snapshots.Count > 1)
                    {
                        Snapshot s = snapshots[snapshots.Count-1];
                        s.Load(this);
                    }
                    else
                    {
                        snapshots.Clear();
                        SpawnBar.spawns.Insert(0, type);
                        SpawnBar.Build();
                        Dispose();
                    }
                }
            } 
            
        }

        public void Draw()
        {
            if (active)
            {
                // The selection colour takes precedence over the type colours.
                if(ChangeMenu.selected == this)
                {
                    drawcolor = Level.GetColor("red");
                }
                else if (type == "timed")
                {
                    drawcolor = Level.GetColor("yellow");
                }
                else if (type == "contact")
                {
                    drawcolor = Level.GetColor("red");
                }
                else 
                {
                    drawcolor = Color.White;
                }

                // Tints the tracked glass block red on every frame it is set.
                if(closestBlock != null)
                {
                    closestBlock.drawclr = new Color(255, 0, 0, 255);
                }
                

                // The origin is half the frame size, so a rotation by pi turns the figure about
                // its center.
                Game.spriteBatch.Draw(sprite,
                            ConvertUnits.ToDisplayUnits(b.Position),
                            curAnimation.GetAnimRect(),
                            drawcolor,
                            b.Rotation,
                            new Vector2(curAnimation.animw/2, curAnimation.animh/2),
                            1.0f, walkdir, layer);

                if (Game.debug)
                {
                    Game.spriteBatch.Draw(Game.line, hitbox, new Color(255, 0, 0, 50));
                }
            }
        }

        public void DrawSilhoutte()
        {
            // During the start countdown, a figure overlapping any background block is also drawn
            // as a translucent black shape at depth 1.
            if (startcd > 0 && active)
            {
                bool drawsil = false;

                Rectangle fixblock;
                foreach(Blocks.BGBlock block in Level.bgblocks)
                {
                    // Each background block's rectangle spans size cells of 32, offset by (-16,
                    // -32) from its pos.
                    fixblock = new Rectangle(block.pos.X-16, block.pos.Y-32, block.size.X*32, block.size.Y*32);
                    if (hitbox.Intersects(fixblock))
                    {
                        drawsil = true;
                    }
                }
                if (drawsil)
                {
                    Game.spriteBatch.Draw(sprite,
                                ConvertUnits.ToDisplayUnits(b.Position),
                                curAnimation.GetAnimRect(),
                                new Color(0, 0, 0, 100),
                                b.Rotation,
                                new Vector2(curAnimation.animw / 2, curAnimation.animh / 2),
                                1.0f, walkdir, 1f);
                }
            }
        }

        public virtual void Dispose()
        {
            // Clears the selection first, so ChangeMenu no longer refers to a figure that is
            // leaving the level and the world.
            if(ChangeMenu.selected == this) ChangeMenu.selected = null;
            active = false;
            Level.players.Remove(this);
            Game.world.RemoveBody(b);
        }
    }
}
