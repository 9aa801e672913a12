/*
 * Shows a fixed credits page of names and roles over a full-screen background image. Update
 * watches only the B button on the pad chosen as Game1.player. When B is pressed, the page
 * disables and hides itself and passes control to the Menu2 component at index 7 by calling its
 * MakeReady. Calling MakeReady on this component shows the page again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;


namespace ArchRobo
{
    public class Credits : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont;
        SpriteFont spFont2;

        Texture2D backgroundTexture;

        public Credits(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            // The screen is cleared to black first, so any area the 1280x720 background does not
            // cover shows as black.
            base.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Rectangle destRectangle = new Rectangle(0, 0, 1280, 720);
            spriteBatch.Draw(backgroundTexture, destRectangle, Color.White);

            // Positions are fixed pixel coordinates for a 1280x720 layout; headings use the green
            // (155, 211, 47) and role lines the grey (183, 183, 183).
            spriteBatch.DrawString(spFont, "Credits", new Vector2(560, 50), Color.Silver);

            spriteBatch.DrawString(spFont2, "Alex Morgan", new Vector2(520,170), new Color(155,211,47));
            spriteBatch.DrawString(spFont2, "Programming, Music and Game Design", new Vector2(350, 200), new Color(183, 183, 183));

            spriteBatch.DrawString(spFont2, "Sam Rivera", new Vector2(520, 250), new Color(155, 211, 47));
            spriteBatch.DrawString(spFont2, "Lead Artist and Animator", new Vector2(430, 280), new Color(183, 183, 183));
            spriteBatch.DrawString(spFont2, "http://www.artist-portfolio.example", new Vector2(430, 310), new Color(183, 183, 183));


            spriteBatch.DrawString(spFont2, "Chris Dalton", new Vector2(520, 360), new Color(155, 211, 47));
            spriteBatch.DrawString(spFont2, "Level Art, Menu Art and Extra Design", new Vector2(360, 390), new Color(183, 183, 183));
            spriteBatch.DrawString(spFont2, "http://www.studio-games.example", new Vector2(370, 420), new Color(183, 183, 183));

            spriteBatch.DrawString(spFont2, "Pat Kimura", new Vector2(550, 470), new Color(155, 211, 47));
            spriteBatch.DrawString(spFont2, "Explosion Art", new Vector2(530, 500), new Color(183, 183, 183));


            spriteBatch.DrawString(spFont2, "Soundsnap", new Vector2(540, 550), new Color(155, 211, 47));
            spriteBatch.DrawString(spFont2, "Sound Effects", new Vector2(530, 580), new Color(183, 183, 183));
            spriteBatch.DrawString(spFont2, "http://www.soundsnap.com", new Vector2(410, 610), new Color(183, 183, 183));

            spriteBatch.End();
            base.Draw(gameTime);
        }


        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager content = Game.Content;
            spFont = content.Load<SpriteFont>("OptionsHeading");
            spFont2 = content.Load<SpriteFont>("InGame2");

            backgroundTexture = content.Load<Texture2D>("Images/optionsBackground");
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {

            // This reacts to B being held, not to a fresh press, so the check passes on every
            // frame the button is down while this component is enabled.
            if (GamePad.GetState(Game1.player).Buttons.B == ButtonState.Pressed)
            {
                Enabled = false;
                Visible = false;
                // Index 7 must hold a Menu2, otherwise the cast throws; MakeReady on it returns
                // control to that menu.
                Menu2 optionsMenu = (Menu2)Game.Components[7];
                optionsMenu.MakeReady();
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Enables and shows the page; Update begins reading B from the next enabled frame.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
            
        }
    }
}
