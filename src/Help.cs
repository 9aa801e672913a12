/*
 * Shows a help image over the whole screen and waits for B. Leaving depends on backToGame: false
 * returns to Menu, and true makes the Game1 component visible again and readies SmallMenu.
 * MakeReady enables and shows the screen and resets that flag.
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
    public class Help : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        SpriteFont spFont;
        SpriteFont spFont2;
        Texture2D backgroundTexture;
        
        /// <summary>
        /// Read only when B is pressed. MakeReady resets it to false, so a caller that wants the
        /// in-game return path must set it to true after calling MakeReady.
        /// </summary>
        internal static bool backToGame = false;

        public Help(Game game)
            : base(game)
        {
        }
        public override void Draw(GameTime gameTime)
        {
            
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, Game1.screenWidth, Game1.screenHeight), Color.White);
            
            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager cont = Game.Content;
            spFont = cont.Load<SpriteFont>("OptionsHeading");
            spFont2 = cont.Load<SpriteFont>("InGame2");
            backgroundTexture = cont.Load<Texture2D>("Images/helpImage");

            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        public override void Update(GameTime gameTime)
        {

            GamePadState gamePad = GamePad.GetState(Game1.player);
            if (gamePad.Buttons.B == ButtonState.Pressed) 
            { 
                // The screen is disabled and hidden before the next screen is readied, so it stops
                // drawing and reading input from the next frame on.
                this.Enabled = false; 
                this.Visible = false;
                if (!backToGame)
                {
                    Menu menu = (Menu)Game.Components[0];
                    menu.MakeReady();
                }
                else
                {
                    // Components[17] is cast to Game1 and made visible before SmallMenu at
                    // Components[1] is readied. Both indices depend on the order in which
                    // components were added.
                    Game1 game = (Game1)Game.Components[17];
                    game.Visible = true;

                    SmallMenu gameMenu = (SmallMenu)Game.Components[1];
                    gameMenu.MakeReady();
                }
            }
            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            backToGame = false;
            this.Enabled = true;
            this.Visible = true;
        }
    }
}
