/*
 * Holds the game's shared static state (score, collected powers, lives bonuses, timers, and the
 * lists of weapons, enemies, doors and keys) along with nested types for background tiles, bricks,
 * hero and enemy projectiles and homing missiles, plus a grid collision helper. Every drawable
 * here turns world coordinates into screen coordinates the same way: by heroCenter minus the
 * followed position (the hero in campaign mode, the single active player, or the shared
 * cameraPosition). It then skips anything whose rectangle misses screenRectangle. Projectiles
 * advance each frame by speed times elapsed seconds along their angle, moving at a tenth of that
 * speed while a slow effect applies to them. The static CheckCollision walks the grid cells under
 * a rectangle. It collects keys, opens doors with held keys, and grants pickups that change
 * evolution, powerUps or lives, autosave and raise a game message. It returns true only for cells
 * that block movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ArchRobo
{
    /////////////////////////////////////////////////////////////////////////////

    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region PublicData
      
            internal static string gameEndMessage = "";
            private static string playersLabel = "";

            private static int score = 0;
            private static int netScore = 0;

            /// <summary>
            /// Index into powerUps of the selected power; a weapon pickup sets it to powerUps.Count
            /// - 1 so the power just added becomes the selected one.
            /// </summary>
            internal static int currentPower = 0;

            private static bool laserPointer = false;
            private static bool spikedShieldOn = false;
            private static bool spikedShieldMoving = false;

            /// <summary>
            /// Powers the player has collected; every add in CheckCollision is guarded by Contains,
            /// so each power appears at most once.
            /// </summary>
            internal static List<PowerUps> powerUps = new List<PowerUps>();

            /// <summary>
            /// Order matters: a controller's position in this list picks its projectile tint in
            /// HeroWeapon.Draw, and a count of exactly one makes every drawable follow that player
            /// instead of cameraPosition.
            /// </summary>
            internal static List<PlayerIndex> activeControllers = new List<PlayerIndex>();

            /// <summary>
            /// Set to true together with gameMessageString whenever a pickup changes saved
            /// progress.
            /// </summary>
            internal static bool gameMessage = false;
            /// <summary>
            /// Progress stage that CheckCollision advances 0 to 1 on a 'K' pickup, 1 to 2 on 'B'
            /// and 2 to 3 on 'Q', each only from the exact preceding value, so the stages can only
            /// be reached in that order.
            /// </summary>
            internal static int evolution = 0;
               
           private static float bossLife = 1;
           private static float maxBossLife = 1;

           /// <summary>
           /// Brick.Draw reads these two while gameState is fadingOut to compute the brick alpha.
           /// </summary>
           private static float fadeOutIndex = 0;
           private static float fadeOutTime = 10;
           private static bool immune = false;

           private static float laserCounter = 0;
           private static float laserTime = 4;

            // background
            private static LinkedList<BackgroundTile> backgroundTiles
                = new LinkedList<BackgroundTile>();
            ////

            // mines
            private static LinkedList<Mine> mines
                = new LinkedList<Mine>();
            ////

            // weapons
            private static LinkedList<HeroWeapon> heroWeapons
                = new LinkedList<HeroWeapon>();
            /// <summary>
            /// Projectiles fired by enemies; EnemyWeapon shares HeroWeapon's movement and wall
            /// checks.
            /// </summary>
            private static LinkedList<EnemyWeapon> enemyWeapons
                = new LinkedList<EnemyWeapon>();

            private static bool triggerFlag = false;
            private static bool realTriggerFlag = false;

            /// <summary>
            /// Missiles aim at their target once, when constructed; see the Missile constructor.
            /// </summary>
            private static LinkedList<Missile> missiles = new LinkedList<Missile>();
            
            ////

            // robos
            static ArrayList allRobos = new ArrayList();

            ////

            // laserBricks
            private static LinkedList<VerticalLaserBrick> laserBricks
                = new LinkedList<VerticalLaserBrick>();
            ////

            // meta variables
            private static int keysHolding = 0;
            private static int totalEnemies = 0;
            private static int enemiesKilled = 0;

            private static LinkedList<Explosion> explosions
                = new LinkedList<Explosion>();
            private static LinkedList<MineExplosion> mineExplosions
                = new LinkedList<MineExplosion>();

            private static LinkedList<Spawn> spawns
                = new LinkedList<Spawn>();

            // enemies
            private static LinkedList<EnemyRobo> speedyRobos
                = new LinkedList<EnemyRobo>();
            private static LinkedList<EnemyRobo> basicRobos
                = new LinkedList<EnemyRobo>();
            private static LinkedList<EnemyRobo> firingRobos
                = new LinkedList<EnemyRobo>();
            private static LinkedList<EnemyRobo> starFiringRobos
                = new LinkedList<EnemyRobo>();
            private static LinkedList<EnemyRobo> bombingRobos
                = new LinkedList<EnemyRobo>();

            /// <summary>
            /// Boss robos are kept apart from the other enemies, one list per boss kind.
            /// </summary>
            private static LinkedList<EnemyRobo> bosses1
                = new LinkedList<EnemyRobo>();
            private static LinkedList<EnemyRobo> bosses2
                = new LinkedList<EnemyRobo>();
            private static LinkedList<EnemyRobo> bosses3
                = new LinkedList<EnemyRobo>();
            ////

            // doors and keys
            private static LinkedList<Door> doors
                = new LinkedList<Door>();
            /// <summary>
            /// Keys still lying in the level; CheckCollision removes a key when touched and adds
            /// one to keysHolding, and opening a door spends one.
            /// </summary>
            private static LinkedList<Key> keys
                = new LinkedList<Key>();
            ////

            // spawning and timers
            private static float spawnIndex = 0;
            /// <summary>
            /// Spawn interval in seconds, read alongside spawnIndex.
            /// </summary>
            private static float spawnTime = 2f;

            private static float bombIndex = 0;
            /// <summary>
            /// EnemyWeapon.Update treats any positive slowIndex in campaign mode as an active slow.
            /// </summary>
            private static float slowIndex = 0;
            private static float juggernautIndex = 0;

            /// <summary>
            /// Durations in seconds of the bomb, slow and juggernaut effects that the matching
            /// index fields are compared with.
            /// </summary>
            private static float bombTime = 5;
            private static float slowTime = 5;
            private static float juggernautTime = 8;

            private static float maxRadius = 200;

            private static float switchTime = 0.1f;

            private static bool spawnReady = false;
            ////

            // screen
            private static Rectangle screenRectangle
                = new Rectangle(0, 0,
                                1280, 720);
            /// <summary>
            /// Mirror the 1280 by 720 size of screenRectangle, which is the area every Draw here
            /// culls against.
            /// </summary>
            internal static int screenWidth = 1280;
            internal static int screenHeight = 720;

            internal static int trialMaxLevel = 6;
            /// <summary>
            /// Guards the lives bonus so that the 'S' pickup adds its two lives only once.
            /// </summary>
            internal static bool extraLives = false;
            /// <summary>
            /// Chooses which weapon a 'J' pickup grants in CheckCollision; only levels 3, 6, 8, 13,
            /// 18 and 23 grant one.
            /// </summary>
            internal static int levelNumber = 1;
            internal static int totalLevels = 28;
            /// <summary>
            /// A 1024 by 576 rectangle centred inside the 1280 by 720 screen, with margins of 128 +
            /// 128 = 256 across and 72 + 72 = 144 down.
            /// </summary>
            private static Rectangle screenRectangle2
                = new Rectangle(128, 72,
                                1024, 576);
            ////

            internal static int bombs = 7;
            internal static int shields = 7;
            internal static int slows = 7;
            internal static int juggernauts = 2;

            internal static int maxLevel = 1;

            /// <summary>
            /// One 512 by 512 piece of the backdrop, placed at a fixed world position and drawn
            /// with the shared camera offset.
            /// </summary>
            class BackgroundTile
            {

                private Vector2 position; // the position of the top-left corner of the tile in the level

                private int width = 512;  // the width of the tile
                private int height = 512; // the height of the tile

                public BackgroundTile(Vector2 position)
                {
                    this.position = position;
                }

                internal void Draw(SpriteBatch spriteBatch)
                {

                    // The offset moves the followed world position onto heroCenter. For example,
                    // with the hero at world (1000, 500), a tile at world (1024, 512) draws 24 to
                    // the right of and 12 below heroCenter.
                    Vector2 offset;

                    if (Game1.gameMode == GameMode.campaign)
                    {
                        offset = heroCenter - heroPosition;

                    }
                    else
                    {
                        // With one active player the view follows that player's own position; with
                        // several it follows the shared cameraPosition.
                        if (Game1.activeControllers.Count == 1)
                        {
                            offset = heroCenter - heroPositions[(int)activeControllers[0]];
                        }
                        else
                        {
                            offset = heroCenter - cameraPosition;
                        }
                    }
                    // Screen rectangle after applying the offset; fractions are truncated by the
                    // int casts.
                    Rectangle rectangle
                        = new Rectangle((int)(position.X + offset.X),
                                        (int)(position.Y + offset.Y),
                                        width,
                                        height);

                    // only draw tiles that are on the screen
                    if (rectangle.Intersects(screenRectangle))
                        spriteBatch.Draw(Game1.backgroundTexture, rectangle, Color.White);
                }

            }

            /// <summary>
            /// Bricks have no state of their own; the level grid supplies each brick's cell and the
            /// caller passes its texture.
            /// </summary>
            class Brick
            {

                internal static void Draw(SpriteBatch spriteBatch, int x, int y, Texture2D brickTexture)
                {
                    // Opaque white tint by default, which draws the texture unchanged; only the
                    // fade-out below lowers its alpha.
                    Color colorTint = Color.White;

                    // While fading out the bricks fade over the first eighth of fadeOutTime and
                    // are then not drawn at all. Example: with fadeOutTime 10, alpha falls from
                    // 255 to 0 over 1.25 seconds. At fadeOutIndex 0.625 the alpha is 127.
                    if (Game1.gameState == GameState.fadingOut)
                    {
                        if (Game1.fadeOutIndex < 0.125f * Game1.fadeOutTime)
                            colorTint.A = (byte)((255f) - (255f) * Game1.fadeOutIndex / (0.125f * Game1.fadeOutTime));
                        else
                            return;
                    }

                    // Same camera offset rule as BackgroundTile.Draw, so bricks and tiles stay
                    // aligned.
                    Vector2 offset;

                    if (Game1.gameMode == GameMode.campaign)
                    {
                        offset = heroCenter - heroPosition;
                        
                    }
                    else
                    {
                        if (Game1.activeControllers.Count == 1)
                        {
                            offset = heroCenter - heroPositions[(int)activeControllers[0]];
                        }
                        else
                        {
                            offset = heroCenter - cameraPosition;
                        }
                    }
                    // Grid cell (x, y) covers world pixels from x * BRICKWIDTH and y * BRICKWIDTH,
                    // one BRICKWIDTH square.
                    Rectangle rectangle
                        = new Rectangle((int)((x * BRICKWIDTH) + offset.X),
                                        (int)((y * BRICKWIDTH) + offset.Y),
                                        BRICKWIDTH,
                                        BRICKWIDTH);

                    // only draw bricks that are on the screen
                    if (rectangle.Intersects(screenRectangle)) spriteBatch.Draw(brickTexture, rectangle, colorTint);
                }

            }

            /// <summary>
            /// Base projectile: a square sprite of side width, moving in a straight line along
            /// angle at speed units per second; EnemyWeapon and Missile reuse its fields.
            /// </summary>
            class HeroWeapon
            {
                protected Texture2D texture;
                internal Vector2 position;
                internal PlayerIndex player;

                /// <summary>
                /// Side length of the square sprite; CheckCollision samples the centre at width / 2
                /// from the top-left position.
                /// </summary>
                protected internal float width = 30f;
                protected int speed = 900;
                /// <summary>
                /// Seconds this projectile has existed, summed in Update.
                /// </summary>
                internal float time = 0;
                /// <summary>
                /// Heading in radians fed to Math.Cos and Math.Sin: 0 moves toward positive X, PI /
                /// 2 toward positive Y.
                /// </summary>
                protected float angle = 0;

                public HeroWeapon(Vector2 position, float angle)
                {
                    this.position = position;
                    this.texture = heroWeaponTexture;
                    this.angle = angle;
                }

                /// <summary>
                /// The owning player lets battle-mode Update ignore the owner's own slow and lets
                /// Draw pick the owner's tint.
                /// </summary>
                public HeroWeapon(Vector2 position, float angle, PlayerIndex thePlayer)
                    : this(position, angle)
                {
                    this.player = thePlayer;
                }



                internal virtual void Update(GameTime gameTime)
                {
                    // Frame time in seconds taken from the millisecond part of ElapsedGameTime,
                    // for example 16 ms gives 0.016.
                    float seconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    time += seconds;

                    // In battle mode a shot is slowed when any other active player has a positive
                    // slowIndexes entry; the owner's own slow never affects it, and in other modes
                    // hero shots are never slowed here.
                    bool slowCheck = false;
                    if (Game1.gameMode == GameMode.battle)
                    {
                        foreach (PlayerIndex controller in Game1.activeControllers)
                        {
                            if (controller == player)
                                continue;

                            if (Game1.slowIndexes[(int)controller] > 0)
                            {
                                slowCheck = true;
                                break;
                            }

                        }
                    }

                    // Example: speed 900, angle 0 and 0.016 seconds move the shot 14.4 in X
                    // normally, or 1.44 while slowed.
                    if (slowCheck)
                    {
                        position.X += (float)(speed * Math.Cos(angle) * seconds) / 10f;
                        position.Y += (float)(speed * Math.Sin(angle) * seconds) / 10f;
                    }
                    else
                    {
                        position.X += (float)(speed * Math.Cos(angle) * seconds);
                        position.Y += (float)(speed * Math.Sin(angle) * seconds);
                    }
                }

                internal virtual void Draw(SpriteBatch spriteBatch)
                {
                    // Same camera offset rule as BackgroundTile.Draw.
                    Vector2 offset;

                    if (Game1.gameMode == GameMode.campaign)
                        offset = heroCenter - heroPosition;
                    else
                    {
                        if (Game1.activeControllers.Count == 1)
                        {
                            offset = heroCenter - heroPositions[(int)activeControllers[0]];
                        }
                        else
                            offset = heroCenter - cameraPosition;
                    }

                    Rectangle rectangle
                        = new Rectangle((int)(position.X + offset.X),
                                        (int)(position.Y + offset.Y),
                                        (int)width,
                                        (int)width);

                    Color colorTint = Color.White;

                    // Outside campaign mode shots are tinted by their owner, so players can tell
                    // their fire apart.
                    if (Game1.gameMode != GameMode.campaign)
                    {
                        // Colours go by join order, not by controller number. For example, with
                        // activeControllers [Two, Four], Two's shots are white and Four's are
                        // light green. The array is indexed by PlayerIndex so the owner can be
                        // looked up directly.
                        Color[] heroColors = new Color[4];
                        int j = 1;
                        foreach (PlayerIndex controller in Game1.activeControllers)
                        {
                            switch (j++)
                            {
                                case 1:
                                    heroColors[(int)controller] = Color.White;
                                    break;

                                case 2:
                                    heroColors[(int)controller] = Color.LightGreen;
                                    break;

                                case 3:
                                    heroColors[(int)controller] = Color.Yellow;
                                    break;

                                case 4:
                                    heroColors[(int)controller] = Color.HotPink;
                                    break;
                            }
                        }
                        colorTint = heroColors[(int)player];
                    }

                    // only draw weapons that are on the screen
                    if (rectangle.Intersects(screenRectangle)) spriteBatch.Draw(texture, rectangle, colorTint);

                }


                /// <summary>
                /// Tests only the single grid cell under the projectile's centre and returns true
                /// when that cell stops shots.
                /// </summary>
                internal bool CheckCollision()
                {
                    // Centre of the square. For example, position (100, 70) with width 30 gives
                    // (115, 85), and the row and column are those values divided by BRICKWIDTH and
                    // truncated.
                    float x = position.X + width / 2f;
                    float y = position.Y + width / 2f;

                    int tileRow = (int)(y / BRICKWIDTH);
                    int tileColumn = (int)(x / BRICKWIDTH);

                    // Any of these level characters counts as a wall for shots, whatever else is
                    // in the cell.
                    if ((theLevel[tileRow, tileColumn] == 'C' ||
                        theLevel[tileRow, tileColumn] == 'V' ||
                        theLevel[tileRow, tileColumn] == 'H' ||
                        theLevel[tileRow, tileColumn] == 'F' ||
                        theLevel[tileRow, tileColumn] == 'f' ||
                        theLevel[tileRow, tileColumn] == 'R' ||
                        theLevel[tileRow, tileColumn] == 'r' ||
                        theLevel[tileRow, tileColumn] == 'X' ||
                        theLevel[tileRow, tileColumn] == 'x'))
                    {
                        return true;
                    }

                    // A '7' cell stops shots only while a Door at that exact column and row is
                    // still in doors; once CheckCollision removes an opened door, shots pass
                    // through.
                    if (theLevel[tileRow, tileColumn] == '7')
                    {
                        foreach (Door door in doors)
                        {
                            if (door.x == tileColumn && door.y == tileRow)
                            {
                                return true;
                            }
                        }
                    }

                    return false;

                }
            }

            /// <summary>
            /// Enemy shot: same straight-line motion as HeroWeapon, but at HEROSPEED, with the
            /// enemy texture and no owner tint.
            /// </summary>
            class EnemyWeapon : HeroWeapon
            {
                public EnemyWeapon(Vector2 position, float angle)
                    : base(position, angle)
                {
                    this.speed = HEROSPEED;
                    this.texture = enemyWeaponTexture;
                }

                internal override void Draw(SpriteBatch spriteBatch)
                {
                    // Same camera offset rule as BackgroundTile.Draw.
                    Vector2 offset;

                    if (Game1.gameMode == GameMode.campaign)
                        offset = heroCenter - heroPosition;
                    else
                    {
                        if (Game1.activeControllers.Count == 1)
                        {
                            offset = heroCenter - heroPositions[(int)activeControllers[0]];
                        }
                        else
                            offset = heroCenter - cameraPosition;
                    }
                    
                    Rectangle rectangle
                        = new Rectangle((int)(position.X + offset.X),
                                        (int)(position.Y + offset.Y),
                                        (int)width,
                                        (int)width);

                    // only draw weapons that are on the screen
                    if (rectangle.Intersects(screenRectangle)) spriteBatch.Draw(texture, rectangle, Color.White);
                }


                /// <summary>
                /// Unlike hero shots, enemy shots are slowed by any active slow, including the
                /// campaign-wide slowIndex.
                /// </summary>
                internal override void Update(GameTime gameTime)
                {
                    float seconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    time += seconds;

                    bool slowCheck = false;
                    // In campaign mode with slowIndex at 0, the else branch still checks every
                    // active controller's slowIndexes entry, so either source can slow enemy fire.
                    if (Game1.gameMode == GameMode.campaign && Game1.slowIndex > 0)
                    {
                        slowCheck = true;
                    }
                    else
                    {
                        foreach (PlayerIndex controller in Game1.activeControllers)
                        {
                            if (Game1.slowIndexes[(int)controller] > 0)
                            {
                                slowCheck = true;
                                break;
                            }

                        }
                    }

                    // Slowed shots move a tenth of the normal distance, the same rule as
                    // HeroWeapon.Update.
                    if (slowCheck)
                    {
                        position.X += (float)(speed * Math.Cos(angle) * seconds) / 10f;
                        position.Y += (float)(speed * Math.Sin(angle) * seconds) / 10f;
                    }
                    else
                    {
                        position.X += (float)(speed * Math.Cos(angle) * seconds);
                        position.Y += (float)(speed * Math.Sin(angle) * seconds);
                    }
                }

            }

            partial class Missile : EnemyWeapon
            {
                /// <summary>
                /// Index into heroPositions that picks the player to aim at; it is only read in
                /// survival mode.
                /// </summary>
                private int target;

                /// <summary>
                /// Wider and slower than a plain enemy shot. The heading is computed once here from
                /// the target's position at construction time, passing 0 to the base constructor
                /// and then replacing it.
                /// </summary>
                public Missile(Vector2 position, int target)
                    : base(position, 0)
                {
                    this.width = 60f;
                    this.speed = 500;
                    this.target = target;

                    if (Game1.gameMode == GameMode.survival)
                    {
                        // When both X values are equal the Atan slope would divide by zero, so the
                        // heading is set straight to plus or minus PI / 2 depending on which side
                        // the target lies on.
                        if (position.X == heroPositions[target].X)
                        {
                            if (heroPositions[target].Y > position.Y)
                                this.angle = (float)(Math.PI / 2.0);
                            else
                                this.angle = -(float)(Math.PI / 2.0);
                        }
                        else
                        {
                            // Math.Atan only returns angles between -PI / 2 and PI / 2, so PI is
                            // added when the target is to the left. For example, from (100, 100)
                            // toward (0, 0) Atan gives PI / 4, and adding PI gives 5 PI / 4, where
                            // both cosine and sine are negative.
                            this.angle = (float)(Math.Atan((heroPositions[target].Y - position.Y) / (heroPositions[target].X - position.X)));

                            if (heroPositions[target].X < position.X)
                                this.angle += (float)Math.PI;
                        }

                    }
                    else
                    {
                        // Outside survival mode the missile aims at the single heroPosition and
                        // ignores target, using the same vertical and left-side handling.
                        if (position.X == heroPosition.X)
                        {
                            if (heroPosition.Y > position.Y)
                                this.angle = (float)(Math.PI / 2.0);
                            else
                                this.angle = -(float)(Math.PI / 2.0);
                        }
                        else
                        {
                            this.angle = (float)(Math.Atan((heroPosition.Y - position.Y) / (heroPosition.X - position.X)));

                            if (heroPosition.X < position.X)
                                this.angle += (float)Math.PI;
                        }
                    }

                }

                /// <summary>
                /// True when any mine with mineDone set lies closer than MINERADIUS to the
                /// missile's centre; mines without mineDone are skipped.
                /// </summary>
                internal bool CheckMineHit()
                {
                    Vector2 minePosition;
                    Vector2 missilePosition;

                    foreach (Mine mine in mines)
                    {

                        if (!mine.mineDone)
                            continue;

                        // The mine point is its position shifted by 45 on each axis. The missile
                        // point is its centre, which for width 60 is position + (30, 30).
                        minePosition = new Vector2(45f, 45f) + mine.position;
                        missilePosition = position + new Vector2(width / 2f, width / 2f);

                        if (Vector2.Distance(minePosition, missilePosition) < MINERADIUS)
                            return true;
                    }
                    return false;
                }

                internal bool CheckLaserIntersection(int player)
                {
                    // Quick reject: if the missile's top-left corner is farther from the player
                    // than LASERLENGTH plus missileDiagonal, the segment tests are skipped.
                    if (Vector2.Distance(this.position, heroPositions[player]) > LASERLENGTH + missileDiagonal)
                        return false;

                    // Builds the other three corners of the square from the top-left position, so
                    // the four edges can be tested against the laser segment.
                    Vector2 rightCorner = this.position;
                    Vector2 lowerCorner = this.position;
                    Vector2 bottomRightCorner = this.position;


                    rightCorner.X = rightCorner.X + width;
                    lowerCorner.Y = lowerCorner.Y + width;
                    bottomRightCorner.X = bottomRightCorner.X + width;
                    bottomRightCorner.Y = bottomRightCorner.Y + width;

                    // The laser is the segment from heroPositions[player] to
                    // laserPositions[player]; the missile counts as hit when that segment crosses
                    // any of the four edges of its square.
                    if (!SegmentIntersection(heroPositions[player], laserPositions[player], position, rightCorner) &&
                        !SegmentIntersection(heroPositions[player], laserPositions[player], position, lowerCorner) &&
                        !SegmentIntersection(heroPositions[player], laserPositions[player], rightCorner, bottomRightCorner) &&
                        !SegmentIntersection(heroPositions[player], laserPositions[player], lowerCorner, bottomRightCorner))
                    {
                        return false;
                    }

                    return true;
                }
            }

            //////////////////////////////////////////////////////////////////////////// 

            // helper functions

            private static bool CheckCollision(Rectangle tempHeroRectangle)
            {

                // Cell of the rectangle's top-left corner; the loops below check that cell and its
                // right, lower and lower-right neighbours, which covers the rectangle whenever its
                // sides are no larger than BRICKWIDTH.
                int tempHeroRectangleTopRow = tempHeroRectangle.Y / BRICKWIDTH;
                int tempHeroRectangleLeftColumn = tempHeroRectangle.X / BRICKWIDTH;

                for (int i = tempHeroRectangleTopRow; i <= tempHeroRectangleTopRow + 1; i++)
                {

                    for (int j = tempHeroRectangleLeftColumn; j <= tempHeroRectangleLeftColumn + 1; j++)
                    {

                        // Neighbour cells outside the grid are skipped instead of indexing past
                        // theLevel.
                        if ((j < 0) || (j >= levelWidth)) continue;
                        if ((i < 0) || (i >= levelHeight)) continue;

                        // Candidate cells: plain walls, doors ('7'), keys ('6'), and pickup cells,
                        // which count only while their pickup object (super, thePower or livesUp)
                        // is still non-null. Once super is cleared, every other super-guarded cell
                        // stops matching.
                        if ((theLevel[i, j] == 'X') ||
                            (theLevel[i, j] == 'x') ||
                            (theLevel[i, j] == 'F') ||
                            (theLevel[i, j] == 'f') ||
                            (theLevel[i, j] == 'R') ||
                            (theLevel[i, j] == 'r') ||
                            (theLevel[i, j] == 'C') ||
                            (theLevel[i, j] == 'V') ||
                            (theLevel[i, j] == 'H') ||
                            (theLevel[i, j] == '7') ||
                            (theLevel[i, j] == '6') ||
                            (theLevel[i, j] == 'Q' && super != null) ||
                            (theLevel[i, j] == 'J' && thePower != null) ||
                            (theLevel[i, j] == 'B' && super != null) ||
                            (theLevel[i, j] == 'K' && super != null) ||
                            (theLevel[i, j] == 'L' && super != null) ||
                            (theLevel[i, j] == 'S' && livesUp != null) ||
                            (theLevel[i, j] == 'Y' && super != null)
                            )
                        {

                            // A '7' or '6' cell acts only if a Door or Key is registered at that
                            // exact column and row; otherwise the cell is ignored, so taken keys
                            // and opened doors no longer count.
                            Door doorPointer = null;
                            Key keyPointer = null;

                            // must be a door if '7'
                            if (theLevel[i, j] == '7')
                            {
                                bool doorFound = false;
                                foreach (Door door in doors)
                                {
                                    if (door.x == j && door.y == i)
                                    {
                                        doorPointer = door;
                                        doorFound = true;
                                        break;
                                    }
                                }
                                if (!doorFound)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (theLevel[i, j] == '6')
                                {
                                    bool keyFound = false;
                                    foreach (Key key in keys)
                                    {
                                        if (key.x == j && key.y == i)
                                        {
                                            keyPointer = key;
                                            keyFound = true;
                                            break;
                                        }
                                    }
                                    if (!keyFound)
                                    {
                                        continue;
                                    }
                                }
                            }

                            // The candidate cell's world rectangle; nothing happens unless it
                            // actually overlaps the tested rectangle.
                            Rectangle tempRectangle =
                                new Rectangle(j * BRICKWIDTH,
                                              i * BRICKWIDTH,
                                              BRICKWIDTH,
                                              BRICKWIDTH);

                            // if the player and the special brick collided
                            if (tempHeroRectangle.Intersects(tempRectangle))
                            {

                                // Collecting a key does not block movement: the scan goes on to
                                // the remaining cells without returning.
                                if (keyPointer != null)
                                {
                                    if (Options.soundEffects) keySound.Play();
                                    keysHolding++;
                                    keys.Remove(keyPointer);
                                }
                                else if (super != null && theLevel[i, j] == 'B')
                                {
                                    // Pickups also never return true, so the mover passes through
                                    // them; each one clears its object first, so it can fire only
                                    // once.
                                    if (Options.soundEffects) powerUpSound.Play();

                                    // remove the power up
                                    super = null;

                                    // Advances only from stage 1, so collecting out of order
                                    // changes nothing but still opens the way below.
                                    if (evolution == 1)
                                    {
                                        evolution = 2;
                                        // Progress is saved immediately when it changes, before
                                        // the message is shown.
                                        Save("autosave.txt");
                                        gameMessage = true;
                                        gameMessageString = message_offensive;
                                    }

                                    // Writes '5' into the cell two columns to the right and
                                    // records that cell's world top-left as doorPosition. For
                                    // example, a pickup in column 10 marks column 12, at x = 12 *
                                    // BRICKWIDTH.
                                    theLevel[i, j + 2] = '5';


                                    doorPosition = new Vector2((j + 2) * BRICKWIDTH,
                                                                  i * BRICKWIDTH);

                                }
                                else if (super != null && theLevel[i, j] == 'Q')
                                {
                                    if (Options.soundEffects) powerUpSound.Play();

                                    // remove the power up
                                    super = null;

                                    // Advances only from stage 2, keeping the stage order.
                                    if (evolution == 2)
                                    {
                                        evolution = 3;
                                        Save("autosave.txt");
                                        gameMessage = true;
                                        gameMessageString = message_defensive;
                                    }

                                    theLevel[i, j + 2] = '5';


                                    doorPosition = new Vector2((j + 2) * BRICKWIDTH,
                                                                  i * BRICKWIDTH);
                                }
                                else if (super != null && theLevel[i, j] == 'K')
                                {
                                    if (Options.soundEffects) powerUpSound.Play();

                                    // remove the power up
                                    super = null;

                                    // The first stage step: only from 0 to 1.
                                    if (evolution == 0)
                                    {
                                        evolution = 1;
                                        Save("autosave.txt");
                                        gameMessage = true;
                                        gameMessageString = message_slow;
                                    }

                                    theLevel[i, j + 2] = '5';


                                    doorPosition = new Vector2((j + 2) * BRICKWIDTH,
                                                                  i * BRICKWIDTH);
                                }
                                else if (super != null && theLevel[i, j] == 'Y')
                                {
                                    if (Options.soundEffects) powerUpSound.Play();

                                    // remove the power up
                                    super = null;

                                    // This pickup changes no saved progress; it only clears super
                                    // and marks the cell two columns to the right.
                                    theLevel[i, j + 2] = '5';


                                    doorPosition = new Vector2((j + 2) * BRICKWIDTH,
                                                                  i * BRICKWIDTH);
                                }
                                else if (super != null && theLevel[i, j] == 'L')
                                {
                                    if (Options.soundEffects) powerUpSound.Play();

                                    // remove the power up
                                    super = null;

                                    // Juggernaut is granted once; the Contains guard also skips
                                    // the save and the message on a repeat.
                                    if (!powerUps.Contains(PowerUps.juggernaut))
                                    {
                                        powerUps.Add(PowerUps.juggernaut);
                                        Save("autosave.txt");
                                        gameMessage = true;
                                        gameMessageString = message_juggernaut;
                                    }

                                    theLevel[i, j + 2] = '5';


                                    doorPosition = new Vector2((j + 2) * BRICKWIDTH,
                                                                  i * BRICKWIDTH);
                                }
                                else if (thePower != null && theLevel[i, j] == 'J')
                                {
                                    if (Options.soundEffects) powerUpSound.Play();

                                    // remove the power up
                                    thePower = null;
                                    // The level number decides the weapon. Other levels still
                                    // consume thePower but grant nothing.
                                    switch (Game1.levelNumber)
                                    {
                                        case 3:
                                            if (!powerUps.Contains(PowerUps.spread))
                                            {
                                                powerUps.Add(PowerUps.spread);

                                                // Selects the new weapon. The "_first" message
                                                // variant is used when the list now holds two
                                                // entries, meaning this is the first weapon added
                                                // after the one already held; for example, [x] plus
                                                // spread gives a count of 2.
                                                currentPower = powerUps.Count - 1;

                                                Save("autosave.txt");
                                                gameMessage = true;
                                                if (powerUps.Count == 2)
                                                {
                                                    gameMessageString = message_spreadshot_first;
                                                }
                                                else
                                                    gameMessageString = message_spreadshot;
                                            }
                                            break;
                                        case 6:
                                            if (!powerUps.Contains(PowerUps.dagger))
                                            {
                                                powerUps.Add(PowerUps.dagger);

                                                currentPower = powerUps.Count - 1;

                                                Save("autosave.txt");
                                                gameMessage = true;
                                                if (powerUps.Count == 2)
                                                {
                                                    gameMessageString = message_dagger_first;
                                                }
                                                else
                                                    gameMessageString = message_dagger;
                                            }
                                            break;
                                        case 8:
                                            if (!powerUps.Contains(PowerUps.mine))
                                            {
                                                powerUps.Add(PowerUps.mine);

                                                currentPower = powerUps.Count - 1;

                                                Save("autosave.txt");
                                                gameMessage = true;
                                                if (powerUps.Count == 2)
                                                {
                                                    gameMessageString = message_landmine_first;
                                                }
                                                else
                                                    gameMessageString = message_landmine;
                                            }
                                            break;
                                        case 13:
                                            if (!powerUps.Contains(PowerUps.spikedShield))
                                            {
                                                powerUps.Add(PowerUps.spikedShield);

                                                currentPower = powerUps.Count - 1;

                                                Save("autosave.txt");
                                                gameMessage = true;
                                                if (powerUps.Count == 2)
                                                {
                                                    gameMessageString = message_shield_first;
                                                }
                                                else
                                                    gameMessageString = message_shield;
                                            }
                                            break;
                                        case 18:
                                            if (!powerUps.Contains(PowerUps.laser))
                                            {
                                                powerUps.Add(PowerUps.laser);

                                                currentPower = powerUps.Count - 1;

                                                Save("autosave.txt");
                                                gameMessage = true;
                                                if (powerUps.Count == 2)
                                                {
                                                    gameMessageString = message_lasersword_first;
                                                }
                                                else
                                                    gameMessageString = message_lasersword;
                                            }
                                            break;
                                        case 23:
                                            if (!powerUps.Contains(PowerUps.adjustableShield))
                                            {
                                                powerUps.Add(PowerUps.adjustableShield);

                                                currentPower = powerUps.Count - 1;

                                                Save("autosave.txt");
                                                gameMessage = true;
                                                if (powerUps.Count == 2)
                                                {
                                                    gameMessageString = message_adjustableshield_first;
                                                }
                                                else
                                                    gameMessageString = message_adjustableshield;
                                            }
                                            break;


                                        default:
                                            break;
                                    }



                                }
                                else if (livesUp != null && theLevel[i, j] == 'S')
                                {
                                    // Clears livesUp even when extraLives is already set, so the
                                    // cell stops matching either way.
                                    if (Options.soundEffects) powerUpSound.Play();


                                    // remove the power up
                                    livesUp = null;

                                    if (!extraLives)
                                    {
                                        extraLives = true;
                                        // Two extra lives, granted once because extraLives stays
                                        // true afterwards.
                                        lives += 2;
                                        Save("autosave.txt");
                                        gameMessage = true;
                                        gameMessageString = message_extralives;
                                    }

                                }
                                else
                                {
                                    // Walls, and doors that are still closed, end up here. A held
                                    // key opens the door: the key is spent and the door is removed
                                    // so later checks ignore it.
                                    if (doorPointer != null)
                                    {
                                        if (keysHolding > 0)
                                        {
                                            // open door
                                            if (Options.soundEffects) doorSound.Play();

                                            keysHolding--;
                                            doors.Remove(doorPointer);
                                        }
                                    }

                                    // Returns true even when the door was just opened, so this
                                    // move stays blocked and only later moves pass through the
                                    // opened cell.
                                    return true;
                                }

                            }

                        }

                    }

                }

                // No blocking overlap; keys and pickups touched along the way have still been
                // collected.
                return false;

            }

        }
    }

#endregion
