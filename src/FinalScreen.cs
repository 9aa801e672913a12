/*
 * Shows the end-of-campaign screen: a full-screen background, the total score from
 * Game1.totalScore(), and lines reporting whether the extra lives and all powerups were found,
 * tinted green or pink. MakeReady enables and shows it and clears fading. Pressing B in Update
 * hides it and hands control to Menu or Menu2, depending on the shared backToMain flag.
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
    public class FinalScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        SpriteFont spFont;
        SpriteFont spFont2;
        Texture2D backgroundTexture;
        /// <summary>
        /// When true, B returns to Menu at Components[0]; when false, to Menu2 at Components[7].
        /// Menu2 sets it to false before opening this screen from its Summary item.
        /// </summary>
        internal static bool backToMain = false;

        /// <summary>
        /// While true, Draw gives theAlpha to every color it uses, so background and text fade
        /// together. MakeReady resets it to false.
        /// </summary>
        internal static bool fading = false;
        internal static byte theAlpha = 255;

        public FinalScreen(Game game)
            : base(game)
        {
        }
        public override void Draw(GameTime gameTime)
        {
            Color white = Color.Silver;
            Color green = Color.LightGreen;
            Color red = Color.HotPink;
            Color whiteBack = Color.White;
            // Only the alpha byte changes, so each tint keeps its hue. The NonPremultiplied blend
            // below treats these as straight-alpha colors, so a theAlpha of 128 draws everything
            // at about half opacity.
            if (fading) { whiteBack.A = theAlpha; white.A = theAlpha; green.A = theAlpha; red.A = theAlpha; }

            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, Game1.screenWidth, Game1.screenHeight), whiteBack);
            spriteBatch.DrawString(spFont, "CONGRATS! YOU'VE FINISHED \nTHE CAMPAIGN!", new Vector2(440, 50), white);

            spriteBatch.DrawString(spFont2, "You've proven yourself to be the \nultimate ArchRobo! \n" + "Your game score is: " + Game1.totalScore(), new Vector2(320, 180), whiteBack);
            if (Game1.extraLives)
            {
                spriteBatch.DrawString(spFont2, "You've found the extra lives!", new Vector2(320, 324), green);
            }
            else
            {
                spriteBatch.DrawString(spFont2, "You did not find the extra lives!", new Vector2(320, 324), red);
            }
            // The "all powerups" line needs exactly 8 entries in Game1.powerUps. Any other count,
            // higher ones included, shows the pink message.
            if (Game1.powerUps.Count == 8)
            {
                spriteBatch.DrawString(spFont2, "You've found all the powerups!", new Vector2(320, 360), green);
            }
            else
            {
                spriteBatch.DrawString(spFont2, "You did not find all the powerups!", new Vector2(320, 360), red);
            }
            spriteBatch.DrawString(spFont2, "Try to improve your score by replaying \nprevious levels. To play any of the \nlevels, go to Options, then Load Level.", new Vector2(320, 432), whiteBack);
            spriteBatch.DrawString(spFont2, "You've unlocked 'Music' \nin Options.", new Vector2(320, 576), green);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager cont = Game.Content;
            spFont = cont.Load<SpriteFont>("InGame3");
            spFont2 = cont.Load<SpriteFont>("InGame3");
            backgroundTexture = cont.Load<Texture2D>("Images/optionsBackground");

            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        public override void Update(GameTime gameTime)
        {

            GamePadState gamePad = GamePad.GetState(Game1.player);
            // Disables and hides this screen before readying the next one. Each target is fetched
            // by a fixed index into Game.Components, so the casts rely on the components being
            // added in that order.
            if (gamePad.Buttons.B == ButtonState.Pressed) { this.Enabled = false; this.Visible = false; if (backToMain) { Menu menu = (Menu)Game.Components[0]; menu.MakeReady(); } else { Menu2 gameMenu = (Menu2)Game.Components[7]; gameMenu.MakeReady(); } }
            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            this.Enabled = true;
            this.Visible = true;

            fading = false;


        }
    }
}
