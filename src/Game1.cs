/*
 * Core state and enemy spawning for a top-down robot shooter, with up to four players whose data
 * sits in static arrays of four slots, one per PlayerIndex value. The constructor sets up the
 * colours and the circle vertex buffers, allocates new per-player arrays and registers each enemy
 * list in allRobos. SpawnRobos works from a kill-based spawn interval and a timer. On a call where
 * the timer is at zero, it places one Spawn marker on a random free tile away from the heroes and
 * from existing firing and bombing robots. StorageCompletedCallback finishes an asynchronous
 * storage-device selection and hands the device to ScreenManager.
 */
namespace ArchRobo {

using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using System.Collections.Generic;

public partial class Game1 : DrawableGameComponent {
    const float MINERADIUS = 300f;
    const int MAPWIDTH = 200;
    const int MAPHEIGHT = 100;
    const int WEAPONWIDTH = 30;
    const float SHIELDDISTANCEMIN = 50f;
    const float SHIELDDISTANCEMAX = 250f;
    const float LASERLENGTH = 550f;
    const float DAGGERLENGTH = 350f;
    /// <summary>
    /// Only roboDiagonal is read here: SpawnRobos rejects a spot closer than this to any existing
    /// firing or bombing robot.
    /// </summary>
    const float roboDiagonal = 90.51f;
    const float missileDiagonal = 84.86f;
    const float heroDiagonal = 90.51f;
    const float transitionTime = 1f;
    const int EXPLOSIONWIDTH = 300;
    const int MINEEXPLOSIONWIDTH = 800;
    const int HEROSPEED = 600;
    const int JUGGERNAUTSPEED = 2000;
    /// <summary>
    /// Size of one level tile in pixels. SpawnRobos turns a tile column and row into a world
    /// position with it, so column 3, row 5 becomes (270, 450).
    /// </summary>
    const int BRICKWIDTH = 90;

	Color color1;
	Color color2;
	Color color3;
	static SoundEffect successSound;
    static SoundEffect doorSound;
    static SoundEffect slowSound;
    static SoundEffect bombSound;
    static SoundEffect reloadSound;
    static SoundEffect teleportSound;
    static SoundEffect enemyLaserSound;
    static SoundEffect explosionSound;
    static SoundEffect fenceSound;
    static SoundEffect heroLaserSound;
    static SoundEffect keySound;
    static SoundEffect missileSound;
    static SoundEffect powerUpSound;
    static SoundEffect shieldSound;
    static SoundEffect whooshSound;

    internal static GameMode gameMode;

	/// <summary>
	/// These static per-player arrays are set here when the type is initialised and set again in
	/// every constructor. Creating a new Game1 therefore drops all earlier per-player values.
	/// </summary>
	static Vector2 cameraPosition = new Vector2();
	static Vector2 laserPosition = new Vector2();
	static Vector2 shieldPosition = new Vector2();
	static Vector2[] heroPositions = new Vector2[4];
    static int[] currentPowers = new int[4];
    static int[] liveses = new int[4];
    static int[] bombses = new int[4];
    static int[] slowses = new int[4];
    static int[] juggernautses = new int[4];
    static bool[] immunes = new bool[4];
    static bool[] spikedShieldMovings = new bool[4];
    static int[] shieldses = new int[4];
	static MultiState[] multiStates = new MultiState[4];

