/*
 * Runs an options menu of up to eight items drawn as a two-row grid. The current choice is held in
 * selected: 1 Music, 2 High Scores, 3 Save Game, 4 Load Game, 5 Load Level, 6 Sound, 7 Credits, 8
 * Summary. Update moves the selection with the D-pad or left stick, one step per tilt. A hides
 * this menu and calls MakeReady on the chosen screen's component, and B returns to Menu. Music and
 * Summary open only when Game1.maxLevel exceeds Game1.totalLevels. Trial mode grays out and skips
 * Music, Save Game and Load Game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ArchRobo
{
    public class Menu2 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Texture2D titleTexture;
        Texture2D logo;
        SpriteBatch spriteBatch;
        SpriteFont spFont;

        /// <summary>
        /// Holds an item number from 1 to 8 as listed above. It starts at 1, but MakeReady
        /// overwrites it each time the menu opens.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Set on any move so that a held direction moves the selection only once. Update clears it
        /// only after every D-pad direction is released and the stick is back inside ±0.5 on both
        /// axes.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// Blocks A and B handling. MakeReady sets it so the button press that opened this menu is
        /// not read again as a choice here. Update clears it once A is not pressed and B is
        /// released.
        /// </summary>
        bool pressFlag = false;
        
        
        public Menu2(Game game)
            : base(game)
        {
        }
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Rectangle r = new Rectangle(0, 0, Game1.screenWidth, Game1.screenHeight);
            spriteBatch.Draw(titleTexture, r, Color.White);
            
            Color musicColor = Color.White;
            Color scoresColor = Color.White;
            Color saveColor = Color.White;
            Color loadColor = Color.White;
            Color levelLoadColor = Color.White;
            Color soundColor = Color.White;
            Color creditsColor = Color.White;
            Color summaryColor = Color.White;

            // Only the selected item's color becomes HotPink. A value outside 1–8 matches no case
            // and leaves every item white.
            switch (selected)
            {
                case 1:
                    musicColor = Color.HotPink;
                    break;
                case 2:
                    scoresColor = Color.HotPink;
                    break;
                case 3:
                    saveColor = Color.HotPink;
                    break;
                case 4:
                    loadColor = Color.HotPink;
                    break;
                case 5:
                    levelLoadColor = Color.HotPink;
                    break;
                case 6:
                    soundColor = Color.HotPink;
                    break;
                case 7:
                    creditsColor = Color.HotPink;
                    break;
                case 8:
                    summaryColor = Color.HotPink;
                    break;
            }
            // Trial mode draws Music, Save Game and Load Game in gray whatever is selected. This
            // matches the trial navigation tables in Update, which never land on 1, 3 or 4.
            if (!Guide.IsTrialMode)
            {
                // When maxLevel is greater than totalLevels the item reads "Music". Otherwise
                // "Music - locked" is still drawn, but navigation never stops on item 1 in that
                // case.
                if (Game1.maxLevel > Game1.totalLevels) spriteBatch.DrawString(spFont, "Music", new Vector2(199, 550), musicColor);
                else spriteBatch.DrawString(spFont, "Music - locked", new Vector2(199, 550), musicColor);
                spriteBatch.DrawString(spFont, "High Scores", new Vector2(205, 615), scoresColor);

                spriteBatch.DrawString(spFont, "Save Game", new Vector2(510, 550), saveColor);
                spriteBatch.DrawString(spFont, "Load Game", new Vector2(510, 615), loadColor);
                spriteBatch.DrawString(spFont, "Load Level", new Vector2(780, 550), levelLoadColor);

                spriteBatch.DrawString(spFont, "Sound", new Vector2(780, 615), soundColor);
                spriteBatch.DrawString(spFont, "Credits", new Vector2(950, 550), creditsColor);
                // Summary is drawn only when maxLevel exceeds totalLevels. Every navigation table
                // also routes around item 8 unless that holds.
                if (Game1.maxLevel > Game1.totalLevels) spriteBatch.DrawString(spFont, "Summary", new Vector2(950, 615), summaryColor);
            }
            else
            {
                if (Game1.maxLevel > Game1.totalLevels) spriteBatch.DrawString(spFont, "Music", new Vector2(199, 550), Color.Gray);
                else spriteBatch.DrawString(spFont, "Music - locked", new Vector2(199, 550), Color.Gray);
                spriteBatch.DrawString(spFont, "High Scores", new Vector2(205, 615), scoresColor);
                spriteBatch.DrawString(spFont, "Save Game", new Vector2(510, 550), Color.Gray);
                spriteBatch.DrawString(spFont, "Load Game", new Vector2(510, 615), Color.Gray);
                spriteBatch.DrawString(spFont, "Load Level", new Vector2(780, 550), levelLoadColor);

                spriteBatch.DrawString(spFont, "Sound", new Vector2(780, 615), soundColor);
                spriteBatch.DrawString(spFont, "Credits", new Vector2(950, 550), creditsColor);
                if (Game1.maxLevel > Game1.totalLevels) spriteBatch.DrawString(spFont, "Summary", new Vector2(950, 615), summaryColor);
            }

            // The logo uses a fixed pixel rectangle, while the background above is stretched to
            // Game1.screenWidth by Game1.screenHeight.
            Rectangle rect = new Rectangle(594, 195, 130, 50);
            spriteBatch.Draw(logo, rect, Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }
        
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager cont = Game.Content;
            titleTexture = cont.Load<Texture2D>(@"Images\archroboBackgroundBack");
            logo = cont.Load<Texture2D>(@"Images\SOLLENEX logo");
            spFont = cont.Load<SpriteFont>("InGame2");

            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// Completion callback for the Guide's asynchronous storage device selector. It ends the
        /// call and stores the chosen device in ScreenManager.StorageDevice.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        

        public override void Update(GameTime gameTime)
        {
             // All input is ignored while the system Guide overlay is visible, so presses made in
             // it neither move nor trigger this menu.
             if (!Guide.IsVisible)
            {
                GamePadState gamePad = GamePad.GetState(Game1.player);
                // Directions are tested in the order Down, Up, Right, Left, so a diagonal stick
                // counts as only one of them, with the vertical axis winning.
                if (!dpadFlag)
                {
                    // Down walks the items in number order. When maxLevel > totalLevels the cycle
                    // is 1→2→…→8→1. Otherwise 7 goes to 2, which leaves out both the locked Music
                    // (1) and the hidden Summary (8).
                    if (gamePad.DPad.Down == ButtonState.Pressed || gamePad.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        if (!Guide.IsTrialMode)
                        {
                            switch (selected)
                            {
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
                                    selected = 6;
                                    break;
                                case 6:
                                    selected = 7;
                                    break;
                                case 7:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 2;
                                    break;
                                case 8:
                                    selected = 1;
                                    break;
                            }
                        }
                        else
                        {
                            // The trial cycle covers only 2, 5, 6, 7 and 8: 2→5→6→7→8→2, or 7→2
                            // while Summary is locked. Any other value of selected matches no case
                            // and stays where it is.
                            switch (selected)
                            {
                                case 2:
                                    selected = 5;
                                    break;
                                case 5:
                                    selected = 6;
                                    break;
                                case 6:
                                    selected = 7;
                                    break;
                                case 7:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 2;
                                    break;
                                case 8:
                                    selected = 2;
                                    break;
                            }
                        }
                        

                    }
                    else if (gamePad.DPad.Up == ButtonState.Pressed || gamePad.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;
                        if (!Guide.IsTrialMode)
                        {
                            // Up reverses Down. For example, while locked, 2 goes to 7 rather than
                            // 1 and 1 goes to 7 rather than 8, keeping the selection off both
                            // unavailable items.
                            switch (selected)
                            {
                                case 1:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 7;
                                    break;
                                case 2:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 1;
                                    else selected = 7;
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
                                case 6:
                                    selected = 5;
                                    break;
                                case 7:
                                    selected = 6;
                                    break;
                                case 8:
                                    selected = 7;
                                    break;
                            }
                        }
                        else
                        {
                            // This is the reverse of the trial Down cycle. 5 goes back to 2, and 2
                            // wraps to 8 when Summary is unlocked, or to 7 otherwise.
                            switch (selected)
                            {
                                case 2:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 7;
                                    break;
                                case 5:
                                    selected = 2;
                                    break;
                                case 6:
                                    selected = 5;
                                    break;
                                case 7:
                                    selected = 6;
                                    break;
                                case 8:
                                    selected = 7;
                                    break;
                            }
                        }
                    }
                    else if (gamePad.DPad.Right == ButtonState.Pressed || gamePad.ThumbSticks.Left.X > 0.5)
                    {
                        dpadFlag = true;
                        if (!Guide.IsTrialMode)
                        {
                            // Odd items sit on the y=550 row and even items on the y=615 row, with
                            // columns 1–2, 3–4, 5–6 and 7–8. Adding 2 therefore stays in the same
                            // row. At the right edge, 7→1 and 8→2 wrap. While locked, 6→2 and 7→3
                            // step past the missing Summary and the locked Music.
                            switch (selected)
                            {
                                case 1:
                                    selected = 3;
                                    break;
                                case 2:
                                    selected = 4;
                                    break;
                                case 3:
                                    selected = 5;
                                    break;
                                case 4:
                                    selected = 6;
                                    break;
                                case 5:
                                    selected = 7;
                                    break;
                                case 6:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 2;
                                    break;
                                case 7:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 1;
                                    else selected = 3;
                                    break;
                                case 8:
                                    selected = 2;
                                    break;
                            }
                        }
                        else
                        {
                            // In trial mode the Save/Load column is skipped, so 2→6 and 5→7. 7
                            // wraps back to 5, 6 wraps to 2 unless Summary is unlocked, and 8 goes
                            // to 2.
                            switch (selected)
                            {
                                case 2:
                                    selected = 6;
                                    break;
                                case 5:
                                    selected = 7;
                                    break;
                                case 6:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 2;
                                    break;
                                case 7:
                                    selected = 5;
                                    break;
                                case 8:
                                    selected = 2;
                                    break;

                            }
                        }
                    }
                    else if (gamePad.DPad.Left == ButtonState.Pressed || gamePad.ThumbSticks.Left.X < -0.5)
                    {
                        dpadFlag = true;
                        if (!Guide.IsTrialMode)
                        {
                            // Left subtracts 2 within a row and wraps at the left edge. 1→7, and
                            // 2→8, or 6 while Summary is locked. 3 goes to 1 only when Music is
                            // unlocked, otherwise to 7.
                            switch (selected)
                            {
                                case 1:
                                    selected = 7;
                                    break;
                                case 2:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 6;
                                    break;
                                case 3:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 1;
                                    else selected = 7;
                                    break;
                                case 4:
                                    selected = 2;
                                    break;
                                case 5:
                                    selected = 3;
                                    break;
                                case 6:
                                    selected = 4;
                                    break;
                                case 7:
                                    selected = 5;
                                    break;
                                case 8:
                                    selected = 6;
                                    break;
                            }
                        }
                        else
                        {
                            // This mirrors the trial Right table. 6→2 and 7→5 step over the grayed
                            // Save/Load column, 2 wraps to 8 or 6, and 5 wraps to 7.
                            switch (selected)
                            {
                                case 2:
                                    if (Game1.maxLevel > Game1.totalLevels) selected = 8;
                                    else selected = 6;
                                    break;
                                case 5:
                                    selected = 7;
                                    break;
                                case 6:
                                    selected = 2;
                                    break;
                                case 7:
                                    selected = 5;
                                    break;
                                case 8:
                                    selected = 6;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // Release needs all four D-pad buttons up and the stick strictly inside ±0.5
                    // on both axes. A stick resting at exactly 0.5 neither moves the selection nor
                    // clears the flag, so it stays latched.
                    if (gamePad.DPad.Up != ButtonState.Pressed && gamePad.DPad.Down != ButtonState.Pressed
                    && gamePad.DPad.Left != ButtonState.Pressed && gamePad.DPad.Right != ButtonState.Pressed &&
                    gamePad.ThumbSticks.Left.Y < 0.5 && gamePad.ThumbSticks.Left.Y > -0.5 && gamePad.ThumbSticks.Left.X < 0.5 && 
                    gamePad.ThumbSticks.Left.X > -0.5)
                        dpadFlag = false;

                }
                if (!pressFlag)
                {
                    // The menu disables and hides itself first, then the chosen screen's MakeReady
                    // runs. Each target is fetched by a fixed index into Game.Components, so every
                    // cast depends on components being added in a matching order.
                    if (gamePad.Buttons.A == ButtonState.Pressed) { this.Enabled = false; this.Visible = false;
                    switch(selected)
                        {
                        case (1):
                            MusicTracks music = (MusicTracks)Game.Components[14];
                            music.MakeReady();
                            break;
                        case(6):
                            Options opt = (Options)Game.Components[3];
                            opt.MakeReady();
                            break;
                        case(4):
                            LoadMenu loadMenu = (LoadMenu)Game.Components[8];
                            loadMenu.MakeReady();
                            break;
                        case(3):
                            SaveMenu saveMenu = (SaveMenu)Game.Components[9];
                            saveMenu.MakeReady();
                            break;
                        case (5):
                            LoadLevel loadLevel = (LoadLevel)Game.Components[2];
                            loadLevel.MakeReady();
                            break;
                        case (2):
                            HighScores scores = (HighScores)Game.Components[12];
                            scores.MakeReady();
                            break;
                        case (7):
                            Credits credits = (Credits)Game.Components[5];
                            credits.MakeReady();
                            break;
                        case (8):
                            // Clearing backToMain makes FinalScreen's B button return here to
                            // Menu2 instead of to Menu.
                            FinalScreen.backToMain = false;
                            FinalScreen fs = (FinalScreen)Game.Components[15];
                            fs.MakeReady();
                            break;
                

                        }
                    }
                    else if (gamePad.Buttons.B == ButtonState.Pressed) { this.Enabled = false; this.Visible = false; Menu menu = (Menu)Game.Components[0]; menu.MakeReady(); }
                }
                // Runs every frame after the handling above. After MakeReady, the flag clears on
                // the first frame with A up and B released, so a button still held from the
                // previous screen is ignored until it is let go.
                if (gamePad.Buttons.A != ButtonState.Pressed && gamePad.Buttons.B == ButtonState.Released) pressFlag = false;

            } 
            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            this.Enabled = true;
            this.Visible = true;
            // Ignores the A or B press that is probably still held from the screen that opened
            // this menu.
            pressFlag = true;
            // The opening choice is Music only when it is unlocked and not in trial mode.
            // Otherwise it is High Scores (2), the one item reachable in every mode.
            if (Game1.maxLevel > Game1.totalLevels && !Guide.IsTrialMode) selected = 1;
            else selected = 2;
        }

        
       




    }
}
