/*
 * Shows a level-select grid and starts the chosen level as a new Game1 component. Draw lays the
 * levels out in columns of 15 and shows each unlocked level's best score from Game1.highScores.
 * Levels past Game1.maxLevel, or past Game1.trialMaxLevel in trial mode, are marked as locked.
 * Update keeps the selection within the unlocked range, sets loading on A and returns to the Menu2
 * component at Game.Components[7] on B. Because loading is acted on only in the next Update, the
 * Loading box is drawn once before the level is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ArchRobo
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class LoadLevel : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Texture2D whiteTexture;
        Texture2D blackTexture;
        Texture2D backgroundTexture;

        SpriteBatch spriteBatch;

        SpriteFont spFont;
        SpriteFont spFont2;
        SpriteFont spFont3;

        /// <summary>
        /// Set by A. While it is set, Draw shows the loading box, and the next Update starts the
        /// level and clears it.
        /// </summary>
        bool loading = false;
        /// <summary>
        /// The 1-based level number of the highlighted entry, kept by Update within the levels that
        /// may be selected.
        /// </summary>
        int selected = 1;
        bool dpadFlag = false;
        bool pressFlag = false;
        public LoadLevel(Game game)
            : base(game)
        {

        }



        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);

            // In trial mode the heading becomes a two-line one, drawn in the smaller InGame3 font.
            if (Guide.IsTrialMode)
                spriteBatch.DrawString(spFont3, "Load Level\n(Trial to level 6)", new Vector2(510, 50), Color.Silver);
            else
                spriteBatch.DrawString(spFont, "Load Level", new Vector2(510, 50), Color.Silver);
            spriteBatch.DrawString(spFont2, "Game Score: " + Game1.totalScore(), new Vector2(510, 162), new Color(118, 170, 62));


            for (int i = 1; i <= Game1.totalLevels; i++)
            {
                // Levels fill columns of 15 that sit 400 px apart. Level 17 is in column 16/15 =
                // 1, so its x is 720, and in row 17 % 15 = 2. Level 15 gives row 0, which is
                // mapped to 15 so it stays at the bottom of the first column.
                int columnMultiplier = ((i - 1) / 15);
                int columnValue = columnMultiplier * 400;
                int rowValue = i % 15;
                if (rowValue == 0)
                    rowValue = 15;
                // A row's y is (row × 0.35 + 2.7) × 72, so rows sit 25.2 px apart: row 1 is at
                // 219.6 and row 2 at 244.8. An entry is drawn as unlocked only if it is no higher
                // than maxLevel and, in trial mode, no higher than trialMaxLevel.
                if (i <= Game1.maxLevel)
                {
                    if (Guide.IsTrialMode && i >= Game1.trialMaxLevel + 1)
                    {
                        spriteBatch.DrawString(spFont2, "Level " + i + " locked!", new Vector2(320 + columnValue, ((rowValue * .35f) + 2.7f) * .1f * 720), Color.Gray);
                    }
                    else
                    {
                        // highScores is zero-based, so level i reads entry i - 1.
                        string highestScore = " " + Game1.highScores[i - 1];
                        if (i == selected)
                        {
                            spriteBatch.DrawString(spFont2, "Level " + i + highestScore, new Vector2(320 + columnValue, ((rowValue * .35f) + 2.7f) * .1f * 720), Color.HotPink);
                        }
                        else
                        {
                            spriteBatch.DrawString(spFont2, "Level " + i + highestScore, new Vector2(320 + columnValue, ((rowValue * .35f) + 2.7f) * .1f * 720), Color.White);
                        }
                    }
                }
                else
                {
                    // Locked levels are gray when trial mode blocks them and white when the player
                    // simply has not reached them yet.
                    if (Guide.IsTrialMode && i >= Game1.trialMaxLevel + 1)
                    {
                        spriteBatch.DrawString(spFont2, "Level " + i + " locked!", new Vector2(320 + columnValue, ((rowValue * .35f) + 2.7f) * .1f * 720), Color.Gray);
                    }
                    else
                        spriteBatch.DrawString(spFont2, "Level " + i + " locked!", new Vector2(320 + columnValue, ((rowValue * .35f) + 2.7f) * .1f * 720), Color.White);
                }

            }

            if (loading) //Loading Screen
            {
                // A white rectangle 2 px larger on each side sits behind the black one and gives
                // the box a 2 px frame. The text x is (1280 - 80) / 2 = 600.
                spriteBatch.Draw(whiteTexture, new Rectangle(540 - 2, 360 - 2, 300 + 4, 200 + 4), Color.White);
                spriteBatch.Draw(blackTexture, new Rectangle(540, 360, 300, 200), Color.White);
                spriteBatch.DrawString(spFont2, "Loading...", new Vector2((1280 - 10 * 8) / 2, 360), Color.Yellow);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            ContentManager Content = Game.Content;
            spFont = Content.Load<SpriteFont>("OptionsHeading");
            spFont2 = Content.Load<SpriteFont>("InGame2");
            spFont3 = Content.Load<SpriteFont>("InGame3");

            blackTexture = Content.Load<Texture2D>("Images\\blackpixel");
            whiteTexture = Content.Load<Texture2D>("Images\\whitepixel");
            backgroundTexture = Content.Load<Texture2D>("Images\\optionsBackgroundSelect");

            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (!Guide.IsVisible)
            {
                float time = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                GamePadState gamePadState = GamePad.GetState(Game1.player);

                // This runs on the Update after A was pressed, so the Draw in between has already
                // shown the loading box. levelNumber is set before the Game1 component is created,
                // given DrawOrder 1, added and made ready.
                if (loading)
                {
                    base.Enabled = false;
                    base.Visible = false;

                    Game1.levelNumber = selected;
                    Game1 g = new Game1(Game);
                    g.DrawOrder = 1;
                    Game.Components.Add(g);
                    g.MakeReady();
                    loading = false;
                }

                #region DPad
                if (!dpadFlag)
                {
                    if (gamePadState.DPad.Down == ButtonState.Pressed || gamePadState.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        selected++;
                        // Moving down past the highest selectable level wraps to 1. That limit is
                        // the smallest of maxLevel, totalLevels and, in trial mode, trialMaxLevel.
                        if (selected > Game1.maxLevel || selected > Game1.totalLevels || (Guide.IsTrialMode && selected > Game1.trialMaxLevel))
                            selected = 1;
                    }
                    else if (gamePadState.DPad.Up == ButtonState.Pressed || gamePadState.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;
                        selected--;
                        // Moving up from level 1 wraps to the top. That is trialMaxLevel when
                        // trial mode caps the list below maxLevel, and otherwise the smaller of
                        // maxLevel and totalLevels.
                        if (selected < 1)
                        {
                            if (Guide.IsTrialMode && Game1.maxLevel > Game1.trialMaxLevel)
                                selected = Game1.trialMaxLevel;
                            else
                            {
                                if (Game1.maxLevel > Game1.totalLevels)
                                    selected = Game1.totalLevels;
                                else
                                    selected = Game1.maxLevel;
                            }
                        }
                    }
                    else if (gamePadState.DPad.Left == ButtonState.Pressed || gamePadState.ThumbSticks.Left.X < -0.5)
                    {
                        dpadFlag = true;
                        // Left and right jump one column of 15 levels, and leave the selection
                        // unchanged if the target falls outside the range. For example, level 5
                        // with maxLevel 18 stays on 5 when right is pressed, because 20 > 18.
                        if (selected - 15 >= 1)
                            selected -= 15;
                    }
                    else if (gamePadState.DPad.Right == ButtonState.Pressed || gamePadState.ThumbSticks.Left.X > 0.5)
                    {
                        dpadFlag = true;
                        if (selected + 15 <= Game1.maxLevel && selected + 15 <= Game1.totalLevels && (!Guide.IsTrialMode || (Guide.IsTrialMode && selected + 15 <= Game1.trialMaxLevel)))
                            selected += 15;
                    }
                }
                else
                {
                    // The flag is released only when all d-pad directions are up and both stick
                    // axes are inside ±0.5.
                    if (gamePadState.DPad.Up != ButtonState.Pressed && gamePadState.DPad.Down != ButtonState.Pressed && gamePadState.DPad.Left != ButtonState.Pressed && gamePadState.DPad.Right != ButtonState.Pressed && gamePadState.ThumbSticks.Left.Y < 0.5 && gamePadState.ThumbSticks.Left.Y > -0.5 && gamePadState.ThumbSticks.Left.X < 0.5 && gamePadState.ThumbSticks.Left.X > -0.5)
                        dpadFlag = false;
                }
                #endregion
                if (!pressFlag)
                {
                    if (gamePadState.Buttons.A == ButtonState.Pressed)
                    {
                        loading = true;
                    }

                }
                // pressFlag guards only A, so an A still held when the screen opens must be
                // released before it can start a level.
                if (gamePadState.Buttons.A != ButtonState.Pressed)
                    pressFlag = false;

                // B is checked on every frame and swaps this screen for the Menu2 component at
                // index 7.
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    Enabled = false;
                    Visible = false;
                    Menu2 menu = (Menu2)Game.Components[7];
                    menu.MakeReady();
                }
            }


            base.Update(gameTime);
        }

        /// <summary>
        /// Prepares the screen for showing: the selection goes back to level 1, no load is pending,
        /// and A must be released before it can start a level.
        /// </summary>
        internal void MakeReady()
        {
            loading = false;
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 1;
        }
    }
}