	internal static Texture2D gameMessageString;
    static Texture2D message_adjustableshield;
    static Texture2D message_adjustableshield_first;
    static Texture2D message_shield_first;
	static Texture2D message_shield;
	static Texture2D message_dagger;
	static Texture2D message_dagger_first;
	static Texture2D message_intro;
	static Texture2D message_offensive;
	static Texture2D message_defensive;
	static Texture2D message_slow;
	static Texture2D message_juggernaut;
	static Texture2D message_spreadshot_first;
	static Texture2D message_spreadshot;
    static Texture2D message_lasersword_first;
    static Texture2D message_lasersword;
    static Texture2D message_landmine_first;
    static Texture2D message_landmine;
    static Texture2D message_extralives;
    Song menuMusic;
	Song music1;
	Song music2;
	Song music3;
	Song music4;
	Song music5;
	Song music6;
	Song music7;
	static BasicEffect basicEffect;
	static GraphicsDevice thisGraphics;
	Song currentSong;
	Song realTimeCurrentSong;
	Matrix worldMatrix;
	Matrix viewMatrix;
	Matrix projectionMatrix;
	static VertexDeclaration vertexDeclaration;
	static Super super;
	static PowerUpGraphic thePower;
	static LivesUp livesUp;
	float[] shieldIndexes;
	float[] immuneIndexes;
	bool startFlag = true;
	bool[] pressFlags;
	bool pressFlag = true;
	bool storageReady = false;
    /// <summary>
    /// The constructor replaces this with a new Random, so the instance made here is used only
    /// until the first Game1 exists.
    /// </summary>
    static Random rand = new Random();
	static bool[] triggerFlags = new bool[4];
    static bool[] realTriggerFlags = new bool[4];
    float targettingAngle;
    Texture2D[] horizontalBricks;
    Texture2D[] verticalBricks;
    Texture2D[] cornerBricks;
    Texture2D LT;
    Texture2D RT;
    Texture2D laserSwordIcon;
    Texture2D spreadShotIcon;
    Texture2D straightShotIcon;
    Texture2D mineIcon;
    Texture2D daggerIcon;
    Texture2D spikedIcon;
    Texture2D adjustableIcon;
    float[] targettingAngles;
    static Vector2 doorPosition = new Vector2();
    static int lives;
    static Texture2D yButton;
    static Texture2D xButton;
    static Texture2D bButton;
    static Texture2D aButton;
	static Texture2D inactiveDoorTexture;
	static Texture2D doorTexture;
	static Texture2D door2Texture;
	static Texture2D keyTexture;
	static Texture2D livesUpTexture;
	static Texture2D backgroundTexture;
    static Texture2D currentFireTexture;
	static Texture2D fire1Texture;
	static Texture2D fire2Texture;
	static Texture2D fire3Texture;
	static Texture2D redCircle;
	static Texture2D blueCircle;
	static Texture2D swordBody;
	static Texture2D swordHandle;
	static Texture2D swordTip;
	static Texture2D spikedShield;
    static Texture2D adjustableShield;
    static Texture2D daggerBody;
    static Texture2D daggerHandle;
    static Texture2D daggerTip;
    static Texture2D goldTexture;
    static Texture2D blackTexture;
    static Texture2D whiteTexture;
    static Texture2D arrowTexture;
    float flashIndex = 0f;
    float flashTime = 4f;
    float shieldRadius = 80f;
    float transitionIndex = 0f;
    SpriteFont spFont;
    SpriteFont spFont2;
    SpriteFont inGameFont1;
    SpriteFont inGameFont2;
    SpriteFont inGameFont3;
    SpriteFont inGameFont4;
    static float[] bombIndexes = new float[4];
    static float[] slowIndexes = new float[4];
    static float[] juggernautIndexes = new float[4];
    static float[] weaponTimes = new float[4];
    float shieldTime = 5f;
    float shieldIndex = 0f;
    float immuneIndex = 0f;
    float immuneTime = 2f;
    static Explosion heroExplosion;
    static float[] weaponCounters = new float[4];
    static Explosion[] heroExplosions = new Explosion[4];
    static Color[] purpleColor = new Color[4];
    static Color[] magentaColor = new Color[4];
    static Color[] greenColor = new Color[4];
    static Color[] redColor = new Color[4];
    static Color[] blueColor = new Color[4];
    static Color[] verticalLaserColor = new Color[4];
    static Color[] horizontalLaserColor = new Color[4];
    static Color[] boss3Color = new Color[4];
    static Color[] heroColor = new Color[4];
    static Color[] heroColor2 = new Color[4];
    static Color[] heroColor3 = new Color[4];
    internal static PlayerIndex player;
    float scoreMultiplier = 1f;
    static bool[] laserPointers = new bool[4];
    static bool[] spikedShieldOns = new bool[4];
    static Vector2[] laserPositions = new Vector2[4];
    static Vector2[] shieldPositions = new Vector2[4];
    static float shieldDistance;
    static float[] shieldDistances = new float[4];
    SpriteBatch spriteBatch;
    /// <summary>
    /// Indexed as [row, column], that is [y, x], as SpawnRobos reads it. The characters 'C', 'V'
    /// and 'H' mark tiles on which no spawn may be placed.
    /// </summary>
    static char[,] theLevel;
	/// <summary>
	/// Starts as GameState.paused before any game has been set up.
	/// </summary>
	internal static int gameState = GameState.paused;
    static Texture2D mineTexture;
    static Texture2D superTexture;
    /// <summary>
    /// levelWidth and levelHeight bound the random tile picks in SpawnRobos. They must be positive
    /// and must not exceed theLevel's column and row counts, or the lookup goes out of range.
    /// </summary>
    static int levelWidth;
    static int levelHeight;
	Texture2D brickTexture;
	static Texture2D currentHeroTexture;
	static Texture2D heroWeaponTexture;
	static Texture2D enemyWeaponTexture;
	static Texture2D redBrickTexture;
	static Texture2D verticalLaser;
	static Texture2D horizontalLaser;
	static Texture2D missileTexture;
	static Texture2D redBrickTexture2;
	static Texture2D redBrickTexture3;
	static Texture2D redBrickTexture4;
	static Texture2D redBrickTexture5;
	static Texture2D redBrickTexture6;
	static Texture2D purple1;
	static Texture2D purple2;
	static Texture2D purple3;
	static Texture2D green1;
	static Texture2D green2;
	static Texture2D green3;
	static Texture2D red1;
	static Texture2D red2;
	static Texture2D red3;
	static Texture2D blue1;
	static Texture2D blue2;
	static Texture2D blue3;
	static Texture2D magenta1;
	static Texture2D magenta2;
	static Texture2D magenta3;
	static Texture2D boss3_1;
	static Texture2D boss3_2;
	static Texture2D boss3_3;
	static Texture2D blueTexture;
	static Texture2D pinkTexture;
	static Texture2D greenTexture;
	static Texture2D redTexture;
	static Texture2D powerSymbol;
	static Texture2D shieldSymbol;
	static Texture2D explosion1Texture;
	static Texture2D explosion2Texture;
	static Texture2D explosion3Texture;
	static Texture2D explosion4Texture;
	static Texture2D explosion5Texture;
	static Texture2D explosion6Texture;
	static Texture2D explosion7Texture;
	static Texture2D explosion8Texture;
	static Texture2D explosion9Texture;
	static Texture2D explosion10Texture;
	static Texture2D landMineExplosion1;
	static Texture2D landMineExplosion2;
	static Texture2D landMineExplosion3;
	static Texture2D landMineExplosion4;
	static Texture2D landMineExplosion5;
	static Texture2D landMineExplosion6;
	static Texture2D landMineExplosion7;
	static Texture2D landMineExplosion8;
	static Texture2D landMineExplosion9;
	static Texture2D landMineExplosion10;
	static Texture2D spawn1Texture;
	static Texture2D spawn2Texture;
	static Texture2D spawn3Texture;
	static Texture2D spawn4Texture;
	static Texture2D spawn5Texture;
	static Texture2D spawn6Texture;
	static Texture2D spawn7Texture;
	static Texture2D hero1A;
	static Texture2D hero1B;
	static Texture2D hero1C;
	static Texture2D hero2A;
	static Texture2D hero2B;
	static Texture2D hero2C;
	static Texture2D hero3A;
	static Texture2D hero3B;
	static Texture2D hero3C;
	static Vector2 heroCenter;
	static Vector2 heroPosition;
    internal static int[] highScores;
    Texture2D creditsScreen;
    Vector2 originalPosition;
    static VertexPositionColor[] vertices2;
    static VertexPositionColor[] lineVertices;
    static float angleIncrement;
    /// <summary>
    /// Instance field that is already 32 when the constructor body runs, so angleIncrement and
    /// vertices2 can be derived from it there.
    /// </summary>
    int divisions = 32;
    float spawnReadyIndex = 0f;
    float spawnReadyTime = 5f;
    float heroFrameCounter = 0f;
    float weaponCounter = 0f;
    float weaponTime = 0.2f;
    /// <summary>
    /// Sets up a fresh game. It reassigns static fields shared by the whole class, so the most
    /// recently constructed instance decides their contents.
    /// </summary>
    public Game1(Game game)
        : base(game) {
            color1 = new Color(155, 211, 47);
            color2 = new Color(96, 208, 255);
            color3 = new Color(246, 113, 126);
            // One full turn split into 32 steps, 2π / 32 ≈ 0.196 radians each.
            angleIncrement = (float)(Math.PI * 2 / divisions);
            lineVertices = new VertexPositionColor[2];
            // Holds divisions + 1 = 33 vertices, one more than the number of steps. lineVertices
            // holds exactly two vertices.
            vertices2 = new VertexPositionColor[divisions + 1];
            // The arrays below are all new, so every count, flag, timer and position per player
            // starts at its default: 0, false or Vector2.Zero.
            rand = new Random();
            heroPositions = new Vector2[4];
            pressFlags = new bool[4];
            spikedShieldMovings = new bool[4];
            immunes = new bool[4];
            triggerFlags = new bool[4];
            realTriggerFlags = new bool[4];
            shieldDistances = new float[4];
            shieldses = new int[4];
            bombses = new int[4];
            slowses = new int[4];
            juggernautses = new int[4];
            weaponTimes = new float[4];
            slowIndexes = new float[4];
            bombIndexes = new float[4];
            juggernautIndexes = new float[4];
            shieldIndexes = new float[4];
            immuneIndexes = new float[4];
            weaponCounters = new float[4];
            currentPowers = new int[4];
            liveses = new int[4];
            multiStates = new MultiState[4];
            targettingAngles = new float[4];
            laserPointers = new bool[4];
            spikedShieldOns = new bool[4];
            laserPositions = new Vector2[4];
            shieldPositions = new Vector2[4];
            // Each brick texture array has six slots.
            cornerBricks = new Texture2D[6];
            horizontalBricks = new Texture2D[6];
            verticalBricks = new Texture2D[6];
            // Clearing first means that constructing Game1 again does not register the same lists
            // twice. The Add order below is the order in which allRobos yields the eight lists.
            allRobos.Clear();
            allRobos.Add(basicRobos);
            allRobos.Add(firingRobos);
            allRobos.Add(bombingRobos);
            allRobos.Add(bosses1);
            allRobos.Add(bosses2);
            allRobos.Add(starFiringRobos);
            allRobos.Add(speedyRobos);
            allRobos.Add(bosses3);
		
        }

