/*
 * Runs an in-game level editor. It draws a palette of block icons and three spawn buttons along
 * the bottom of the screen, turns mouse and key input into placed blocks or dragged-out background
 * rectangles, and saves and loads a level as XML. Initialize must run first, because it loads the
 * textures and builds the hit boxes that Update and Draw index in parallel. Update sets
 * HandleInput.leftclicked on a button click so the same click cannot also place a block later in
 * the frame. Save writes the current Level state to Level/<name>.xml under the working directory,
 * and Load clears that state and rebuilds it from the same format, so element and attribute names
 * in both must stay in step.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TerTD.Blocks;
using TerTD.Objects;


namespace TerTD.UI
{
    /// <summary>
    /// All editor state lives in static fields, so there is a single editor shared by the whole
    /// game.
    /// </summary>
    public static class Editor
    {
        /// <summary>
        /// Palette hit boxes, one per icon at the same index. The index of a clicked box becomes
        /// buildid.
        /// </summary>
        public static List<Rectangle> rects = new List<Rectangle>();
        /// <summary>
        /// Hit boxes for the three spawn buttons. Index 0, 1 and 2 map to the spawn types "normal",
        /// "contact" and "timed" in Update, and to the tints white, red and yellow in Draw.
        /// </summary>
        public static List<Rectangle> spawnrects = new List<Rectangle>();
        /// <summary>
        /// Palette textures in build-id order. Index 0 is the background-rectangle tool, and 1 to
        /// 11 match the cases of the placement switch in Update.
        /// </summary>
        public static List<Texture2D> icons = new List<Texture2D>();
        /// <summary>
        /// Player sprite whose top-left 32 by 32 frame is used as the image for every spawn button.
        /// </summary>
        static Texture2D playericon;
        public static int blockcolor = 0;
        public static bool active = true;
        /// <summary>
        /// Appends to the lists instead of replacing them, so a second call adds a second set of
        /// icons and hit boxes.
        /// </summary>
        public static void Initialize()
        {
            // The order of these loads fixes each tool's build id. Inserting or moving one shifts
            // every later id out of step with the switches in Update.
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/default_dark"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/default"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_green"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_green"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_glas"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/lever4"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/lever4"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_gravity"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/jumper"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_speed"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_speed2"));
            icons.Add(Game.content.Load<Texture2D>("sprites/blocks/block_goal"));
            playericon = Game.content.Load<Texture2D>("sprites/player/charsprite3");

            // Lays the palette out in one row starting at x 300, with a 32-pixel box every 40
            // pixels. Icon 11, for example, sits at x 740 (300 + 11 * 40).
            for (int i = 0; i < icons.Count; i++)
            {
                rects.Add(new Rectangle(300 + i * 40, 628, 32, 32));
            }

            // The spawn buttons use the same spacing one row lower, at y 678.
            for (int i = 0; i < 3; i++)
            {
                spawnrects.Add(new Rectangle(300 + i * 40, 678, 32, 32));
            }
        }

        /// <summary>
        /// Drag state for the background tool: 0 idle, 1 waiting for the palette click to be
        /// released, 2 waiting for the drag to start, 3 dragging.
        /// </summary>
        public static int drawRect = 0;
        /// <summary>
        /// Holds the drag start in screen pixels while dragging. When the drag ends it holds the
        /// snapped position and the size in tiles.
        /// </summary>
        public static Rectangle drawRectangle = new Rectangle();
        /// <summary>
        /// Selected palette entry. -1 means no tool is selected, and clicks in the level place
        /// nothing.
        /// </summary>
        public static int buildid = -1;

        /// <summary>
        /// Checks run in a fixed order each frame: spawn buttons, palette, background drag, block
        /// placement, cancel, then the save and load shortcuts.
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < spawnrects.Count; i++)
            {
                // A click on a spawn button appends its type and rebuilds the bar at once, so
                // repeated clicks queue repeated spawns.
                if (HandleInput.mRect.Intersects(spawnrects[i]) && HandleInput.ClickedOnce(0))
                {
                    // Marks the click as used, so the placement branch below does not also place a
                    // block this frame.
                    HandleInput.leftclicked = true;
                    switch (i)
                    {
                        case 0: SpawnBar.spawns.Add("normal"); break;
                        case 1: SpawnBar.spawns.Add("contact"); break;
                        case 2: SpawnBar.spawns.Add("timed"); break;
                    }
                    SpawnBar.Build();
                }
            }

            // Picking a palette entry ends any drag in progress. Only entry 0 enters drag mode;
            // every other entry arms placement for later clicks.
            for (int i = 0; i < rects.Count; i++)
            {
                if (HandleInput.mRect.Intersects(rects[i]) && HandleInput.ClickedOnce(0))
                {
                    HandleInput.leftclicked = true;
                    drawRect = 0;
                    buildid = i;
                    switch (i)
                    {
                        case 0:
                            drawRect = 1;
                            break;
                    }
                }
            }

            // The click that picked the tool is still held, so the drag arms only once that button
            // has been released.
            if (drawRect == 1 && HandleInput.ReleasedOnce(0))
                drawRect = 2;
            // The next press records the drag start in screen pixels.
            if (drawRect == 2 && HandleInput.ClickedOnce(0))
            {
                drawRectangle.X = HandleInput.ms.X;
                drawRectangle.Y = HandleInput.ms.Y;
                drawRect = 3;
            }
            if (drawRect == 3 && HandleInput.ReleasedOnce(0))
            {
                drawRect = 0;
                // Size is measured from the raw start point, before the start itself is snapped
                // below.
                drawRectangle.Width = HandleInput.ms.X - drawRectangle.X;
                drawRectangle.Height = HandleInput.ms.Y - drawRectangle.Y;
                // Integer division snaps to the 32-pixel grid. A start at x 50 gives (50 + 16) /
                // 32 * 32 = 64, and a drag 70 pixels wide gives (70 + 16) / 32 = 2 tiles.
                drawRectangle.X = (drawRectangle.X + 16) / 32 * 32;
                drawRectangle.Y = (drawRectangle.Y + 16) / 32 * 32;
                drawRectangle.Width = (drawRectangle.Width + 16) / 32;
                drawRectangle.Height = (drawRectangle.Height + 16) / 32;
                // With build id 0 the snapped rectangle becomes a background block. With any other
                // id, such as -1 after a cancel during the drag, nothing is added.
                switch (buildid)
                {
                    case 0:
                        Level.bgblocks.Add(new BGBlock(drawRectangle.X, drawRectangle.Y, drawRectangle.Width, drawRectangle.Height));
                        break;
                }
            }
            // Any click not already used by a button places one new block of the selected kind.
            // While a tool stays selected, each further click adds another block.
            if (HandleInput.ClickedOnce(0) && !HandleInput.leftclicked && buildid > -1)
            {
                HandleInput.leftclicked = true;
                switch(buildid)
                {
                    case 1:
                        // Every new block starts at the fixed position (6, 3.5), whatever the
                        // mouse position.
                        Level.blocks.Add(new Blocks.Block(new Vector2(6, 3.5f)));
                        break;
                    case 2:
                        Level.blocks.Add(new Blocks.Block(new Vector2(6, 3.5f), "red"));
                        break;
                    case 3:
                        Level.blocks.Add(new Blocks.Block(new Vector2(6, 3.5f), "yellow"));
                        break;
                    case 4:
                        Level.blocks.Add(new Blocks.GlasBlock(new Vector2(6, 3.5f)));
                        break;
                    case 5:
                        Level.blocks.Add(new Blocks.LeverBlock(new Vector2(6, 3.5f), "red"));
                        break;
                    case 6:
                        Level.blocks.Add(new Blocks.LeverBlock(new Vector2(6, 3.5f), "yellow"));
                        break;
                    case 7:
                        Level.blocks.Add(new Blocks.GravityBlock(new Vector2(6, 3.5f)));
                        break;
                    case 8:
                        Level.blocks.Add(new Blocks.Jumper(new Vector2(6, 3.5f)));
                        break;
                    case 9:
                        Level.blocks.Add(new Blocks.SpeedBlock(new Vector2(6, 3.5f), false));
                        break;
                    case 10:
                        Level.blocks.Add(new Blocks.SpeedBlock(new Vector2(6, 3.5f), true));
                        break;
                    case 11:
                        Level.blocks.Add(new Blocks.GoalBlock(new Vector2(6, 3.5f)));
                        break;
                }
                // Marks the block just added as clicked. Id 0 adds no block in this switch, so the
                // check keeps an older block, or an empty list, from being touched.
                if (buildid > 0)
                    Level.blocks[Level.blocks.Count - 1].clicked = true;
            }
            // Escape or a right click drops the current tool. rightclicked is set only when a tool
            // was actually dropped; a right click with nothing selected is left unconsumed.
            if (HandleInput.PressedOnce(Keys.Escape) || HandleInput.ClickedOnce(1))
            {
                if (buildid > -1)
                {
                    buildid = -1;
                    HandleInput.rightclicked = true;
                }
            }
            // Ctrl+S writes the level under its current Level.name.
            if (HandleInput.PressedOnce(Keys.S) && HandleInput.IsPressed(Keys.LeftControl))
            {
                Save();
            }

            // Ctrl+L always loads the level named "NewLevel". Because Load sets Level.name, a
            // later Ctrl+S writes back to NewLevel.xml.
            if (HandleInput.PressedOnce(Keys.L) && HandleInput.IsPressed(Keys.LeftControl))
            {
                Load("NewLevel");
            }


        }

        /// <summary>
        /// Draws the spawn buttons, the palette and, while dragging, a live preview of the
        /// background rectangle.
        /// </summary>
        public static void Draw()
        {
            for (int i = 0; i < spawnrects.Count; i++)
            {
                // Tints follow the spawn type order used in Update: white for normal, red for
                // contact, yellow for timed.
                Color c = Color.White;
                if (i == 1)
                    c = Color.Red;
                if (i == 2)
                    c = Color.Yellow;
                Game.spriteBatch.Draw(playericon, spawnrects[i], new Rectangle(0, 0, 32, 32), c);
            }

            for (int i = 0; i < rects.Count; i++)
            {
                // Only the top-left 32 by 32 pixels of each icon texture are shown, scaled into
                // its box.
                Game.spriteBatch.Draw(icons[i], rects[i], new Rectangle(0, 0, 32, 32), Color.White);
            }

            // The preview is recomputed from the live mouse position every frame. Its corner snaps
            // to 32n + 16, so a start at x 50 gives (50 - 16) / 32 * 32 + 16 = 48, and its size
            // snaps to whole multiples of 32 pixels.
            if (drawRect == 3)
            {
                Rectangle r = new Rectangle(drawRectangle.X, drawRectangle.Y, 1, 1);
                r.Width = HandleInput.ms.X - r.X;
                r.Height = HandleInput.ms.Y - r.Y;
                r.X = (r.X - 16) / 32 * 32 + 16;
                r.Y = (r.Y - 16) / 32 * 32 + 16;
                r.Width = (r.Width + 16) / 32 * 32;
                r.Height = (r.Height + 16) / 32 * 32;
                // Stretches the Game.line texture over the rectangle, tinted red.
                Game.spriteBatch.Draw(Game.line, r, Color.Red);
            }

            
        }

        /// <summary>
        /// Writes the whole level as one root element with flat children. An existing file of the
        /// same name is overwritten, and no XML declaration is written because WriteStartDocument
        /// is never called.
        /// </summary>
        public static void Save()
        {
            
            // The path is built from the working directory, so the Level folder must already exist
            // there or the writer cannot be created.
            XmlTextWriter writer = new XmlTextWriter(Directory.GetCurrentDirectory() + "/Level/" + Level.name + ".xml", null);

            writer.WriteStartElement("level");
            // Numbers are written with the current culture's ToString and read back by Parse under
            // the current culture. A file therefore round-trips only where both use the same
            // decimal separator.
            writer.WriteAttributeString("arrowposx", (Level.arrow.startpos.X).ToString());//bei Änderung unten beachten!!!!!!
            writer.WriteAttributeString("arrowposy", (Level.arrow.startpos.Y).ToString());//bei Änderung unten beachten!!!!!!
            writer.WriteAttributeString("arrowrota", (Level.arrow.rota).ToString());//bei Änderung unten beachten!!!!!!
            // The change, glaschange and spawn lists are written in list order, and Load appends
            // them back in document order, so their order survives a save and load.
            foreach (string s in Level.changes)
            {
                writer.WriteStartElement("change");
                writer.WriteAttributeString("type", s);//bei Änderung unten beachten!!!!!!
                writer.WriteEndElement();
            }
            foreach (string s in Level.glaschanges)
            {
                writer.WriteStartElement("glaschange");
                writer.WriteAttributeString("type", s);//bei Änderung unten beachten!!!!!!
                writer.WriteEndElement();
            }
            foreach (string s in SpawnBar.spawns)
            {
                writer.WriteStartElement("spawn");
                writer.WriteAttributeString("type", s);//bei Änderung unten beachten!!!!!!
                writer.WriteEndElement();
            }
            // Only blocks whose built flag is false are written. The element name is the body's
            // UserData string, and Load recreates a block only when that name is one it checks
            // for.
            foreach (Block b in Level.blocks)
            {
                if (!b.built)
                {
                    writer.WriteStartElement(b.b.UserData.ToString());//bei Änderung unten beachten!!!!!!
                    writer.WriteAttributeString("x", b.b.Position.X.ToString());//bei Änderung unten beachten!!!!!!
                    writer.WriteAttributeString("y", b.b.Position.Y.ToString());//bei Änderung unten beachten!!!!!!
                    // Only plain blocks, lever blocks and speed blocks carry an extra attribute.
                    // The casts rely on the UserData string matching the block's actual class.
                    if (b.b.UserData.ToString() == "block")
                        writer.WriteAttributeString("color", b.doorcolor);
                    if (b.b.UserData.ToString() == "leverblock")
                    {
                        LeverBlock lev = (LeverBlock)b;
                        writer.WriteAttributeString("color", lev.targetclr);
                    }
                    if (b.b.UserData.ToString() == "speedblock")
                    {
                        SpeedBlock speedblock = (SpeedBlock)b;
                        writer.WriteAttributeString("reversed", speedblock.reversed.ToString());
                    }
                        
                    writer.WriteEndElement();
                }
            }
            // Background blocks store pos and size as written here, and Load reads all four values
            // back with int.Parse.
            foreach (BGBlock b in Level.bgblocks)
            {
                writer.WriteStartElement("bgblock");
                writer.WriteAttributeString("x", b.pos.X.ToString());//bei Änderung unten beachten!!!!!!
                writer.WriteAttributeString("y", b.pos.Y.ToString());//bei Änderung unten beachten!!!!!!
                writer.WriteAttributeString("width", b.size.X.ToString());//bei Änderung unten beachten!!!!!!
                writer.WriteAttributeString("height", b.size.Y.ToString());//bei Änderung unten beachten!!!!!!
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Flush and then Close write out buffered output and release the file.
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Resets the running level to fixed defaults, disposes every block, background block and
        /// player, then rebuilds the level from the XML file. If the file is missing, the failure
        /// comes after all of this state has already been cleared.
        /// </summary>
        public static void Load(string levelname)
        {
            // Setting the name here makes a later Save write to the same file that was loaded.
            Level.name = levelname;
            Level.leveltime = 0;
            // Every loaded level gets the same starting gravity, time factor and speed, whatever
            // the previous level changed them to.
            Game.world.Gravity = new Vector2(0, 6);
            Level.timefactor = 0.3f;
            Level.speed = 0;
            Level.snapshots.Clear();
            ChangeMenu.selected = null;
            // Each of these loops ends only because Dispose removes the object from its list.
            // Disposing index 0 until the list is empty avoids changing a list while a foreach
            // walks it.
            while (Level.blocks.Count > 0)
            {
                Level.blocks[0].Dispose();
            }
            // Clouds are kept across loads; only their snapshot history is cleared.
            foreach (Cloud c in Level.clouds)
            {
                c.snapshots.Clear();
            }
            while (Level.bgblocks.Count > 0)
            {
                Level.bgblocks[0].Dispose();
            }
            while (Level.players.Count > 0)
            {
                Level.players[0].Dispose();
            }
            Level.changes.Clear();
            Level.glaschanges.Clear();
            SpawnBar.spawns.Clear();
            GUI.tips.Clear();
            XmlTextReader reader = new XmlTextReader(Directory.GetCurrentDirectory() + "/Level/" + levelname + ".xml");
            // With XmlResolver set to null, the reader does not fetch any external DTD or entity
            // that the file refers to.
            reader.XmlResolver = null;
            // Read visits every node. Each branch below reacts to the start tag of one element
            // name and ignores its end tag, so elements may appear in any order.
            while (reader.Read())
            {
                //bei Änderung unten beachten!!!!!!
                if (reader.LocalName == "level" && reader.NodeType != XmlNodeType.EndElement)
                {
                    // These defaults are kept when an attribute's Value is empty.
                    float arrowposx = 0;//bei Änderung unten beachten!!!!!!
                    float arrowposy = 0;//bei Änderung unten beachten!!!!!!
                    int arrowrota = 0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("arrowposx");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { arrowposx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("arrowposy");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { arrowposy = float.Parse(reader.Value); }
                    reader.MoveToAttribute("arrowrota");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { arrowrota = int.Parse(reader.Value); }
                    // Replaces the start arrow with one built from the parsed position and
                    // rotation.
                    Level.arrow = new StartArrow(new Vector2(arrowposx, arrowposy), arrowrota);
                    // Returns the reader from the attribute it last moved to back to the element,
                    // before the next Read.
                    reader.MoveToElement();
                }
                // Spawn types are copied as plain text, and an empty type still adds an empty
                // entry. SpawnBar.Build is called once, after the whole file has been read.
                if (reader.LocalName == "spawn" && reader.NodeType != XmlNodeType.EndElement)
                {
                    string type = "";//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("type");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { type = reader.Value; }

                    SpawnBar.spawns.Add(type);
                    reader.MoveToElement();
                }
                // Tips are loaded only while Game.showTips is on. Save writes no tip elements.
                if (reader.LocalName == "tip" && reader.NodeType != XmlNodeType.EndElement && Game.showTips)
                {
                    List<string> list = new List<string>();
                    bool spiked = false;//bei Änderung unten beachten!!!!!!
                    float posx=0;//bei Änderung unten beachten!!!!!!
                    float posy=0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("spiked");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { spiked = bool.Parse(reader.Value); }
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }
                    reader.MoveToAttribute("text");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    {
                        // The text is split at '|' and the pieces are added last first, so "a|b|c"
                        // becomes the list c, b, a.
                        string[] values = reader.Value.Split('|');
                        for (int i = values.Length - 1; i >= 0; i--)
                        {
                            list.Add(values[i]);
                        }
                        if (list.Count > 0)
                        {
                            GUI.tips.Add(new Dialog(list, new Vector2(posx, posy), spiked));
                        }
                    }
                    reader.MoveToElement();
                }
                // change and glaschange entries are read the same way as spawns and keep their
                // file order.
                if (reader.LocalName == "change" && reader.NodeType != XmlNodeType.EndElement)
                {
                    string type = "";//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("type");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { type = reader.Value; }


                    Level.changes.Add(type);
                    reader.MoveToElement();
                }
                if (reader.LocalName == "glaschange" && reader.NodeType != XmlNodeType.EndElement)
                {
                    string type = "";//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("type");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { type = reader.Value; }
                    
                    Level.glaschanges.Add(type);
                    reader.MoveToElement();
                }
                // When the color attribute is empty, the block gets "white", the same default
                // leverblock uses below.
                if (reader.LocalName == "block" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    string color = "white";//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }
                    reader.MoveToAttribute("color");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { color = reader.Value; }

                    Level.blocks.Add(new Blocks.Block(new Vector2(posx, posy), color));
                    reader.MoveToElement();
                }
                if (reader.LocalName == "goalblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }

                    Level.blocks.Add(new Blocks.GoalBlock(new Vector2(posx, posy)));
                    reader.MoveToElement();
                }
                if (reader.LocalName == "gravityblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }

                    Level.blocks.Add(new Blocks.GravityBlock(new Vector2(posx, posy)));
                    reader.MoveToElement();
                }
                if (reader.LocalName == "glasblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }

                    Level.blocks.Add(new Blocks.GlasBlock(new Vector2(posx, posy)));
                    reader.MoveToElement();
                }
                // bool.Parse accepts the "True" and "False" text that Save writes from the bool's
                // ToString.
                if (reader.LocalName == "speedblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    bool reversed = false;
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }
                    reader.MoveToAttribute("reversed");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { reversed = bool.Parse(reader.Value); }

                    Level.blocks.Add(new Blocks.SpeedBlock(new Vector2(posx, posy), reversed));
                    reader.MoveToElement();
                }
                // A Jumper is recreated only from an element named jumpblock, so its saved element
                // name must be exactly that.
                if (reader.LocalName == "jumpblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }

                    Level.blocks.Add(new Blocks.Jumper(new Vector2(posx, posy)));
                    reader.MoveToElement();
                }
                if (reader.LocalName == "leverblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    float posx = 0;//bei Änderung unten beachten!!!!!!
                    float posy = 0;//bei Änderung unten beachten!!!!!!
                    string color = "white";//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = float.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = float.Parse(reader.Value); }
                    reader.MoveToAttribute("color");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { color = reader.Value; }

                    Level.blocks.Add(new Blocks.LeverBlock(new Vector2(posx, posy), color));
                    reader.MoveToElement();
                }
                // Background values are parsed as integers, so a written value with a decimal part
                // makes int.Parse throw.
                if (reader.LocalName == "bgblock" && reader.NodeType != XmlNodeType.EndElement)
                {
                    int posx = 0;//bei Änderung unten beachten!!!!!!
                    int posy = 0;//bei Änderung unten beachten!!!!!!
                    int width = 0;//bei Änderung unten beachten!!!!!!
                    int height = 0;//bei Änderung unten beachten!!!!!!
                    reader.MoveToAttribute("x");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posx = int.Parse(reader.Value); }
                    reader.MoveToAttribute("y");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { posy = int.Parse(reader.Value); }
                    reader.MoveToAttribute("width");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { width = int.Parse(reader.Value); }
                    reader.MoveToAttribute("height");//bei Änderung unten beachten!!!!!!
                    if (reader.Value != "")
                    { height = int.Parse(reader.Value); }

                    Level.bgblocks.Add(new BGBlock(posx, posy, width, height));
                    reader.MoveToElement();
                }
            }
            // Closes the file, then rebuilds the spawn bar from the spawns just read.
            reader.Close();
            SpawnBar.Build();
        }
    }
}
