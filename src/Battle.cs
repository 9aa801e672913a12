#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ArchRobo
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Battle : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Stage picker for battles: Stage 1 to 3 map to level numbers -21 to -23, then the player
        /// setup screen takes over.
        /// </summary>
        Texture2D titleTexture; //title
        Texture2D blackTexture; //texture for darkness
        Texture2D whiteTexture; //texture for flasher
        Texture2D backing;
        Texture2D logo;

        SpriteBatch spriteBatch;    //the sprite batch
        SpriteFont spFont; //the sprite font to draw with

        /// <summary>
        /// Holds 1 to 3 in practice; the fourth colour in Draw is never reached by the input code.
        /// </summary>
        int selected = 1; //the selected item

        /// <summary>
        /// Both triggers start cleared, so the first frame may act on input; MakeReady sets
        /// pressFlag before the screen is shown.
        /// </summary>
        bool dpadFlag = false; //d-pad trigger
        bool pressFlag = false; //button press trigger

        public Battle(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Rectangle rect = new Rectangle(0, 0, 1280, 720);
            spriteBatch.Draw(titleTexture, rect, Color.White);
            // The backing panel is stretched 60 pixels taller than its texture to fit the three
            // stage rows.
            spriteBatch.Draw(backing, new Rectangle(320, 355, backing.Width, backing.Height + 60), Color.White);
            Rectangle rect2 = new Rectangle(594, 195, 130, 50);
            spriteBatch.Draw(logo, rect2, Color.White);

            Color color1 = new Color(255, 255, 255);
            Color color2 = new Color(255, 255, 255);
            Color color3 = new Color(255, 255, 255);
            Color color4 = new Color(255, 255, 255);

            switch (selected) //mark the selected option
            {
                case 1: color1 = Color.HotPink;
                    break;
                case 2: color2 = Color.HotPink;
                    break;
                case 3: color3 = Color.HotPink;
                    break;
                case 4: color4 = Color.HotPink;
                    break;
            }

            spriteBatch.DrawString(spFont, "Battle", new Vector2(602, 404), new Color(118, 170, 62));
            // In trial mode Stages 2 and 3 are drawn greyed out, and the input code never moves
            // the selection off Stage 1.
            if (!Guide.IsTrialMode)
            {
                spriteBatch.DrawString(spFont, "Stage 1", new Vector2(592, 476), color1);
                spriteBatch.DrawString(spFont, "Stage 2", new Vector2(592, 512), color2);
                spriteBatch.DrawString(spFont, "Stage 3", new Vector2(592, 548), color3);
            }
            else
            {
                spriteBatch.DrawString(spFont, "Stage 1", new Vector2(592, 476), color1);
                spriteBatch.DrawString(spFont, "Stage 2", new Vector2(592, 512), Color.Gray);
                spriteBatch.DrawString(spFont, "Stage 3", new Vector2(592, 548), Color.Gray);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice); //load the sprite batch
            ContentManager content = Game.Content; //load content manager

            titleTexture = content.Load<Texture2D>(@"Images\survivalBattleBackground"); //load title texture
            backing = content.Load<Texture2D>(@"Images\menuBacking");
            logo = content.Load<Texture2D>(@"Images\LPS logo");


            blackTexture = content.Load<Texture2D>("Images/blackpixel"); //load texture for darkness
            whiteTexture = content.Load<Texture2D>("Images/whitepixel"); //load texture for flasher
            spFont = content.Load<SpriteFont>("InGame3"); //load sprite font
            base.LoadContent();
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {

            base.Initialize();
        }

        /// <summary>
        /// Takes the player's storage device choice from the Guide and keeps it on ScreenManager;
        /// nothing in this class starts that request.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            // Result of pick device
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
                // While the Guide overlay is open, all menu input is skipped so presses made in
                // the overlay do not reach this screen.
                if (!Guide.IsVisible) //if the guide is not visible
                {

                    GamePadState state = GamePad.GetState(Game1.player); //get gamepad

                    if (!dpadFlag) //if no dpad presses have been recorded
                    {
                        if (state.DPad.Down == ButtonState.Pressed || state.ThumbSticks.Left.Y < -0.5) //if the player presses down on the D-pad or joystick
                        {
                            dpadFlag = true; //mark the press
                            if (!Guide.IsTrialMode)
                            {
                                // Down steps 1, 2, 3 and wraps back to 1.
                                switch (selected) //change the selection
                                {
                                    case 1: selected = 2;
                                        break;
                                    case 2: selected = 3;
                                        break;
                                    case 3: selected = 1;
                                        break;
                                }
                            }
                        }
                        else if (state.DPad.Up == ButtonState.Pressed || state.ThumbSticks.Left.Y > 0.5) //if the player presses up on the D-pad or joystick
                        {
                            dpadFlag = true; //mark the press
                            if (!Guide.IsTrialMode)
                            {
                                // Up steps 1, 3, 2, 1, which is the reverse of the down order.
                                switch (selected) //change the selection
                                {
                                    case 1: selected = 3;
                                        break;
                                    case 3: selected = 2;
                                        break;
                                    case 2: selected = 1;
                                        break;
                                }
                            }
                        }
                    }
                    else if (state.DPad.Up == ButtonState.Released && state.DPad.Down == ButtonState.Released && state.DPad.Left == ButtonState.Released
                        && state.DPad.Right == ButtonState.Released && state.ThumbSticks.Left.Y < 0.5 && state.ThumbSticks.Left.Y > -0.5 && state.ThumbSticks.Left.X < 0.5
                        && state.ThumbSticks.Left.X > -0.5) //otherwise, if no presses have been registered
                        dpadFlag = false; //clear the flag



                    if (!pressFlag)
                    {
                        if (state.Buttons.A == ButtonState.Pressed) //if the player has pressed the accept button
                        {
                            Enabled = false; //disable this component
                            Visible = false; //disable draws for this component

                            // Stages are stored as negative level numbers: Stage 1 is -21, Stage 2
                            // is -22 and Stage 3 is -23. Any other value of selected leaves
                            // levelNumber as it was.
                            switch (selected) //set the stage
                            {
                                case 1: Game1.levelNumber = -21;
                                    break;
                                case 2: Game1.levelNumber = -22;
                                    break;
                                case 3: Game1.levelNumber = -23;
                                    break;

                            }

                            // Player setup is found by its fixed position 11 in Game.Components,
                            // and the main menu below by position 0; both casts throw if the
                            // component order changes.
                            PlayersDetect curComp = (PlayersDetect)Game.Components[11]; //call the Players Detect component
                            Enabled = false; //disable this component
                            Visible = false; //disable draws for this component

                            curComp.MakeReady(); //ready the players menu
                        }
                        else if (state.Buttons.B == ButtonState.Pressed) //if the player has pressed the cancel button
                        {
                            Enabled = false; //disable this component
                            Visible = false; //disable draws for this component
                            Menu curComp = (Menu)Game.Components[0]; //call the menu
                            curComp.MakeReady(); //make the menu ready
                        }
                    }
                    // Rearms the A/B trigger only when both buttons are up, so one held press
                    // cannot pass through several screens.
                    if (state.Buttons.A == ButtonState.Released && state.Buttons.B == ButtonState.Released) //if no presses are active, clear the flag
                        pressFlag = false;
                }

            base.Update(gameTime);
        }

        /// <summary>
        /// This method readies this game component and makes it available and visible.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true; //make this component available
            Visible = true; //make this component visible
            pressFlag = true;
            // Each time the screen opens, the selection returns to Stage 1, the only stage open in
            // trial mode.
            selected = 1;
        }
    }
}