    /// <summary>
    /// Spawns a Spawn marker on a call where spawnIndex is exactly 0. After that it advances
    /// spawnIndex and resets it to 0 once it passes spawnTime. While spawnReady is false the timer
    /// does not move, so a spawnIndex left at 0 brings a spawn attempt on every call.
    /// </summary>
    void SpawnRobos(GameTime gameTime)
		{
            // Not too many enemies ...
            if (totalRobos() > 500)
            {
                return;
            }

            // The differing spawn rates are based on the number of enemies killed,
            // instead of the total number of enemies living, in order to allow player enough time to
            // avoid or destroy farther away enemies.
            if (enemiesKilled < 20)
            {
                // Worked example: with enemiesKilled at 45, the third branch sets spawnTime to 1.
                // About one spawn attempt then happens per second of timer time.
                spawnTime = 2;
            }
            else if (enemiesKilled < 40)
            {
                spawnTime = 1.5f;
            }
            else if (enemiesKilled < 60)
            {
                spawnTime = 1f;
            }
            else if (enemiesKilled < 80)
            {
                spawnTime = 0.75f;
            }
            else if (enemiesKilled < 120)
            {
                spawnTime = 0.5f;
            }
            else if (enemiesKilled < 160)
            {
                spawnTime = .25f;
            }
            else
            {
                spawnTime = 0.1f;
            }

            if (spawnIndex == 0)
            {
                // These rando-spawns should NOT be Super Enemies.
                ArrayList someRobos = new ArrayList();
                someRobos.Add(firingRobos);
                someRobos.Add(bombingRobos);
                Vector2 spawnPosition = new Vector2();
                int count = 0;
                int randomX;
                int randomY;
                bool spawnOK;

                do
                {
                    // Every try counts toward the limit of 25, also one that a wall tile or a
                    // nearby hero turns down, so a crowded level cannot keep this loop going.
                    count++;
                    spawnOK = true;
                    // rand.Next(n) returns 0 to n - 1, so the row and column always fall inside
                    // levelHeight and levelWidth.
                    randomY = rand.Next(levelHeight);
                    randomX = rand.Next(levelWidth);
                    if (theLevel[randomY, randomX] == 'C'
                        || theLevel[randomY, randomX] == 'V'
                        || theLevel[randomY, randomX] == 'H')
                    {
                        spawnOK = false;
                        // In a do-while, continue jumps straight to the loop condition. spawnOK is
                        // false there, so a new tile is tried unless 25 tries have been used.
                        continue;
                    }

                    // Tile indices become pixel coordinates. The top-left corner of the tile is
                    // used, not its centre.
                    spawnPosition = new Vector2(randomX * BRICKWIDTH, randomY * BRICKWIDTH);
                    foreach (PlayerIndex c in activeControllers)
                    {
                        // This keeps a clear ring of 300 px around every active hero.
                        // heroPositions is indexed by the controller's PlayerIndex value, 0 to 3.
                        if (Vector2.Distance(heroPositions[((int)c)], spawnPosition) < 300)
                        {
                            spawnOK = false;
                            break;
                        }
                    }
                    if (!spawnOK)
                    {
                        continue;
                    }

                    // break leaves only the inner loop. The outer loop then checks spawnOK again
                    // so that it stops too, and does not scan the remaining lists.
                    foreach (LinkedList<EnemyRobo> someRobo in someRobos)
                    {
                        foreach (EnemyRobo robo in someRobo)
                        {
                            if (Vector2.Distance(robo.position, spawnPosition) < roboDiagonal)
                            {
                                spawnOK = false;
                                break;
                            }
                        }
                        if (!spawnOK)
                        {
                            break;
                        }
                    }
                } while (!spawnOK && count < 25);

                // If all 25 tries failed, nothing spawns this round. The timer below still moves
                // off 0, so the next attempt waits a full spawnTime.
                if (spawnOK)
                {
                    Spawn anotherSpawn;
                    anotherSpawn = new Spawn(spawnPosition);
                    // New markers go to the end of spawns, so older markers come first when the
                    // list is walked.
                    spawns.AddLast(anotherSpawn);
                }
            }

            // This uses only the milliseconds component of the frame time. A 16 ms frame adds
            // 0.016, and at that rate a spawnTime of 1 is passed after about 63 frames.
            float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
            if (spawnReady)
            {
                spawnIndex += elapsed;
                // The reset to 0 on the frame that first passes spawnTime is what lets the
                // spawnIndex == 0 branch run on the next call.
                if (spawnIndex > spawnTime) spawnIndex = 0f;
            }

		}

    /// <summary>
    /// Completion callback for the storage-device selector started with Guide. It stores the device
    /// the player chose in ScreenManager.StorageDevice, where the rest of the program can reach it.
    /// </summary>
    void StorageCompletedCallback(IAsyncResult result)
    {
        ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
    }
}
}
