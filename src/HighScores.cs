/*
 * Shows a high-score browser with four tabs, one campaign table and three survival tables, driven
 * by the gamepad of Game1.player. Update moves the highlighted tab with left and right, and on A
 * it has Setup load and format the chosen table. On B it hands control back to the Menu2 component
 * at Game.Components[7]. Setup fills two text fields that Draw renders as two columns under the
 * tabs. MakeReady is called when the screen is shown, so that a held button and old text from a
 * previous visit do not carry over.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ArchRobo
{
    public class HighScores : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Texture2D logo;
        Texture2D backgroundTexture;

        SpriteBatch spriteBatch;

		SpriteFont spFont;
        SpriteFont spFont2;
		SpriteFont spFont3;
		/// <summary>
		/// Holds ranks 1 to 10 of the loaded table, one entry per line, while ranks from 11 on go
		/// to displayString2. Both stay empty until A is pressed on a tab.
		/// </summary>
		string displayString = "";
        string displayString2 = "";

        /// <summary>
        /// The highlighted tab: 0 is Campaign and 1 to 3 are Survival 1 to 3. MakeReady resets it
        /// to 0.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Set once a direction has moved the selection. It blocks further moves until the stick
        /// and d-pad return to neutral, so one push moves exactly one tab.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// Set while a press of A or B is being acted on, so each press fires once. It is cleared
        /// only when both buttons are released.
        /// </summary>
        bool pressFlag = false;

        public HighScores(Game game)
            : base(game)
        {

        }



        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Rectangle screenrect = new Rectangle(0, 0, 1280, 720);

            spriteBatch.Draw(backgroundTexture, screenrect, Color.White);
            Color colour = new Color(118, 170, 62);
            // All four tabs start green and the switch turns the selected one pink. Here colour
            // belongs to Survival 1, c1 to Survival 2, c2 to Survival 3 and c3 to Campaign.
            Color c1 = colour,
                c2 = colour,
                c3 = colour;
            switch (selected)
            {
                case 1:
                    colour = Color.HotPink;
                    break;
                case 2:
                    c1 = Color.HotPink;
                    break;
                case 3:
                    c2 = Color.HotPink;
                    break;
                case 0:
                    c3 = Color.HotPink;
                    break;

            }

            spriteBatch.DrawString(spFont, "High Scores", new Vector2(520, 50), Color.Silver);


            spriteBatch.DrawString(spFont2, "CAMPAIGN", new Vector2(256, 180), c3);
            spriteBatch.DrawString(spFont2, "SURVIVAL 1", new Vector2(460.8f, 180), colour);
            spriteBatch.DrawString(spFont2, "SURVIVAL 2", new Vector2(665.6f, 180), c1);
            spriteBatch.DrawString(spFont2, "SURVIVAL 3", new Vector2(870.4f, 180), c2);

            // The left column at x 256 shows ranks 1 to 10, and the right column starting at x
            // 665.6 shows rank 11 onward.
            spriteBatch.DrawString(spFont3, displayString, new Vector2(256, 230.4f), Color.White);
            spriteBatch.DrawString(spFont3, displayString2, new Vector2(665.6f, 230.4f), Color.White);

            Rectangle back = new Rectangle(614, 195, 130, 50);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            ContentManager Content = Game.Content;
            logo = Content.Load<Texture2D>("Images\\LPS logo");
            backgroundTexture = Content.Load<Texture2D>("Images\\optionsBackgroundSelect");

            spFont = Content.Load<SpriteFont>(@"OptionsHeading");
            spFont2 = Content.Load<SpriteFont>(@"InGame2");
            spFont3 = Content.Load<SpriteFont>(@"InGame2");
         

            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// When the asynchronous storage selector completes, this stores the device the player
        /// chose on ScreenManager.
        /// </summary>
        void StorageCompletedCallback(IAsyncResult result)
        {

            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);

        }

        public override void Update(GameTime gameTime)
        {
            // Input is ignored while the system guide overlay is open, so presses meant for the
            // overlay don't change this screen.
            if (!Guide.IsVisible)
            {
                GamePadState gamePadState = GamePad.GetState(Game1.player);

                #region DPad


                if (!dpadFlag)
                {
                    // Right, or a stick push past 0.5, steps 0→1→2→3→0, which matches the
                    // left-to-right order of the tabs on screen. Left steps the other way.
                    if ((gamePadState.DPad.Right == ButtonState.Pressed) || (gamePadState.ThumbSticks.Left.X > 0.5))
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
                                selected = 0;
                                break;

                        }
                    }
                    else if ((gamePadState.DPad.Left == ButtonState.Pressed) || (gamePadState.ThumbSticks.Left.X < -0.5))
                    {
                        dpadFlag = true;
                        switch (selected)
                        {
                            case 0:
                                selected = 3;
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

                        }
                    }
                }
                else
                {
                    // The flag is released only when all four d-pad directions are up and both
                    // stick axes are inside ±0.5, so a stick held at 0.6 keeps it set.
                    if ((gamePadState.DPad.Up != ButtonState.Pressed) && (gamePadState.DPad.Down != ButtonState.Pressed) && (gamePadState.DPad.Left != ButtonState.Pressed) && (gamePadState.DPad.Right != ButtonState.Pressed) && (gamePadState.ThumbSticks.Left.Y < 0.5) && (gamePadState.ThumbSticks.Left.Y > -0.5) && (gamePadState.ThumbSticks.Left.X < 0.5) && (gamePadState.ThumbSticks.Left.X > -0.5))
                        dpadFlag = false;
                }

                #endregion

                if (!pressFlag)
                {
                    if (gamePadState.Buttons.A == ButtonState.Pressed)
                    {
                        pressFlag = true;
                        // The selected index doubles as the table number passed to Setup.
                        switch (selected)
                        {
                            case 0:
                                Setup(0);
                                break;
                            case 1:
                                Setup(1);
                                break;
                            case 2:
                                Setup(2);
                                break;
                            case 3:
                                Setup(3);
                                break;

                        }
                    }

                    else if (gamePadState.Buttons.B == ButtonState.Pressed)
                    {
                        // B hides this screen and hands control back to the Menu2 component, which
                        // is expected at index 7 of Game.Components.
                        Enabled = false;
                        Visible = false;
                        Menu2 menu = (Menu2)Game.Components[7];
                        menu.MakeReady();
                    }
                }

                // Clearing the flag only when neither A nor B is down means holding A after a load
                // does not reload the table every frame.
                if (gamePadState.Buttons.A != ButtonState.Pressed && gamePadState.Buttons.B != ButtonState.Pressed)
                    pressFlag = false;
          
            }
            base.Update(gameTime);

        }

        /// <summary>
        /// Loads one table into ControllerDetect.highScores and formats it into the two display
        /// columns. Stage 0 reads the campaign file, and stages 1 to 3 read the matching survival
        /// files.
        /// </summary>
        private void Setup(int stage)
        {
            displayString = "";
            displayString2 = "";
            switch (stage)
            {
                case 0:
                    ControllerDetect.ReadHighScores("CampaignScores.txt");
                    break;
                case 1:
                    ControllerDetect.ReadHighScores("High Scores 1.txt");
                    break;
                case 2:
                    ControllerDetect.ReadHighScores("High Scores 2.txt");
                    break;
                case 3:
                    ControllerDetect.ReadHighScores("High Scores 3.txt");
                    break;

            }
            // Sort uses HighScore's own comparison and Reverse flips the result, so entries are
            // listed in the opposite of that order.
            ControllerDetect.highScores.Sort();
            ControllerDetect.highScores.Reverse();

            // count is the rank printed before each entry and is post-incremented in both
            // branches. With 12 entries, ranks 1 to 10 go to the left column and ranks 11 and 12
            // to the right one.
            int count = 1;
            foreach (ControllerDetect.HighScore hs in ControllerDetect.highScores)
            {
                if (count <= 10)
                    displayString += count++ + ". " + hs.players + " " + hs.score + "\n";
                else
                    displayString2 += count++ + ". " + hs.players + " " + hs.score + "\n";

            }
        }



        /// <summary>
        /// Called when switching to this screen. pressFlag starts true so the A that opened the
        /// screen must be released before it loads a table, and clearing the strings hides the
        /// table from the last visit.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 0;

            displayString = "";
            displayString2 = "";
        }
    }
}
