/*
 * Loads the textures, sounds, songs and fonts this game component draws and plays, and sets up a
 * BasicEffect for drawing colored primitives in screen pixel coordinates. LoadContent builds the
 * effect's view and orthographic projection so that x and y map straight to viewport pixels, then
 * pulls every asset from the owning game's shared ContentManager into fields that the rest of the
 * partial class reads. It then picks the hero sprite from the evolution value, works out the
 * hero's centered draw position, copies several textures' pixels into Color arrays and creates the
 * hero explosion objects. Order matters: every step that reads a texture's size or pixels comes
 * after that texture has been loaded.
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

namespace ArchRobo {
public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent {
    /// <summary>
    /// Runs once the graphics device exists, so the device-dependent objects and GPU textures can
    /// be created here and not in a constructor.
    /// </summary>
    protected override void LoadContent() {
        // The SpriteBatch is bound to this device and is used for all 2D texture and text drawing.
        spriteBatch = new SpriteBatch(GraphicsDevice);

        basicEffect = new BasicEffect(GraphicsDevice);
        // Colors come from each vertex rather than from a texture or material, which matches the
        // VertexPositionColor declaration stored below.
        basicEffect.VertexColorEnabled = true;
        // Keeps a reference to the device in a field so other code in the class can reach it
        // without going through the component.
        thisGraphics = GraphicsDevice;

        // The camera sits one unit in front of the origin on +Z and looks at it, with +Y up, so x
        // and y pass through unchanged and geometry at z = 0 lies exactly one unit away, on the
        // near plane.
        viewMatrix = Matrix.CreateLookAt(new Vector3(0.0f, 0.0f, 1.0f),
        Vector3.Zero, Vector3.Up);
        // Left is 0, right is the width, bottom is the height and top is 0, so y grows downward
        // like sprite coordinates; on a 1280 by 720 viewport, vertex (0,0,0) lands top-left and
        // (1280,720,0) lands bottom-right. The viewport size is read only here, so the projection
        // keeps the size it had at load time.
        projectionMatrix = Matrix.CreateOrthographicOffCenter(0,
        GraphicsDevice.Viewport.Width, // Right
        GraphicsDevice.Viewport.Height, // Bottom
        0, // Top
        1.0f, 1000.0f); // Near/Far plane

        // Primitive vertices are expected to be VertexPositionColor, which matches the
        // vertex-color setting on the effect.
        vertexDeclaration = VertexPositionColor.VertexDeclaration;
        // With an identity world matrix, vertices need no per-object transform: callers pass
        // positions already in screen pixels.
        worldMatrix = Matrix.Identity;

        basicEffect.World = worldMatrix;
        basicEffect.View = viewMatrix;
        basicEffect.Projection = projectionMatrix;

        // Assets come from the owning game's ContentManager, which caches by asset name, so
        // loading a name twice returns the same object, and a missing asset makes Load throw a
        // ContentLoadException.
        ContentManager content = base.Game.Content;

        creditsScreen = content.Load<Texture2D>("Images/creditsScreen");

        // Sound effects, shield and weapon part textures, and the two laser circle colors.
        doorSound = content.Load<SoundEffect>("Sounds/door");
        spikedShield = content.Load<Texture2D>("Images/spikedShield");
        adjustableShield = content.Load<Texture2D>("Images/adjustableShield");
        daggerBody = content.Load<Texture2D>("Images/daggerBody");
        daggerHandle = content.Load<Texture2D>("Images/daggerHandle");
        daggerTip = content.Load<Texture2D>("Images/daggerTip");
        swordBody = content.Load<Texture2D>("Images/swordBody");
        swordHandle = content.Load<Texture2D>("Images/swordHandle");
        swordTip = content.Load<Texture2D>("Images/swordTip");
        redCircle = content.Load<Texture2D>("Images/LaserCircleRed");
        blueCircle = content.Load<Texture2D>("Images/LaserCircleBlue");

        // Message textures, each loaded by name; several have a separate "_first" variant
        // alongside the plain one.
        message_offensive = content.Load<Texture2D>("Images/message_offensive");
        message_defensive = content.Load<Texture2D>("Images/message_defensive");
        message_extralives = content.Load<Texture2D>("Images/message_extralives");
        message_intro = content.Load<Texture2D>("Images/message_intro");

        message_juggernaut = content.Load<Texture2D>("Images/message_juggernaut");
        message_landmine = content.Load<Texture2D>("Images/message_landmine");
        message_landmine_first = content.Load<Texture2D>("Images/message_landmine_first");
        message_lasersword = content.Load<Texture2D>("Images/message_lasersword");
        message_lasersword_first = content.Load<Texture2D>("Images/message_lasersword_first");
        message_shield = content.Load<Texture2D>("Images/message_shield");
        message_shield_first = content.Load<Texture2D>("Images/message_shield_first");

        message_adjustableshield = content.Load<Texture2D>("Images/message_adjustableshield");
        message_adjustableshield_first = content.Load<Texture2D>("Images/message_adjustableshield_first");
        message_dagger = content.Load<Texture2D>("Images/message_dagger");
        message_dagger_first = content.Load<Texture2D>("Images/message_dagger_first");
        message_slow = content.Load<Texture2D>("Images/message_slow");
        message_spreadshot = content.Load<Texture2D>("Images/message_spreadshot");
        message_spreadshot_first = content.Load<Texture2D>("Images/message_spreadshot_first");
        LT = content.Load<Texture2D>("Images/LT");
        RT = content.Load<Texture2D>("Images/RT");


        // Icon textures for each weapon and shield kind, followed by the sound effects.
        laserSwordIcon = content.Load<Texture2D>("Images/swordIcon");
        spreadShotIcon = content.Load<Texture2D>("Images/spreadIcon");
        straightShotIcon = content.Load<Texture2D>("Images/straightIcon");
        mineIcon = content.Load<Texture2D>("Images/mineIcon");
        daggerIcon = content.Load<Texture2D>("Images/daggerIcon");
        spikedIcon = content.Load<Texture2D>("Images/spikedIcon");
        adjustableIcon = content.Load<Texture2D>("Images/adjustableIcon");
        successSound = content.Load<SoundEffect>("Sounds/puzzlesuccess");
        bombSound = content.Load<SoundEffect>("Sounds/bomb");
        explosionSound = content.Load<SoundEffect>("Sounds/explosion");
        reloadSound = content.Load<SoundEffect>("Sounds/reload");
        slowSound = content.Load<SoundEffect>("Sounds/slow");
        teleportSound = content.Load<SoundEffect>("Sounds/teleport");
        enemyLaserSound = content.Load<SoundEffect>("Sounds/enemyLaser");
        fenceSound = content.Load<SoundEffect>("Sounds/fence");
        heroLaserSound = content.Load<SoundEffect>("Sounds/heroLaser");
        keySound = content.Load<SoundEffect>("Sounds/key");
        missileSound = content.Load<SoundEffect>("Sounds/missile");
        powerUpSound = content.Load<SoundEffect>("Sounds/powerup");
        shieldSound = content.Load<SoundEffect>("Sounds/shield");
        whooshSound = content.Load<SoundEffect>("Sounds/whoosh");
        // Two general fonts and four in-game fonts.
        spFont = content.Load<SpriteFont>("Arial");
        spFont2 = content.Load<SpriteFont>("ArialSmall");
        inGameFont1 = content.Load<SpriteFont>("InGame1");
        inGameFont2 = content.Load<SpriteFont>("InGame2");
        inGameFont3 = content.Load<SpriteFont>("InGame3");
        inGameFont4 = content.Load<SpriteFont>("InGame4");
        // Music is loaded as Song objects, which XNA plays through MediaPlayer rather than as
        // SoundEffect instances.
        menuMusic = content.Load<Song>("Songs/robomenu");
        music1 = content.Load<Song>("Songs/robo_main_theme");
        music2 = content.Load<Song>("Songs/roboboss");
        music3 = content.Load<Song>("Songs/JACKIE");
        music4 = content.Load<Song>("Songs/CHRONOS");
        music5 = content.Load<Song>("Songs/CURSE");
        music6 = content.Load<Song>("Songs/SHADOW");
        music7 = content.Load<Song>("Songs/archrobometal");
        // Three fire textures, then nine hero textures in three sets (white1 to white3), each with
        // A, B and C variants.
        fire1Texture = content.Load<Texture2D>("Images/fire1");
        fire2Texture = content.Load<Texture2D>("Images/fire2");
        fire3Texture = content.Load<Texture2D>("Images/fire3");
        hero1A = content.Load<Texture2D>("Images/white1_A");
        hero1B = content.Load<Texture2D>("Images/white1_B");
        hero1C = content.Load<Texture2D>("Images/white1_C");
        hero2A = content.Load<Texture2D>("Images/white2_A");
        hero2B = content.Load<Texture2D>("Images/white2_B");
        hero2C = content.Load<Texture2D>("Images/white2_C");
        hero3A = content.Load<Texture2D>("Images/white3_A");
        hero3B = content.Load<Texture2D>("Images/white3_B");
        hero3C = content.Load<Texture2D>("Images/white3_C");
        // Background, power-up, mine and symbol textures.
        backgroundTexture = content.Load<Texture2D>("Images/stars");
        superTexture = content.Load<Texture2D>("Images/super");
        mineTexture = content.Load<Texture2D>("Images/mine");
        powerSymbol = content.Load<Texture2D>("Images/powersymbolo");
        shieldSymbol = content.Load<Texture2D>("Images/shieldsymbolo");

        // Evolution values 0 and 1 both give hero1A, 2 gives hero2A and 3 gives hero3A; for
        // example, evolution 2 selects hero2A. Any other value matches no case and leaves
        // currentHeroTexture as it was.
        switch (evolution) {
            case 0:
                currentHeroTexture = hero1A;
                break;
            case 1:
                currentHeroTexture = hero1A;
                break;
            case 2:
                currentHeroTexture = hero2A;
                break;
            case 3:
                currentHeroTexture = hero3A;
                break;
        }

        // Each index of the three brick arrays holds one matching vertical, horizontal and corner
        // set. Indices 0 through 5 are written, so the arrays need at least six slots. Index 2
        // takes the unsuffixed assets.
        brickTexture = content.Load<Texture2D>("Images/block");
        verticalBricks[0] = content.Load<Texture2D>("Images/verticalBrick2");
        horizontalBricks[0] = content.Load<Texture2D>("Images/horizontalBrick2");
        cornerBricks[0] = content.Load<Texture2D>("Images/cornerBrick2");

        verticalBricks[1] = content.Load<Texture2D>("Images/verticalBrick3");
        horizontalBricks[1] = content.Load<Texture2D>("Images/horizontalBrick3");
        cornerBricks[1] = content.Load<Texture2D>("Images/cornerBrick3");

        verticalBricks[2] = content.Load<Texture2D>("Images/verticalBrick");
        horizontalBricks[2] = content.Load<Texture2D>("Images/horizontalBrick");
        cornerBricks[2] = content.Load<Texture2D>("Images/cornerBrick");

        verticalBricks[3] = content.Load<Texture2D>("Images/verticalBrick4");
        horizontalBricks[3] = content.Load<Texture2D>("Images/horizontalBrick4");
        cornerBricks[3] = content.Load<Texture2D>("Images/cornerBrick4");

        verticalBricks[4] = content.Load<Texture2D>("Images/verticalBrick5");
        horizontalBricks[4] = content.Load<Texture2D>("Images/horizontalBrick5");
        cornerBricks[4] = content.Load<Texture2D>("Images/cornerBrick5");

        // Slot 5 reuses the asset names of slot 4, and because ContentManager caches by name, both
        // slots hold the very same texture objects.
        verticalBricks[5] = content.Load<Texture2D>("Images/verticalBrick5");
        horizontalBricks[5] = content.Load<Texture2D>("Images/horizontalBrick5");
        cornerBricks[5] = content.Load<Texture2D>("Images/cornerBrick5");

        // Six laser brick textures, then the hero, enemy and missile projectile textures.
        redBrickTexture = content.Load<Texture2D>("Images/laserbrick");
        redBrickTexture2 = content.Load<Texture2D>("Images/laserbrick2");
        redBrickTexture3 = content.Load<Texture2D>("Images/laserbrick3");
        redBrickTexture4 = content.Load<Texture2D>("Images/laserbrick4");
        redBrickTexture5 = content.Load<Texture2D>("Images/laserbrick5");
        redBrickTexture6 = content.Load<Texture2D>("Images/laserbrick6");
        heroWeaponTexture = content.Load<Texture2D>("Images/blueblast");
        enemyWeaponTexture = content.Load<Texture2D>("Images/red blast");
        missileTexture = content.Load<Texture2D>("Images/big red blast");
        // Subtracts half the sprite size from the point (640, 360) so the sprite's middle sits on
        // that point; a 64 by 64 hero1A, for example, gives (608, 328). The value depends only on
        // hero1A, so it needs hero1A to be loaded first.
        heroCenter = new Vector2(640f - hero1A.Width / 2f, 360f - hero1A.Height / 2f);
        // Open and closed door textures.
        doorTexture = content.Load<Texture2D>("Images/warpOpen");
        inactiveDoorTexture = content.Load<Texture2D>("Images/warpClosed");

        // Controller button callout textures.
        xButton = content.Load<Texture2D>("Images/XButtonCallout");
        yButton = content.Load<Texture2D>("Images/YButtonCallout");
        aButton = content.Load<Texture2D>("Images/AButtonCallout");
        bButton = content.Load<Texture2D>("Images/BButtonCallout");

        // Key, extra-life and key-door textures, then the single-color textures named after
        // pixels, and the vertical and horizontal laser textures.
        keyTexture = content.Load<Texture2D>("Images/Key3");
        livesUpTexture = content.Load<Texture2D>("Images/livesup");
        door2Texture = content.Load<Texture2D>("Images/keyDoor");
        greenTexture = content.Load<Texture2D>("Images/greenpixel");
        blueTexture = content.Load<Texture2D>("Images/bluepixel");
        pinkTexture = content.Load<Texture2D>("Images/pinkpixel");
        redTexture = content.Load<Texture2D>("Images/redpixel");
        verticalLaser = content.Load<Texture2D>("Images/laservertical0");
        horizontalLaser = content.Load<Texture2D>("Images/laserhorizontal0");
        // Enemy textures come in colored sets of three.
        purple1 = content.Load<Texture2D>("Images/purple1");
        purple2 = content.Load<Texture2D>("Images/purple2");
        purple3 = content.Load<Texture2D>("Images/purple3");
        green1 = content.Load<Texture2D>("Images/green1");
        green2 = content.Load<Texture2D>("Images/green2");
        green3 = content.Load<Texture2D>("Images/green3");
        red1 = content.Load<Texture2D>("Images/red1");
        red2 = content.Load<Texture2D>("Images/red2");
        red3 = content.Load<Texture2D>("Images/red3");
        magenta1 = content.Load<Texture2D>("Images/magenta1");
        magenta2 = content.Load<Texture2D>("Images/magenta2");
        magenta3 = content.Load<Texture2D>("Images/magenta3");
        // All three boss3 fields load the same asset name, so the ContentManager cache hands back
        // one shared texture for all of them.
        boss3_1 = content.Load<Texture2D>("Images/boss3_1");
        boss3_2 = content.Load<Texture2D>("Images/boss3_1");
        boss3_3 = content.Load<Texture2D>("Images/boss3_1");
        blue1 = content.Load<Texture2D>("Images/blue1");
        blue2 = content.Load<Texture2D>("Images/blue2");
        blue3 = content.Load<Texture2D>("Images/blue3");
        blackTexture = content.Load<Texture2D>("Images/blackpixel");
        arrowTexture = content.Load<Texture2D>("Images/arrow");
        goldTexture = content.Load<Texture2D>("Images/goldpixel");
        whiteTexture = content.Load<Texture2D>("Images/whitepixel");
        // Ten explosion textures, ten land mine explosion textures and seven spawn textures,
        // numbered in sequence.
        explosion1Texture = content.Load<Texture2D>("Images/Exp1");
        explosion2Texture = content.Load<Texture2D>("Images/Exp2");
        explosion3Texture = content.Load<Texture2D>("Images/Exp3");
        explosion4Texture = content.Load<Texture2D>("Images/Exp4");
        explosion5Texture = content.Load<Texture2D>("Images/Exp5");
        explosion6Texture = content.Load<Texture2D>("Images/Exp6");
        explosion7Texture = content.Load<Texture2D>("Images/Exp7");
        explosion8Texture = content.Load<Texture2D>("Images/Exp8");
        explosion9Texture = content.Load<Texture2D>("Images/Exp9");
        explosion10Texture = content.Load<Texture2D>("Images/Exp10");
        landMineExplosion1 = content.Load<Texture2D>("Images/mineExp1");
        landMineExplosion2 = content.Load<Texture2D>("Images/mineExp2");
        landMineExplosion3 = content.Load<Texture2D>("Images/mineExp3");
        landMineExplosion4 = content.Load<Texture2D>("Images/mineExp4");
        landMineExplosion5 = content.Load<Texture2D>("Images/mineExp5");
        landMineExplosion6 = content.Load<Texture2D>("Images/mineExp6");
        landMineExplosion7 = content.Load<Texture2D>("Images/mineExp7");
        landMineExplosion8 = content.Load<Texture2D>("Images/mineExp8");
        landMineExplosion9 = content.Load<Texture2D>("Images/mineExp9");
        landMineExplosion10 = content.Load<Texture2D>("Images/mineExp10");
        spawn1Texture = content.Load<Texture2D>("Images/spawn1");
        spawn2Texture = content.Load<Texture2D>("Images/spawn2");
        spawn3Texture = content.Load<Texture2D>("Images/spawn3");
        spawn4Texture = content.Load<Texture2D>("Images/spawn4");
        spawn5Texture = content.Load<Texture2D>("Images/spawn5");
        spawn6Texture = content.Load<Texture2D>("Images/spawn6");
        spawn7Texture = content.Load<Texture2D>("Images/spawn7");

        // Each array is sized to width times height, so it holds exactly one Color per texel; a 32
        // by 32 texture gives 1024 entries. GetData copies the texture's pixels into it row by
        // row, so other code can read pixel colors from CPU memory. Only the first texture of each
        // colored set is copied.
        purpleColor = new Color[purple1.Width * purple1.Height];
        purple1.GetData(purpleColor);
        greenColor = new Color[green1.Width * green1.Height];
        green1.GetData(greenColor);
        magentaColor = new Color[magenta1.Width * magenta1.Height];
        magenta1.GetData(magentaColor);
        boss3Color = new Color[boss3_1.Width * boss3_1.Height];
        boss3_1.GetData(boss3Color);
        redColor = new Color[red1.Width * red1.Height];
        red1.GetData(redColor);
        // The laser textures get their own pixel arrays, built the same way from their own
        // dimensions.
        verticalLaserColor = new Color[verticalLaser.Width * verticalLaser.Height];
        verticalLaser.GetData(verticalLaserColor);
        horizontalLaserColor = new Color[horizontalLaser.Width * horizontalLaser.Height];
        horizontalLaser.GetData(horizontalLaserColor);
        blueColor = new Color[blue1.Width * blue1.Height];
        blue1.GetData(blueColor);

        // All three hero arrays are sized from hero1A, so filling them from hero2A and hero3A
        // depends on those textures having hero1A's dimensions.
        heroColor = new Color[hero1A.Width * hero1A.Height];
        hero1A.GetData(heroColor);
        heroColor2 = new Color[hero1A.Width * hero1A.Height];
        hero2A.GetData(heroColor2);
        heroColor3 = new Color[hero1A.Width * hero1A.Height];
        hero3A.GetData(heroColor3);

        // One explosion is kept for the hero, plus four more created up front, so hero death
        // effects never allocate during play. All start at the origin and are moved to the
        // hero before use.
        heroExplosion = new Explosion(new Vector2(0, 0));
        // The array has exactly four slots, indices 0 to 3, each filled here with its own
        // Explosion.
        heroExplosions = new Explosion[4];
        heroExplosions[0] = new Explosion(new Vector2(0, 0));
        heroExplosions[1] = new Explosion(new Vector2(0, 0));
        heroExplosions[2] = new Explosion(new Vector2(0, 0));
        heroExplosions[3] = new Explosion(new Vector2(0, 0));
    }

    /// <summary>
    /// Releases nothing here: assets loaded above stay in the shared ContentManager and are freed
    /// only when that manager is unloaded.
    /// </summary>
    protected override void UnloadContent() {
    }
}
}
