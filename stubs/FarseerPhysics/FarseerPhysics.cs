/*
 * Stand-in for Farseer Physics 3.3, which no registry serves: only the namespaces and members that
 * the game calls, each handing on to Aether.Physics2D, which does all the physics. Farseer let
 * collision callbacks add, remove, enable and disable bodies during a step; Aether refuses that
 * while its world is locked, so those changes wait here until the step has ended.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Aether = nkast.Aether.Physics2D.Dynamics;

namespace FarseerPhysics.Collision
{
    public struct Manifold
    {
        public Vector2 LocalNormal;
    }
}

namespace FarseerPhysics.Common
{
    public class Vertices : nkast.Aether.Physics2D.Common.Vertices
    {
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// Only the manifold's local normal is copied, into a new object for each callback. Farseer's
    /// Contact also exposes its two fixtures, friction, restitution and an Enabled flag that
    /// callbacks can switch off.
    /// </summary>
    public class Contact
    {
        public FarseerPhysics.Collision.Manifold Manifold;

        internal Contact(Aether.Contacts.Contact contact)
        {
            Manifold.LocalNormal = contact.Manifold.LocalNormal;
        }
    }
}

namespace FarseerPhysics.Dynamics
{
    using FarseerPhysics.Dynamics.Contacts;

    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);
    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);
    public delegate void AfterCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }

    [Flags]
    public enum Category
    {
        /// <summary>
        /// Only None and All exist here; Farseer's Category also has Cat1 to Cat31 for single
        /// collision categories.
        /// </summary>
        None = 0,
        All = int.MaxValue
    }

    public class World
    {
        internal readonly Aether.World aether;
        private readonly List<Action> afterStep = new List<Action>();
        public Vector2 Gravity;

        public World(Vector2 gravity)
        {
            Gravity = gravity;
            aether = new Aether.World(gravity);
        }

        public void Step(float dt)
        {
            aether.Gravity = Gravity;
            aether.Step(dt);
            for (int i = 0; i < afterStep.Count; i++)
                afterStep[i]();
            afterStep.Clear();
        }

        /// <summary>
        /// Runs a change now, or after the step where Aether's world is locked.
        /// </summary>
        internal void Change(Action change)
        {
            if (aether.IsLocked)
                afterStep.Add(change);
            else
                change();
        }

        internal void Add(Body body)
        {
            Change(() =>
            {
                // A body built during a step got its position while detached: set it again in
                // the world, so that the solver sees it too.
                Vector2 position = body.aether.Position;
                float rotation = body.aether.Rotation;
                aether.Add(body.aether);
                body.aether.SetTransform(position, rotation);
            });
        }

        public void RemoveBody(Body body)
        {
            Change(() =>
            {
                if (body.aether.World == aether)
                    aether.Remove(body.aether);
            });
        }
    }

    public class Body
    {
        internal readonly Aether.Body aether = new Aether.Body();
        private readonly World world;
        public object UserData;
        public object owner;
        public List<Fixture> FixtureList = new List<Fixture>();
        public event OnCollisionEventHandler OnCollision;
        public event OnSeparationEventHandler OnSeparation;

        internal Body(World world)
        {
            this.world = world;
            aether.OnCollision += (own, other, contact) =>
                OnCollision == null || OnCollision(Fixture.Of(own), Fixture.Of(other), new Contact(contact));
            aether.OnSeparation += (own, other, contact) =>
            {
                if (OnSeparation != null)
                    OnSeparation(Fixture.Of(own), Fixture.Of(other));
            };
        }

        public Vector2 Position
        {
            get { return aether.Position; }
            set { aether.Position = value; }
        }

        public Vector2 LinearVelocity
        {
            get { return aether.LinearVelocity; }
            set { aether.LinearVelocity = value; }
        }

        public float Rotation
        {
            get { return aether.Rotation; }
            set { aether.Rotation = value; }
        }

        /// <summary>
        /// BodyType, Mass and Inertia can only be set here, while Farseer's Body can also read them
        /// back.
        /// </summary>
        public BodyType BodyType
        {
            set { aether.BodyType = (Aether.BodyType)value; }
        }

        public float Mass
        {
            set { aether.Mass = value; }
        }

        public float Inertia
        {
            set { aether.Inertia = value; }
        }

        /// <summary>
        /// A disabled body takes part in no contact.
        /// </summary>
        public bool Enabled
        {
            set { world.Change(() => aether.Enabled = value); }
        }

        public short CollisionGroup
        {
            set
            {
                foreach (Fixture f in FixtureList)
                    f.CollisionGroup = value;
            }
        }

        public Category CollidesWith
        {
            set
            {
                foreach (Fixture f in FixtureList)
                    f.aether.CollidesWith = (Aether.Category)value;
            }
        }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            aether.ApplyLinearImpulse(impulse);
        }
    }

    public class Fixture
    {
        internal readonly Aether.Fixture aether;
        public readonly Body Body;
        public AfterCollisionEventHandler AfterCollision;

        internal Fixture(Body body, Aether.Fixture fixture)
        {
            Body = body;
            aether = fixture;
            aether.Tag = this;
            aether.AfterCollision += (own, other, contact, impulse) =>
            {
                if (AfterCollision != null)
                    AfterCollision(this, Of(other), new Contact(contact));
            };
        }

        public short CollisionGroup
        {
            get { return aether.CollisionGroup; }
            set { aether.CollisionGroup = value; }
        }

        internal static Fixture Of(Aether.Fixture fixture)
        {
            return (Fixture)fixture.Tag;
        }
    }
}

namespace FarseerPhysics.Factories
{
    using FarseerPhysics.Dynamics;

    /// <summary>
    /// Makes static bodies of one fixture in a world.
    /// </summary>
    public static class BodyFactory
    {
        public static Body CreateRectangle(World world, float width, float height, float density)
        {
            Body body = new Body(world);
            body.FixtureList.Add(new Fixture(body, body.aether.CreateRectangle(width, height, density, Vector2.Zero)));
            world.Add(body);
            return body;
        }

        public static Body CreateCircle(World world, float radius, float density)
        {
            Body body = new Body(world);
            body.FixtureList.Add(new Fixture(body, body.aether.CreateCircle(radius, density)));
            world.Add(body);
            return body;
        }
    }
}
