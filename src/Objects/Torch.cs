/*
 * A fixed light source: a small circle body tagged "torch", an orange Krypton light at the pixel
 * position, and a fire particle burst every 200 ms of game time. Its contact handler keeps
 * contacts only with bodies tagged "player".
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using ProjectMercury;
using System;
using System.Xml.Serialization;
using Krypton;
using Krypton.Lights;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TerTD.Objects
{
    public class Torch
    {
        public Body b;
        public Texture2D sprite;
        public Vector2 pos;
        public Vector2 center;
        public Vertices v = new Vertices();
        public Light2D light;
        private double lastFire = 0;

        public Torch(Vector2 _pos)
        {
            pos = _pos;
            // Game.line is used only for its size, to compute center.
            sprite = Game.line;

            // Radius 0.04 units is 4 px at the 100× scale; density 5.
            b = FarseerPhysics.Factories.BodyFactory.CreateCircle(Game.world, 0.04f, 5f);
            b.Position = _pos;

            light = new Krypton.Lights.Light2D();
            light.Texture = Game.lighttex;
            light.X = _pos.X * 100;
            light.Y = _pos.Y * 100;
            // Range 100 is in the same pixel space as X and Y.
            light.Range = 100;
            light.Color = new Color(255, 150,0);
            Game.krypton.Lights.Add(light);

            
            b.UserData = "torch";
            b.OnCollision += new OnCollisionEventHandler(OnCollision);

            center = _pos * 100 + new Vector2(sprite.Width / 2, sprite.Height / 2);
        }
        public bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {
            // The cast assumes a string tag; any other tag makes the contact pass through.
            if ((string)f2.Body.UserData == "player")
            {
                return true;
            }
            return false;
        }
        public void Update()
        {
            // Bursts are spaced by game time, so a slow or fast frame rate does not change how
            // often fire spawns.
            if (lastFire + 200 < Game.gameTime.TotalGameTime.TotalMilliseconds)
            {                
                Particles.fire.Trigger(pos*100);
                lastFire = Game.gameTime.TotalGameTime.TotalMilliseconds;
            }
        }
        public void Draw()
        {
        }

        public void Dispose()
        {
            Game.world.RemoveBody(b);
        }
    }
}
