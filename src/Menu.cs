/*
 * Runs the title menu as an XNA drawable component. Update reads the gamepad of Game1.player and
 * moves a numbered highlight through a two-row grid of entries. When A is pressed, Update hands
 * control to another component by disabling and hiding this one and calling that component's
 * MakeReady. Draw renders the same entries and colours the highlighted one hot pink. Starting a
 * new campaign over existing progress first switches both methods into a yes/no confirmation state
 * held in overwrite and selected2. After each MakeReady, the first Update that finds a connected
 * storage device loads options and may start the menu song; until then Update keeps asking for a
 * device.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace ArchRobo
{
    /// <summary>
    /// Entries are identified by fixed numbers that Draw and Update share: 1 Continue Campaign, 2
    /// New Campaign, 3 Co-op Survival, 4 Multiplayer Battle, 5 Options, 6 Help, 7 Buy Game, 8 Quit.
    /// The top row is 1, 3, 5, 7 and the bottom row is 2, 4, 6, 8. Entry 7 appears only in trial
    /// mode, and there entry 4 is drawn gray.
    /// </summary>
    public class Menu : DrawableGameComponent
    {

        /// <summary>
        /// Static and internal, so code outside this class can reach the same song. Update plays it
        /// only when music is enabled in Options and the media player is stopped.
        /// </summary>
        internal static Song menuSong;

        /// <summary>
        /// False until options have been loaded since the last MakeReady. MakeReady clears it, so
        /// each return to the menu reloads options and may restart the song.
        /// </summary>
        bool loadOptionsDone = false;

        //sprites and stuff
        private static Texture2D blackTexture;
        /// <summary>
        /// Static like blackTexture, so the load in LoadContent replaces one shared reference for
        /// every Menu instance.
        /// </summary>
        private static Texture2D whiteTexture;
        /// <summary>
        /// Full-screen background shown while the main entries are visible.
        /// </summary>
        private Texture2D titleTexture;
        /// <summary>
        /// Background shown instead of titleTexture while the erase-progress confirmation is up.
        /// </summary>
        private Texture2D titleTexture2;
        /// <summary>
        /// Panel drawn behind the confirmation text; Draw stretches it 60 pixels taller than the
        /// texture.
        /// </summary>
        private Texture2D backing;
        /// <summary>
        /// Drawn last in every frame, so it sits above both backgrounds and the confirmation panel.
        /// </summary>
        private Texture2D logo;

        /// <summary>
        /// Created in LoadContent, so Draw must not run before LoadContent has.
        /// </summary>
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Font for the main menu entries; loaded from the asset InGame2.
        /// </summary>
        private SpriteFont spFont;
        /// <summary>
        /// Font for the confirmation title, warning and Yes/No choices; loaded from the asset
        /// InGame3.
        /// </summary>
        private SpriteFont spFont2;


        //variable to keep track of the selection in the menu
        private int selected = 2;
        /// <summary>
        /// Set when a direction is acted on and cleared only once the pad returns to neutral. This
        /// makes a held direction move the highlight one step, not one step per frame.
        /// </summary>
        private bool dpadFlag = false;
        /// <summary>
        /// Highlight inside the confirmation: 1 is Yes and 2 is No. MakeReady resets it to 1, but
        /// opening the prompt does not. After choosing No, the next prompt therefore opens on No.
        /// </summary>
        private int selected2 = 1;

        /// <summary>
        /// True while the erase-progress confirmation is showing. It swaps the background and hides
        /// the main entries. Up and down then toggle selected2, left and right do nothing, and A
        /// goes to the confirmation switch instead of the main one.
        /// </summary>
        private bool overwrite = false;

        //bool flag to avoid pressing held down while clicking on menu option
        private bool pressFlag = false;

        public Menu(Game game)
            : base(game)
        {
            
        }

        /// <summary>
        /// Draws in a fixed 1280 by 720 coordinate space inside one sprite batch: background first,
        /// then either the main entries or the confirmation box, then the logo. Because drawing is
        /// in that order, later items overlap earlier ones.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // NonPremultiplied blending treats texture and text colours as straight,
            // unpremultiplied alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //draw the titleScreen
            Rectangle tempRect = new Rectangle(0, 0, 1280, 720);
            // The confirmation uses its own background, so the title art is never visible behind
            // the prompt.
            if (!overwrite)
                spriteBatch.Draw(titleTexture, tempRect, Color.White);
            else
                spriteBatch.Draw(titleTexture2, tempRect, Color.White);

            // Every label starts white. Only the one matching selected, or selected2 during the
            // confirmation, is recoloured below, so at most one label per state is highlighted.
            Color clr1 = Color.White, clr2 = Color.White, clr3 = Color.White, clr4 = Color.White, clr5 = Color.White, clr6 = Color.White, clr7 = Color.White, clr8 = Color.White, clrA = Color.White, clrB = Color.White;
            //flash the selected strings
            switch (selected)
            {
                case 1: //Continue Campaign
                    clr1 = Color.HotPink;
                    break;
                case 2: //New Campaign
                    clr2 = Color.HotPink;
                    break;
                case 3: //Co-op Survival
                    clr3 = Color.HotPink;
                    break;
                case 4: //Multiplayer Battle
                    clr4 = Color.HotPink;
                    break;
                case 5: //Options
                    clr5 = Color.HotPink;
                    break;
                case 6: //Help
                    clr6 = Color.HotPink;
                    break;
                case 7: //Buy Game
                    clr7 = Color.HotPink;
                    break;
                case 8: //Quit
                    clr8 = Color.HotPink;
                    break;
            }

            // The main entries and the confirmation are exclusive. Only one set of labels is drawn
            // in a frame, matching how Update routes input.
            if(!overwrite)
            {
                // Outside trial mode there is no Buy Game entry and Quit sits alone at x 970. In
                // trial mode the first column shifts 5 pixels left and Buy Game takes the top of
                // the last column. Multiplayer Battle is always gray there, because the trial
                // navigation in Update has no move that lands on 4.
                if (!Guide.IsTrialMode)
                {
                    // Continue is drawn only when progress beyond level 1 exists. Update moves the
                    // highlight off entry 1 when maxLevel is exactly 1, so the hidden label is not
                    // left highlighted.
                    if (Game1.maxLevel > 1)
                        spriteBatch.DrawString(spFont, "Continue Campaign", new Vector2(204, 550), clr1);
                    spriteBatch.DrawString(spFont, "New Campaign", new Vector2(210, 615), clr2);
                    spriteBatch.DrawString(spFont, "Co-op Survival", new Vector2(510, 550), clr3);
                    spriteBatch.DrawString(spFont, "Multiplayer Battle", new Vector2(500, 615), clr4);
                    spriteBatch.DrawString(spFont, "Options", new Vector2(800, 550), clr5);
                    spriteBatch.DrawString(spFont, "Help", new Vector2(800, 615), clr6);
                    spriteBatch.DrawString(spFont, "Quit", new Vector2(970, 615), clr8);
                }
                else
                {
                    if (Game1.maxLevel > 1)
                        spriteBatch.DrawString(spFont, "Continue Campaign", new Vector2(199, 550), clr1);
                    spriteBatch.DrawString(spFont, "New Campaign", new Vector2(205, 615), clr2);
                    spriteBatch.DrawString(spFont, "Co-op Survival", new Vector2(510, 550), clr3);
                    spriteBatch.DrawString(spFont, "Multiplayer Battle", new Vector2(500, 615), Color.Gray);
                    spriteBatch.DrawString(spFont, "Options", new Vector2(800, 550), clr5);
                    spriteBatch.DrawString(spFont, "Help", new Vector2(800, 615), clr6);
                    spriteBatch.DrawString(spFont, "Buy Game", new Vector2(950, 550), clr7);
                    spriteBatch.DrawString(spFont, "Quit", new Vector2(950, 615), clr8);
                }
            }
            else
            {
                // The panel height is increased by 60 so the two-line warning and the Yes/No pair
                // fit inside it.
                spriteBatch.Draw(backing, new Rectangle(320, 355, backing.Width, backing.Height + 60), Color.White);
                spriteBatch.DrawString(spFont2, "Start New Campaign", new Vector2(520, 380), new Color(118,170,62));
                spriteBatch.DrawString(spFont2, "This will erase your progress,\ndo you wish to continue?", new Vector2(460, 440), Color.White);

                // Only the two confirmation labels take part here; the main-menu colours set above
                // are unused in this state.
                switch (selected2)
                {
                    case 1://new campaign
                        clrA = Color.HotPink;
                        break;
                    case 2:
                        clrB = Color.HotPink;
                        break;
                }

                spriteBatch.DrawString(spFont2, "Yes", new Vector2(600, 524), clrA);
                spriteBatch.DrawString(spFont2, "No", new Vector2(600, 564), clrB);
            }

            // The logo rectangle is fixed and does not depend on overwrite, so the logo appears on
            // both screens.
            Rectangle tmpRect = new Rectangle(594, 195, 130, 50);
            spriteBatch.Draw(logo, tmpRect, Color.White);


            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Creates the sprite batch and loads, by asset name through the game's content manager,
        /// every asset that Draw and Update use. base.LoadContent is called last.
        /// </summary>
        protected override void LoadContent()
        {
            // Declare earlier and store as a field...
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Capture the content manager as a convenience...
            ContentManager content = Game.Content;
            // Load the textures...   
            whiteTexture = content.Load<Texture2D>("Images\\whitepixel");
            blackTexture = content.Load<Texture2D>("Images\\blackpixel");
            //title texture
            titleTexture = content.Load<Texture2D>("Images\\archroboBackground");
            backing = content.Load<Texture2D>("Images\\menuBacking");
            titleTexture2 = content.Load<Texture2D>("Images\\survivalBattleBackground");
            logo = content.Load<Texture2D>("Images\\SOLLENEX logo");
            //load the menu song
            menuSong = content.Load<Song>("Songs\\robomenu");
            // InGame2 draws the main entries and InGame3 draws the confirmation box.
            spFont = content.Load<SpriteFont>("InGame2");
            spFont2 = content.Load<SpriteFont>("InGame3");

            // Make sure you call base.LoadContent()...
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Completion callback for the storage selector started in Update. It stores the chosen
        /// device in ScreenManager.StorageDevice, where the next Update checks for null and
        /// connection before loading options.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// While the system guide is visible, only base.Update runs, so menu input pauses while the
        /// storage selector, marketplace or sign-in guide is open. Otherwise the steps run in
        /// order: storage and options, direction navigation, the A button, then the B button.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!Guide.IsVisible)
            {
                // This block runs once per MakeReady. Options are read only through a connected
                // storage device.
                if (!loadOptionsDone)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        // Options must be loaded before the music check below reads Options.music
                        // and Options.musicVolume.
                        Options.loadOptions();

                        // The Stopped check keeps a song that is already playing from restarting
                        // when the menu is re-entered.
                        if (Options.music && MediaPlayer.State == MediaState.Stopped)
                        {
                            // Multiplying by 1.0f makes the division floating point, so a
                            // musicVolume of 7 gives a volume of 0.7.
                            MediaPlayer.Volume = 1.0f * Options.musicVolume / 10;
                            MediaPlayer.Play(menuSong);
                        }
                        // Set only on this branch, so a missing or disconnected device leaves the
                        // block active for the next frame.
                        loadOptionsDone = true;
                    }
                    else
                    {
                        // Until a connected device exists, the selector is requested again on each
                        // Update where the guide is hidden. Any exception from the request is
                        // swallowed, so the menu keeps running and retries on the next frame.
                        try
                        {
                            Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                        }
                        catch { }
                    }
                }

                //if there is no progress to continue,
                //select new campaign
                if (Game1.maxLevel == 1 && selected == 1)
                    selected = 2;

                // Both the D-pad and the left stick drive navigation. The stick counts as a
                // direction only beyond 0.5 on an axis.
                GamePadState pad = GamePad.GetState(Game1.player);
                if (!dpadFlag)
                {
                    // Down walks the entries in number order, skipping numbers that are not shown.
                    // Outside trial the order is 1, 2, 3, 4, 5, 6, 8; in trial it is 1, 2, 3, 5,
                    // 6, 7, 8.
                    if (pad.DPad.Down == ButtonState.Pressed || pad.ThumbSticks.Left.Y < -.5)
                    {
                        dpadFlag = true;
                        if (!overwrite)
                        {
                            if (!Guide.IsTrialMode)
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 2;
                                        break;
                                    case 2: //new campaign
                                        selected = 3;
                                        break;
                                    case 3: //survival
                                        selected = 4;
                                        break;
                                    case 4: //multiplayer
                                        selected = 5;
                                        break;
                                    case 5: //options
                                        selected = 6;
                                        break;
                                    case 6: //help
                                        selected = 8;
                                        break;
                                    case 8: //exit
                                        // From Quit, Down wraps to Continue when progress exists,
                                        // and otherwise to New Campaign.
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 2;
                                        break;
                                }
                            }
                            else
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 2;
                                        break;
                                    case 2: //new campaign
                                        selected = 3;
                                        break;
                                    case 3: //survival
                                        // Trial mode skips the grayed Multiplayer Battle, so
                                        // Survival goes straight to Options.
                                        selected = 5;
                                        break;
                                    case 5://options
                                        selected = 6;
                                        break;
                                    case 6:
                                        selected = 7;
                                        break;
                                    case 7:
                                        selected = 8;
                                        break;
                                    case 8: //exit
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 2;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // With only two choices in the confirmation, Down and Up both simply
                            // toggle between Yes and No.
                            switch (selected2)
                            {
                                case 1:
                                    selected2 = 2;
                                    break;
                                case 2:
                                    selected2 = 1;
                                    break;
                            }
                        }
                    }
                    else if (pad.DPad.Up == ButtonState.Pressed || pad.ThumbSticks.Left.Y > .5)
                    {
                        // Up walks the same order backwards. From Continue it wraps to Quit.
                        dpadFlag = true;
                        if (!overwrite)
                        {
                            if (!Guide.IsTrialMode)
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 8;
                                        break;
                                    case 2: //new campaign
                                        // From New Campaign, Up goes to Continue only if Continue
                                        // is drawn; otherwise it wraps to Quit.
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 8;
                                        break;
                                    case 3: //survival
                                        selected = 2;
                                        break;
                                    case 4: //multiplayer
                                        selected = 3;
                                        break;
                                    case 5: //options
                                        selected = 4;
                                        break;
                                    case 6: //help
                                        selected = 5;
                                        break;
                                    case 8: //exit
                                        selected = 6;
                                        break;
                                }
                            }
                            else
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 8;
                                        break;
                                    case 2: //new campaign
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 8;
                                        break;
                                    case 3: //survival
                                        selected = 2;
                                        break;
                                    case 5: //options
                                        selected = 3;
                                        break;
                                    case 6: //help
                                        selected = 5;
                                        break;
                                    case 7: //buy game
                                        selected = 6;
                                        break;
                                    case 8:
                                        selected = 7;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            switch (selected2)
                            {
                                case 1:
                                    selected2 = 2;
                                    break;
                                case 2:
                                    selected2 = 1;
                                    break;
                            }
                        }
                    }
                    else if (pad.DPad.Right == ButtonState.Pressed || pad.ThumbSticks.Left.X > .5)
                    {
                        // Right moves along a row and wraps to the start of the same row. Outside
                        // trial the top row runs 1, 3, 5 and the bottom row 2, 4, 6, 8. The
                        // confirmation ignores left and right.
                        dpadFlag = true;

                        if (!overwrite)
                        {
                            if (!Guide.IsTrialMode)
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 3;
                                        break;
                                    case 2: //new campaign
                                        selected = 4;
                                        break;
                                    case 3: //survival
                                        selected = 5;
                                        break;
                                    case 4: //multiplayer
                                        selected = 6;
                                        break;
                                    case 5: //options
                                        // With maxLevel 1 the top row is only 3 and 5, so Right
                                        // from Options returns to Survival instead of the hidden
                                        // Continue.
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 3;
                                        break;
                                    case 6: //help
                                        selected = 8;
                                        break;
                                    case 8: //exit
                                        selected = 2;
                                        break;
                                }
                            }
                            else
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 3;
                                        break;
                                    case 2: //new campaign
                                        // In trial mode the bottom row skips the grayed
                                        // Multiplayer Battle, so New Campaign goes straight to
                                        // Help. The top row gains Buy Game after Options.
                                        selected = 6;
                                        break;
                                    case 3: //survival
                                        selected = 5;
                                        break;
                                    case 5://options
                                        selected = 7;
                                        break;
                                    case 6:
                                        selected = 8;
                                        break;
                                    case 7:
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 3;
                                        break;
                                    case 8: //exit
                                        selected = 2;
                                        break;
                                }
                            }
                        }

                    }
                    else if (pad.DPad.Left == ButtonState.Pressed || pad.ThumbSticks.Left.X < -.5)
                    {
                        // Left runs each row in reverse. Outside trial the order is 5, 3, 1 on top
                        // and 8, 6, 4, 2 below; in trial it is 7, 5, 3, 1 and 8, 6, 2.
                        dpadFlag = true;
                        if (!overwrite)
                        {
                            if (!Guide.IsTrialMode)
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 5;
                                        break;
                                    case 2: //new campaign
                                        selected = 8;
                                        break;
                                    case 3: //survival
                                        // From Survival, Left goes to Continue only if it is
                                        // shown; otherwise it wraps to the far end of the top row.
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 5;
                                        break;
                                    case 4: //multiplayer
                                        selected = 2;
                                        break;
                                    case 5: //options
                                        selected = 3;
                                        break;
                                    case 6: //help
                                        selected = 4;
                                        break;
                                    case 8: //exit
                                        selected = 6;
                                        break;
                                }
                            }
                            else
                            {
                                switch (selected)
                                {
                                    case 1: //continue campaign
                                        selected = 7;
                                        break;
                                    case 2: //new campaign
                                        selected = 8;
                                        break;
                                    case 3: //survival
                                        if (Game1.maxLevel > 1)
                                            selected = 1;
                                        else
                                            selected = 7;
                                        break;
                                    case 5: //options
                                        selected = 3;
                                        break;
                                    case 6: //help
                                        selected = 2;
                                        break;
                                    case 7:
                                        selected = 5;
                                        break;
                                    case 8: //exit
                                        selected = 6;
                                        break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Neutral means all four D-pad directions are released and the stick is
                    // strictly between -0.5 and 0.5 on both axes. A stick resting at exactly 0.5
                    // counts as neither a move nor neutral, so dpadFlag stays set.
                    if (pad.DPad.Up == ButtonState.Released && pad.DPad.Down == ButtonState.Released && pad.DPad.Left == ButtonState.Released && pad.DPad.Right == ButtonState.Released
                        && pad.ThumbSticks.Left.Y < .5 && pad.ThumbSticks.Left.Y > -.5 && pad.ThumbSticks.Left.X < .5 && pad.ThumbSticks.Left.X > -.5)
                    {
                        dpadFlag = false;
                    }
                }

                //to register holding a
                if (!pressFlag)
                {
                    // An A press is acted on only after both A and B have been seen released, as
                    // reset further down.
                    if (pad.Buttons.A == ButtonState.Pressed)
                    {
                        // Set before the switch, so holding A selects once, and the press carried
                        // into the next screen cannot re-trigger here.
                        pressFlag = true;

                        if (!overwrite)
                        {
                            switch (selected)
                            {
                                case 5://options
                                    // Each hand-off disables and hides this menu first, so it
                                    // stops updating and drawing until something calls its
                                    // MakeReady again.
                                    Enabled = false;
                                    Visible = false;

                                    // Game.Components[7] is expected to be a Menu2, and the
                                    // explicit cast throws if a different type is at that
                                    // position. Help, Battle, Survival and FinalScreen below are
                                    // fetched the same way at indexes 4, 13, 10 and 15. Those
                                    // positions must stay fixed when components are added.
                                    Menu2 menu2 = (Menu2)Game.Components[7];
                                    menu2.MakeReady();
                                    break;
                                case 2: //new campaign
                                    // With progress present, New Campaign only opens the
                                    // confirmation. Progress is reset later, in the Yes branch of
                                    // the overwrite switch.
                                    if (Game1.maxLevel > 1)
                                    {
                                        overwrite = true;
                                    }
                                    else // no file
                                    {
                                        // Without progress there is nothing to erase, so the
                                        // campaign starts at once, using the same steps as the
                                        // confirmation's Yes branch.
                                        MediaPlayer.Stop();

                                        Enabled = false;
                                        Visible = false;

                                        //choose campaign
                                        Game1.levelNumber = 1;
                                        // Level state is kept in static fields on Game1, so it is
                                        // reset and boosts are cleared before the new Game1
                                        // component is created.
                                        Game1.maxLevel = 1;
                                        Game1.clearBoosts();

                                        // A new Game1 component is created and added on every
                                        // start, and DrawOrder 1 sets its drawing order among the
                                        // game's components.
                                        Game1 g = new Game1(Game);
                                        g.DrawOrder = 1;
                                        Game.Components.Add(g);
                                        g.MakeReady();
                                    }
                                    break;
                                case 6://help
                                    Enabled = false;
                                    Visible = false;

                                    Help help = (Help)Game.Components[4];
                                    help.MakeReady();
                                    break;
                                case 4://multiplayer battle
                                    Enabled = false;
                                    Visible = false;

                                    Battle battle = (Battle)Game.Components[13];
                                    battle.MakeReady();
                                    break;
                                case 3://survival
                                    Enabled = false;
                                    Visible = false;

                                    Survival surv = (Survival)Game.Components[10];
                                    surv.MakeReady();
                                    break;
                                case 8:
                                    Game.Exit();
                                    break;
                                case 7://buy game
                                    // The marketplace opens only for a signed-in gamer, in trial
                                    // mode, whose privileges allow purchases. In every other case
                                    // the sign-in guide is shown with one pane and online profiles
                                    // only.
                                    SignedInGamer gamer = Gamer.SignedInGamers[Game1.player];
                                    if (gamer != null && Guide.IsTrialMode && gamer.Privileges.AllowPurchaseContent)
                                    {
                                        Guide.ShowMarketplace(Game1.player);

                                    }
                                    else
                                    {
                                        Guide.ShowSignIn(1, true);

                                    }
                                    // The highlight moves to Continue afterwards. If maxLevel is
                                    // 1, the next Update turns that into New Campaign.
                                    selected = 1;
                                    break;
                                case 1: //Continue Campaign
                                    Enabled = false;
                                    Visible = false;
                                    // A negative levelNumber is replaced by maxLevel. For example,
                                    // with maxLevel 5 and levelNumber -1, play resumes at level 5.
                                    if (Game1.levelNumber < 0)
                                    {
                                        Game1.levelNumber = Game1.maxLevel;
                                    }
                                    // Trial mode then caps the level. With trialMaxLevel 3, level
                                    // 5 becomes 3.
                                    if (Guide.IsTrialMode && Game1.levelNumber > Game1.trialMaxLevel)
                                    {
                                        Game1.levelNumber = Game1.trialMaxLevel;
                                    }
                                    // A level number past totalLevels leads to the FinalScreen
                                    // component with backToMain set, not to a new Game1. The menu
                                    // music is not stopped in that branch.
                                    if (Game1.levelNumber > Game1.totalLevels)
                                    {
                                        // go to finalScreen
                                        FinalScreen.backToMain = true;
                                        FinalScreen finalScreen = (FinalScreen)Game.Components[15];
                                        finalScreen.MakeReady();
                                    }
                                    else
                                    {
                                        // The menu song is stopped before play begins, which also
                                        // lets the Stopped check in Update restart it when the
                                        // menu returns.
                                        MediaPlayer.Stop();

                                        Game1 g = new Game1(Game);
                                        g.DrawOrder = 1;
                                        Game.Components.Add(g);
                                        g.MakeReady();
                                    }
                                    break;
                            }
                        }
                        else
                        {//overwrite switch
                            // Only Yes (1) has a case, and it resets and starts the campaign
                            // exactly as a first New Campaign does. No falls through. Either way
                            // overwrite is cleared afterwards, which brings back the main entries.
                            switch (selected2)
                            {
                                case 1: //start new campaign
                                    MediaPlayer.Stop();

                                    Enabled = false;
                                    Visible = false;

                                    //choose campaign
                                    Game1.levelNumber = 1;
                                    Game1.maxLevel = 1;
                                    Game1.clearBoosts();

                                    Game1 g = new Game1(Game);
                                    g.DrawOrder = 1;
                                    Game.Components.Add(g);
                                    g.MakeReady();
                                    break;
                            }
                            overwrite = false;
                        }
                    }
                }
                else
                {
                    // Both A and B must be up before another press counts, because the B handling
                    // below also sets pressFlag.
                    if (pad.Buttons.A == ButtonState.Released && pad.Buttons.B == ButtonState.Released)
                    {
                        pressFlag = false; 
                    }
                }//end A

                // B is acted on only when no press is pending, and it only cancels the
                // confirmation. On the main menu it just sets pressFlag. Because this check runs
                // after the A block, a B that arrives while A is held, or in the same frame as A,
                // is ignored.
                if (!(pad.Buttons.B == ButtonState.Released) && !pressFlag)
                {
                    pressFlag = true;
                    if (overwrite)
                    {
                        overwrite = false;
                    }
                }//end B
            }
            //update parent
            base.Update(gameTime);
        }

        /// <summary>
        /// Called by other code to return to the menu. It re-enables and shows the menu and sets
        /// pressFlag, so a button still held on arrival cannot select an entry. It clears
        /// loadOptionsDone so options reload on the next Update. It highlights Continue when
        /// progress exists and New Campaign otherwise.
        /// </summary>
        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;

            pressFlag = true;
            loadOptionsDone = false;

            selected2 = 1;
            if (Game1.maxLevel > 1)
                selected = 1;
            else
                selected = 2;
        }
    }
}
