/*
 * Polls mouse and keyboard once per frame and derives one-frame edge events by comparing ms/ks
 * with prems/preks. Update reads the new states, clears the click latches on release, stamps the
 * last click and key-press times, and in game maps keys to pause, edit toggle, test spawns and a
 * signed Level.speed. Positive speed plays forward and negative speed rewinds. The edge helpers
 * only fire once per press if prems and preks hold the previous frame's states when they are
 * called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;

namespace TerTD
{
    public static class HandleInput
    {
        public static KeyboardState ks;
        public static MouseState ms;
        /// <summary>
        /// Latches set by whichever handler uses a press, such as Block or SpawnBar, and cleared
        /// here once the button is up, so a single press is handled once.
        /// </summary>
        public static bool leftclicked = false;
        public static bool rightclicked = false;
        public static double lastLeftClick = 0;
        public static double lastRightClick = 0;
        /// <summary>
        /// 1×1 rectangle at the cursor, used for hit tests with Intersects.
        /// </summary>
        public static Rectangle mRect = new Rectangle();
        public static double lastPress = 0;
        public static bool lbdown = false;
        public static double lbdowntime = 0;
        public static bool clicked = false;
        public static int tmpspeed = 0;        
        public static MouseState prems;
        public static KeyboardState preks;
        public static void Update()
        {
            ms = Mouse.GetState();
            ks = Keyboard.GetState();
            clicked = false;

            if (ms.LeftButton == ButtonState.Released)
            {
                leftclicked = false;
            }
            if (ms.RightButton == ButtonState.Released)
            {
                rightclicked = false;
            }

            mRect = new Rectangle(ms.X, ms.Y, 1, 1);

            // Both times are stamped on the release edge, not the press.
            if (ReleasedOnce(0))
            {
                lastLeftClick = Game.gameTime.TotalGameTime.TotalMilliseconds;
            }
            if (ReleasedOnce(1))
            {
                lastRightClick = Game.gameTime.TotalGameTime.TotalMilliseconds;
            }
            // Any change in keyboard state, press or release, counts as a key event.
            if (ks != HandleInput.preks)
            {
                lastPress = Game.gameTime.TotalGameTime.TotalMilliseconds;
            }


            if (Game.gamestate == GameState.Ingame)
            {

                if (PressedOnce(Keys.Space))
                {
                    if (!Level.isPaused())
                    {
                        Level.Pause();
                    }
                    else
                    {
                        Level.Unpause();
                    }

                }
                // Checks the held state, so the selection opens on every frame Escape stays down.
                if (IsPressed(Keys.Escape))
                {
                    LevelSelection.Open();
                }

                if (PressedOnce(Keys.F) && Game.edit)
                {
                    Level.players.Add(new Player(Level.startpos, Level.startdir, "normal"));
                }
                if (PressedOnce(Keys.Y))
                {
                    Game.switchfps = true;
                    // Edit mode and debug are flipped together, so they stay in step only if they
                    // start equal.
                    Level.edit = !Level.edit;
                    Game.debug = !Game.debug;
                }

                // Letting go of any direction key pauses playback.
                if (WasPressed(Keys.D) || WasPressed(Keys.Right) || WasPressed(Keys.A) || WasPressed(Keys.Left))
                {
                    Level.Pause();
                }

                // Holding right: a fresh press starts at speed 1, wheel up, W or Up adds 1, and
                // wheel down, S or Down subtracts 1 but never below 1. Example: press Up twice
                // gives 1, 2, 3.
                if (IsPressed(Keys.D) || IsPressed(Keys.Right))
                {
                    if (PressedOnce(Keys.D) || PressedOnce(Keys.Right))
                    {
                        Level.speed = 1;
                    }
                    if (ClickedOnce(3) || PressedOnce(Keys.W) || PressedOnce(Keys.Up))
                    {
                        Level.speed++;
                    }
                    if (ClickedOnce(4) || PressedOnce(Keys.S) || PressedOnce(Keys.Down))
                    {
                        if (Level.speed >= 2)
                        {
                            Level.speed--;
                        }
                    }
                }
                else if (IsPressed(Keys.A) || IsPressed(Keys.Left))
                {
                    if (PressedOnce(Keys.A) || HandleInput.PressedOnce(Keys.Left))
                    {
                        Level.speed = -1;
                    }
                    // While rewinding, speeding up means moving toward -1, and it stops there.
                    if (ClickedOnce(3) || PressedOnce(Keys.W) || PressedOnce(Keys.Up))
                    {
                        if (Level.speed <= -2)
                        {
                            Level.speed++;
                        }
                    }

                    if (ClickedOnce(4) || PressedOnce(Keys.S) || PressedOnce(Keys.Down))
                    {
                        // Going more negative rewinds faster.
                        Level.speed--;
                    }
                }
                else
                {
                    if (Level.paused)
                    {
                        Level.speed = 0;
                    }
                    // With no direction held, stepping up from a negative speed snaps to 0.
                    // Example: -3 becomes -2, then 0.
                    if (ClickedOnce(3) || PressedOnce(Keys.W) || PressedOnce(Keys.Up))
                    {
                        Level.paused = false;
                        Level.speed++;
                        if (Level.speed < 0)
                        {
                            Level.speed = 0;
                        }
                    }
                    if (ClickedOnce(4) || PressedOnce(Keys.S) || PressedOnce(Keys.Down))
                    {
                        Level.paused = false;
                        Level.speed--;
                        if (Level.speed > 0)
                        {
                            Level.speed = 0;
                        }
                    }
                }

                // Keeps playback within 80 steps per frame either way after all the changes above.
                Level.speed = MathHelper.Clamp(Level.speed, -80, 80);

            }
        }
        public static void UpdatePlayer()
        {
        }
        public static void UpdateMovement()
        {
        }

        public static Vector2 GetMousePosition()
        {
            return new Vector2(ms.X, ms.Y);
        }

        public static bool PressedOnce(Keys _key)
        {
            if (ks.IsKeyDown(_key) && preks.IsKeyUp(_key))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Maps 0–9 to the top-row digit keys; any other number returns false.
        /// </summary>
        public static bool PressedOnce(int _key)
        {
            switch (_key)
            {
                case 0:
                    return PressedOnce(Keys.D0);
                case 1:
                    return PressedOnce(Keys.D1);
                case 2:
                    return PressedOnce(Keys.D2);
                case 3:
                    return PressedOnce(Keys.D3);
                case 4:
                    return PressedOnce(Keys.D4);
                case 5:
                    return PressedOnce(Keys.D5);
                case 6:
                    return PressedOnce(Keys.D6);
                case 7:
                    return PressedOnce(Keys.D7);
                case 8:
                    return PressedOnce(Keys.D8);
                case 9:
                    return PressedOnce(Keys.D9);
            }
            return false;
        }
        public static bool IsPressed(Keys _key)
        {
            if (ks.IsKeyDown(_key))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True on the frame a key goes from down to up.
        /// </summary>
        public static bool WasPressed(Keys _key)
        {
            if (ks.IsKeyUp(_key) && preks.IsKeyDown(_key))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only 0 (left) and 1 (right) are handled; other ids return false.
        /// </summary>
        public static bool ReleasedOnce(int _buttonid)
        {
            switch (_buttonid)
            {
                case 0:
                    if (prems.LeftButton == ButtonState.Pressed && ms.LeftButton == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case 1:
                    if (prems.RightButton == ButtonState.Pressed && ms.RightButton == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// Ids 0 and 1 are left and right press edges, 3 and 4 are wheel up and down since the
        /// previous state; 2 and others return false.
        /// </summary>
        public static bool ClickedOnce(int _buttonid)
        {
            switch (_buttonid)
            {
                case 0:
                    if (ms.LeftButton == ButtonState.Pressed && prems.LeftButton == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case 1:
                    if (ms.RightButton == ButtonState.Pressed && prems.RightButton == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case 3:
                    if (ms.ScrollWheelValue > prems.ScrollWheelValue)
                    {
                        return true;
                    };
                    break;
                case 4:
                    if (ms.ScrollWheelValue < prems.ScrollWheelValue)
                    {
                        return true;
                    };
                    break;
            }
            return false;
        }
        /// <summary>
        /// Held state rather than an edge, so it is true on every frame the button stays down.
        /// </summary>
        public static bool IsClicked(int _buttonid)
        {
            switch (_buttonid)
            {
                case 0:
                    if (ms.LeftButton == ButtonState.Pressed)
                    {
                        return true;
                    }
                    break;
                case 1:
                    if (ms.RightButton == ButtonState.Pressed)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
