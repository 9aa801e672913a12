/*
 * A music player screen: it lists eight tracks, highlights the chosen one in hot pink, moves the
 * choice with the d-pad or left stick, plays the matching song through MediaPlayer on A, and hands
 * control back to a Menu2 component on B. Update and Draw share the selected index, which runs
 * from 1 to 8, and two flags that make each press act once until the controls are released.
 * LoadContent must run before Draw, which uses the textures and fonts it loads. MakeReady is what
 * shows the screen again after B hides it.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace ArchRobo
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class MusicTracks : Microsoft.Xna.Framework.DrawableGameComponent
    {

        SpriteBatch spriteBatch;    //the sprite batch
        SpriteFont spFont; //the sprite font to draw with
        /// <summary>
        /// spFont2 draws the track list; spFont draws only the heading.
        /// </summary>
        SpriteFont spFont2; //the sprite font to draw with

        // Our music sources
        Song music1;
        Song music2;
        Song music3;
        Song music4;
        Song music5;
        Song music6;
        Song music7;
        Song music8;

        //textures
        Texture2D backgroundTexture;

        //flag
        bool dpadFlag = true;
        /// <summary>
        /// Like dpadFlag above, this starts true, so no press counts until the controls have first
        /// been seen released.
        /// </summary>
        bool pressFlag = true;

        //choices
        int selected = 1;

        public MusicTracks(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The background is stretched to a fixed 1280x720 area, whatever the back buffer size.
            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);

            Color color1 = new Color(255, 255, 255);
            Color color2 = new Color(255, 255, 255);
            Color color3 = new Color(255, 255, 255);
            Color color4 = new Color(255, 255, 255);
            Color color5 = new Color(255, 255, 255);
            Color color6 = new Color(255, 255, 255);
            Color color7 = new Color(255, 255, 255);
            Color color8 = new Color(255, 255, 255);

            // At most one entry turns pink; a selected value outside 1 to 8 would leave every
            // entry white.
            switch (selected)
            {
                case 1: color1 = Color.HotPink;
                    break;
                case 2: color2 = Color.HotPink;
                    break;
                case 3: color3 = Color.HotPink;
                    break;
                case 4: color4 = Color.HotPink;
                    break;
                case 5: color5 = Color.HotPink;
                    break;
                case 6: color6 = Color.HotPink;
                    break;
                case 7: color7 = Color.HotPink;
                    break;
                case 8: color8 = Color.HotPink;
                    break;
         
            }
            // In trial mode no track names are drawn at all, only the heading below.
            if (!Guide.IsTrialMode)
            {
                spriteBatch.DrawString(spFont2, "MENU MUSIC", new Vector2(448, 252), color1);
                spriteBatch.DrawString(spFont2, "MAIN THEME", new Vector2(448, 288), color2);
                spriteBatch.DrawString(spFont2, "BOSS THEME", new Vector2(448, 324), color3);
                spriteBatch.DrawString(spFont2, "ROBOTIC GROOVE", new Vector2(448, 360), color4);
                spriteBatch.DrawString(spFont2, "ROBOTIC MYSTERY", new Vector2(448, 396), color5);
                spriteBatch.DrawString(spFont2, "ROBOTIC CURSE", new Vector2(448, 432), color6);
                spriteBatch.DrawString(spFont2, "ROBOTIC CHAOS", new Vector2(448, 468), color7);
                spriteBatch.DrawString(spFont2, "ARCHROBO METAL", new Vector2(448, 504), color8);
            }
            spriteBatch.DrawString(spFont, "Play Music", new Vector2(520, 50), Color.Silver);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice); //load the sprite batch

            // Load the music resources
            ContentManager content = Game.Content;
            backgroundTexture = content.Load<Texture2D>("Images/optionsBackgroundSelect");
            spFont = content.Load<SpriteFont>("OptionsHeading");
            spFont2 = content.Load<SpriteFont>("InGame3");
            // All eight songs are loaded up front, and Update picks one by the selected index.
            music1 = content.Load<Song>("Songs/robomenu");
            music2 = content.Load<Song>("Songs/robo_main_theme");
            music3 = content.Load<Song>("Songs/roboboss");
            music4 = content.Load<Song>("Songs/JACKIE");
            music5 = content.Load<Song>("Songs/CHRONOS");
            music6 = content.Load<Song>("Songs/CURSE");
            music7 = content.Load<Song>("Songs/SHADOW");
            music8 = content.Load<Song>("Songs/archrobometal");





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
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(Game1.player);



            // The flag is set on the first frame of a press and cleared only when all four d-pad
            // directions are released and the stick is within 0.5 of centre on both axes. For
            // example, holding the stick at Y = -0.7 moves the selection from 3 to 4 once. It
            // moves again only after the stick returns above -0.5 and is pressed again.
            if (!dpadFlag) //if no dpad presses have been recorded
            {
                if (state.DPad.Down == ButtonState.Pressed || state.ThumbSticks.Left.Y < -0.5) //if the player presses down on the D-pad or joystick
                {
                    dpadFlag = true; //mark the press
                    // In trial mode the press is still recorded, but the selection never moves. A
                    // then plays whichever track selected already holds.
                    if (!Guide.IsTrialMode)
                    {
                        switch (selected) //change the selection
                        {
                            // Moving down from 8 wraps to 1.
                            case 1: selected = 2;
                                break;
                            case 2: selected = 3;
                                break;
                            case 3: selected = 4;
                                break;
                            case 4: selected = 5;
                                break;
                            case 5: selected = 6;
                                break;
                            case 6: selected = 7;
                                break;
                            case 7: selected = 8;
                                break;
                            case 8: selected = 1;
                                break;
     

                        }
                    }
                }
                else if (state.DPad.Up == ButtonState.Pressed || state.ThumbSticks.Left.Y > 0.5) //if the player presses up on the D-pad or joystick
                {
                    dpadFlag = true; //mark the press
                    if (!Guide.IsTrialMode)
                    {
                        switch (selected) //change the selection
                        {
                            // Moving up from 1 wraps to 8.
                            case 1: selected = 8;
                                break;
                            case 2: selected = 1;
                                break;
                            case 3: selected = 2;
                                break;
                            case 4: selected = 3;
                                break;
                            case 5: selected = 4;
                                break;
                            case 6: selected = 5;
                                break;
                            case 7: selected = 6;
                                break;
                            case 8: selected = 7;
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
                   if (state.Buttons.A == ButtonState.Pressed)
                {
                    // Setting the flag keeps a held A from restarting the song on every frame.
                    pressFlag = true;

                    switch (selected)
                    {
                        // Playing a song replaces whatever MediaPlayer was playing, and the music
                        // keeps going after this screen is left.
                        case 1: MediaPlayer.Play(music1);
                            break;
                        case 2: MediaPlayer.Play(music2);
                            break;
                        case 3: MediaPlayer.Play(music3);
                            break;
                        case 4: MediaPlayer.Play(music4);
                            break;
                        case 5: MediaPlayer.Play(music5);
                            break;
                        case 6: MediaPlayer.Play(music6);
                            break;
                        case 7: MediaPlayer.Play(music7);
                            break;
                        case 8: MediaPlayer.Play(music8);
                            break;
                    }
                }

                // This is a separate if, not an else: when A and B are both down in the same
                // frame, the song starts and the screen then closes.
                if (state.Buttons.B == ButtonState.Pressed)
                {
                    pressFlag = true;

                    Enabled = false; //disable this component
                    Visible = false; //disable draws for this component
                    // The target is found by its position in Game.Components, so it depends on the
                    // order in which components were added. The cast throws if a different type
                    // sits at index 7.
                    Menu2 curComp = (Menu2)Game.Components[7]; //call the title component
                    curComp.MakeReady(); //set it to available
                }
            }
            // This runs every frame, even right after a press above. The flag clears only on a
            // frame where A and B are both up.
            if (state.Buttons.A == ButtonState.Released && state.Buttons.B == ButtonState.Released) //if no presses are active, clear the flag
                pressFlag = false;

            base.Update(gameTime);
               }

        /// <summary>
        /// This method readies this game component and makes it available and visible.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true; //make this component available
            Visible = true; //make this component visible
            // Only the button flag is raised, so buttons held while entering are ignored. The
            // selection and dpadFlag keep their values from the last visit.
            pressFlag = true;
        }
    }
}
