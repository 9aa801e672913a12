/*
 * Shows five save slots and writes the current game into the chosen one through Game1.Save, using
 * files 1.txt to 5.txt in the ArchRobo storage container. Update first secures a connected storage
 * device and builds each slot's label from its file with Reload, then reads the gamepad. Up and
 * down move between slots. A saves straight into an empty slot or opens a Yes/No overwrite prompt
 * for a used one, and B closes the prompt or leaves for the Menu2 component at index 7. Saving
 * spans two updates: saveMode is set first so Draw can show a notice, and the write happens on the
 * next Update.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ArchRobo
{
    public class SaveMenu : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont, spFont2;
        static Texture2D blackTexture, whiteTexture, backgroundTexture;
        Texture2D greenTexture;
        /// <summary>
        /// Slot labels shown by Draw, each "N. " followed by the date and progress read from that
        /// slot's file; empty until Reload first runs.
        /// </summary>
        string no1, no2, no3, no4, no5;

        /// <summary>
        /// saveMode asks the next Update to write the selected slot; storageReady stays false until
        /// the slot labels have been read from a connected device.
        /// </summary>
        bool saveMode = false, storageReady = false;

        /// <summary>
        /// Highlighted slot, 1 to 5.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Overwrite prompt choice, 1 for Yes and 2 for No; nothing resets it, so it keeps its
        /// value between prompts.
        /// </summary>
        int selected2 = 1;

        /// <summary>
        /// Edge flags, so a held direction or button acts once until released.
        /// </summary>
        bool dpadFlag = false;
        bool pressFlag = false;
        /// <summary>
        /// True while the overwrite prompt is open; up and down then switch Yes/No instead of
        /// moving through the slot list.
        /// </summary>
        bool overwrite = false;

        public SaveMenu(Game game)
            : base(game)
        {
            no1 = "";
            no2 = "";
            no3 = "";
            no4 = "";
            no5 = "";
        }

        /// <summary>
        /// Rebuilds all five labels. For each slot the label is reset to its number, and then, if
        /// the file exists, every line reading Date or MaxLevel has the next line appended: the
        /// date as is, and the level as " Level N", or " Game Complete!" above 27. For example
        /// MaxLevel followed by 12 gives "1. " plus the date plus " Level 12"; 28 gives " Game
        /// Complete!".
        /// </summary>
        public void Reload()
        {
            string level = "";
            // One try covers all five slots, so an exception such as a non-numeric level stops the
            // rebuild there and later slots keep their previous labels.
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "1.txt";


                    fileName = Path.Combine(container.Path, fileName);
                    // Set before the existence check so a missing file shows just the slot number.
                    no1 = "1. ";
                    // Check to see whether the save exists. 
                    if (File.Exists(fileName))
                    {
                        using (StreamReader reader = new StreamReader(fileName))
                        {
                            string line;
                            // Read the data from text file 
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line == "Date") no1 += reader.ReadLine();
                                // If the file ends right after MaxLevel, ReadLine gives null,
                                // Convert.ToInt16 yields 0, and the label gets " Level " with no
                                // number.
                                if (line == "MaxLevel") { level = reader.ReadLine(); if (Convert.ToInt16(level) > 27)level = " Game Complete!"; else level = " Level " + level; no1 += level; }
                            }
                        }
                    }
                }
                // Slots 2 to 5 repeat the slot 1 steps with their own file name and label, each
                // opening and disposing its own container.
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "2.txt";


                    fileName = Path.Combine(container.Path, fileName);
                    no2 = "2. ";
                    // Check to see whether the save exists. 
                    if (File.Exists(fileName))
                    {
                        using (StreamReader reader = new StreamReader(fileName))
                        {
                            string line;
                            // Read the data from text file 
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line == "Date") no2 += reader.ReadLine();
                                if (line == "MaxLevel") { level = reader.ReadLine(); if (Convert.ToInt16(level) > 27)level = " Game Complete!"; else level = " Level " + level; no2 += level; }
                            }
                        }
                    }
                }
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "3.txt";


                    fileName = Path.Combine(container.Path, fileName);
                    no3 = "3. ";
                    // Check to see whether the save exists. 
                    if (File.Exists(fileName))
                    {
                        using (StreamReader reader = new StreamReader(fileName))
                        {
                            string line;
                            // Read the data from text file 
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line == "Date") no3 += reader.ReadLine();
                                if (line == "MaxLevel") { level = reader.ReadLine(); if (Convert.ToInt16(level) > 27)level = " Game Complete!"; else level = " Level " + level; no3 += level; }
                            }
                        }
                    }
                }
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "4.txt";


                    fileName = Path.Combine(container.Path, fileName);
                    no4 = "4. ";
                    // Check to see whether the save exists. 
                    if (File.Exists(fileName))
                    {
                        using (StreamReader reader = new StreamReader(fileName))
                        {
                            string line;
                            // Read the data from text file 
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line == "Date") no4 += reader.ReadLine();
                                if (line == "MaxLevel") { level = reader.ReadLine(); if (Convert.ToInt16(level) > 27)level = " Game Complete!"; else level = " Level " + level; no4 += level; }
                            }
                        }
                    }
                }
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "5.txt";


                    fileName = Path.Combine(container.Path, fileName);
                    no5 = "5. ";
                    // Check to see whether the save exists. 
                    if (File.Exists(fileName))
                    {
                        using (StreamReader reader = new StreamReader(fileName))
                        {
                            string line;
                            // Read the data from text file 
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line == "Date") no5 += reader.ReadLine();
                                if (line == "MaxLevel") { level = reader.ReadLine(); if (Convert.ToInt16(level) > 27)level = " Game Complete!"; else level = " Level " + level; no5 += level; }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
            Color color1, color2, color3, color4, color5, colorYes, colorNo;
            // 300 * 1.28 = 384, scaling a 1000-wide layout to the 1280-wide screen.
            float textX = 300 * (1280f / 1000f);
            color1 = Color.White;
            color2 = Color.White;
            color3 = Color.White;
            color4 = Color.White;
            color5 = Color.White;
            colorYes = Color.White;
            colorNo = Color.White;
            // Only the highlighted slot is drawn HotPink; when the prompt is open, the Yes/No pair
            // is colored the same way from selected2.
            switch (selected)
            {
                case 1: color1 = Color.HotPink; break;
                case 2: color2 = Color.HotPink; break;
                case 3: color3 = Color.HotPink; break;
                case 4: color4 = Color.HotPink; break;
                case 5: color5 = Color.HotPink; break;
            }

            spriteBatch.DrawString(spFont, "Save Game", new Vector2(520, 50), Color.Silver);
            spriteBatch.DrawString(spFont2, no1, new Vector2(textX, 216), color1);
            spriteBatch.DrawString(spFont2, no2, new Vector2(textX, 288), color2);
            spriteBatch.DrawString(spFont2, no3, new Vector2(textX, 360), color3);
            spriteBatch.DrawString(spFont2, no4, new Vector2(textX, 432), color4);
            spriteBatch.DrawString(spFont2, no5, new Vector2(textX, 504), color5);
            // The prompt and the saving notice share one box: a white rectangle 2 pixels larger on
            // each side sits behind the black one.
            if (overwrite)
            {
                spriteBatch.Draw(whiteTexture, new Rectangle(538, 358, 304, 204), Color.White);
                spriteBatch.Draw(blackTexture, new Rectangle(540, 360, 300, 200), Color.White);
                spriteBatch.DrawString(spFont2, "Overwrite?", new Vector2(620, 360), Color.Yellow);
                switch (selected2)
                {
                    case 1: colorYes = Color.HotPink; break;
                    case 2: colorNo = Color.HotPink; break;
                }
                spriteBatch.DrawString(spFont2, "Yes", new Vector2(640, 432), colorYes);
                spriteBatch.DrawString(spFont2, "No", new Vector2(640, 504), colorNo);
            }
            if (saveMode)
            {
                spriteBatch.Draw(whiteTexture, new Rectangle(538, 358, 304, 204), Color.White);
                spriteBatch.Draw(blackTexture, new Rectangle(540, 360, 300, 200), Color.White);
                spriteBatch.DrawString(spFont2, "Saving...", new Vector2(600, 360), Color.Yellow);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager cm = Game.Content;
            spFont = cm.Load<SpriteFont>("OptionsHeading");
            spFont2 = cm.Load<SpriteFont>("InGame2");
            blackTexture = cm.Load<Texture2D>("Images\\blackpixel");
            whiteTexture = cm.Load<Texture2D>("Images\\whitepixel");
            greenTexture = cm.Load<Texture2D>("Images\\greenpixel");
            backgroundTexture = cm.Load<Texture2D>("Images\\optionsBackgroundSelect");
            base.LoadContent();
        }
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // While the guide is visible, including the device selector this method opens, neither
            // storage nor input is handled.
            if (!Guide.IsVisible)
            {
                #region StorageDevice
                // Until labels are read: with a connected device run Reload once; otherwise
                // request a device, ignoring any exception from starting the selector so a later
                // Update retries.
                if (!storageReady)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        Reload();
                        storageReady = true;
                    }
                    else
                    {
                        try { Guide.BeginShowStorageDeviceSelector(new AsyncCallback(StorageCompletedCallback), null); }
                        catch { }
                    }
                }
                // A lost device clears storageReady, so the next Update asks again and reloads the
                // labels.
                if (ScreenManager.StorageDevice == null || !ScreenManager.StorageDevice.IsConnected)
                    storageReady = false;
                #endregion
                {
                    float ticks = gameTime.ElapsedGameTime.Milliseconds / 1000f;

                    GamePadState currentPad = GamePad.GetState(Game1.player);

                    // Runs before input, so the write happens one Update after saveMode was set
                    // and Draw gets a frame to show the notice. Errors from Game1.Save are
                    // ignored, and Reload then refreshes the labels from storage.
                    if (saveMode)
                    {
                        try
                        {
                            Game1.Save(selected + ".txt");
                        }
                        catch { }
                        Reload();
                        saveMode = false;
                    }

                    #region Controls

                    // This flag clears once up and down are released and the stick's Y is inside
                    // ±0.5; left and right play no part here.
                    if (!dpadFlag)
                    {
                        // Down steps 1→2→3→4→5 and wraps back to 1; with the prompt open, down and
                        // up both just flip between Yes and No.
                        if (currentPad.DPad.Down == ButtonState.Pressed || currentPad.ThumbSticks.Left.Y < -.5)
                        {
                            dpadFlag = true;
                            if (!overwrite)
                            {
                                switch (selected)
                                {
                                    case 1: selected = 2; break;
                                    case 2: selected = 3; break;
                                    case 3: selected = 4; break;
                                    case 4: selected = 5; break;
                                    case 5: selected = 1; break;
                                }
                            }
                            else
                            {
                                switch (selected2)
                                {
                                    case 1: selected2 = 2; break;
                                    case 2: selected2 = 1; break;
                                }
                            }
                        }
                        else if (currentPad.DPad.Up == ButtonState.Pressed || currentPad.ThumbSticks.Left.Y > .5)
                        {
                            // Up is the reverse cycle, with 1 wrapping to 5.
                            dpadFlag = true;
                            if (!overwrite)
                            {
                                switch (selected)
                                {
                                    case 1: selected = 5; break;
                                    case 2: selected = 1; break;
                                    case 3: selected = 2; break;
                                    case 4: selected = 3; break;
                                    case 5: selected = 4; break;
                                }
                            }
                            else
                            {
                                switch (selected2)
                                {
                                    case 1: selected2 = 2; break;
                                    case 2: selected2 = 1; break;
                                }
                            }
                        }
                    }
                    else if (currentPad.DPad.Up == ButtonState.Released && currentPad.DPad.Down == ButtonState.Released &&
                        currentPad.ThumbSticks.Left.Y < .5 && currentPad.ThumbSticks.Left.Y > -.5)
                        dpadFlag = false;


                    // pressFlag is shared by A and B and clears only when both are released.
                    if (!pressFlag)
                    {
                        // A with no prompt checks whether the selected slot's file exists: if not,
                        // saveMode is set; if so, the overwrite prompt opens. With the prompt
                        // open, A on Yes with storage ready starts the save and closes the prompt;
                        // A on No, or with storage not ready, just closes it.
                        if (currentPad.Buttons.A == ButtonState.Pressed)
                        {
                            pressFlag = true;
                            // With no prompt and storageReady false, control falls to the else-if,
                            // fails its storageReady check and reaches the final else, so nothing
                            // visible changes.
                            if (!overwrite && storageReady)
                            {
                                bool save = false;
                                try
                                {
                                    // The container is opened only to test for the file; the save
                                    // itself waits for the next Update via saveMode. Any exception
                                    // leaves both flags unchanged.
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                                    {
                                        string fileName = selected.ToString() + ".txt";


                                        fileName = Path.Combine(container.Path, fileName);
                                        // Check to see whether the save exists. 
                                        if (!File.Exists(fileName))
                                        {
                                            save = true;
                                        }
                                        else if (storageReady) overwrite = true;
                                    }
                                    if (save) saveMode = true;
                                }
                                catch { }
                            }
                            else if (selected2 == 1 && storageReady)
                            {
                                saveMode = true;
                                overwrite = false;
                            }
                            else
                                overwrite = false;
                        }
                    }
                    else if (currentPad.Buttons.A == ButtonState.Released && currentPad.Buttons.B == ButtonState.Released)
                        pressFlag = false;

                    // B is ignored while pressFlag is set, so it does nothing in an update where A
                    // was just handled. It closes an open prompt; otherwise it hides this screen
                    // and calls MakeReady on the Menu2 at Game.Components index 7.
                    if (currentPad.Buttons.B == ButtonState.Pressed && !pressFlag)
                    {
                        pressFlag = true;
                        if (!overwrite)
                        {
                            Enabled = false;
                            Visible = false;
                            Menu2 menu2 = (Menu2)Game.Components[7];
                            menu2.MakeReady();
                        }
                        else overwrite = false;
                    }

                    #endregion

                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Stores the chosen device in the shared ScreenManager.StorageDevice for the next Update
        /// to pick up.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }
        /// <summary>
        /// Resets for reuse. storageReady false forces a device check and fresh labels, pressFlag
        /// true ignores a button still held from the previous screen, and the highlight returns to
        /// slot 1.
        /// </summary>
        internal void MakeReady()
        {
            saveMode = false;
            storageReady = false;
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 1;
        }
    }
}
