/*
 * Holds one tick of state for rewind, with a constructor and Load pair for players, clouds, blocks
 * and the level's gravity. Each snapshot stores the list index it was taken at as id. Load
 * restores the fields and then cuts the owner's list from id onward, so loading the newest
 * snapshot also drops it, and rewind walks back one entry per call. Active flags are restored
 * through Activate or Deactivate, not assigned, so bodies and hulls follow them.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using TerTD.Objects;
using TerTD.Blocks;

namespace TerTD
{
    public class Snapshot
    {
        public Vector2 dir;
        public Vector2 vel;
        public Vector2 force;
        public Vector2 pos;
        public double cd;
        public int id = 0;   
        public float scale;
        public float speed;
        public bool active;
        public Block closest;
        public Block morph;
        public int contacts;
        public float gravi;
        private double lvltime;

        public Snapshot(Player p, int _id)
        {
            this.speed = p.movespeed;
            this.dir = p.dir;
            this.id = _id;
            this.vel = p.b.LinearVelocity;
            this.force = p.force;
            this.pos = p.b.Position;
            // startcd is kept in cd; Load sets firstColl to false whenever it is zero or more.
            this.cd = p.startcd;            
            this.active = p.active;
            this.closest = p.closestBlock;
            this.morph = p.morph;
            this.contacts = p.contacts;
        }
        public void Load(Player p)
        {
            p.dir = this.dir;
            p.b.LinearVelocity = this.vel;
            p.force = this.force;
            p.b.Position = this.pos;            
            p.startcd = this.cd;            
            p.closestBlock = this.closest;
            p.morph = this.morph;
            p.contacts = this.contacts;
            p.movespeed = this.speed;

            
            // Only a change of state calls Activate or Deactivate, so a player already in the
            // right state is left alone.
            if (p.active && !this.active)
            {
                p.Deactivate();
            }
            if (!p.active && this.active)
            {
                p.Activate();
            }
            if (cd >= 0)
            {
                p.firstColl = false;
            }
            if (this.id < p.snapshots.Count)
            {
                // Example: id 4 with 5 entries removes one, leaving 4; an id at or past Count
                // removes nothing.
                p.snapshots.RemoveRange(this.id, p.snapshots.Count - this.id);
            }

        }
        public Snapshot(Cloud c, int _id)
        {
            this.id = _id;
            this.pos = c.pos;
            this.speed = c.speed;
            this.scale = c.scale;
        }
        public void Load(Cloud c)
        {
            c.pos = this.pos;
            c.speed = this.speed;
            c.scale = this.scale;

            if (this.id < c.snapshots.Count)
            {
                c.snapshots.RemoveRange(this.id, c.snapshots.Count - this.id);
            }
        }


        /// <summary>
        /// Only the active flag is stored for blocks.
        /// </summary>
        public Snapshot(Block b, int _id)
        {
            this.id = _id;
            this.active = b.active;
        }
        public void Load(Block b)
        {
            if (b.active && !this.active)
            {
                b.Deactivate();
            }
            if (!b.active && this.active)
            {
                b.Activate();
            }
            if (this.id < b.snapshots.Count)
            {
                b.snapshots.RemoveRange(this.id, b.snapshots.Count - this.id);
            }
        }
        public Snapshot(double _lvltime, float _grav, int _id)
        {
            this.lvltime = _lvltime;
            this.id = _id;
            this.gravi = _grav;
        }
        public void Load()
        {
            // Restores only the vertical gravity; the level time stored with it is not applied.
            Game.world.Gravity.Y = gravi;
            if (this.id < Level.snapshots.Count)
            {
                Level.snapshots.RemoveRange(this.id, Level.snapshots.Count - this.id);
            }
        }
    }
}
