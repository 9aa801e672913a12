/*
 * Runs a three-option overlay menu for the pause and game-over screens: the d-pad or left stick
 * moves the highlight, and A chooses an option. MakeReady opens the menu. Each Update polls the
 * relevant gamepads, moves the highlight, acts on A or Start, and then clears the latches for any
 * control no pad is holding. Draw shows the highlighted option in hot pink. A choice hides the
 * menu and hands control to the components at Game.Components indices 17, 0 and 4, which are cast
 * to Game1, Menu and Help, so the component order must match. Static state on Game1 (gameState,
 * gameMode, gameMessage, player, activeControllers) is shared both ways.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ArchRobo
{
    public class SmallMenu : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont;
        Texture2D whiteTexture;
        Texture2D blackTexture;
        Texture2D gameOverBacking;
        Texture2D pausedBacking;

        /// <summary>
        /// Highlighted option, from 1 to 3. Option 1 is CONTINUE or RETRY, 2 is MENU and 3 is HELP.
        /// Moving past either end wraps around.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// While true, the highlight cannot move. Update clears it only when no listed pad is
        /// pressing up or down, so one push moves the highlight exactly one step.
        /// </summary>
        bool dpadFlag = true;
        /// <summary>
        /// While true, Start cannot resume play. This stops the Start press that paused the game
        /// from resuming it on the same hold.
        /// </summary>
        bool startFlag = true;
        bool pressFlag = true;
        
        public SmallMenu(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Sets the menu up before it is shown. Highlight returns to option 1, and startFlag and
        /// pressFlag are set so buttons still held from play are ignored until released.
        /// </summary>
        internal void MakeReady()
        {
            startFlag = true;
            
            this.Enabled = true;
            this.Visible = true;
            pressFlag = true;
            selected = 1;
        }

        /// <summary>
        /// Only one option can be hot pink at a time. A selected value outside 1 to 3 would leave
        /// all three white.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Color c1 = Color.White;
            Color c2 = Color.White;
            Color c3 = Color.White;

            switch (selected)
            {
                case 1: c1 = Color.HotPink;
                    break;
                case 2: c2 = Color.HotPink;
                    break;
                case 3: c3 = Color.HotPink;
                    break;
            }

            
            // The battle end message is drawn only when gameState is gameOver in battle mode, on top of
            // whichever content follows.
            if (Game1.gameState == Game1.GameState.gameOver && Game1.gameMode == Game1.GameMode.battle)
            {
                spriteBatch.DrawString(spFont, Game1.gameEndMessage, new Vector2(576, 216), Color.Yellow);
            }

            // While gameMessage is set, the message texture replaces the backing and all three
            // options. Update also ignores highlight moves then, but A still acts and clears the
            // message.
            if (Game1.gameMessage)
            {
                spriteBatch.Draw(Game1.gameMessageString, new Vector2(320, 124), Color.White);
            }
            else
            {
                if (Game1.gameState == Game1.GameState.paused)
                {
                    spriteBatch.Draw(pausedBacking, new Rectangle(300, 255, pausedBacking.Width, pausedBacking.Height), Color.White);
                    spriteBatch.DrawString(spFont, "CONTINUE", new Vector2(530, 400), c1);
                }
                else
                {
                    spriteBatch.Draw(gameOverBacking, new Rectangle(300, 255, gameOverBacking.Width, gameOverBacking.Height), Color.White);
                    spriteBatch.DrawString(spFont, "RETRY", new Vector2(530, 400), c1);
                }
                // The options share x 530 and sit 50 pixels apart: 400, 450 and 500.
                spriteBatch.DrawString(spFont, "MENU", new Vector2(530, 450), c2);
                spriteBatch.DrawString(spFont, "HELP", new Vector2(530, 500), c3);

            }
            spriteBatch.End();
             
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(base.GraphicsDevice);
            ContentManager gameContent = base.Game.Content;

            // The asset names must exist in the game's content project, or Load throws when the
            // component loads.
            this.spFont = gameContent.Load<SpriteFont>("InGame3");
            this.blackTexture = gameContent.Load<Texture2D>("Images/blackpixel");
            this.whiteTexture = gameContent.Load<Texture2D>("Images/whitepixel");
            
            this.gameOverBacking = gameContent.Load<Texture2D>("Images/gameOverBackground");
            this.pausedBacking = gameContent.Load<Texture2D>("Images/pausedBackground");
            


            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        public override void Update(GameTime gameTime)
        {
            // While the Guide overlay is open, nothing is polled, latches keep their values and
            // base.Update is skipped.
            if (!Guide.IsVisible)
            {
                List<PlayerIndex> playerIndices;

                // Campaign listens only to Game1.player. Other modes listen to every active
                // controller, with Game1.player added only if it is missing, so no pad is read
                // twice.
                if (Game1.gameMode == Game1.GameMode.campaign)
                {
                    playerIndices = new List<PlayerIndex>();

                }
                else
                {

                    playerIndices = new List<PlayerIndex>(Game1.activeControllers);

                }

                if (!playerIndices.Contains(Game1.player))
                    playerIndices.Add(Game1.player);


                foreach (PlayerIndex p in playerIndices)
                {
                    // Pads are handled in list order within one frame. Once a pad moves the
                    // highlight, dpadFlag is true, so the other pads cannot move it again that
                    // frame.
                    GamePadState gamePadState = GamePad.GetState(p);
                    if (!dpadFlag && !Game1.gameMessage)
                    {
                        // Moving needs the stick past 0.5, but the release check at the end of
                        // Update treats exactly 0.5 as held. A stick resting at exactly 0.5
                        // therefore blocks the latch without moving the highlight.
                        if (gamePadState.DPad.Down == ButtonState.Pressed || gamePadState.ThumbSticks.Left.Y < -.5)
                        {
                            dpadFlag = true;
                            switch (selected)
                            {
                                // For example, Down from 3 wraps to 1, and Up from 1 wraps to 3.
                                case 1: selected = 2;
                                    break;
                                case 2: selected = 3;
                                    break;
                                case 3: selected = 1;
                                    break;
                            }
                        }
                        else if (gamePadState.DPad.Up == ButtonState.Pressed || gamePadState.ThumbSticks.Left.Y > .5)
                        {
                            dpadFlag = true;
                            switch (selected)
                            {
                                case 1: selected = 3;
                                    break;
                                case 2: selected = 1;
                                    break;
                                case 3: selected = 2;
                                    break;
                            }
                        }
                    }

                    // A acts only while pressFlag is clear, that is once every listed pad has let
                    // A go since the menu opened, so an A still held from play does not choose.
                    if (gamePadState.Buttons.A == ButtonState.Pressed && !pressFlag)
                    {
                        pressFlag = true;
                        Enabled = false;
                        Visible = false;

                        Help help;
                        Menu menu;
                        // The cast throws InvalidCastException if the component at index 17 is not
                        // a Game1.
                        Game1 play = (Game1)Game.Components[17];


                        // The message is cleared before the switch, so it is dismissed whichever
                        // option is chosen.
                        Game1.gameMessage = false;

                        switch (selected)
                        {
                            // Option 1 is CONTINUE while paused and RETRY otherwise.
                            // A retry re-runs Initialize before MakeReady so the round starts
                            // over.
                            case 1:
                                if (Game1.gameState == Game1.GameState.paused)
                                {
                                    play.MakeReady();
                                }
                                else
                                {
                                    play.Initialize();
                                    play.MakeReady();
                                }
                                break;
                            case 2:
                                // High scores are saved only when leaving a paused campaign or
                                // survival game.
                                if ((Game1.gameMode == Game1.GameMode.campaign || Game1.gameMode == Game1.GameMode.survival) && Game1.gameState == Game1.GameState.paused)
                                    Game1.SaveHighScores();

                                // Removing the game component ends the match. gameState is set
                                // back to playing and the music stops before the main Menu at
                                // index 0 is made ready.
                                Game.Components.Remove(play);
                                Game1.gameState = Game1.GameState.playing;
                                MediaPlayer.Stop();

                                menu = (Menu)Game.Components[0];
                                menu.MakeReady();
                                break;
                            case 3:

                                // The game component is hidden but stays enabled and registered.
                                // Setting Help.backToGame lets Help find its way back, and this
                                // menu stays hidden meanwhile.
                                play.Visible = false;
                                Help.backToGame = true;

                                help = (Help)Game.Components[4];
                                help.Enabled = true;
                                help.Visible = true;

                                break;
                        }
                    }
                    else if (gamePadState.Buttons.Start == ButtonState.Pressed && !startFlag && Game1.gameState == Game1.GameState.paused)
                    {
                        this.Enabled = false;
                        this.Visible = false;
                        Game1 play = (Game1)Game.Components[17];

                        play.MakeReady();

                    }
                }

                // These start true and become false if any listed pad is holding the control. Each
                // latch is cleared only once no listed pad holds its control.
                bool newPress = true;
                bool startPress = true;
                bool dpadPress = true;

                foreach (PlayerIndex p in playerIndices)
                {
                    GamePadState gamePadState = GamePad.GetState(p);

                    if (gamePadState.Buttons.Start == ButtonState.Pressed)
                        startPress = false;

                    if (gamePadState.Buttons.A == ButtonState.Pressed)
                        newPress = false;

                    if (gamePadState.DPad.Up == ButtonState.Pressed
                        || gamePadState.DPad.Down == ButtonState.Pressed
                        || gamePadState.ThumbSticks.Left.Y >= .5
                        || gamePadState.ThumbSticks.Left.Y <= -.5)
                        dpadPress = false;

                }

                // For example, with two listed pads where one still holds A, newPress is false.
                // pressFlag then keeps its value, and A cannot choose until both pads let go.
                if (newPress)
                    pressFlag = false;

                if (startPress)
                    startFlag = false;

                if (dpadPress)
                    dpadFlag = false;


                base.Update(gameTime);
            }
        }
    }
}
