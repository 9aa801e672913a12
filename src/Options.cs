/*
 * Shows a sound settings screen where the gamepad moves a highlight over four rows (effects
 * on/off, music on/off, effects volume, music volume) and changes the highlighted value. Update
 * first makes sure a connected storage device is available, and loads the stored settings once it
 * is. It then reads the pad. Pressing B sets a saving flag, so the next Draw shows a notice and
 * the following Update writes the settings, hides this component and calls MakeReady on the Menu2
 * at component index 7. The settings live in static fields, so saveOptions and loadOptions work
 * without an instance and other code reads the same values.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;


namespace ArchRobo
{
    public class Options : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont, spFont2;
        Texture2D whiteTexture, blackTexture, backgroundTexture;

        /// <summary>
        /// Volumes stay within 0 to 10 when changed with the pad; loadOptions assigns whatever
        /// numbers the file holds.
        /// </summary>
        internal static int musicVolume = 10, effectsVolume = 10;
        internal static bool music = true, soundEffects = true;
        /// <summary>
        /// saving is set by B and consumed by the next Update; storageReady stays false until the
        /// settings have been loaded from a connected device.
        /// </summary>
        bool saving = false, storageReady = false;
        /// <summary>
        /// Highlighted row, 1 to 4 from top to bottom, matching the rows Draw colors.
        /// </summary>
        int selected = 1;

        /// <summary>
        /// Edge flags: once a direction or an A press is handled, further input of that kind is
        /// ignored until the control is released, so holding a direction moves one step rather than
        /// one per frame.
        /// </summary>
        bool dpadFlag = false;
        bool pressFlag = false;

        public Options(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            Color colorSE = Color.White;
            Color colorM = Color.White;
            Color colorEV = Color.White;
            Color colorMV = Color.White;

            // Only the highlighted row turns HotPink; a value outside 1 to 4 would leave every row
            // white.
            if (selected == 1) colorSE = Color.HotPink;
            else if (selected == 2) colorM = Color.HotPink;
            else if (selected == 3) colorEV = Color.HotPink;
            else if (selected == 4) colorMV = Color.HotPink;

            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
            spriteBatch.DrawString(spFont, "Sound Options", new Vector2(480, 50), Color.Silver);
            // 390 * (1280 / 1000) puts this row at x = 499.2, scaling a 1000-wide layout to the
            // 1280-wide screen drawn here.
            if (soundEffects) spriteBatch.DrawString(spFont2, "Sound Effects  ON", new Vector2(390 * (1280f / 1000f), 180), colorSE);
            else spriteBatch.DrawString(spFont2, "Sound Effects  OFF", new Vector2(390 * (1280f / 1000f), 180), colorSE);
            if (music) spriteBatch.DrawString(spFont2, "Music ON", new Vector2(576, 288), colorM);
            else spriteBatch.DrawString(spFont2, "Music OFF", new Vector2(576, 288), colorM);
            spriteBatch.DrawString(spFont2, "Effects volume: < " + effectsVolume + " >", new Vector2(380 * (1280f / 1000f), 396), colorEV);
            spriteBatch.DrawString(spFont2, "Music volume: < " + musicVolume + " >", new Vector2(390 * (1280f / 1000f), 504), colorMV);

            // Drawn in the frame between pressing B and the Update that saves; the white rectangle
            // is 4 pixels larger each way than the black one on top, leaving a 2 pixel frame.
            if (saving == true)
            {
                spriteBatch.Draw(whiteTexture, new Rectangle(438, 358, 454, 204), Color.White);
                spriteBatch.Draw(blackTexture, new Rectangle(440, 360, 450, 200), Color.White);
                spriteBatch.DrawString(spFont2, "Saving Settings...", new Vector2(500, 360), Color.Yellow);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager cm = Game.Content;
            spFont = cm.Load<SpriteFont>("OptionsHeading");
            spFont2 = cm.Load<SpriteFont>("InGame4");
            blackTexture = cm.Load<Texture2D>("Images\\blackpixel");
            whiteTexture = cm.Load<Texture2D>("Images\\whitepixel");
            backgroundTexture = cm.Load<Texture2D>("Images/optionsBackgroundSelect");
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Stores the device the player picked in the shared ScreenManager.StorageDevice, where the
        /// next Update finds it.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        public override void Update(GameTime gameTime)
        {
            // Nothing runs while the guide is on screen, including the storage selector this
            // method opens.
            if (!Guide.IsVisible)
            {
                #region StorageDevice
                // Until settings are loaded: with a connected device, read them once; otherwise
                // ask for a device. Exceptions from starting the selector are ignored, so it is
                // retried on a later Update.
                if (!storageReady)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        loadOptions();
                        storageReady = true;
                    }
                    else
                    {
                        try { Guide.BeginShowStorageDeviceSelector(new AsyncCallback(StorageCompletedCallback), null); }
                        catch { }
                    }
                }
                // If the device goes away, clearing storageReady makes the next Update prompt
                // again and reload.
                if (ScreenManager.StorageDevice == null || !ScreenManager.StorageDevice.IsConnected)
                    storageReady = false;
                #endregion
                if (!saving)
                {
                    float ticks = gameTime.ElapsedGameTime.Milliseconds / 1000f;
                    #region Controls
                    GamePadState currentPad = GamePad.GetState(Game1.player);

                    // This flag is cleared only when all four D-pad directions are released and
                    // the left stick sits inside ±0.5 on both axes.
                    if (!dpadFlag)
                    {
                        // Down moves 1→2→3→4 and wraps to 1; the final else catches 4 and any
                        // other value. Stick deflection past 0.5 counts the same as the D-pad.
                        if (currentPad.DPad.Down == ButtonState.Pressed || currentPad.ThumbSticks.Left.Y < -.5)
                        {
                            dpadFlag = true;
                            if (selected == 1) selected = 2;
                            else if (selected == 2) selected = 3;
                            else if (selected == 3) selected = 4;
                            else selected = 1;
                        }
                        else if (currentPad.DPad.Up == ButtonState.Pressed || currentPad.ThumbSticks.Left.Y > .5)
                        {
                            dpadFlag = true;
                            // Up is the reverse cycle, with 1 wrapping to 4.
                            if (selected == 1) selected = 4;
                            else if (selected == 2) selected = 1;
                            else if (selected == 3) selected = 2;
                            else selected = 3;
                        }
                        else if (currentPad.DPad.Left == ButtonState.Pressed || currentPad.ThumbSticks.Left.X < -.5)
                        {
                            dpadFlag = true;
                            // Left and right change only the volume rows, clamped at 0 and 10; on
                            // rows 1 and 2 they do nothing.
                            if (selected == 3)
                            {
                                if (effectsVolume > 0) effectsVolume--;
                            }
                            else if (selected == 4)
                            {
                                if (musicVolume > 0) musicVolume--;
                                // Music volume goes to MediaPlayer at once as a fraction, e.g. 7
                                // gives 0.7; this file does not apply the effects volume to any
                                // audio.
                                MediaPlayer.Volume = 1f * musicVolume / 10f;
                            }
                        }
                        else if (currentPad.DPad.Right == ButtonState.Pressed || currentPad.ThumbSticks.Left.X > .5)
                        {
                            dpadFlag = true;
                            if (selected == 3)
                            {
                                if (effectsVolume < 10) effectsVolume++;
                            }
                            else if (selected == 4)
                            {
                                if (musicVolume < 10) musicVolume++;
                                MediaPlayer.Volume = 1f * musicVolume / 10f;
                            }
                        }
                    }
                    else if (currentPad.DPad.Left == ButtonState.Released && currentPad.DPad.Right == ButtonState.Released &&
                     currentPad.DPad.Up == ButtonState.Released && currentPad.DPad.Down == ButtonState.Released &&
                      currentPad.ThumbSticks.Left.Y < .5 && currentPad.ThumbSticks.Left.Y > -.5 && currentPad.ThumbSticks.Left.X < .5 && currentPad.ThumbSticks.Left.X > -.5)
                        dpadFlag = false;


                    // pressFlag clears once A is released.
                    if (!pressFlag)
                    {
                        // Toggling requires storageReady, so the on/off rows cannot change before
                        // settings are loaded, though the volumes can. Turning music back on
                        // restarts Menu.menuSong.
                        if (currentPad.Buttons.A == ButtonState.Pressed && storageReady)
                        {
                            pressFlag = true;
                            if (selected == 1) soundEffects = !soundEffects;
                            else if (selected == 2)
                            {
                                music = !music;
                                if (!music) MediaPlayer.Stop();
                                else MediaPlayer.Play(Menu.menuSong);
                            }
                        }
                    }
                    else if (currentPad.Buttons.A == ButtonState.Released)
                        pressFlag = false;

                    // B just sets saving, which stops control handling until the save branch runs
                    // on the next Update.
                    if (currentPad.Buttons.B == ButtonState.Pressed)
                    {
                        saving = true;
                    }

                    #endregion
                }
                else
                {
                    // Save first, then hide this screen and hand control to the Menu2 component at
                    // index 7 of Game.Components.
                    saveOptions();
                    Enabled = false;
                    Visible = false;
                    Menu2 menu2 = (Menu2)Game.Components[7];
                    menu2.MakeReady();
                }

            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Prepares the screen for showing again. pressFlag starts true so an A press still held
        /// from the previous screen is ignored until released, and storageReady false makes the
        /// next Update recheck the device and reload the settings.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 1;
            storageReady = false;
            saving = false;
        }

        /// <summary>
        /// Writes four lines in the order loadOptions reads them: sound effects as 1 or 0, music as
        /// 1 or 0, effects volume, music volume. Any exception, including one from a null device,
        /// is swallowed and nothing is reported.
        /// </summary>
        internal static void saveOptions()
        {
            try
            {
                // Uses the same ArchRobo container that SaveMenu uses for its slot files.
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "options.txt";
                    fileName = Path.Combine(container.Path, fileName);
                    using (StreamWriter writer = new StreamWriter(fileName))
                    {
                        if (soundEffects) writer.WriteLine(1);
                        else writer.WriteLine(0);
                        if (music) writer.WriteLine(1);
                        else writer.WriteLine(0);
                        writer.WriteLine(effectsVolume);
                        writer.WriteLine(musicVolume);
                    }

                }
            }
            catch { }

        }
        /// <summary>
        /// Reads the four lines written by saveOptions; any nonzero flag line means on. If the file
        /// is absent, the current values stay.
        /// </summary>
        internal static void loadOptions()
        {
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string fileName = "options.txt";

                    fileName = Path.Combine(container.Path, fileName);

                    // Check to see whether the save exists. 
                    if (File.Exists(fileName))
                    {
                        using (StreamReader reader = new StreamReader(fileName))
                        {
                            // Convert.ToInt16 returns 0 for a null line, so a short file reads its
                            // missing lines as off or 0; a non-numeric line throws, is caught, and
                            // leaves the later fields as they were.
                            if (Convert.ToInt16(reader.ReadLine()) == 0) soundEffects = false;
                            else soundEffects = true;
                            if (Convert.ToInt16(reader.ReadLine()) == 0) music = false;
                            else music = true;
                            effectsVolume = Convert.ToInt16(reader.ReadLine());
                            musicVolume = Convert.ToInt16(reader.ReadLine());
                        }
                    }
                }
            }
            catch { }
        }
    }
}
