/*
 * Runs the enemy robots, placed items, mines, explosions and spawn effects inside Game1, plus the
 * enums that name game modes and states. The update loop calls each object's Update with the
 * frame's GameTime and then its Draw with a SpriteBatch. Draw turns a world position into a screen
 * position by adding heroCenter and subtracting a view origin. In campaign that origin is the
 * hero; otherwise it is the only active player's position or, with more players, cameraPosition.
 * Anything whose rectangle misses screenRectangle is skipped. The objects share Game1's static
 * state: levelNumber, enemiesKilled, gameMode, activeControllers, and the enemyWeapons and
 * mineExplosions lists they append to.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ArchRobo
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {

        #region Inner Classes

        private partial class StarFiringRobo : BasicRobo
        {
            //----------------------------------------------------------------------------
            // Draw - Draws a robot
            //----------------------------------------------------------------------------
            internal override void Draw(SpriteBatch spriteBatch)
            {
                //Center of the screen
                Vector2 transformation;
                // The view origin depends on the mode: campaign follows the single hero, while
                // survival and battle use the positions in heroPositions or the shared camera.
                if (gameMode == GameMode.campaign)
                {
                    transformation = heroPosition;
                }
                else
                {
                    // With exactly one controller the view follows that player; with two or more
                    // it uses cameraPosition.
                    if (activeControllers.Count == 1)
                        transformation = heroPositions[(int)activeControllers[0]];
                    else
                        transformation = cameraPosition;
                }

                //Robot's center
                Vector2 heroTransform = heroCenter - transformation;
                // Screen position is world position plus heroCenter minus the view origin. If the
                // origin is 100 left of and 100 above the robot, the robot is drawn 100 right of
                // and 100 below heroCenter.
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X), (int)(position.Y + heroTransform.Y),
                                                          EnemyRobo.width, EnemyRobo.width);
                // Drawing is skipped only when the robot's rectangle misses the screen entirely; a
                // partly visible robot is still drawn.
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    // The orange tint marks the hardened variant: campaign levels 15 and up, or
                    // non-positive level numbers once enemiesKilled reaches 100. The shield
                    // test below uses 80 instead, so the tint and the shield can disagree.
                    if (levelNumber >= 15 || (levelNumber < 0 && enemiesKilled >= 100))
                    {
                        // An orange tint for the hardened variant, violet otherwise.
                        spriteBatch.Draw(currentTexture, drawerRectangle, new Color(255, 80, 0));
                    }
                    else
                    {
                        spriteBatch.Draw(currentTexture, drawerRectangle, Color.Violet);
                    }
                }

                //Cutting off part of the robot when on the rim
                if (screenRectangle.Contains(drawerRectangle))
                    inScreen = true;
                else
                    inScreen = false;

                // A 5×5 minimap dot is drawn only in campaign. The world position is scaled into a
                // 200×100 box at (952, 548): a robot halfway across and halfway down the level
                // lands at (1052, 598).
                if (gameMode == GameMode.campaign)
                {
                    Color fadeColor = new Color(255f, 255f, 255f, 1f);
                    // The float constructor takes components in the 0 to 1 range, so these
                    // arguments give an opaque white tint over redTexture.
                    spriteBatch.Draw(redTexture,
                        new Rectangle((int)(952 + position.X * 200 / (levelWidth * (Game1.BRICKWIDTH))), (int)(548 + position.Y * 100 / (levelHeight * (Game1.BRICKWIDTH))), 5, 5), fadeColor);
                }

                // The shield is shown only for the hardened variant, and only while the robot is
                // within 734.3 plus shieldRadius of the view origin (934.3 with the default radius
                // 200). It is also limited to the first half of the shield cycle.
                if (levelNumber >= 15 || (levelNumber < 0 && enemiesKilled >= 80))
                {
                    //Visual sign that robot is protected by shield
                    if (Vector2.Distance(transformation, position) < 734.3f + shieldRadius && shieldIndex < shieldTime / 2.0f)
                    {
                        // The sound plays only on a Draw that sees shieldIndex at exactly 0, which
                        // normally happens right after the cycle wraps to zero.
                        if (Options.soundEffects && shieldIndex == 0.0f)
                        {
                            shieldSound.Play();
                        }
                        // Shifts from the robot's top-left corner to its middle and back by
                        // shieldRadius, so the square of side 2 × shieldRadius is centred on the
                        // robot.
                        Vector2 center = heroTransform + position + new Vector2(Game1.EnemyRobo.width / 2f - shieldRadius, Game1.EnemyRobo.width / 2f - shieldRadius);
                        spriteBatch.Draw(blueCircle, new Rectangle((int)(center.X), (int)(center.Y),
                                                                    (int)(2 * shieldRadius), (int)(2 * shieldRadius)), Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// An enemy that fires at a player on a timer and, in the hardened variant, shows a shield
        /// for half of each shield cycle. Update advances both timers; Draw records whether the
        /// robot is fully on screen, and the next firing check reads that flag.
        /// </summary>
        private class FiringRobo : EnemyRobo
        {
            /// <summary>
            /// Seconds since the last firing check passed; it runs up to firingTime and then
            /// restarts at zero.
            /// </summary>
            private float firingIndex = 0.0f;
            /// <summary>
            /// The PlayerIndex value, as an int, of the player chosen by the last survival-mode
            /// volley; it indexes heroPositions.
            /// </summary>
            private int target;
            /// <summary>
            /// Runs from 0 up to shieldTime and wraps; the shield is drawn while it is below half
            /// of shieldTime.
            /// </summary>
            internal float shieldIndex = 0.0f;                  // 0 - 4 
            /// <summary>
            /// The length of one shield cycle in seconds. With 4, the shield is on for 2 seconds
            /// and off for 2.
            /// </summary>
            internal float shieldTime = 4.0f;
            /// <summary>
            /// Half the side of the drawn shield square; it also widens the distance within which
            /// the shield is shown.
            /// </summary>
            internal float shieldRadius = 200.0f;
            private float firingTime;                           //Firing anytime after this time has passed
            /// <summary>
            /// The number of segments the circle is split into; it sets both the vertex array
            /// length and angleIncrement.
            /// </summary>
            protected int divisions = 32;
            /// <summary>
            /// A static array, so every new FiringRobo replaces the one shared by all instances.
            /// </summary>
            protected static VertexPositionColor[] vertices2;

            //-----------------------------
            //Constructor
            //-----------------------------
            public FiringRobo(Vector2 position)
            {
                // Level numbers of zero and below are the survival and battle stages;
                // there, difficulty rises once enemiesKilled reaches 80 instead of depending on
                // the level.
                if (levelNumber <= 0)
                {
                    // On these stages the hardened settings start once 80 kills are reached,
                    // whatever the level number.
                    if (enemiesKilled >= 80)
                    {
                        score = 64;
                        // A score of 64 goes with half the firing interval.
                        firingTime = .5f;
                    }
                    else
                    {
                        // The normal variant fires once per second and is worth 200.
                        score = 200;
                        firingTime = 1.0f;
                    }
                }
                else
                {
                    // On numbered campaign levels, level 15 and above give the hardened settings.
                    if (levelNumber >= 15)
                    {
                        firingTime = .5f;
                        score = 64;
                    }
                    else
                    {
                        score = 200;
                        firingTime = 1.0f;
                    }
                }

                this.position = position;

                // The green texture set is used for the animation frames and for the collision
                // texture alike.
                collisionColor = greenColor;
                texture1 = green1;
                texture2 = green2;
                texture3 = green3;
                collisionTexture = green1;
                currentTexture = green1;

                //Random intialization of indices
                shieldIndex = (float)(shieldTime * rand.NextDouble());
                // Random starting phases keep robots created together from firing and shielding in
                // step. For example, shieldIndex starts somewhere in [0, 4) and firingIndex in [0,
                // firingTime).
                firingIndex = (float)(firingTime * rand.NextDouble());

                // 33 entries for 32 divisions. angleIncrement is 2π/32, about 0.196 radians per
                // segment.
                vertices2 = new VertexPositionColor[divisions + 1];
                //access the degree in radians of the circle
                angleIncrement = (float)(Math.PI * (2.0) / divisions);
            }

            //Determine whether it should shoot
            protected void FireRobo(GameTime gameTime)
            {
                // Milliseconds is the millisecond component of the elapsed TimeSpan, so a 16 ms
                // frame adds 0.016 seconds.
                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                firingIndex += elapsed;
                // With firingTime 1.0 and 16 ms frames, the timer first passes 1.0 after 63 frames
                // (1.008 s).
                if (firingIndex > firingTime)
                {
                    // The timer restarts even when no shot is fired, so a robot on the screen rim
                    // waits a full interval before its next chance.
                    firingIndex = 0.0f;

                    //If its location is on the rim, it does not shoot
                    if (inScreen)
                    {
                        fireWeapon();
                    }
                }
            }

            protected void FireRoboSurvival(GameTime gameTime)
            {
                // Same timing as FireRobo; survival and battle differ only in choosing a target.
                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                firingIndex += elapsed;
                if (firingIndex > firingTime)
                {
                    firingIndex = 0.0f;

                    //Keep track of players that are alive
                    List<PlayerIndex> playerList = new List<PlayerIndex>();
                    // Only players whose multiStates entry is normal can be targets; dead or
                    // finished players are left out.
                    foreach (PlayerIndex index in activeControllers)
                    {
                        if (multiStates[(int)index] == MultiState.normal)
                        {
                            playerList.Add(index);
                        }
                    }

                    //target one of the remaining players
                    if (playerList.Count > 0)
                    {
                        // Picks one living player uniformly at random. When nobody is alive, no
                        // shot is fired, but the timer has already been reset.
                        target = (int)playerList[rand.Next(playerList.Count)];

                        //If its location is on the rim, it does not shoot
                        if (inScreen)
                        {
                            fireWeaponSurvival();
                        }
                    }
                }
            }

            //Update robot - Shoot always when alive
            internal override void Update(GameTime gameTime)
            {
                // The elapsed time is read before base.Update runs and is used to advance the
                // shield timer below.
                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                //Updates vertex positions
                base.Update(gameTime);

                //Check when to fire and fire accordingly
                if (gameMode == GameMode.campaign)
                    FireRobo(gameTime);
                else
                    FireRoboSurvival(gameTime);

                //Update shield
                shieldIndex += elapsed;
                // The timer wraps to exactly 0, which lets Draw play the shield sound once per
                // cycle.
                if (shieldIndex > shieldTime)
                {
                    shieldIndex = 0.0f;
                }
            }

            //Fire from robo to this place
            private void fireWeapon()
            {
                // Atan only covers −π/2 to π/2, so equal X coordinates are handled separately to
                // avoid dividing by zero, and targets to the left get π added.
                float rotation;
                //Determine rotation from player
                if (position.X == heroPosition.X)
                {
                    if (heroPosition.Y > position.Y)
                    {
                        rotation = (float)(Math.PI / 2);
                    }
                    else

                        rotation = -(float)(Math.PI / 2);

                }
                else
                {
                    // For example, a hero 100 to the left at the same height gives atan(0 / −100)
                    // = 0, and adding π aims the shot left.
                    rotation = (float)(Math.Atan((heroPosition.Y - position.Y) / (heroPosition.X - position.X)));

                    if (heroPosition.X < position.X)
                        rotation += (float)Math.PI;
                }

                //Get the position of the enemyRobo 
                Vector2 firingPosition = position + new Vector2(EnemyRobo.width/2f, EnemyRobo.width/2f) - new Vector2(15, 15);
                // The shot starts 15 up and 15 left of the robot's centre and is appended to the
                // shared enemyWeapons list, which advances it from there.
                enemyWeapons.AddLast(new EnemyWeapon(firingPosition, rotation));

                if (Options.soundEffects)
                {
                    enemyLaserSound.Play();
                }
            }

            //Fire from robo to this place
            private void fireWeaponSurvival()
            {
                // The same aiming as fireWeapon, but toward heroPositions[target], which
                // FireRoboSurvival chose just before calling this.
                float rotation;
                //Determine rotation from player
                if (position.X == heroPositions[target].X)
                {
                    if (heroPositions[target].Y > position.Y)
                    {
                        rotation = (float)(Math.PI / 2);
                    }
                    else

                        rotation = -(float)(Math.PI / 2);

                }
                else
                {
                    // The angle is resolved into the full circle the same way, with π added when
                    // the target is to the left.
                    rotation = (float)(Math.Atan((heroPositions[target].Y - position.Y) / (heroPositions[target].X - position.X)));

                    if (heroPositions[target].X < position.X)
                        rotation += (float)Math.PI;
                }

                //Get the position of the enemyRobo
                Vector2 firingPosition = position + new Vector2(EnemyRobo.width/2f, EnemyRobo.width/2f) - new Vector2(15, 15);
                enemyWeapons.AddLast(new EnemyWeapon(firingPosition, rotation));

                if (Options.soundEffects)
                {
                    enemyLaserSound.Play();
                }
            }

            //-----------------------------------------------------
            // Draw - Draws a robot
            //-----------------------------------------------------
            internal override void Draw(SpriteBatch spriteBatch)
            {
                //Center of the screen
                Vector2 transformation;
                // The view origin is chosen the same way as for the other robot: the hero in
                // campaign, otherwise the sole player's position or the camera.
                if (gameMode == GameMode.campaign)
                {
                    transformation = heroPosition;
                }
                else
                {
                    if (activeControllers.Count == 1)
                        transformation = heroPositions[(int)activeControllers[0]];
                    else
                        transformation = cameraPosition;
                }

                //Robot's center
                Vector2 heroTransform = heroCenter - transformation;
                // The rectangle is EnemyRobo.width square, placed at world position plus
                // heroCenter minus the view origin.
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X), (int)(position.Y + heroTransform.Y),
                                                          EnemyRobo.width, EnemyRobo.width);

                if (drawerRectangle.Intersects(screenRectangle))
                {
                    // A cyan tint marks the hardened variant, using the same test as the shield
                    // below; the normal variant is untinted.
                    if (levelNumber >= 15 || (levelNumber < 0 && enemiesKilled >= 80))
                    {
                        spriteBatch.Draw(currentTexture, drawerRectangle, Color.Cyan);
                    }
                    else
                    {
                        spriteBatch.Draw(currentTexture, drawerRectangle, Color.White);
                    }
                }

                //Cutting off part of the robot when on the rim
                if (screenRectangle.Contains(drawerRectangle))
                    inScreen = true;
                else
                    inScreen = false;

                // A minimap dot is drawn only in campaign, scaled into the 200×100 box at (952,
                // 548).
                if (gameMode == GameMode.campaign)
                {
                    Color fadeColor = new Color(255f, 255f, 255f, 1f);
                    //Draw dots on minimap
                    spriteBatch.Draw(redTexture,
                       new Rectangle((int)(952 + position.X * 200 / (levelWidth * (Game1.BRICKWIDTH))),
                                      (int)(548 + position.Y * 100 / (levelHeight * (Game1.BRICKWIDTH))), 5, 5), fadeColor);
                }

                // The shield shows within 934.3 of the view origin with the default radius, and
                // only while shieldIndex is below 2 of its 4-second cycle.
                if (levelNumber >= 15 || (levelNumber < 0 && enemiesKilled >= 80))
                {
                    //Visual sign that robot is protected by shield
                    if (Vector2.Distance(transformation, position) < 734.3f + shieldRadius && shieldIndex < shieldTime / 2.0f)
                    {
                        if (Options.soundEffects && shieldIndex == 0.0f)
                        {
                            shieldSound.Play();
                        }
                        // The square is centred on the robot's middle: offset by half the robot
                        // width minus shieldRadius on each axis.
                        Vector2 center = heroTransform + position + new Vector2(Game1.EnemyRobo.width / 2f - shieldRadius, Game1.EnemyRobo.width / 2f - shieldRadius);
                        spriteBatch.Draw(blueCircle, new Rectangle((int)(center.X), (int)(center.Y),
                                                                    (int)(2 * shieldRadius), (int)(2 * shieldRadius)), Color.White);
                    }
                }
            }
        }

        //A door in the game
        private class Door
        {
            /// <summary>
            /// A pixel position derived once from the grid cell; x and y keep the cell indices.
            /// </summary>
            private Vector2 position;
            internal int x, y;

            //Constructor
            public Door(int x, int y)
            {
                this.x = x;
                this.y = y;
                // Grid cells convert to pixels by BRICKWIDTH. For example, with x = 3 the left
                // edge is at 3 × BRICKWIDTH.
                position = new Vector2(x * BRICKWIDTH, y * BRICKWIDTH);
            }

            //Draw
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Heros center
                Vector2 heroTransform = heroCenter - heroPosition;

                //Rectangle in which to draw
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X),
                                                          (int)(position.Y + heroTransform.Y),
                                                          BRICKWIDTH, BRICKWIDTH);

                //Sees if the rectangle is visible on screen
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    // Drawn relative to heroPosition only, so this placement assumes the
                    // campaign's single-hero view.
                    spriteBatch.Draw(door2Texture, drawerRectangle, Color.White);
                }
            }
        }

        //A key in the game
        private class Key
        {
            private Vector2 position;
            internal int x, y;

            //Constructor
            public Key(int x, int y)
            {
                this.x = x;
                this.y = y;
                // The same grid-to-pixel conversion as Door; the drawing differs only in
                // keyTexture.
                position = new Vector2(x * BRICKWIDTH, y * BRICKWIDTH);
            }

            //Draw
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Heros center
                Vector2 heroTransform = heroCenter - heroPosition;

                //Rectangle in which to draw
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X),
                                                          (int)(position.Y + heroTransform.Y),
                                                          BRICKWIDTH, BRICKWIDTH);

                //Sees if the rectangle is visible on screen
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(keyTexture, drawerRectangle, Color.White);
                }
            }
        }

        //A lives up picture in the game
        private class LivesUp
        {
            private Vector2 position;
            internal int x, y;

            //Constructor
            public LivesUp(int x, int y)
            {
                this.x = x;
                this.y = y;
                // Stored both as grid cell indices and as a pixel position, like Door and Key.
                position = new Vector2(x * BRICKWIDTH, y * BRICKWIDTH);
            }

            //Draw
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Heros center
                Vector2 heroTransform = heroCenter - heroPosition;

                //Rectangle in which to draw
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X),
                                                          (int)(position.Y + heroTransform.Y),
                                                          BRICKWIDTH, BRICKWIDTH);

                //Sees if the rectangle is visible on screen
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(livesUpTexture, drawerRectangle, Color.White);
                }
            }
        }

        //A super picture in the game
        private class Super
        {
            private Vector2 position;

            //Constructor
            public Super(Vector2 position)
            {
                // Unlike the grid-placed items, this takes a pixel position directly.
                this.position = position;
            }

            //Draw
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Heros center
                Vector2 heroTransform = heroCenter - heroPosition;

                //Rectangle in which to draw
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X),
                                                          (int)(position.Y + heroTransform.Y),
                                                          BRICKWIDTH, BRICKWIDTH);

                //Sees if the rectangle is visible on screen
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(superTexture, drawerRectangle, Color.White);
                }
            }
        }

        //A powerupgraphic image in the game
        private class PowerUpGraphic
        {
            private Vector2 position;

            //Constructor
            public PowerUpGraphic(Vector2 position)
            {
                // Takes a pixel position directly, as Super does.
                this.position = position;
            }

            //Draw
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Heros center
                Vector2 heroTransform = heroCenter - heroPosition;

                //Rectangle in which to draw
                Rectangle drawerRectangle = new Rectangle((int)(position.X + heroTransform.X),
                                                          (int)(position.Y + heroTransform.Y),
                                                          BRICKWIDTH, BRICKWIDTH);

                //Sees if the rectangle is visible on screen
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    // Draws superTexture, the same image that Super uses.
                    spriteBatch.Draw(superTexture, drawerRectangle, Color.White);
                }
            }
        }

        /// <summary>
        /// A timed mine. Update counts seconds since it was laid and, once the limit passes, marks
        /// it done and queues an explosion into mineExplosions.
        /// </summary>
        private class Mine
        {
            /// <summary>
            /// With the position-only constructor this keeps its default value, PlayerIndex.One.
            /// </summary>
            internal PlayerIndex player;
            internal Vector2 position;
            /// <summary>
            /// The fuse length: a mine explodes on the first Update after 2 seconds have passed.
            /// </summary>
            internal float mineTime = 2.0f;             //How many seconds until explosion
            internal float mineCounter = 0.0f;        //How many seconds after mine is laid
            internal bool mineDone = false;             //If it already exploded then remove mine

            //The mine with a location
            public Mine(Vector2 position)
            {
                this.position = position;
            }

            //The mine was dropped by a player
            public Mine(Vector2 position, PlayerIndex player)
                : this(position)
            {
                this.player = player;
            }

            //Draws mine
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Center of the screen
                Vector2 transformation;
                // The view origin follows the same campaign, single-player and camera choice as
                // the robots.
                if (gameMode == GameMode.campaign)
                {
                    transformation = heroCenter - heroPosition;
                }
                else
                {
                    if (activeControllers.Count == 1)
                        transformation = heroCenter - heroPositions[(int)activeControllers[0]];
                    else
                        transformation = heroCenter - cameraPosition;
                }

                //Rectangle in which to draw
                Rectangle drawerRectangle = new Rectangle((int)(position.X + transformation.X),
                                                          (int)(position.Y + transformation.Y),
                                                          BRICKWIDTH, BRICKWIDTH);
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    Color color;
                    // In survival and battle the mine is tinted by the colour of the player who
                    // laid it.
                    if (gameMode == GameMode.campaign)
                    {
                        color = Color.White;
                    }
                    else
                    {
                        Color[] colors = new Color[4];

                        //copy all active controllers into array in right alphabetical position 
                        int player = 1;
                        // Colours go by order in activeControllers and are stored by PlayerIndex.
                        // With players Two and Four active, Two gets White and Four gets
                        // LightGreen.
                        foreach (PlayerIndex index in activeControllers)
                        {
                            // Only the first four active controllers get a colour.
                            switch (player++)
                            {
                                case 1:
                                    colors[(int)index] = Color.White;
                                    break;
                                case 2:
                                    colors[(int)index] = Color.LightGreen;
                                    break;
                                case 3:
                                    colors[(int)index] = Color.Yellow;
                                    break;
                                case 4:
                                    colors[(int)index] = Color.HotPink;
                                    break;
                            }
                        }
                        // If the owner is not among activeControllers, its entry stays the default
                        // Color, which is transparent black.
                        color = colors[(int)this.player];
                    }

                    spriteBatch.Draw(mineTexture, drawerRectangle, color);
                }
            }

            internal void Update(GameTime gameTime)
            {
                // The elapsed time comes from the TimeSpan's millisecond component, as in the
                // robot timers.
                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                mineCounter += elapsed;
                // Every Update past the fuse adds another explosion, so the caller must drop the
                // mine once mineDone is set.
                if (mineCounter > mineTime)
                {
                    mineDone = true;
                    // The explosion's top-left is the mine position moved 355 up and 355 left,
                    // that is, +45 and then −400 on each axis.
                    MineExplosion e = new MineExplosion(position + new Vector2(45, 45) - new Vector2(400, 400));
                    mineExplosions.AddLast(e);
                }
            }
        }

        //Plays a sound when enemies left to spawn no more. 
        private class EnemiesFinishedSound
        {
            /// <summary>
            /// A static flag shared by the whole game; once set, the sound cannot play again until
            /// something sets it back to false.
            /// </summary>
            internal static bool soundPlayed = false;

            //Play the success sound when there is no a single enemy left to spawn.
            internal static void playSound()
            {
                // The flag is set even when sound effects are off, so turning sound on later does
                // not replay it.
                if (!soundPlayed)
                {
                    if (Options.soundEffects)
                        successSound.Play();
                    soundPlayed = true;
                }
            }
        }

        //Use a counter to cycle through pics
        private class Explosion
        {
            /// <summary>
            /// A frame animation that steps through ten textures every switchFrameTime seconds and
            /// sets finished after the last. Subclasses swap the textures, width and timing.
            /// </summary>
            internal Vector2 position;
            internal bool explosionSoundDone = false;
            internal float explosionIndex = 0.0f;
            protected float width;
            /// <summary>
            /// The starting frame is set here and again in the constructor. reset restores it when
            /// the object is reused.
            /// </summary>
            internal Texture2D currentTexture = explosion1Texture;
            internal bool finished = false;
            /// <summary>
            /// At 0.05 s per frame the ten frames take about 0.5 s before finished is set.
            /// </summary>
            protected float switchFrameTime = 0.05f;   //how long each explosion animation stays

            //Constructor.
            public Explosion(Vector2 position)
            {
                this.position = position;
                // Width comes from EXPLOSIONWIDTH; subclasses overwrite it after this constructor
                // runs.
                currentTexture = explosion1Texture;
                width = EXPLOSIONWIDTH;
            }

            //Resets all the explosions within time
            internal virtual void reset()
            {
                // Returns to the first frame with a zeroed timer so the same object can be played
                // again.
                explosionIndex = 0.0f;
                currentTexture = explosion1Texture;
                finished = false;
                explosionSoundDone = false;
            }

            //For each time call, increment counter, 
            internal virtual void Update(GameTime gameTime)
            {
                // The frame counter is 0 only on the first Update after a frame switch, so the
                // sound plays as the second frame begins.
                if (Options.soundEffects && explosionIndex == 0.0f && currentTexture == explosion2Texture && !explosionSoundDone)
                {
                    explosionSound.Play();
                }

                // With 16 ms frames the counter reaches 0.064 on the fourth Update, which is the
                // first value at or above 0.05.
                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                explosionIndex += elapsed;

                //When explosionIndex is greater than switch time then change the texture
                if (explosionIndex >= switchFrameTime)
                {
                    // The counter restarts at 0 rather than carrying over the excess, so each
                    // frame lasts at least one full switchFrameTime.
                    explosionIndex = 0.0f;
                    // Textures are compared by reference. The tenth frame, or any texture outside
                    // the chain, falls to the last branch and sets finished.
                    if (currentTexture == explosion1Texture)
                        currentTexture = explosion2Texture;
                    else if (currentTexture == explosion2Texture)
                        currentTexture = explosion3Texture;
                    else if (currentTexture == explosion3Texture)
                        currentTexture = explosion4Texture;
                    else if (currentTexture == explosion4Texture)
                        currentTexture = explosion5Texture;
                    else if (currentTexture == explosion5Texture)
                        currentTexture = explosion6Texture;
                    else if (currentTexture == explosion6Texture)
                        currentTexture = explosion7Texture;
                    else if (currentTexture == explosion7Texture)
                        currentTexture = explosion8Texture;
                    else if (currentTexture == explosion8Texture)
                        currentTexture = explosion9Texture;
                    else if (currentTexture == explosion9Texture)
                        currentTexture = explosion10Texture;
                    else
                        finished = true;
                }
            }

            //Places rectangle on the screen.
            internal virtual void Draw(SpriteBatch spriteBatch)
            {
                //Center of the screen
                Vector2 transformation;
                // The offset is computed the same way as for mines and robots.
                if (gameMode == GameMode.campaign)
                {
                    transformation = heroCenter - heroPosition;
                }
                else
                {
                    if (activeControllers.Count == 1)
                        transformation = heroCenter - heroPositions[(int)activeControllers[0]];
                    else
                        transformation = heroCenter - cameraPosition;
                }
               
                // A square of side width, cast to int, at world position plus the view offset.
                Rectangle drawerRectangle = new Rectangle((int)(position.X + transformation.X),
                                                          (int)(position.Y + transformation.Y),
                                                          (int)width, (int)width);
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(currentTexture, drawerRectangle, Color.White);
                }
            }
        }
        //Inherit from explosion
        private class MineExplosion : Explosion
        {
            //Constructor
            public MineExplosion(Vector2 position)
                : base(position)
            {
                // These are set after the base constructor, so they override its EXPLOSIONWIDTH width
                // and the first texture.
                width = MINEEXPLOSIONWIDTH;
                currentTexture = landMineExplosion1;
                // The same 0.05 s per frame as the base class.
                switchFrameTime = 0.05f;
            }

            /// <summary>
            /// Restores this subclass's first frame after the base reset sets explosion1Texture.
            /// </summary>
            internal override void reset()
            {
                base.reset();
                // Without this line a reused mine explosion would start on the normal explosion's
                // frame. That texture is outside the land-mine chain, so the first switch would
                // mark it finished.
                currentTexture = landMineExplosion1;
            }

            //For each time call, increment counter, 
            internal override void Update(GameTime gameTime)
            {
                //Before the explosion, play sound
                if (Options.soundEffects && explosionIndex == 0.0f && currentTexture == landMineExplosion2 && !explosionSoundDone)
                {
                    explosionSound.Play();
                }

                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                explosionIndex += elapsed;

                //When explosionIndex is greater than switch time then change the texture
                if (explosionIndex >= switchFrameTime)
                {
                    explosionIndex = 0.0f;
                    // Ten land-mine frames, then finished, following the same reference-comparison
                    // chain as the base class.
                    if (currentTexture == landMineExplosion1)
                        currentTexture = landMineExplosion2;
                    else if (currentTexture == landMineExplosion2)
                        currentTexture = landMineExplosion3;
                    else if (currentTexture == landMineExplosion3)
                        currentTexture = landMineExplosion4;
                    else if (currentTexture == landMineExplosion4)
                        currentTexture = landMineExplosion5;
                    else if (currentTexture == landMineExplosion5)
                        currentTexture = landMineExplosion6;
                    else if (currentTexture == landMineExplosion6)
                        currentTexture = landMineExplosion7;
                    else if (currentTexture == landMineExplosion7)
                        currentTexture = landMineExplosion8;
                    else if (currentTexture == landMineExplosion8)
                        currentTexture = landMineExplosion9;
                    else if (currentTexture == landMineExplosion9)
                        currentTexture = landMineExplosion10;
                    else
                        finished = true;
                }
            }
        }

        /// <summary>
        /// A seven-frame animation played at a spawn point. It sets finished after the last frame
        /// and is reused through reset.
        /// </summary>
        private class Spawn
        {
            internal Vector2 position;
            internal float explosionIndex = 0.0f;
            internal Texture2D currentTexture = spawn1Texture;
            internal bool finished = false;
            /// <summary>
            /// A private constant that shadows Game1's EXPLOSIONWIDTH for this class only.
            /// </summary>
            private const int EXPLOSIONWIDTH = 64;
            private const float switchFrameTime = 0.05f;   //how long each explosion animation stays

            //Constructor.
            public Spawn(Vector2 position)
            {
                this.position = position;
            }

            //Resets all the explosions within time
            internal void reset()
            {
                explosionIndex = 0.0f;
                currentTexture = spawn1Texture;
                finished = false;
            }

            //For each time call, increment counter, 
            internal void Update(GameTime gameTime)
            {
                float elapsed = ((float)gameTime.ElapsedGameTime.Milliseconds) / 1000;
                explosionIndex += elapsed;

                //When explosionIndex is greater than switch time then change the texture
                if (explosionIndex >= switchFrameTime)
                {
                    explosionIndex = 0.0f;
                    // Seven frames at 0.05 s each, about 0.35 s, then finished.
                    if (currentTexture == spawn1Texture)
                        currentTexture = spawn2Texture;
                    else if (currentTexture == spawn2Texture)
                        currentTexture = spawn3Texture;
                    else if (currentTexture == spawn3Texture)
                        currentTexture = spawn4Texture;
                    else if (currentTexture == spawn4Texture)
                        currentTexture = spawn5Texture;
                    else if (currentTexture == spawn5Texture)
                        currentTexture = spawn6Texture;
                    else if (currentTexture == spawn6Texture)
                        currentTexture = spawn7Texture;
                    else
                        finished = true;
                }
            }

            //Places rectangle on the screen.
            internal void Draw(SpriteBatch spriteBatch)
            {
                //Center of the screen
                Vector2 transformation;
                // There is no campaign branch here. The offset always uses the sole player's
                // position, or cameraPosition when two or more controllers are active.
                if (activeControllers.Count == 1)
                    transformation = heroCenter - heroPositions[(int)activeControllers[0]];
                else
                    transformation = heroCenter - cameraPosition;

                Rectangle drawerRectangle = new Rectangle((int)(position.X + transformation.X),
                                                          (int)(position.Y + transformation.Y),
                                                          EXPLOSIONWIDTH, EXPLOSIONWIDTH);
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(currentTexture, drawerRectangle, Color.White);
                }
            }
        }
        #endregion

        #region Enums

        private enum EvolutionStates
        {
            normal,
            subfirst,
            first,
            second
        }

        /// <summary>
        /// Campaign views follow heroPosition; survival and battle use heroPositions indexed by
        /// PlayerIndex, or cameraPosition.
        /// </summary>
        internal enum GameMode
        {
            campaign,
            survival,
            battle
        }

        internal enum GameStates
        {
            normal,
            paused,
            dead,
            finished,
            transitionStart,
            transitionFinish,
            reset,
            fadeOut
        }

        /// <summary>
        /// The names the game code compares gameState with; the numbers follow GameStates.
        /// </summary>
        internal static class GameState
        {
            /// <summary>
            /// These are compile-time constants, so they can serve as case labels when comparing
            /// against an int game state.
            /// </summary>
            internal const int playing = (int)GameStates.normal;
            internal const int paused = (int)GameStates.paused;
            /// <summary>
            /// The names differ from GameStates. For example, dying is GameStates.dead and gameOver
            /// is GameStates.finished.
            /// </summary>
            internal const int dying = (int)GameStates.dead;
            internal const int gameOver = (int)GameStates.finished;
            internal const int transition = (int)GameStates.transitionStart;
            internal const int transitionComplete = (int)GameStates.transitionFinish;
            internal const int backToMain = (int)GameStates.reset;
            internal const int fadingOut = (int)GameStates.fadeOut;
        }

        /// <summary>
        /// The per-player state kept in multiStates; only players in the normal state can be
        /// targeted by firing robots.
        /// </summary>
        private enum MultiState
        {
            normal,
            dead,
            finished
        }

        internal enum PowerUps
        {
            normal,
            spread,
            mine,
            laser,
            juggernaut,
            dagger,
            spikedShield,
            adjustableShield
        }

        #endregion
    }
}
