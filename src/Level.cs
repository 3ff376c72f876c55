/*
 * The level being played: its blocks, background blocks, figures and clouds, the start arrow, the
 * changes a figure can be turned into, and the time control. Each Update works out whether time
 * plays, stands or runs back at Level.speed, advances the physics world and the level time, says
 * whether this frame takes or loads a snapshot, then updates every object of the level.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TerTD.Blocks;
using TerTD.Objects;

namespace TerTD
{
    public static class Level
    {
        public static List<Block> blocks = new List<Block>();
        public static List<BGBlock> bgblocks = new List<BGBlock>();
        public static List<Player> players = new List<Player>();
        public static List<Cloud> clouds = new List<Cloud>();
        public static List<string> changes = new List<string>();
        public static List<string> glaschanges = new List<string>();
        public static List<Snapshot> snapshots = new List<Snapshot>();

        public static StartArrow arrow;
        public static Vector2 startpos;
        public static Vector2 startdir = new Vector2(1, 0);
        public static Vector2 startforce;
        public static float arrowRota;

        public static Random r = new Random();
        public static string name = "";
        public static int levelid = 1;

        /// <summary>
        /// Level time in milliseconds: it runs with the game speed, and back while rewinding.
        /// </summary>
        public static double leveltime = 0;
        public static float timefactor = 0.3f;
        public static int speed = 0;
        public static bool paused = false;
        public static bool edit = false;
        public static PlayType status = PlayType.Paused;
        public static int maxContacts = 3;
        public static bool allowGlasRevert = false;

        /// <summary>
        /// Level time in milliseconds between two snapshots.
        /// </summary>
        private const double snapInterval = 50;
        private static bool dosnap = false;
        private static bool dorewind = false;

        public static void Initialize()
        {
            for (int k = 0; k < 12; k++)
            {
                clouds.Add(new Cloud(new Vector2((float)r.NextDouble() * 1580 - 300, (float)r.NextDouble() * 720)));
            }
        }

        public static bool isPlaying()
        {
            return status == PlayType.Play;
        }

        public static bool isPaused()
        {
            return status == PlayType.Paused;
        }

        public static void Pause()
        {
            paused = true;
        }

        public static void Unpause()
        {
            paused = false;
            if (speed == 0)
                speed = 1;
        }

        /// <summary>
        /// True for every object in the frame in which a snapshot is due.
        /// </summary>
        public static bool DoSnap()
        {
            return dosnap;
        }

        /// <summary>
        /// True for every object in the frame in which time has gone back by a snapshot.
        /// </summary>
        public static bool DoRewind()
        {
            return dorewind;
        }

        public static Color GetColor(string color)
        {
            switch (color)
            {
                case "red":
                    return Color.Red;
                case "yellow":
                    return Color.Yellow;
                default:
                    return Color.White;
            }
        }

        public static void Update()
        {
            // Time stands at speed 0 only: HandleInput sets speed 0 where paused and no time key is
            // held, and holding D or A plays or rewinds even after a pause.
            if (speed == 0)
                status = PlayType.Paused;
            else if (speed > 0)
                status = PlayType.Play;
            else
                status = PlayType.Rewind;

            double elapsed = Game.gameTime.ElapsedGameTime.TotalMilliseconds;
            double before = leveltime;
            leveltime += elapsed * speed;
            // A snapshot is due where level time passes a multiple of the interval, and one is
            // loaded where it goes back past one.
            double passed = Math.Floor(leveltime / snapInterval) - Math.Floor(before / snapInterval);
            dosnap = status == PlayType.Play && passed > 0;
            dorewind = status == PlayType.Rewind && passed < 0;

            if (status == PlayType.Play)
            {
                // One physics step of a frame for each step of speed.
                for (int i = 0; i < speed; i++)
                {
                    Game.world.Step((float)elapsed / 1000f);
                }
            }
            if (dosnap)
                snapshots.Add(new Snapshot(leveltime, Game.world.Gravity.Y, snapshots.Count));
            if (dorewind && snapshots.Count > 0)
                snapshots[snapshots.Count - 1].Load();

            if (arrow != null)
                arrow.Update();

            // Backwards, since blocks and figures may remove themselves while updated.
            for (int i = bgblocks.Count - 1; i >= 0; i--)
            {
                if (i < bgblocks.Count)
                    bgblocks[i].Update();
            }
            for (int i = blocks.Count - 1; i >= 0; i--)
            {
                if (i < blocks.Count)
                    blocks[i].Update();
            }
            for (int i = players.Count - 1; i >= 0; i--)
            {
                if (i < players.Count)
                    players[i].Update();
            }
            for (int i = 0; i < clouds.Count; i++)
            {
                clouds[i].Update();
            }
        }

        public static void Draw()
        {
            foreach (Cloud c in clouds)
                c.Draw();
            foreach (BGBlock b in bgblocks)
                b.Draw();
            foreach (Block b in blocks)
                b.Draw();
            foreach (Player p in players)
            {
                p.Draw();
                p.DrawSilhoutte();
            }
            if (arrow != null)
                arrow.Draw();
        }
    }
}
