/*
 * Watches the physics of figures in levels 5 and 2 to 4. In Level5 a figure lands, walks, speeds
 * up and slows down over a speed block, and turns at a wall. Then a lever, a jumper and a gravity
 * block each lead a figure to the goal. The second test plays Level2 to Level4 in one row, since
 * winning a level loads the next one. Positions are in world units, 100 pixels each.
 */
using System;
using System.Linq;
using TerTD.Blocks;
using Xunit;
using static TerTD.Tests.GameHost;

namespace TerTD.Tests
{
    public class PhysicsTests
    {
        [Fact]
        public void AFigureLandsWalksSpeedsUpAndTurnsAtAWall()
        {
            Run(() =>
            {
                Open(5);
                Player p = Spawn();
                Level.speed = 2;
                Until(() => p.firstColl, 600, "landed");
                Frames(20);
                // Resting on the floor row at 5.76: its top at 5.60, less the radius 0.15.
                Assert.InRange(p.b.Position.Y, 5.42f, 5.47f);
                float x = p.b.Position.X;
                Frames(5);
                Assert.True(p.b.Position.X > x);

                // The same speed block gives 2 walking right and 0.5 walking left.
                Until(() => p.movespeed == 2f, 600, "sped up walking right over the speed block");
                Until(() => p.dir.X < 0, 900, "turned at the wall");
                Until(() => p.movespeed == 0.5f, 900, "slowed walking left over the speed block");
            });
        }

        [Fact]
        public void ALeverAJumperAndAGravityBlockEachLeadAFigureToTheGoal()
        {
            Run(() =>
            {
                Open(2);
                // The red doors are collected before play, so the later check can follow them as
                // they close.
                Block[] doors = Level.blocks.Where(b => b.doorcolor == "red").ToArray();
                Assert.NotEmpty(doors);
                Spawn();
                Level.speed = 3;
                Until(() => doors.All(d => !d.active), 600, "the lever opened the red doors");
                // Winning loads the next level, so the following Spawn plays Level3 without
                // calling Open.
                Until(() => Level.levelid == 3, 900, "Level2 won");

                Player p = Spawn();
                Level.speed = 3;
                // Gravity points down along positive Y, so a velocity below -2 means the jumper
                // has thrown the figure upward.
                Until(() => p.b.LinearVelocity.Y < -2f, 900, "thrown upward by the jumper");
                Until(() => Level.levelid == 4, 900, "Level3 won");

                Spawn();
                Level.speed = 3;
                Until(() => Game.world.Gravity.Y < 0, 900, "gravity flipped");
                Until(() => Level.levelid == 5, 900, "Level4 won");
                // After Level4 is won, the gravity read is 6 and pointing down again.
                Assert.Equal(6f, Game.world.Gravity.Y);
            });
        }
    }
}
