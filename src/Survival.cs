/*
 * Shows the survival stage menu with three stages and passes the chosen one on to the next screen.
 * Stage 2 opens once Game1.maxLevel is above 10 and stage 3 once it is above 20; in trial mode
 * both stay locked and the selection cannot move. Update moves the highlight on each fresh pad or
 * stick push. On A it writes a negative stage number to Game1.levelNumber and hands off to
 * Components[11]; B hands back to Components[0]. MakeReady must be called to show the menu again,
 * as it resets the selection and input latch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ArchRobo
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Survival : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Texture2D titleTexture;
        Texture2D whiteTexture, blackTexture;
        Texture2D backing, logo;
        SpriteBatch spriteBatch;
        SpriteFont spFont;


        /// <summary>
        /// Highlighted stage from 1 to 3; navigation only lands on stages that are open.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Latches after one move, so a held direction moves the highlight only once until the pad
        /// and stick are centred.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// Ignores A and B until both are released, so the press that opened this menu does not act
        /// on it.
        /// </summary>
        bool pressFlag = false;

        public Survival(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Draws the background, a backing panel stretched 60 pixels taller than its texture, the
        /// logo, the title and three stage rows 36 pixels apart from y 476. The selected row is
        /// drawn in HotPink.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Rectangle screenRectangle = new Rectangle(0, 0, 1280, 720);
            spriteBatch.Draw(titleTexture, screenRectangle, Color.White);
            spriteBatch.Draw(backing, new Rectangle(320, 355, backing.Width, backing.Height + 60), Color.White);

            Color color1 = Color.White, color2 = Color.White, color3 = Color.White, color4 = Color.White;
            switch (selected)
            {
                case 1: color1 = Color.HotPink; break;
                case 2: color2 = Color.HotPink; break;
                case 3: color3 = Color.HotPink; break;
                case 4: color4 = Color.HotPink; break;
            }

            Rectangle logoRect = new Rectangle(594, 195, 130, 50);
            spriteBatch.Draw(logo, logoRect, Color.White);
            spriteBatch.DrawString(spFont, "Survival", new Vector2(592, 404), new Color(118,170,62));


            // Outside trial mode a locked stage still shows its row with - locked. In trial mode
            // rows 2 and 3 are drawn gray regardless of selected.
            if (!Guide.IsTrialMode){
                spriteBatch.DrawString(spFont, "Stage 1", new Vector2(592, 476), color1);
                if (Game1.maxLevel > 10)
                    spriteBatch.DrawString(spFont, "Stage 2", new Vector2(592, 512), color2);
                else
                    spriteBatch.DrawString(spFont, "Stage 2 - locked", new Vector2(592, 512), color2);
                if (Game1.maxLevel > 20)
                    spriteBatch.DrawString(spFont, "Stage 3", new Vector2(592, 548), color3);
                else
                    spriteBatch.DrawString(spFont, "Stage 3 - locked", new Vector2(592, 548), color3);
            }
            else
            {
                spriteBatch.DrawString(spFont, "Stage 1", new Vector2(592, 476), color1);
                spriteBatch.DrawString(spFont, "Stage 2 - locked", new Vector2(592, 512), Color.Gray);
                spriteBatch.DrawString(spFont, "Stage 3 - locked", new Vector2(592, 548), Color.Gray);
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

            // load the resources we'll need in the survival menu 

            blackTexture = content.Load<Texture2D>(@"Images/blackpixel");
            whiteTexture = content.Load<Texture2D>(@"Images/whitepixel");

            titleTexture = content.Load<Texture2D>(@"Images\survivalBattleBackground");
            logo = content.Load<Texture2D>(@"Images\SOLLENEX logo");
            backing = content.Load<Texture2D>(@"Images\menuBacking");

            spFont = content.Load<SpriteFont>(@"InGame3");

            // finish up and return to the delcaring function
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();

        }

        /// <summary>
        /// Stores the device picked in the Guide's storage selector in ScreenManager.StorageDevice.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }



        /// <summary>
        /// Reads input only while the Guide is hidden: first movement, then A and B, then the
        /// release of the press latch.
        /// </summary>
        public override void Update(GameTime gameTime)
        {

            //If our Guide UI is not active, then we can check for
            //gamer input.
            if (!Guide.IsVisible)
            {
                    GamePadState state = GamePad.GetState(Game1.player);

                    if (!dpadFlag)
                    {
                        if (state.DPad.Down == ButtonState.Pressed || state.ThumbSticks.Left.Y < -0.5)
                        {
                            dpadFlag = true;
                            // In trial mode movement is ignored, so selected stays at 1.
                            if (!Guide.IsTrialMode)
                            {
                                switch (selected)
                                {
                                    // Down skips locked stages. From 1 it goes to 2 only when
                                    // maxLevel is above 10; from 2 it goes to 3 when maxLevel is
                                    // above 20 and wraps to 1 otherwise; from 3 it wraps to 1.
                                    // Example: with maxLevel 15, repeated Down cycles 1, 2, 1.
                                    case 1:
                                        if (Game1.maxLevel > 10)
                                            selected = 2;
                                        break;
                                    case 2:
                                        if (Game1.maxLevel > 20)
                                            selected = 3;
                                        else
                                            selected = 1;
                                        break;
                                    case 3:
                                        selected = 1;
                                        break;
                                }
                            }
                        }
                        else if (state.DPad.Up == ButtonState.Pressed || state.ThumbSticks.Left.Y > 0.5)
                        {
                            dpadFlag = true;
                            if (!Guide.IsTrialMode)
                            {
                                switch (selected)
                                {
                                    // Up from 1 jumps to the highest open stage: 3 when maxLevel
                                    // is above 20, 2 when it is above 10, and otherwise it stays
                                    // at 1.
                                    case 1:
                                        if (Game1.maxLevel > 20)
                                            selected = 3;
                                        else
                                            if (Game1.maxLevel > 10)
                                                selected = 2;
                                        break;
                                    case 3:
                                        selected = 2;
                                        break;
                                    case 2:
                                        selected = 1;
                                        break;
                                }
                            }
                        }
                    }
                    else if (state.DPad.Up == ButtonState.Released &&
                        state.DPad.Down == ButtonState.Released &&
                        state.DPad.Left == ButtonState.Released &&
                        state.DPad.Right == ButtonState.Released &&
                        state.ThumbSticks.Left.Y < 0.5 && state.ThumbSticks.Left.Y > -0.5 &&
                        state.ThumbSticks.Left.X < 0.5 && state.ThumbSticks.Left.X > -0.5 )
                    {
                        // Released only when every pad direction is up and the stick is within 0.5
                        // of centre on both axes.
                        dpadFlag = false;
                    }

                    if (!pressFlag)
                    {
                        if (state.Buttons.A == ButtonState.Pressed)
                        {
                            Enabled = false;
                            Visible = false;

                            // Survival stages are passed as negative level numbers, -1 to -3 for
                            // stages 1 to 3.
                            switch (selected)
                            {
                                case 1: Game1.levelNumber = -1; break;
                                case 2: Game1.levelNumber = -2; break;
                                case 3: Game1.levelNumber = -3; break;
                            }

                            PlayersDetect component = (PlayersDetect)Game.Components[11];
                            Enabled = false;
                            Visible = false;
                            component.MakeReady();

                        }
                        else if (state.Buttons.B == ButtonState.Pressed)
                        {
                            Enabled = false;
                            Visible = false;

                            // Like A, B only acts after pressFlag has been cleared.
                            Menu component = (Menu)Game.Components[0];

                            component.MakeReady();
                        }
                    }
                    // Both buttons must be up before either can act again, so holding one also
                    // blocks the other.
                    if (state.Buttons.A == ButtonState.Released && state.Buttons.B == ButtonState.Released)
                        pressFlag = false;

            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Shows the menu again with stage 1 highlighted and pressFlag set, so the button that
        /// opened it is ignored until it is released.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 1;

        }
    }
}
