/*
 * Runs the start screen as a game component, drawing a full-screen title image with a logo and
 * gating entry to the game. Each Update first makes sure a storage device is selected and
 * connected. Once one is, it loads the options one time and starts the menu song if music is on.
 * It then polls all four gamepads, and the first pad to press a face, shoulder, Start or Back
 * button becomes Game1.player. The component then removes itself, restores progress from
 * autosave.txt through ReadLevel, and readies the menu. The static ReadLevel and ReadHighScores
 * read text files from the "ArchRobo" container and share the static section marker mode.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;


namespace ArchRobo
{
    public class ControllerDetect : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private Texture2D titleTexture;
        private Texture2D logo;
        /// <summary>
        /// Holds the file section that ReadLevel is currently parsing, as an int cast from
        /// readModes; Initialize sets it to nothing, but ReadLevel does not, so data lines before
        /// the first header are parsed under the section left by the previous read.
        /// </summary>
        static int mode = 0;
        SpriteBatch spriteBatch;
        SpriteFont spFont;
        Song menuSong;

        /// <summary>
        /// Keeps options loading to once: it is set after a successful load and cleared again by
        /// MakeReady.
        /// </summary>
        bool loadOptionsDone = false;

        /// <summary>
        /// Section kinds named by the header lines in the save file; nothing is 0, which matches
        /// mode's starting value, and date has no parsing case, so date lines are read and skipped.
        /// </summary>
        enum readModes
        {
            nothing,
            highScores,
            maxLevel,
            evolution,
            extraLives,
            date,
            powerUps,
        }



        /// <summary>
        /// Orders by score alone and ascending, so sorting a list of these puts the lowest score
        /// first; comparing with anything that is not a HighScore, null included, throws
        /// ArgumentException.
        /// </summary>
        internal class HighScore:IComparable
        {
            internal string players;
            internal int score;

            public int CompareTo(Object obj)
            {
                if (obj is HighScore)
                {
                    HighScore temp = (HighScore)obj;
                    return this.score.CompareTo(temp.score);
                }
                throw new ArgumentException("object is not a High Score");
            }

            public HighScore(string players, int score)
            {
                this.players = players;
                this.score = score;
            }           
        }

        /// <summary>
        /// Filled by ReadHighScores and emptied by clearHighScores; being static, every instance
        /// and the static readers share it.
        /// </summary>
        internal static List<HighScore> highScores = new List<HighScore>();

        

        public ControllerDetect(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            mode = 0;
            base.Initialize();
        }

        public void clearHighScores()
        {
            highScores.Clear();
        }

        /// <summary>
        /// Completes the selector opened in Update and stores the chosen device where both this
        /// component and the static readers look for it.
        /// </summary>
        void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        public override void Update(GameTime gameTime)
        {
            // While the Guide overlay is up, nothing here runs, so the selector is not reopened
            // over itself and pad input is not read through the overlay.
            if (Guide.IsVisible == false)
            {

                if (loadOptionsDone == false)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        Options.loadOptions();
                        // Starting only from Stopped keeps a song that is already playing from
                        // being restarted.
                        if (Options.music && MediaPlayer.State == MediaState.Stopped)
                        {
                            // The 1.0f forces float division, so an option volume of 7 gives 1.0f
                            // * 7 / 10 = 0.7f, where integer 7 / 10 would give 0.
                            MediaPlayer.Volume = 1.0f * Options.musicVolume / 10;
                            MediaPlayer.Play(menuSong);
                        }

                        loadOptionsDone = true;
                    }
                    else
                    { // we don't have a valid storage device. connect one.
                        // Any exception from opening the selector is swallowed, so the request is
                        // simply tried again on a later Update.
                        try
                        {
                            Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                        }
                        catch
                        {
                        }


                    }
                }


                // Pads are polled only with a connected device, so a player cannot be chosen
                // before saves and options can be reached.
                if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                {
                    // PlayerIndex values run One to Four in order, so the loop checks each of the
                    // four pads once per frame.
                    for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                    {
                        GamePadState currentState = GamePad.GetState(i);
                        // Only these eight buttons count; triggers, sticks and the D-pad never
                        // select a player.
                        if (currentState.Buttons.A == ButtonState.Pressed ||
                            currentState.Buttons.B == ButtonState.Pressed ||
                            currentState.Buttons.X == ButtonState.Pressed ||
                            currentState.Buttons.Y == ButtonState.Pressed ||
                            currentState.Buttons.Start == ButtonState.Pressed ||
                            currentState.Buttons.Back == ButtonState.Pressed ||
                            currentState.Buttons.LeftShoulder == ButtonState.Pressed ||
                            currentState.Buttons.RightShoulder == ButtonState.Pressed
                            )
                        {
                            Game1.player = i;
                            // Removing the component stops further updates; the break below ends
                            // this frame's loop too, so of several pads held at once the first wins.
                            Game.Components.Remove(this);
                            // The result is ignored: if there is no autosave or the read fails,
                            // Game1 keeps whatever values it already had.
                            ReadLevel("autosave.txt");
                            // The cast runs after this component is removed, so whatever then sits
                            // at index 0 must be a Menu or an InvalidCastException is thrown.
                            Menu mainMenu = (Menu)Game.Components[0];
                            mainMenu.MakeReady();
                            break;
                        }
                    }
                }
                else
                { // we don't have a valid storage device. connect one.
                    try
                    {
                        Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                    }
                    catch { }

                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Reads the file as pairs of lines, a players line followed by a score line, so "AB" then
        /// "1200" adds HighScore("AB", 1200). An odd final line pairs with a null read that
        /// Convert.ToInt32 turns into 0. A non-numeric score, a null or missing device, or any
        /// other error lands in the catch, which empties the list and returns false. True means
        /// only that the file existed, even if it was empty.
        /// </summary>
        internal static bool ReadHighScores(string fileName)
        {
            highScores.Clear();
            string fileNamePathed;
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    fileNamePathed = Path.Combine(container.Path, fileName);

                    if (File.Exists(fileNamePathed))
                    {
                        using (StreamReader reader = new StreamReader(fileNamePathed))
                        {

                            String inputString;
                            int tempInt;

                            while ((inputString = reader.ReadLine()) != null)
                            {
                                tempInt = Convert.ToInt32(reader.ReadLine());
                                highScores.Add(new HighScore(inputString, tempInt));
                            }
                        }
                        return true;
                    }
                    else
                    {
                        highScores.Clear();
                        return false;
                    }
                }
            }
            catch
            {
                highScores.Clear();
                return false;
            }
        }

        /// <summary>
        /// Rebuilds saved progress in Game1: header lines switch the current section and all other
        /// lines are parsed by that section's rule. It returns true once the whole file is read,
        /// and false when the file is missing or any step throws. A failed read keeps every value
        /// assigned before the failure, since the catch rolls nothing back.
        /// </summary>
        internal static bool ReadLevel(string fileName)
        {

            string fileNamePathed;
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    fileNamePathed = Path.Combine(container.Path, fileName);

                    if (File.Exists(fileNamePathed))
                    {

                        // The reset happens only when the file exists, so the power-up list always
                        // begins with normal at index 0 and the file's entries follow it.
                        Game1.currentPower = 0;
                        Game1.powerUps.Clear();
                        Game1.powerUps.Add(Game1.PowerUps.normal);
                        using (StreamReader reader = new StreamReader(fileNamePathed))
                        {

                            String inputString;
                            int tempInt;

                            // Next slot in Game1.highScores; a file with more score lines than
                            // that collection holds makes the indexed write throw, and the catch
                            // turns this into false.
                            int highScoreCount = 0;

                            while ((inputString = reader.ReadLine()) != null)
                            {
                                // Headers must match exactly, with the same case and no
                                // surrounding spaces; any other line is treated as data.
                                if (inputString == "MaxLevel")
                                {
                                    mode = (int)readModes.maxLevel;
                                }
                                else if (inputString == "Evolution")
                                {
                                    mode = (int)readModes.evolution;
                                }
                                else if (inputString == "HighScores")
                                {
                                    mode = (int)readModes.highScores;
                                }
                                else if (inputString == "ExtraLives")
                                {
                                    mode = (int)readModes.extraLives;
                                }
                                else if (inputString == "Date") // don't really need the date but we should track it
                                {
                                    mode = (int)readModes.date;
                                }
                                else if (inputString == "PowerUps") 
                                {
                                    mode = (int)readModes.powerUps;
                                }
                                else
                                {
                                    switch (mode)
                                    {
                                        case (int)readModes.highScores:
                                            Game1.highScores[highScoreCount++]= Convert.ToInt32(inputString);
                                            break;
                                        case (int)readModes.powerUps:
                                            // The line "1 3 3" adds power-ups 1, 3 and 3 after
                                            // normal, keeping duplicates; two spaces in a row
                                            // yield an empty entry, which Convert.ToInt16 rejects,
                                            // ending the read with false.
                                            char[] delimiter = { ' ' };
                                            string[] powerUpsSplit = inputString.Split(delimiter);
                                            foreach (string powerUp in powerUpsSplit)
                                            {
                                                Game1.powerUps.Add((Game1.PowerUps)Convert.ToInt16(powerUp));
                                            }
                                            break;

                                        case (int)readModes.evolution:
                                            // Convert.ToInt16 throws for text outside -32768 to
                                            // 32767, and the catch handles that like any other
                                            // error.
                                            Game1.evolution = Convert.ToInt16(inputString);
                                            break;

                                        case (int)readModes.maxLevel:
                                            Game1.maxLevel = Convert.ToInt16(inputString);
                                            // The current level is set to the highest level
                                            // reached, so play resumes there.
                                            Game1.levelNumber = Game1.maxLevel;
                                            break;
                                        case (int)readModes.extraLives:
                                            tempInt = Convert.ToInt16(inputString);
                                            // Any non-zero value counts as true, so "2" enables
                                            // extra lives just as "1" does.
                                            if (tempInt == 0)
                                                Game1.extraLives = false;
                                            else
                                                Game1.extraLives = true;
                                            break;
                                        default:
                                            break;
                                    }

                                }
                            }
                        }
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }


        }

        public override void Draw(GameTime gameTime)
        {
            // NonPremultiplied blending draws the textures' alpha as straight, not premultiplied,
            // transparency.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Fixed pixel rectangles assume a 1280x720 back buffer; the logo is scaled to fit the
            // 130x50 box whatever its texture size.
            Rectangle destRectangle = new Rectangle(0,0,1280,720);
            spriteBatch.Draw(titleTexture, destRectangle, Color.White);

            Rectangle destRectangle2 = new Rectangle(594, 195, 130, 50);

            spriteBatch.Draw(logo, destRectangle2, Color.White);


            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Clearing loadOptionsDone makes the next Update load the options again and recheck the
        /// music.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;

            loadOptionsDone = false;
        }



        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager content = Game.Content;
            titleTexture = content.Load<Texture2D>("Images\\startScreen");
            logo = content.Load<Texture2D>("Images\\SOLLENEX logo");
            menuSong = content.Load<Song>("Songs\\robomenu");
            spFont = content.Load <SpriteFont>("Arial");
            base.LoadContent();
        }
    }
}
