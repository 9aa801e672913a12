/*
 * Shows the trial-over screen with two choices, unlock the full game or go back to the main menu,
 * read from the gamepad of Game1.player. While Guide.IsTrialMode holds, Update toggles the choice
 * with up or down and acts on A. Unlock opens the marketplace or a sign-in prompt. Back stops the
 * music, removes the Game1 component at Game.Components[17] and makes the Menu at index 0 ready.
 * Once trial mode is off, each Update calls gotoGame, which hides this screen and re-initializes
 * and shows that Game1 component.
 */
using System.Collections.Generic;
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
    public class SmallUnlockMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Texture2D background;
        Texture2D backing;

        SpriteBatch spriteBatch;

        SpriteFont spFont;
        SpriteFont spFont2;

        /// <summary>
        /// 1 is Unlock Full Game and 2 is Back to Menu.
        /// </summary>
        int selected = 1;
        bool dpadFlag = false;
        /// <summary>
        /// Starts true so the A press that led here must be released before either choice can fire.
        /// </summary>
        bool pressFlag = true;
        public SmallUnlockMenu(Game game)
            : base(game)
        {

        }

        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 1;
        }

        /// <summary>
        /// Resumes the Game1 component held at Game.Components[17]. Initialize is called on it
        /// again before it is enabled and made visible.
        /// </summary>
        internal void gotoGame()
        {
            Enabled = false;
            Visible = false;
            Game1 g = (Game1)Game.Components[17];
            g.Initialize();
            g.Enabled = true;
            g.Visible = true;
        }


        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(background, new Rectangle(0, 0, 1280, 720), Color.White);
            // The backing image is drawn at its own width but stretched 60 px taller to fit the
            // heading and both choices.
            spriteBatch.Draw(backing, new Rectangle(300, 255, backing.Width, backing.Height + 60), Color.White);

            // Both choices are drawn white, and the switch turns the selected one pink.
            Color c1 = Color.White, c2 = Color.White;
            string text1 = " Unlock Full Game ";
            string text2 = " Back to Menu ";
            switch (selected)
            {
                case 1:
                    c1 = Color.HotPink;
                    break;
                case 2:
                    c2 = Color.HotPink;
                    break;

            }
            spriteBatch.DrawString(spFont2, "Trial Over! Unlock \nfull game to continue.", new Vector2(448, 288), new Color(118, 170, 62));
            spriteBatch.DrawString(spFont, text1, new Vector2(448, 396), c1);
            spriteBatch.DrawString(spFont, text2, new Vector2(448, 468), c2);

            spriteBatch.End();

            base.Draw(gameTime);
        }


        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            ContentManager Content = Game.Content;
            spFont = Content.Load<SpriteFont>("InGame2");
            spFont2 = Content.Load<SpriteFont>("InGame4");
            background = Content.Load<Texture2D>("Images/optionsBackgroundSelectOnly");
            backing = Content.Load<Texture2D>("Images/menuBacking");
     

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

                // This is checked on every frame, so as soon as trial mode ends, the next Update
                // sends control to gotoGame.
                if (Guide.IsTrialMode)
                {

                    float time = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    GamePadState gamePadState = GamePad.GetState(Game1.player);

                    #region DPad
                    if (!dpadFlag)
                    {
                        if (gamePadState.DPad.Down == ButtonState.Pressed || gamePadState.ThumbSticks.Left.Y < -0.5)
                        {
                            dpadFlag = true;
                            // With only two choices, up and down both just swap between them.
                            switch (selected)
                            {
                                case 1:
                                    selected = 2;
                                    break;
                                case 2:
                                    selected = 1;
                                    break;

                            }
                        }
                        else if (gamePadState.DPad.Up == ButtonState.Pressed || gamePadState.ThumbSticks.Left.Y > 0.5)
                        {
                            dpadFlag = true;
                            switch (selected)
                            {
                                case 1:
                                    selected = 2;
                                    break;
                                case 2:
                                    selected = 1;
                                    break;

                            }
                        }
                    }
                    else
                    {
                        // Only vertical input moves this menu, so the neutral test looks only at
                        // up, down and the vertical stick axis.
                        if (gamePadState.DPad.Up != ButtonState.Pressed && gamePadState.DPad.Down != ButtonState.Pressed && gamePadState.ThumbSticks.Left.Y < 0.5 && gamePadState.ThumbSticks.Left.Y > -0.5)
                            dpadFlag = false;
                    }
                    #endregion

                    //Unlock || Go to menu
                    if (gamePadState.Buttons.A == ButtonState.Pressed && !pressFlag)
                    {
                        // pressFlag stays set until A is seen released, so holding A fires a
                        // choice only once.
                        pressFlag = true;

                        // Both components are looked up by fixed position in Game.Components.
                        Game1 g = (Game1)Game.Components[17];
                        Menu menu = ((Menu)Game.Components[0]);
                        switch (selected)
                        {
                            case 1:
                                SignedInGamer gamer = Gamer.SignedInGamers[Game1.player];

                                // The marketplace opens only for a signed-in gamer whose
                                // privileges allow purchases. Otherwise a one-pane, online-only
                                // sign-in prompt is shown.
                                if ((gamer != null) && Guide.IsTrialMode &&
                                    gamer.Privileges.AllowPurchaseContent)
                                {
                                    Guide.ShowMarketplace(Game1.player);

                                }
                                else
                                {
                                    Guide.ShowSignIn(1, true);
                                }
                                break;
                            case 2:
                                Enabled = false;
                                Visible = false;
                                // Back stops the music and takes the Game1 component out of the
                                // component list before making the main Menu ready.
                                MediaPlayer.Stop();
                                Game.Components.Remove(g);

                                menu.MakeReady();
                                break;
                        }
                    }
                    else if (gamePadState.Buttons.A == ButtonState.Released)
                        pressFlag = false;
                }

                else
                    gotoGame();
            }

            base.Update(gameTime);
        }


    }
}
