/*
 * Runs the lobby screen where up to four gamepads mark themselves ready before a battle or
 * survival round. Update polls all four pads each frame and toggles a per-pad ready flag on each
 * fresh A press, keeping numberReady in step with those flags. Once enough players are ready,
 * Start adds and launches a new Game1 component, while B hands over to the Battle or Survival
 * screen instead. Draw only reads the shared names and ready flags to paint the 2x2 player grid.
 * MakeReady must run each time the lobby is shown, because it resets the flags, the count and the
 * A latches that Update relies on.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using XInput = Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;


namespace ArchRobo
{
    public class PlayersDetect : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Texture2D titleTexture, survivalHeader, controllerReady, controllerWaiting, instructions, battleHeader;
        SpriteFont spFont, spFont2;

        /// <summary>
        /// Internal static, so every instance and other types in the assembly share them; each
        /// starts as a slot label and is overwritten by the pad's gamertag while a gamer is signed
        /// in on that pad.
        /// </summary>
        internal static string gamer1Name = "P1", gamer2Name = "P2", gamer3Name = "P3", gamer4Name = "P4";
        /// <summary>
        /// One ready flag per pad; Update toggles them one at a time and MakeReady clears all four
        /// together.
        /// </summary>
        internal static bool gamer1Ready = false, gamer2Ready = false, gamer3Ready = false, gamer4Ready = false;
        /// <summary>
        /// Per-pad A-button latches, index 0 to 3 matching PlayerIndex.One to Four: set when an A
        /// press is handled and cleared only when that pad reports A released, so holding A toggles
        /// readiness once rather than every frame.
        /// </summary>
        static bool[] pressFlags;
        /// <summary>
        /// Count of ready flags that are true; each toggle moves it by exactly one, and MakeReady
        /// zeroes it along with the flags so the two stay in step.
        /// </summary>
        int numberReady = 0; 

        public PlayersDetect(Game game)
            : base(game)
        {
            // pressFlags is static, so every new instance replaces the shared array with four
            // cleared latches.
            pressFlags = new bool[4];
        }



        public override void  Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(0, 0, 0, 255));

            // NonPremultiplied blending draws the textures with straight alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Six 512-pixel tiles of the stars texture in a 3x2 grid span 1536x1024, more than the
            // 1280x720 back buffer set by ScreenManager, so the right and bottom tiles are partly
            // off screen.
            Rectangle r1 = new Rectangle(0, 0, 512, 512);
            Rectangle r2 = new Rectangle(512, 0, 512, 512);
            Rectangle r3 = new Rectangle(1024, 0, 512, 512);
            Rectangle r4 = new Rectangle(0, 512, 512, 512);
            Rectangle r5 = new Rectangle(512, 512, 512, 512);
            Rectangle r6 = new Rectangle(1024, 512, 512, 512);

            spriteBatch.Draw(titleTexture, r1, Color.White);
            spriteBatch.Draw(titleTexture, r2, Color.White);
            spriteBatch.Draw(titleTexture, r3, Color.White);
            spriteBatch.Draw(titleTexture, r4, Color.White);
            spriteBatch.Draw(titleTexture, r5, Color.White);
            spriteBatch.Draw(titleTexture, r6, Color.White);

            Rectangle r7 = new Rectangle(360, 70, 551, 48);

            
            
            // Level numbers below -20 mean battle mode, the same test Update uses to require two
            // ready players; any other value shows the survival header.
            if (Game1.levelNumber < -20)
            {
                spriteBatch.Draw(battleHeader, new Rectangle(420, 70, 455, 48), new Color(255, 255, 255, 255));
                spriteBatch.DrawString(spFont2, "(Needs 2 or more players)", new Vector2(470, 120), new Color(255, 255, 255, 255));
            }
            else
                spriteBatch.Draw(survivalHeader, new Rectangle(360, 70, 551, 48), new Color(255, 255, 255, 255));

            // Each pad's slot shows the ready or waiting image at a fixed spot in a 2x2 grid: pads
            // 1 and 2 on the top row at y 215, pads 3 and 4 below at y 415, left column at x 390
            // and right at x 710.
            if (gamer1Ready)
            {
                spriteBatch.Draw(controllerReady, new Rectangle(390, 215, 203, 108), new Color(255, 255, 255, 255));
            }
            else
            {
                spriteBatch.Draw(controllerWaiting, new Rectangle(390, 215, 203, 108), new Color(255, 255, 255, 255));
            }
            if (gamer2Ready)
            {
                spriteBatch.Draw(controllerReady, new Rectangle(710, 215, 203, 108), new Color(255, 255, 255, 255));
            }
            else
            {
                spriteBatch.Draw(controllerWaiting, new Rectangle(710, 215, 203, 108), new Color(255, 255, 255, 255));
            }
            if (gamer3Ready)
            {
                spriteBatch.Draw(controllerReady, new Rectangle(390, 415, 203, 108), new Color(255, 255, 255, 255));
            }
            else
            {
                spriteBatch.Draw(controllerWaiting, new Rectangle(390, 415, 203, 108), new Color(255, 255, 255, 255));
            }
            if (gamer4Ready)
            {
                spriteBatch.Draw(controllerReady, new Rectangle(710, 415, 203, 108), new Color(255, 255, 255, 255));
            }
            else
            {
                spriteBatch.Draw(controllerWaiting, new Rectangle(710, 415, 203, 108), new Color(255, 255, 255, 255));
            }

            // Each name sits 45 pixels above its slot image and 20 pixels right of the slot's left
            // edge.
            spriteBatch.DrawString(spFont, gamer1Name, new Vector2(410, 170), new Color(255, 255, 255, 255));
            spriteBatch.DrawString(spFont, gamer2Name, new Vector2(730, 170), new Color(255, 255, 255, 255));
            spriteBatch.DrawString(spFont, gamer3Name, new Vector2(410, 370), new Color(255, 255, 255, 255));
            spriteBatch.DrawString(spFont, gamer4Name, new Vector2(730, 370), new Color(255, 255, 255, 255));

            Rectangle r8 = new Rectangle(250, 600, 791, 48);

            spriteBatch.Draw(instructions, r8, Color.White);
            

            spriteBatch.End();


            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);


            ContentManager contentManager = Game.Content;

            titleTexture = contentManager.Load<Texture2D>("Images\\stars");
            controllerReady = contentManager.Load<Texture2D>("Images\\controllerReady");
            controllerWaiting = contentManager.Load<Texture2D>("Images\\controllerWaiting");
            instructions = contentManager.Load<Texture2D>("Images\\instructions");

            titleTexture = contentManager.Load<Texture2D>("Images\\stars");
            survivalHeader = contentManager.Load<Texture2D>("Images\\survivalHeader");
            battleHeader = contentManager.Load<Texture2D>("Images\\battleHeader");

            spFont = contentManager.Load<SpriteFont>("Arial");
            spFont2 = contentManager.Load<SpriteFont>("ArialMedium");

            base.LoadContent();
        }


        public override void Initialize()
        {
            base.Initialize();
        }
        #region Storage Functions
        /// <summary>
        /// Completes the storage selector call this result belongs to and stores the chosen device
        /// in the static ScreenManager.StorageDevice, where other screens can reach it.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            // Get the selected storage device.
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
           
        }

        #endregion 

        public override void Update(GameTime gameTime)
        {
            // While the Guide overlay is open no pad is read and no state changes, so presses
            // meant for the Guide cannot toggle readiness; base.Update still runs.
            if (!Guide.IsVisible)
            {
                // Get states of the gamepads
                GamePadState remoteControlState = GamePad.GetState(PlayerIndex.One);
                GamePadState remoteControlState2 = GamePad.GetState(PlayerIndex.Two);
                GamePadState remoteControlState3 = GamePad.GetState(PlayerIndex.Three);
                GamePadState remoteControlState4 = GamePad.GetState(PlayerIndex.Four);

                SignedInGamer sigIGamer1 = null;
                SignedInGamer sigIGamer2 = null;
                SignedInGamer sigIGamer3 = null;
                SignedInGamer sigIGamer4 = null;

                // When a lookup gives null the name is left as it was, so a gamer who signs out
                // keeps their last gamertag on screen until another gamer signs in on that pad.
                sigIGamer1 = Gamer.SignedInGamers[PlayerIndex.One];
                sigIGamer2 = Gamer.SignedInGamers[PlayerIndex.Two];
                sigIGamer3 = Gamer.SignedInGamers[PlayerIndex.Three];
                sigIGamer4 = Gamer.SignedInGamers[PlayerIndex.Four];

                if (sigIGamer1 != null)
                    gamer1Name = sigIGamer1.Gamertag;
                if (sigIGamer2 != null)
                    gamer2Name = sigIGamer2.Gamertag;
                if (sigIGamer3 != null)
                    gamer3Name = sigIGamer3.Gamertag;
                if (sigIGamer4 != null)
                    gamer4Name = sigIGamer4.Gamertag;

                // Get states of the gamepad inputs
                if (remoteControlState.Buttons.A == ButtonState.Pressed && !(pressFlags[0]))
                {
                    // A counts only on the frame it goes down. Example: pad 1 holds A for three
                    // frames, so frame one sets gamer1Ready and numberReady goes from 0 to 1,
                    // frames two and three are skipped by the latch, and only a new press after a
                    // release sets it back to false and 1 to 0.
                    pressFlags[0] = true;
                    if (!gamer1Ready)
                    {
                        gamer1Ready = true;
                        numberReady++;

                    }
                    else
                    {
                        gamer1Ready = false;
                        numberReady--;
                    }
                }

                // Pads 2 to 4 repeat the same latch-and-toggle, each with its own ready flag and
                // latch index.
                if (remoteControlState2.Buttons.A == ButtonState.Pressed && !pressFlags[1])
                {
                    pressFlags[1] = true;
                    if (!gamer2Ready)
                    {
                        gamer2Ready = true;
                        numberReady++;
                    }
                    else
                    {
                        gamer2Ready = false;
                        numberReady--;
                    }
                }

                if (remoteControlState3.Buttons.A == ButtonState.Pressed && !pressFlags[2])
                {
                    pressFlags[2] = true;
                    if (!gamer3Ready)
                    {
                        gamer3Ready = true;
                        numberReady++;
                    }
                    else
                    {
                        gamer3Ready = false;
                        numberReady--;
                    }
                }

                if (remoteControlState4.Buttons.A == ButtonState.Pressed && !pressFlags[3])
                {
                    pressFlags[3] = true;
                    if (!gamer4Ready)
                    {
                        gamer4Ready = true;
                        numberReady++;
                    }
                    else
                    {
                        gamer4Ready = false;
                        numberReady--;
                    }
                }


                // B on any pad leaves the lobby without starting: it hides and disables this
                // screen, then calls MakeReady on Battle when levelNumber is 0 or more or below
                // -20, and on Survival for -20 to -1.
                if (remoteControlState.Buttons.B == ButtonState.Pressed || remoteControlState2.Buttons.B == ButtonState.Pressed || remoteControlState3.Buttons.B == ButtonState.Pressed || remoteControlState4.Buttons.B == ButtonState.Pressed)
                {
                    this.Enabled = false;
                    this.Visible = false;
                    if (Game1.levelNumber >= 0 || Game1.levelNumber < -20)
                    {
                        Battle b = (Battle)this.Game.Components[13];
                        b.MakeReady();
                    }
                    else
                    {
                        Survival s2 = (Survival)this.Game.Components[10];
                        s2.MakeReady();
                    }
                
               
                }


                // Battle levels below -20 need at least two ready players and levels -20 to -1
                // need at least one; for 0 and above start stays false, so Start never launches
                // from here. Example: levelNumber -25 with only pad 3 ready gives numberReady 1,
                // which is not enough.
                bool start = false;
                if (Game1.levelNumber < -20)
                {
                    if (numberReady >= 2)
                        start = true;
                }
                else
                {
                    if (Game1.levelNumber < 0 && Game1.levelNumber >= -20)
                        if (numberReady >= 1)
                            start = true;
                }
                // Start is ignored while any A latch is set, including the ones MakeReady sets, so
                // a lingering A press blocks launching until every A is released. It is also
                // ignored once a B has left the lobby this frame.
                if (Enabled && !pressFlags[0] && !pressFlags[1] && !pressFlags[2] && !pressFlags[3])
                {
                    // Start on any pad launches, including a pad whose player is not marked ready.
                    if (start && (remoteControlState.Buttons.Start == ButtonState.Pressed || remoteControlState2.Buttons.Start == ButtonState.Pressed || remoteControlState3.Buttons.Start == ButtonState.Pressed || remoteControlState4.Buttons.Start == ButtonState.Pressed))
                    {
                        this.Enabled = false;
                        this.Visible = false;
                        // Each launch adds a fresh Game1 component with DrawOrder 1 before calling
                        // its MakeReady; the local named Game hides the inherited Game property in
                        // this block, which is why this.Game is written out.
                        Game1 Game = new Game1(this.Game);
                        Game.DrawOrder = 1;
                        this.Game.Components.Add(Game);
                        Game.MakeReady();

                    }
                }

                // Latches clear only here, at the end, so a press handled this frame stays latched
                // until a later frame reads that pad's A as released.
                if (remoteControlState.Buttons.A == ButtonState.Released)
                    pressFlags[0] = false;
                if (remoteControlState2.Buttons.A == ButtonState.Released)
                    pressFlags[1] = false;
                if (remoteControlState3.Buttons.A == ButtonState.Released)
                    pressFlags[2] = false;
                if (remoteControlState4.Buttons.A == ButtonState.Released)
                    pressFlags[3] = false;
                    
            }

            base.Update(gameTime);
        }
        internal void MakeReady()
        {
            // Setting every latch means an A still held from the screen that opened the lobby
            // cannot toggle readiness; each pad must release A first.
            this.Enabled = true;
            this.Visible = true;
            pressFlags[0] = true;
            pressFlags[1] = true;
            pressFlags[2] = true;
            pressFlags[3] = true;
            // The count and all four flags are reset together, so numberReady matches the
            // all-false flags.
            numberReady = 0;

            GamePadState remoteControlState = GamePad.GetState(PlayerIndex.One);
            GamePadState remoteControlState2 = GamePad.GetState(PlayerIndex.Two);
            GamePadState remoteControlState3 = GamePad.GetState(PlayerIndex.Three);
            GamePadState remoteControlState4 = GamePad.GetState(PlayerIndex.Four);

            SignedInGamer sigIGamer1 = null;
            SignedInGamer sigIGamer2 = null;
            SignedInGamer sigIGamer3 = null;
            SignedInGamer sigIGamer4 = null;

            sigIGamer1 = Gamer.SignedInGamers[PlayerIndex.One];
            sigIGamer2 = Gamer.SignedInGamers[PlayerIndex.Two];
            sigIGamer3 = Gamer.SignedInGamers[PlayerIndex.Three];
            sigIGamer4 = Gamer.SignedInGamers[PlayerIndex.Four];

            gamer1Ready = false;
            gamer2Ready = false;
            gamer3Ready = false;
            gamer4Ready = false;

            // Names are refreshed here so the first frame drawn after MakeReady shows current
            // gamertags without waiting for Update.
            if (sigIGamer1 != null)
                gamer1Name = sigIGamer1.Gamertag;
            if (sigIGamer2 != null)
                gamer2Name = sigIGamer2.Gamertag;
            if (sigIGamer3 != null)
                gamer3Name = sigIGamer3.Gamertag;
            if (sigIGamer4 != null)
                gamer4Name = sigIGamer4.Gamertag;
            
        }
      
    }
}
