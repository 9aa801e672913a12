/*
 * Sets up the game window and every screen, then hands control to the first one. The constructor
 * sets a 1280x720 back buffer and creates each screen as a component that starts hidden and
 * disabled. It adds each screen to Components, and from then on the screens switch one another on
 * and off through their own MakeReady calls. Initialize lets the framework initialize every
 * component before enabling controllerDetect.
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
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    class ScreenManager : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        Menu menu; 
        SmallMenu smallMenu;
        LoadMenu loadMenu;
        SaveMenu saveMenu; 
        LoadLevel loadLevel;
        ControllerDetect controllerDetect;
        Options options;
        Help help;
        Credits credits;
        Survival survivalMenu;
        HighScores highScores;
        GamerServicesComponent services;
        SmallUnlockMenu smallUnlockMenu;
        Menu2 menu2;
        PlayersDetect playersDetect; //Player Count
        Battle battle; //Battle Mode
        MusicTracks musicTracks;
        FinalScreen finalScreen; 

         /// <summary>
         /// Static field shared with the screens; PlayersDetect's storage selector callback writes
         /// the chosen device here.
         /// </summary>
         public static StorageDevice StorageDevice;

        public ScreenManager()
        {
            graphics = new GraphicsDeviceManager(this);
            // Content paths loaded by the screens, such as the images and fonts in PlayersDetect,
            // resolve under this folder.
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
          
            // Each screen starts hidden and disabled, so none updates or draws until its MakeReady
            // or other code switches it on.
            menu = new Menu(this);
            menu.Visible = false;
            menu.Enabled = false;
            menu.DrawOrder = 1;
            // The order of these Add calls sets each component's position in Components;
            // PlayersDetect fetches screens by position, so inserting or reordering here changes
            // what those lookups return.
            Components.Add(menu);

            smallMenu = new SmallMenu(this);
            // Components draw in ascending DrawOrder, so smallMenu at 2 is drawn after, and over,
            // screens at 1.
            smallMenu.DrawOrder = 2;
            smallMenu.Visible = false;
            smallMenu.Enabled = false;
            Components.Add(smallMenu);

            loadLevel = new LoadLevel(this);
            loadLevel.DrawOrder = 1;
            loadLevel.Visible = false;
            loadLevel.Enabled = false;
            Components.Add(loadLevel);

            controllerDetect = new ControllerDetect(this);
            controllerDetect.DrawOrder = 1;
            controllerDetect.Visible = false;
            controllerDetect.Enabled = false;
            Components.Add(controllerDetect);

            options = new Options(this);
            options.DrawOrder = 1;
            options.Visible = false;
            options.Enabled = false;
            Components.Add(options);

            help = new Help(this);
            help.DrawOrder = 1;
            help.Visible = false;
            help.Enabled = false;
            Components.Add(help);

            credits = new Credits(this);
            credits.DrawOrder = 1;
            credits.Visible = false;
            credits.Enabled = false;
            Components.Add(credits);

            smallUnlockMenu = new SmallUnlockMenu(this);
            smallUnlockMenu.DrawOrder = 1;
            smallUnlockMenu.Visible = false;
            smallUnlockMenu.Enabled = false;
            Components.Add(smallUnlockMenu);

            menu2 = new Menu2(this);
            menu2.DrawOrder = 1;
            menu2.Visible = false;
            menu2.Enabled = false;
            Components.Add(menu2);

            loadMenu = new LoadMenu(this);
            loadMenu.DrawOrder = 1;
            loadMenu.Visible = false;
            loadMenu.Enabled = false;
            Components.Add(loadMenu);

            saveMenu = new SaveMenu(this);
            saveMenu.DrawOrder = 1;
            saveMenu.Visible = false;
            saveMenu.Enabled = false;
            Components.Add(saveMenu);

            survivalMenu = new Survival(this);
            survivalMenu.DrawOrder = 1;
            survivalMenu.Visible = false;
            survivalMenu.Enabled = false;
            Components.Add(survivalMenu);

            playersDetect = new PlayersDetect(this);
            playersDetect.DrawOrder = 1;
            playersDetect.Visible = false;
            playersDetect.Enabled = false;
            Components.Add(playersDetect);

            highScores = new HighScores(this);
            highScores.DrawOrder = 1;
            highScores.Visible = false;
            highScores.Enabled = false;
            Components.Add(highScores);

            battle = new Battle (this);
            battle.DrawOrder = 1;
            battle.Visible = false;
            battle.Enabled = false;
            Components.Add(battle);

            musicTracks = new MusicTracks(this);
            musicTracks.DrawOrder = 1;
            musicTracks.Visible = false;
            musicTracks.Enabled = false;
            Components.Add(musicTracks);

            finalScreen = new FinalScreen(this);
            finalScreen.DrawOrder = 1;
            finalScreen.Visible = false;
            finalScreen.Enabled = false;
            Components.Add(finalScreen);


            // GamerServicesComponent provides the gamer services behind Gamer.SignedInGamers and
            // Guide, which PlayersDetect reads each frame.
            services = new GamerServicesComponent(this);
            Components.Add(services);
          
            // One high-score slot per level, all starting at zero.
            Game1.highScores = new int[Game1.totalLevels];
            Game1.clearBoosts();
        }

     

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Cleared to black first, because base.Draw is what draws the visible components on
            // top.
            graphics.GraphicsDevice.Clear(Color.Black);
            
            base.Draw(gameTime);
        }

        protected override void Initialize()
        {
            // base.Initialize initializes every component added in the constructor and loads their
            // content, so controllerDetect is fully set up before MakeReady switches it on.
            base.Initialize();

            
            controllerDetect.MakeReady();
        }
    }
}
