/*
 * Shows a load-game screen with an autosave slot and five numbered save slots, and starts the save
 * the player picks. Update first makes sure a storage device is chosen and connected, then calls
 * Reload to rebuild the six slot labels from text files in the ArchRobo container. Draw prints
 * those labels and highlights the selected one. Pressing A sets the loading flag, which the next
 * Update turns into a ControllerDetect.ReadLevel call and a hand-off to another component; B hands
 * control back to the component at Components[7]. MakeReady must be called to show the screen
 * again, as it resets the storage and selection state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using Microsoft.Xna.Framework.Storage;


namespace ArchRobo
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class LoadMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont, spFont2;
        Texture2D whiteTexture, blackTexture;
        Texture2D backgroundTexture;
        /// <summary>
        /// Label text for the six rows: no0 is the autosave and no1 to no5 are the numbered slots.
        /// Reload fills them and Draw prints them in that order from top to bottom.
        /// </summary>
        String no0 = "", no1 = "", no2 = "", no3 = "", no4 = "", no5 = "";
        /// <summary>
        /// Set by an A press and cleared by the next Update after it tries to read the chosen slot;
        /// while it is set, Draw shows the Loading overlay.
        /// </summary>
        bool loading = false;
        /// <summary>
        /// True once Reload has run against a connected device. A is ignored until then, and losing
        /// the device clears it again.
        /// </summary>
        bool storageReady = false;
        /// <summary>
        /// Highlighted row, 0 for the autosave through 5 for the last slot; the field starts at 1
        /// but MakeReady sets it to 0.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Latches after one up or down move, so a held pad or stick moves the selection only once
        /// until it is centred again.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// Blocks the A button while it is still held from the screen that called MakeReady; it is
        /// cleared once A is released.
        /// </summary>
        bool pressFlag = false;

        public LoadMenu(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Completion handler for the device selector started in Update; it stores the chosen
        /// device in ScreenManager.StorageDevice, which Update checks on later frames.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// Rebuilds all six labels by reading autosave.txt and then 1.txt to 5.txt from the
        /// device's ArchRobo container. Each file is read line by line: a line equal to Date
        /// appends the next line as it stands, and a line equal to MaxLevel parses the next line as
        /// a number and appends the level text. A missing file leaves only the prefix, so that row
        /// shows just e.g. 3.
        /// </summary>
        public void Reload()
        {
                string level;
            // Any exception from opening a container, reading a file or parsing a level is
            // swallowed by the empty catch at the end. When that happens, the slots after the
            // failing one keep the text they had before this call.
            try
            {
                // Each slot opens its own container and disposes it before the next slot is read.
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    String filename = "autosave.txt";
                    filename = Path.Combine(container.Path, filename);
                    // Resetting the prefix before reading keeps repeated Reload calls from
                    // appending to text left by an earlier call.
                    no0 = "AutoSave: ";


                    if (File.Exists(filename))
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string s;
                            
                            while ((s = sr.ReadLine()) != null)
                            {
                                if (s == "Date")
                                {
                                    // The value is appended right after the prefix with no
                                    // separator; a following line of x gives AutoSave: x, and the
                                    // level text comes after it.
                                    no0 += sr.ReadLine();
                                }
                                else if (s == "MaxLevel")
                                {
                                    level = sr.ReadLine();
                                    // Example: a MaxLevel value of 12 appends Level 12, while 28
                                    // or more appends Game Complete!. A value that is not a number
                                    // throws, which ends the whole method through the catch.
                                    if (Convert.ToInt16(level) > 27)
                                        level = " Game Complete!";
                                    else
                                        level = " Level " + level;
                                    no0 += level;
                                    
                                }
                                continue;

                            }
                        }
                    }
                }


                // Same steps as the autosave block, with prefix 1. and file 1.txt; the blocks
                // below repeat them for slots 2 to 5.
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    String filename = "1.txt";
                    filename = Path.Combine(container.Path, filename);
                    no1 = "1. ";


                    if (File.Exists(filename))
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string s;

                            while ((s = sr.ReadLine()) != null)
                            {
                                if (s == "Date")
                                {
                                    no1 += sr.ReadLine();
                                }
                                else if (s == "MaxLevel")
                                {
                                    level = sr.ReadLine();
                                    if (Convert.ToInt16(level) > 27)
                                        level = " Game Complete!";
                                    else
                                        level = " Level " + level;
                                    no1 += level;

                                }
                                continue;

                            }
                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    String filename = "2.txt";
                    filename = Path.Combine(container.Path, filename);
                    no2 = "2. ";


                    if (File.Exists(filename))
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string s;

                            while ((s = sr.ReadLine()) != null)
                            {
                                if (s == "Date")
                                {
                                    no2 += sr.ReadLine();
                                }
                                else if (s == "MaxLevel")
                                {
                                    level = sr.ReadLine();
                                    if (Convert.ToInt16(level) > 27)
                                        level = " Game Complete!";
                                    else
                                        level = " Level " + level;
                                    no2 += level;

                                }
                                continue;

                            }
                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    String filename = "3.txt";
                    filename = Path.Combine(container.Path, filename);
                    no3 = "3. ";


                    if (File.Exists(filename))
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string s;

                            while ((s = sr.ReadLine()) != null)
                            {
                                if (s == "Date")
                                {
                                    no3 += sr.ReadLine();
                                }
                                else if (s == "MaxLevel")
                                {
                                    level = sr.ReadLine();
                                    if (Convert.ToInt16(level) > 27)
                                        level = " Game Complete!";
                                    else
                                        level = " Level " + level;
                                    no3 += level;

                                }
                                continue;

                            }
                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    String filename = "4.txt";
                    filename = Path.Combine(container.Path, filename);
                    no4 = "4. ";


                    if (File.Exists(filename))
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string s;

                            while ((s = sr.ReadLine()) != null)
                            {
                                if (s == "Date")
                                {
                                    no4 += sr.ReadLine();
                                }
                                else if (s == "MaxLevel")
                                {
                                    level = sr.ReadLine();
                                    if (Convert.ToInt16(level) > 27)
                                        level = " Game Complete!";
                                    else
                                        level = " Level " + level;
                                    no4 += level;

                                }
                                continue;

                            }
                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    String filename = "5.txt";
                    filename = Path.Combine(container.Path, filename);
                    no5 = "5. ";

                    if (File.Exists(filename))
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string s;

                            // assign results of ReadLine() to allow for returning null
                            while ((s = sr.ReadLine()) != null)
                            {
                                // check for the different data types
                                if (s == "Date")
                                {
                                    no5 += sr.ReadLine();
                                }
                                else if (s == "MaxLevel")
                                {
                                    level = sr.ReadLine();
                                    if (Convert.ToInt16(level) > 27)
                                        level = " Game Complete!";
                                    else
                                        level = " Level " + level;
                                    no5 += level;

                                }
                                continue;

                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draws the full-screen background, the Load Game heading and the six labels 72 pixels
        /// apart starting at y 180. The selected row is HotPink and the others are white.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);

            Color color0 = Color.White, color1 = Color.White, color2 = Color.White, color3 = Color.White, color4 = Color.White, color5 = Color.White;
            // A selected value outside 0 to 5 leaves every row white.
            switch (selected)
            {
                case 0: color0 = Color.HotPink; break;
                case 1: color1 = Color.HotPink; break;
                case 2: color2 = Color.HotPink; break;
                case 3: color3 = Color.HotPink; break;
                case 4: color4 = Color.HotPink; break;
                case 5: color5 = Color.HotPink; break;
            }


            spriteBatch.DrawString(spFont, "Load Game", new Vector2(520, 50), Color.Silver);
            // Labels are drawn exactly as Reload built them; before the first Reload they are
            // empty strings, so no rows show.
            spriteBatch.DrawString(spFont2, no0, new Vector2(281.6f, 180), color0);
            spriteBatch.DrawString(spFont2, no1, new Vector2(281.6f, 252), color1);
            spriteBatch.DrawString(spFont2, no2, new Vector2(281.6f, 324), color2);
            spriteBatch.DrawString(spFont2, no3, new Vector2(281.6f, 396), color3);
            spriteBatch.DrawString(spFont2, no4, new Vector2(281.6f, 468), color4);
            spriteBatch.DrawString(spFont2, no5, new Vector2(281.6f, 540), color5);


            // The overlay is a 300 by 200 black box at (540, 360) drawn over a 304 by 204 white
            // box at (538, 358), which leaves a 2-pixel white border.
            if (loading)
            {
                spriteBatch.Draw(whiteTexture, new Rectangle(538, 358, 304, 204), Color.White);
                spriteBatch.Draw(blackTexture, new Rectangle(540, 360, 300, 200), Color.White);
                spriteBatch.DrawString(spFont2, "Loading...", new Vector2(600, 360), Color.Yellow);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// This method is where the game's content gets loaded
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Get a reference to the game's content manager
            ContentManager content = Game.Content;

            // load the resources we'll need in the game 
            spFont = content.Load<SpriteFont>("OptionsHeading");
            spFont2 = content.Load<SpriteFont>("InGame3");
            // Both textures are stretched to the overlay rectangles in Draw.
            blackTexture = content.Load<Texture2D>(@"Images\blackpixel");
            whiteTexture = content.Load<Texture2D>(@"Images\whitepixel");
            backgroundTexture = content.Load<Texture2D>(@"Images/optionsBackgroundSelect");


            // finish up and return to the delcaring function
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();

        }

        /// <summary>
        /// Runs only while the system Guide is hidden. Each frame it takes these steps in order:
        /// make sure storage is ready, process a pending load, then read movement, A and B.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //If our Guide UI is not active, then we can check for
            //gamer input.
            if (!Guide.IsVisible)
            {
                // Until a connected device is available, a device selector is requested each time
                // the Guide is hidden. Once a device is connected, the labels are reloaded a
                // single time and storageReady stops further reloads.
                if (!storageReady)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        Reload();
                        storageReady = true;
                    }
                    else
                    {
                        try
                        {
                            // Any exception from starting the selector is ignored; the request is
                            // made again on a later frame while storageReady stays false.
                            Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                        }
                        catch { }
                    }
                }

                // A device that goes away after loading clears storageReady. That blocks A and
                // makes the block above reload the labels once a device is connected again.
                if (ScreenManager.StorageDevice == null || !ScreenManager.StorageDevice.IsConnected)
                    storageReady = false;



                float timer = gameTime.ElapsedGameTime.Milliseconds / 1000f;

                // Input comes from the pad index held in Game1.player.
                GamePadState state = GamePad.GetState(Game1.player);

                // This is handled before the A check below. An A press therefore only sets loading
                // in one frame, and the read happens in the next Update, after Draw has had a
                // chance to show the overlay.
                if (loading)
                {

                    bool ready = false;
                    // Maps the highlighted row to the same file names Reload reads: row 0 is
                    // autosave.txt and rows 1 to 5 are 1.txt to 5.txt.
                    switch (selected)
                    {
                        case 0:
                            {
                                if (ControllerDetect.ReadLevel("autosave.txt"))
                                {
                                    ready = true;
                                }
                                break;

                            }
                        case 1:
                            {
                                if (ControllerDetect.ReadLevel("1.txt"))
                                    ready = true;
                                break;
                            }
                        case 2:
                            {
                                if (ControllerDetect.ReadLevel("2.txt"))
                                    ready = true;
                                break;
                            }
                        case 3:
                            {
                                if (ControllerDetect.ReadLevel("3.txt"))
                                    ready = true;
                                break;
                            }
                        case 4:
                            {
                                if (ControllerDetect.ReadLevel("4.txt"))
                                    ready = true;
                                break;
                            }
                        case 5:
                            {
                                if (ControllerDetect.ReadLevel("5.txt"))
                                    ready = true;
                                break;
                            }
                    }

                    // Only a successful ReadLevel hides this screen. Game1.maxLevel is then
                    // compared with Game1.totalLevels to choose between the component at
                    // Components[15] and a newly added Game1 component drawn at DrawOrder 1.
                    if (ready)
                    {
                        Enabled = false;
                        Visible = false;
                        if (Game1.maxLevel > Game1.totalLevels)
                        {
                            FinalScreen component = (FinalScreen)Game.Components[15];
                            component.MakeReady();
                        }
                        else
                        {
                            // enable the battle screen
                            Game1 component = new Game1(Game);
                            component.DrawOrder = 1;
                            this.Game.Components.Add(component);
                            component.MakeReady();
                        }
                    }
                    // Cleared whether or not the read succeeded, so a failed read returns to the
                    // menu with no message.
                    loading = false;
                }

                // Down moves to the next row and Up to the previous one, wrapping between 5 and 0:
                // from 5, Down gives 0, and from 0, Up gives 5. Tilting the stick past 0.5 counts
                // the same as the pad.
                if (!dpadFlag)
                {
                    if (state.DPad.Down == ButtonState.Pressed || state.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        switch (selected)
                        {
                            case 0:
                                selected = 1;
                                break;
                            case 1:
                                selected = 2;
                                break;
                            case 2:
                                selected = 3;
                                break;
                            case 3:
                                selected = 4;
                                break;
                            case 4:
                                selected = 5;
                                break;
                            case 5:
                                selected = 0;
                                break;
                        }
                    }
                    else if (state.DPad.Up == ButtonState.Pressed || state.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;

                        switch (selected)
                        {
                            case 0:
                                selected = 5;
                                break;
                            case 1:
                                selected = 0;
                                break;
                            case 2:
                                selected = 1;
                                break;
                            case 3:
                                selected = 2;
                                break;
                            case 4:
                                selected = 3;
                                break;
                            case 5:
                                selected = 4;
                                break;
                        }
                    }
                }
                else if (state.DPad.Up == ButtonState.Released &&
                    state.DPad.Down == ButtonState.Released && state.ThumbSticks.Left.Y < 0.5 && state.ThumbSticks.Left.Y > -0.5)
                {
                    // The latch is released only when both pad directions are up and the stick's Y
                    // stays strictly between -0.5 and 0.5.
                    dpadFlag = false;
                }

                if (!pressFlag)
                {
                    // Without a ready device the press is ignored, so no read is tried against a
                    // missing container.
                    if (state.Buttons.A == ButtonState.Pressed && storageReady)
                    {
                        loading = true;
                    }
                }

                if (state.Buttons.A == ButtonState.Released)
                    pressFlag = false;

                // B is checked on every frame, not only after a release, and returns to the
                // component at Components[7].
                if (state.Buttons.B == ButtonState.Pressed)
                {
                    Enabled = false;
                    Visible = false;

                    Menu2 component = (Menu2)Game.Components[7];

                    component.MakeReady();
                }
            }

            base.Update(gameTime);
        }
 
        /// <summary>
        /// Shows the screen again and resets its state. pressFlag makes it ignore the A press still
        /// held, storageReady false makes the next Update check storage and reload the labels, and
        /// the highlight starts on the autosave row.
        /// </summary>
        internal void MakeReady()
        {
            loading = false;
            storageReady = false;
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 0;
        }
    }
}
