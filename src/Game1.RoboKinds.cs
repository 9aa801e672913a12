/*
 * Defines several enemy kinds and the laser bricks as classes nested in Game1, all driven by
 * shared static Game1 state such as hero positions, active controllers, the shared random
 * generator and the enemy weapon and missile lists. Each Update adds the frame's elapsed seconds
 * to timers that wrap back to zero, and a wrap triggers a new heading, a shot, a missile, a bomb
 * pulse or a shield phase. Two inheritance chains build the kinds up step by step: BasicRobo leads
 * to SpeedyRobo and StarFiringRobo, and EnemyRobo leads to BombingRobo, Boss1, Boss2 and Boss3.
 * Most behaviour has a campaign form that follows the single hero and a survival form that picks
 * among players by controller index. The laser bricks test pixel overlap with the hero sprite, not
 * just bounding boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ArchRobo
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private partial class BasicRobo : Game1.EnemyRobo
        {
            /// <summary>
            /// Every moveTime seconds picks a new heading and moves along it each frame at
            /// roboSpeed. With Next(3) giving 0, 1 or 2, the robo heads straight at the hero two
            /// times in three when the hero is within 734.3 units; otherwise, or when too far, it
            /// takes a random heading in [0, 2π).
            /// </summary>
            protected void MoveRobo(GameTime gameTime)
            {
                // Converts the frame's millisecond part to seconds, so a 16 ms frame gives 0.016.
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
                this.moveCounter += elapsed;
                if (this.moveCounter > this.moveTime)
                {
                    this.moveCounter = 0f;
                    float distance2Hero = Vector2.Distance(this.position, Game1.heroPosition);
                    int randomInt = Game1.rand.Next(3);
                    if (randomInt > 0 && distance2Hero < 734.3f)
                    {
                        // When the X coordinates match, the slope below would divide by a zero X
                        // difference, so the heading is set straight up or down instead.
                        if (this.position.X == Game1.heroPosition.X)
                        {
                            if (Game1.heroPosition.Y > this.position.Y)
                            {
                                this.angle = (float)Math.PI / 2;
                            }
                            else
                            {
                                this.angle = -(float)Math.PI / 2;
                            }
                        }
                        else
                        {
                            // Atan only returns angles in (-π/2, π/2), which point right. Example:
                            // robo at (0,0), hero at (-100,-100): Atan(1) = π/4, then the check
                            // below adds π to give 5π/4, so both cosine and sine come out negative
                            // and the robo moves toward the hero.
                            this.angle =
                                (float)
                                    Math.Atan(
                                            ((Game1.heroPosition.Y - this.position.Y) /
                                             (Game1.heroPosition.X - this.position.X)));
                        }
                        if (Game1.heroPosition.X < this.position.X)
                        {
                            this.angle += (float)Math.PI;
                        }
                    }
                    else
                    {
                        this.angle = (float)(Game1.rand.NextDouble() * 2.0 * Math.PI);
                    }
                }
                // The new position is truncated to whole units. Example: X = 100, angle 0,
                // roboSpeed 400, elapsed 0.016 gives 106.4, stored as 106; moving the other way
                // gives 93.6, stored as 93.
                int newX = (int)(this.position.X + this.roboSpeed * Math.Cos(this.angle) * elapsed);
                int newY = (int)(this.position.Y + this.roboSpeed * Math.Sin(this.angle) * elapsed);
                // The proposed rectangle is square, using the shared EnemyRobo.width for both
                // sides.
                Rectangle roboRectangle = new Rectangle(newX, newY, Game1.EnemyRobo.width, Game1.EnemyRobo.width);
                // The move is only committed when the proposed rectangle is clear. On a hit the
                // robo stays put, and resetting moveCounter with a random heading makes it try
                // another direction for a full moveTime.
                if (!this.CheckCollision(roboRectangle))
                {
                    this.position.X = newX;
                    this.position.Y = newY;
                }
                else
                {
                    this.moveCounter = 0f;
                    this.angle = (float)(Game1.rand.NextDouble() * 2.0 * Math.PI);
                }
            }

            /// <summary>
            /// Survival form of MoveRobo. At each heading change it picks one active controller at
            /// random and chases that player's hero. The list needs at least one entry, because the
            /// indexer is read with the result of Next(Count). Players are not filtered by
            /// MultiState here.
            /// </summary>
            protected void MoveRoboSurvival(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
                this.moveCounter += elapsed;
                if (this.moveCounter > this.moveTime)
                {
                    this.moveCounter = 0f;
                    int player = Game1.rand.Next(Game1.activeControllers.Count);
                    // The stored controller value is cast to int and used as the index into
                    // heroPositions, so controller and hero slots share one numbering.
                    int playerInt = (int)Game1.activeControllers[player];
                    float distance2Hero = Vector2.Distance(this.position, Game1.heroPositions[playerInt]);
                    int randomInt = Game1.rand.Next(3);
                    if (randomInt > 0 && distance2Hero < 734.3f)
                    {
                        if (this.position.X == Game1.heroPositions[playerInt].X)
                        {
                            if (Game1.heroPositions[playerInt].Y > this.position.Y)
                            {
                                this.angle = (float)Math.PI / 2;
                            }
                            else
                            {
                                this.angle = -(float)Math.PI / 2;
                            }
                        }
                        else
                        {
                            this.angle =
                                (float)
                                    Math.Atan(
                                            ((Game1.heroPositions[playerInt].Y - this.position.Y) /
                                             (Game1.heroPositions[playerInt].X - this.position.X)));
                        }
                        if (Game1.heroPositions[playerInt].X < this.position.X)
                        {
                            this.angle += (float)Math.PI;
                        }
                    }
                    else
                    {
                        this.angle = (float)(Game1.rand.NextDouble() * 2.0 * Math.PI);
                    }
                }
                // Stepping, collision handling and truncation work as in the campaign form.
                int newX = (int)(this.position.X + this.roboSpeed * Math.Cos(this.angle) * elapsed);
                int newY = (int)(this.position.Y + this.roboSpeed * Math.Sin(this.angle) * elapsed);
                Rectangle roboRectangle = new Rectangle(newX, newY, Game1.EnemyRobo.width, Game1.EnemyRobo.width);
                if (!this.CheckCollision(roboRectangle))
                {
                    this.position.X = newX;
                    this.position.Y = newY;
                }
                else
                {
                    this.moveCounter = 0f;
                    this.angle = (float)(Game1.rand.NextDouble() * 2.0 * Math.PI);
                }
            }
        }

        /// <summary>
        /// A BasicRobo whose speed pulses. It moves at HEROSPEED for the first two thirds of each
        /// speedTime cycle and at 1300 for the last third. It is drawn with a YellowGreen tint and
        /// worth 600 points.
        /// </summary>
        private class SpeedyRobo : Game1.BasicRobo
        {
            /// <summary>
            /// Seconds into the current speed cycle; wraps to zero after speedTime.
            /// </summary>
            private float speedCounter = 0f;

            private float speedTime = 2f;

            public SpeedyRobo(Vector2 position) : base(position)
            {
                base.score = 600;
            }

            /// <summary>
            /// The speed is chosen after base.Update, so any movement done inside base.Update this
            /// frame still uses the speed chosen on the previous frame.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.speedCounter += elapsed;
                if (this.speedCounter > this.speedTime)
                {
                    this.speedCounter = 0f;
                }
                // With speedTime 2 the threshold is 4/3 seconds. For example, speedCounter 1.5
                // gives 1300 and speedCounter 1.0 gives HEROSPEED.
                if (this.speedCounter > 2f*this.speedTime/3f)
                {
                    base.roboSpeed = 1300;
                }
                else
                {
                    base.roboSpeed = HEROSPEED;
                }
            }

            /// <summary>
            /// Draws the sprite in screen space and updates inScreen. In campaign mode it also
            /// plots a 5 by 5 red dot for the robo in a 200 by 100 area whose top-left corner is at
            /// (952, 548).
            /// </summary>
            internal override void Draw(SpriteBatch spriteBatch)
            {
                // The screen offset is heroCenter minus the point the view follows: the hero in
                // campaign, the single survival player when only one controller is active, and
                // otherwise the shared camera position.
                Vector2 adjusterFirst;
                if (Game1.gameMode == Game1.GameMode.campaign)
                {
                    adjusterFirst = Game1.heroCenter - Game1.heroPosition;
                }
                else if (Game1.activeControllers.Count == 1)
                {
                    adjusterFirst = Game1.heroCenter - Game1.heroPositions[(int) Game1.activeControllers[0]];
                }
                else
                {
                    adjusterFirst = Game1.heroCenter - Game1.cameraPosition;
                }
                Vector2 adjuster = adjusterFirst;
                Rectangle currentRectangle = new Rectangle((int) (base.position.X + adjuster.X),
                    (int) (base.position.Y + adjuster.Y), Game1.EnemyRobo.width, Game1.EnemyRobo.width);
                // Drawing only needs partial overlap with the screen, but inScreen below needs
                // full containment, so a robo at the screen edge can be visible while inScreen
                // stays false.
                if (currentRectangle.Intersects(Game1.screenRectangle))
                {
                    spriteBatch.Draw(base.currentTexture, currentRectangle, null, Color.YellowGreen);
                }
                if (Game1.screenRectangle.Contains(currentRectangle))
                {
                    base.inScreen = true;
                }
                else
                {
                    base.inScreen = false;
                }
                if (Game1.gameMode == Game1.GameMode.campaign)
                {
                    Color aColor = Color.White;
                    // Scales the world position into the small area. Example: if levelWidth *
                    // BRICKWIDTH were 4000, a robo at X = 2000 would land at 952 + 2000*200/4000 =
                    // 1052.
                    spriteBatch.Draw(Game1.redTexture,
                        new Rectangle(
                            (int)
                                (952f +
                                 base.position.X*200f/(Game1.levelWidth*Game1.BRICKWIDTH)),
                            (int)
                                (548f +
                                 base.position.Y*100f/(Game1.levelHeight*Game1.BRICKWIDTH)), 5, 5),
                        aColor);
                }
            }
        }

        /// <summary>
        /// A 90 by 90 laser tile that detects hero contact pixel by pixel. The brick texture is
        /// scaled onto the 90 by 90 square and compared against the hero1A sprite's colour data.
        /// </summary>
        private class VerticalLaserBrick
        {
            /// <summary>
            /// Top-left corner of the tile in world coordinates.
            /// </summary>
            protected internal Vector2 position;

            protected Texture2D collisionTexture;

            /// <summary>
            /// Per-pixel colours of collisionTexture, read in row-major order and indexed against
            /// that texture's Width and Height.
            /// </summary>
            protected Color[] collisionColor;

            /// <summary>
            /// Side length of the square tile in world units; it also sets how many brick pixels
            /// the collision loop samples in each direction.
            /// </summary>
            protected int width = 90;

            public VerticalLaserBrick(Vector2 position)
            {
                this.position = position;
                this.collisionTexture = Game1.verticalLaser;
                this.collisionColor = Game1.verticalLaserColor;
            }

            /// <summary>
            /// A cheap rectangle test runs first. Only on overlap does it walk every one of the 90
            /// × 90 tile pixels, map each into the hero sprite's pixel grid, and report a hit as
            /// soon as both pixels have non-zero alpha.
            /// </summary>
            internal virtual bool CheckHeroCollision(Rectangle heroRectangle)
            {
                Rectangle brickRectangle = new Rectangle((int)this.position.X, (int)this.position.Y, this.width, this.width);
                if (brickRectangle.Intersects(heroRectangle))
                {
                    // Offset from the hero's top-left to the brick's. Adding it to a brick pixel
                    // (i, j) gives the matching row and column inside the hero sprite.
                    Vector2 adjuster = this.position - Game1.heroPosition;
                    for (int i = 0; i < this.width; i++)
                    {
                        for (int j = 0; j < this.width; j++)
                        {
                            int row = (int)(i + adjuster.Y);
                            int column = (int)(j + adjuster.X);
                            // Brick pixels that fall outside the hero sprite cannot overlap it and
                            // are skipped.
                            if (row >= 0 && row < Game1.hero1A.Height && column >= 0 && column < Game1.hero1A.Width)
                            {
                                // Samples the brick texture scaled down to the tile. The
                                // expression is evaluated left to right with integer division.
                                // Example: a 45-high texture at i = 10 gives 10*45/90 = 5, so row
                                // 5 is used, then multiplied by the texture Width to reach that
                                // row's start.
                                Color leftColor = this.collisionColor[i * this.collisionTexture.Height / this.width * this.collisionTexture.Width + j * this.collisionTexture.Width / this.width];
                                // Only hero1A's size and colour data are used, so every player is
                                // tested against that one sprite shape.
                                Color rightColor = Game1.heroColor[row * Game1.hero1A.Width + column];
                                if (leftColor.A != 0 && rightColor.A != 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Same test as the overload above, but the sprite offset comes from
            /// heroPositions[player], for a survival player.
            /// </summary>
            internal virtual bool CheckHeroCollision(Rectangle heroRectangle, int player)
            {
                Rectangle brickRectangle = new Rectangle((int)this.position.X, (int)this.position.Y, this.width, this.width);
                if (brickRectangle.Intersects(heroRectangle))
                {
                    Vector2 adjuster = this.position - Game1.heroPositions[player];
                    for (int i = 0; i < this.width; i++)
                    {
                        for (int j = 0; j < this.width; j++)
                        {
                            int row = (int)(i + adjuster.Y);
                            int column = (int)(j + adjuster.X);
                            if (row >= 0 && row < Game1.hero1A.Height && column >= 0 && column < Game1.hero1A.Width)
                            {
                                Color leftColor = this.collisionColor[i * this.collisionTexture.Height / this.width * this.collisionTexture.Width + j * this.collisionTexture.Width / this.width];
                                Color rightColor = Game1.heroColor[row * Game1.hero1A.Width + column];
                                if (leftColor.A != 0 && rightColor.A != 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same 90 by 90 tile and collision test, with the horizontal laser's texture and colour
        /// data swapped in after the base constructor has set the vertical ones.
        /// </summary>
        private class HorizontalLaserBrick : Game1.VerticalLaserBrick
        {
            public HorizontalLaserBrick(Vector2 position) : base(position)
            {
                this.collisionTexture = Game1.horizontalLaser;
                this.collisionColor = Game1.horizontalLaserColor;
            }
        }

        /// <summary>
        /// An enemy that shows a growing red circle, with a sound at the start of each cycle. The
        /// circle expands from zero to maxRadius over bombTime seconds, then starts again. It is
        /// worth 200 points and uses the red sprite set.
        /// </summary>
        private class BombingRobo : Game1.EnemyRobo
        {
            /// <summary>
            /// Static, so all bombing robos and subclasses share one array, and every constructor
            /// replaces it with a new one.
            /// </summary>
            protected static VertexPositionColor[] vertices2;

            /// <summary>
            /// Seconds into the current bomb cycle, in [0, bombTime]. It also sets the circle
            /// radius.
            /// </summary>
            internal float bombIndex = 0f;

            internal float bombTime = 5f;

            /// <summary>
            /// Largest circle radius, reached at the end of each cycle.
            /// </summary>
            internal float maxRadius = 200f;

            /// <summary>
            /// Used to size vertices2 and to set Game1.angleIncrement to 2π/32.
            /// </summary>
            protected int divisions = 32;

            public BombingRobo(Vector2 position)
            {
                base.score = 200;
                base.position = position;
                base.collisionColor = Game1.redColor;
                base.texture1 = Game1.red1;
                base.texture2 = Game1.red2;
                base.texture3 = Game1.red3;
                base.collisionTexture = Game1.red1;
                base.currentTexture = Game1.red1;
                // Starting at a random point in the cycle keeps robos created together from
                // pulsing at the same time.
                this.bombIndex = (float) (this.bombTime*Game1.rand.NextDouble());
                BombingRobo.vertices2 = new VertexPositionColor[divisions + 1];
                // Writes a shared static on Game1, so the most recently built bombing robo sets it
                // for everyone.
                Game1.angleIncrement = (float) (2.0*Math.PI/this.divisions);
            }

            /// <summary>
            /// Draws the robo, then the circle when the robo is within 734.3 + maxRadius of the
            /// view centre. The extra margin lets a circle that reaches onto the screen still be
            /// drawn when the robo itself is farther out.
            /// </summary>
            internal override void Draw(SpriteBatch spriteBatch)
            {
                base.Draw(spriteBatch);
                Vector2 viewCenter;
                if (Game1.gameMode == Game1.GameMode.campaign)
                {
                    viewCenter = Game1.heroPosition;
                }
                else if (Game1.activeControllers.Count == 1)
                {
                    viewCenter = Game1.heroPositions[(int) Game1.activeControllers[0]];
                }
                else
                {
                    viewCenter = Game1.cameraPosition;
                }
                if (Vector2.Distance(viewCenter, base.position) < 734.3f + this.maxRadius)
                {
                    // bombIndex is exactly zero just after Update wraps it, so the sound marks the
                    // start of a new pulse.
                    if (this.bombIndex == 0f && Options.soundEffects)
                    {
                        Game1.bombSound.Play();
                    }
                    // Radius grows linearly. Example: bombIndex 2.5 of bombTime 5 gives 0.5 * 200
                    // = 100, and the circle is drawn in a 200 by 200 square.
                    float radius = this.bombIndex/this.bombTime*this.maxRadius;
                    Vector2 adjuster;
                    if (Game1.gameMode == Game1.GameMode.campaign)
                    {
                        adjuster = Game1.heroCenter - Game1.heroPosition;
                    }
                    else if (Game1.activeControllers.Count == 1)
                    {
                        adjuster = Game1.heroCenter - Game1.heroPositions[(int) Game1.activeControllers[0]];
                    }
                    else
                    {
                        adjuster = Game1.heroCenter - Game1.cameraPosition;
                    }
                    // Moves from the robo's centre back by the radius on each axis, so the square
                    // holding the circle is centred on the robo.
                    Vector2 middle = adjuster + base.position + new Vector2(Game1.EnemyRobo.width/2f - radius,
                        Game1.EnemyRobo.width/2f - radius);
                    spriteBatch.Draw(Game1.redCircle,
                        new Rectangle((int) middle.X, (int) middle.Y, (int) (2f*radius), (int) (2f*radius)),
                        Color.White);
                }
            }

            /// <summary>
            /// After the base update, it advances the bomb timer and wraps it to zero once it
            /// passes bombTime.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.bombIndex += elapsed;
                if (this.bombIndex > this.bombTime)
                {
                    this.bombIndex = 0f;
                }
            }
        }

        /// <summary>
        /// First boss. It keeps the BombingRobo pulse and adds its own movement at a fixed speed of
        /// 400 and timed aimed shots. Shots come every 0.75 s on levels 10 and 20, otherwise every
        /// 2 s. Update chooses the campaign or survival form of moving and firing.
        /// </summary>
        private class Boss1 : Game1.BombingRobo
        {
            private const int roboSpeed = 400;

            /// <summary>
            /// Controller index of the hero aimed at by the survival shot, used to index
            /// heroPositions.
            /// </summary>
            protected int target;

            /// <summary>
            /// Current heading in radians, kept separately from any heading in base classes.
            /// </summary>
            private float angle;

            /// <summary>
            /// Seconds since the last heading change; compared with moveTime.
            /// </summary>
            private float moveCounter = 0f;

            private float moveTime = 1f;

            /// <summary>
            /// Seconds between aimed shots. Boss3 sets it lower.
            /// </summary>
            protected float firingTime = 2f;

            /// <summary>
            /// Seconds into the current firing cycle; its random start staggers the first shot.
            /// </summary>
            private float firingIndex = 0f;

            public Boss1(Vector2 position) : base(position)
            {
                if (Game1.levelNumber == 10 || Game1.levelNumber == 20)
                {
                    this.firingTime = 0.75f;
                }
                else
                {
                    this.firingTime = 2f;
                }
                base.score = 450;
                // Stores the spawn point in originalPosition as well as in position.
                base.originalPosition = position;
                base.collisionColor = Game1.blueColor;
                base.texture1 = Game1.blue1;
                base.texture2 = Game1.blue2;
                base.texture3 = Game1.blue3;
                base.collisionTexture = Game1.blue1;
                base.currentTexture = Game1.blue1;
                this.firingIndex = (float) (this.firingTime*Game1.rand.NextDouble());
            }

            /// <summary>
            /// Each firingTime it picks a random target among active players whose MultiState is
            /// normal. With no such player nothing is fired, but the timer still resets, so the
            /// next try waits a full period. A shot is only fired while inScreen is true.
            /// </summary>
            protected void FireRoboSurvival(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
                this.firingIndex += elapsed;
                if (this.firingIndex > this.firingTime)
                {
                    this.firingIndex = 0f;
                    List<PlayerIndex> playerIndices = new List<PlayerIndex>();
                    foreach (PlayerIndex player in Game1.activeControllers)
                    {
                        if (Game1.multiStates[(int)player] == Game1.MultiState.normal)
                        {
                            playerIndices.Add(player);
                        }
                    }
                    if (playerIndices.Count > 0)
                    {
                        this.target = (int)playerIndices[Game1.rand.Next(playerIndices.Count)];
                        if (base.inScreen)
                        {
                            this.fireWeaponSurvival();
                        }
                    }
                }
            }

            /// <summary>
            /// Aims at heroPositions[target] with the same quadrant-corrected arctangent used for
            /// movement, then spawns an EnemyWeapon and plays the laser sound if sound effects are
            /// on.
            /// </summary>
            private void fireWeaponSurvival()
            {
                float angle;
                if (base.position.X == Game1.heroPositions[this.target].X)
                {
                    if (Game1.heroPositions[this.target].Y > base.position.Y)
                    {
                        angle = (float)Math.PI / 2;
                    }
                    else
                    {
                        angle = -(float)Math.PI / 2;
                    }
                }
                else
                {
                    angle =
                        (float)
                            Math.Atan(
                                    ((Game1.heroPositions[this.target].Y - base.position.Y) /
                                     (Game1.heroPositions[this.target].X - base.position.X)));
                    if (Game1.heroPositions[this.target].X < base.position.X)
                    {
                        angle += (float)Math.PI;
                    }
                }
                // The shot starts 15 units up and left of the robo's centre.
                Vector2 start = base.position +
                                new Vector2(Game1.EnemyRobo.width/2f, Game1.EnemyRobo.width/2f) -
                                new Vector2(15f, 15f);
                Game1.enemyWeapons.AddLast(new Game1.EnemyWeapon(start, angle));
                if (Options.soundEffects)
                {
                    Game1.enemyLaserSound.Play();
                }
            }

            /// <summary>
            /// Campaign form of the aimed shot, aiming at the single heroPosition.
            /// </summary>
            private void fireWeapon()
            {
                float angle;
                if (base.position.X == Game1.heroPosition.X)
                {
                    if (Game1.heroPosition.Y > base.position.Y)
                    {
                        angle = (float)Math.PI / 2;
                    }
                    else
                    {
                        angle = -(float)Math.PI / 2;
                    }
                }
                else
                {
                    angle =
                        (float)
                            Math.Atan(
                                    ((Game1.heroPosition.Y - base.position.Y)/
                                     (Game1.heroPosition.X - base.position.X)));
                    if (Game1.heroPosition.X < base.position.X)
                    {
                        angle += (float)Math.PI;
                    }
                }
                Vector2 start = base.position +
                                new Vector2(Game1.EnemyRobo.width/2f, Game1.EnemyRobo.width/2f) -
                                new Vector2(15f, 15f);
                Game1.enemyWeapons.AddLast(new Game1.EnemyWeapon(start, angle));
                if (Options.soundEffects)
                {
                    Game1.enemyLaserSound.Play();
                }
            }

            /// <summary>
            /// base.Update runs first, so the bomb timer advances before movement and firing. Any
            /// mode other than campaign takes the survival path.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                if (Game1.gameMode == Game1.GameMode.campaign)
                {
                    this.MoveRobo(gameTime);
                    this.FireRobo(gameTime);
                }
                else
                {
                    this.MoveRoboSurvival(gameTime);
                    this.FireRoboSurvival(gameTime);
                }
            }

            /// <summary>
            /// Virtual so Boss3 can add its star burst; this form is only reached from the campaign
            /// branch of Update. The timer wraps even while off screen, and off screen the shot is
            /// skipped.
            /// </summary>
            protected virtual void FireRobo(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.firingIndex += elapsed;
                if (this.firingIndex > this.firingTime)
                {
                    this.firingIndex = 0f;
                    if (base.inScreen)
                    {
                        this.fireWeapon();
                    }
                }
            }

            /// <summary>
            /// Same chase-or-wander heading logic as BasicRobo.MoveRobo, but it uses this class's
            /// own angle, counter and timer and a literal speed of 400 instead of a speed field.
            /// </summary>
            protected void MoveRobo(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.moveCounter += elapsed;
                if (this.moveCounter > this.moveTime)
                {
                    this.moveCounter = 0f;
                    float distance2Hero = Vector2.Distance(base.position, Game1.heroPosition);
                    int randomInt = Game1.rand.Next(3);
                    if (randomInt > 0 && distance2Hero < 734.3f)
                    {
                        if (base.position.X == Game1.heroPosition.X)
                        {
                            if (Game1.heroPosition.Y > base.position.Y)
                            {
                                this.angle = (float)Math.PI / 2;
                            }
                            else
                            {
                                this.angle = -(float)Math.PI / 2;
                            }
                        }
                        else
                        {
                            this.angle =
                                (float)
                                    Math.Atan(
                                            ((Game1.heroPosition.Y - base.position.Y)/
                                             (Game1.heroPosition.X - base.position.X)));
                        }
                        if (Game1.heroPosition.X < base.position.X)
                        {
                            this.angle += (float)Math.PI;
                        }
                    }
                    else
                    {
                        this.angle = (float) (Game1.rand.NextDouble()*2.0*Math.PI);
                    }
                }
                // Example: moving right for 0.016 s advances 400 * 0.016 = 6.4 units, truncated to
                // 6.
                int newX = (int) (base.position.X + 400.0*Math.Cos(this.angle)*elapsed);
                int newY = (int) (base.position.Y + 400.0*Math.Sin(this.angle)*elapsed);
                Rectangle roboRectangle = new Rectangle(newX, newY, Game1.EnemyRobo.width, Game1.EnemyRobo.width);
                if (!base.CheckCollision(roboRectangle))
                {
                    base.position.X = newX;
                    base.position.Y = newY;
                }
                else
                {
                    this.moveCounter = 0f;
                    this.angle = (float) (Game1.rand.NextDouble()*2.0*Math.PI);
                }
            }

            /// <summary>
            /// Survival movement with the random-player pick of BasicRobo.MoveRoboSurvival, at the
            /// fixed speed of 400.
            /// </summary>
            protected void MoveRoboSurvival(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
                this.moveCounter += elapsed;
                if (this.moveCounter > this.moveTime)
                {
                    this.moveCounter = 0f;
                    int player = Game1.rand.Next(Game1.activeControllers.Count);
                    int playerInt = (int)Game1.activeControllers[player];
                    float distance2Hero = Vector2.Distance(this.position, Game1.heroPositions[playerInt]);
                    int randomInt = Game1.rand.Next(3);
                    if (randomInt > 0 && distance2Hero < 734.3f)
                    {
                        if (this.position.X == Game1.heroPositions[playerInt].X)
                        {
                            if (Game1.heroPositions[playerInt].Y > this.position.Y)
                            {
                                this.angle = (float)Math.PI / 2;
                            }
                            else
                            {
                                this.angle = -(float)Math.PI / 2;
                            }
                        }
                        else
                        {
                            this.angle =
                                (float)
                                    Math.Atan(
                                            ((Game1.heroPositions[playerInt].Y - this.position.Y) /
                                             (Game1.heroPositions[playerInt].X - this.position.X)));
                        }
                        if (Game1.heroPositions[playerInt].X < this.position.X)
                        {
                            this.angle += (float)Math.PI;
                        }
                    }
                    else
                    {
                        this.angle = (float)(Game1.rand.NextDouble() * 2.0 * Math.PI);
                    }
                }
                int newX = (int)(this.position.X + 400 * Math.Cos(this.angle) * elapsed);
                int newY = (int)(this.position.Y + 400 * Math.Sin(this.angle) * elapsed);
                Rectangle roboRectangle = new Rectangle(newX, newY, Game1.EnemyRobo.width, Game1.EnemyRobo.width);
                if (!this.CheckCollision(roboRectangle))
                {
                    this.position.X = newX;
                    this.position.Y = newY;
                }
                else
                {
                    this.moveCounter = 0f;
                    this.angle = (float)(Game1.rand.NextDouble() * 2.0 * Math.PI);
                }
            }
        }

        /// <summary>
        /// Second boss. It adds a blue shield that shows for the first half of each shieldTime
        /// cycle and a missile launched every missileTime seconds at a hero within 734.3 units, on
        /// top of everything Boss1 does. It uses the magenta sprite set and is worth 550 points.
        /// </summary>
        private class Boss2 : Game1.Boss1
        {
            /// <summary>
            /// Seconds between missile attempts; Boss3 sets it lower.
            /// </summary>
            internal float missileTime = 4f;

            internal float missileIndex = 0f;

            /// <summary>
            /// Seconds into the shield cycle. The shield is drawn while this is below half of
            /// shieldTime.
            /// </summary>
            internal float shieldIndex = 0f;

            internal float shieldTime = 4f;

            /// <summary>
            /// Fixed radius of the drawn shield circle.
            /// </summary>
            internal float shieldRadius = 200f;

            public Boss2(Vector2 position) : base(position)
            {
                base.score = 550;
                base.collisionColor = Game1.magentaColor;
                base.texture1 = Game1.magenta1;
                base.texture2 = Game1.magenta2;
                base.texture3 = Game1.magenta3;
                base.collisionTexture = Game1.magenta1;
                base.currentTexture = Game1.magenta1;
                // Both timers start at random points so bosses created together are out of step.
                this.missileIndex = (float) (this.missileTime*Game1.rand.NextDouble());
                this.shieldIndex = (float) (this.shieldTime*Game1.rand.NextDouble());
            }

            internal override void Draw(SpriteBatch spriteBatch)
            {
                base.Draw(spriteBatch);
                Vector2 viewCenter;
                if (Game1.gameMode == Game1.GameMode.campaign)
                {
                    viewCenter = Game1.heroPosition;
                }
                else if (Game1.activeControllers.Count == 1)
                {
                    viewCenter = Game1.heroPositions[(int) Game1.activeControllers[0]];
                }
                else
                {
                    viewCenter = Game1.cameraPosition;
                }
                // With shieldTime 4 the shield shows while shieldIndex is below 2. For example,
                // 1.5 draws it and 2.5 does not.
                if (Vector2.Distance(viewCenter, base.position) < 734.3f + this.shieldRadius &&
                    this.shieldIndex < this.shieldTime/2f)
                {
                    if (this.shieldIndex == 0f && Options.soundEffects)
                    {
                        Game1.shieldSound.Play();
                    }
                    // This is the same world-to-screen offset the other Draw methods use.
                    Vector2 adjuster = Game1.heroCenter - viewCenter;
                    Vector2 middle = adjuster + base.position + new Vector2(Game1.EnemyRobo.width/2f - this.shieldRadius,
                        Game1.EnemyRobo.width/2f - this.shieldRadius);
                    spriteBatch.Draw(Game1.blueCircle,
                        new Rectangle((int) middle.X, (int) middle.Y, (int) (2f*this.shieldRadius),
                            (int) (2f*this.shieldRadius)), Color.White);
                }
            }

            /// <summary>
            /// Advances the shield and missile timers after Boss1's update. The missile timer
            /// resets on every wrap, even when no missile is launched because no target qualifies.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.shieldIndex += elapsed;
                if (this.shieldIndex > this.shieldTime)
                {
                    this.shieldIndex = 0f;
                }
                this.missileIndex += elapsed;
                if (this.missileIndex > this.missileTime)
                {
                    this.missileIndex = 0f;
                    int target = 0;
                    // Survival picks a random player whose MultiState is normal and launches only
                    // if that hero is within range. Any other mode aims at the single hero and
                    // passes target index 0.
                    if (Game1.gameMode == Game1.GameMode.survival)
                    {
                        List<PlayerIndex> playerIndices = new List<PlayerIndex>();
                        foreach (PlayerIndex player in Game1.activeControllers)
                        {
                            if (Game1.multiStates[(int)player] == Game1.MultiState.normal)
                            {
                                playerIndices.Add(player);
                            }
                        }
                        if (playerIndices.Count > 0)
                        {
                            target = (int)playerIndices[Game1.rand.Next(playerIndices.Count)];
                            if (Vector2.Distance(base.position, Game1.heroPositions[target]) < 734.3f)
                            {
                                Game1.missiles.AddLast(new Game1.Missile(base.position, target));
                                if (Options.soundEffects)
                                {
                                    Game1.missileSound.Play();
                                }
                            }
                        }
                    }
                    else if (Vector2.Distance(base.position, Game1.heroPosition) < 734.3f)
                    {
                        Game1.missiles.AddLast(new Game1.Missile(base.position, 0));
                        if (Options.soundEffects)
                        {
                            Game1.missileSound.Play();
                    }
                }
            }
        }
        }

        /// <summary>
        /// Third boss. It changes Boss2's rates to an aimed shot every 0.5 s and a missile every
        /// second. In campaign firing it adds a six-way burst every 2 s. It uses the boss3 sprite
        /// set and is worth 700 points.
        /// </summary>
        private class Boss3 : Game1.Boss2
        {
            /// <summary>
            /// Seconds into the burst cycle. It starts at zero, so the first burst comes just over
            /// 2 s after spawning.
            /// </summary>
            private float firingIndex2 = 0f;

            private float firingTime2 = 2f;

            public Boss3(Vector2 position) : base(position)
            {
                base.score = 700;
                base.collisionColor = Game1.boss3Color;
                base.texture1 = Game1.boss3_1;
                base.texture2 = Game1.boss3_2;
                base.texture3 = Game1.boss3_3;
                base.collisionTexture = Game1.boss3_1;
                base.currentTexture = Game1.boss3_1;
                base.firingTime = 0.5f;
                base.missileTime = 1f;
                // The missile timer is randomized again because the Boss2 constructor drew it over
                // the longer 4 s period.
                base.missileIndex = (float) (this.missileTime*Game1.rand.NextDouble());
            }

            /// <summary>
            /// Runs the aimed-shot timer in base.FireRobo, then the separate burst timer. Unlike
            /// the aimed shot, the burst does not check inScreen.
            /// </summary>
            protected override void FireRobo(GameTime gameTime)
            {
                base.FireRobo(gameTime);
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.firingIndex2 += elapsed;
                if (this.firingIndex2 > this.firingTime2)
                {
                    this.firingIndex2 = 0f;
                    this.StarFire();
                }
            }

            /// <summary>
            /// Spawns six shots from the same start point at headings 0, π/3, 2π/3, π, 4π/3 and
            /// 5π/3, evenly spaced 60 degrees apart, with one sound for the burst.
            /// </summary>
            private void StarFire()
            {
                if (Options.soundEffects)
                {
                    Game1.enemyLaserSound.Play();
                }
                for (int i = 0; i < 6; i++)
                {
                    Vector2 start = base.position +
                                    new Vector2(Game1.EnemyRobo.width/2f, Game1.EnemyRobo.width/2f) -
                                    new Vector2(15f, 15f);
                    Game1.enemyWeapons.AddLast(new Game1.EnemyWeapon(start, (float)Math.PI / 3 * i));
                }
            }
        }

        private partial class StarFiringRobo : Game1.BasicRobo
        {
            /// <summary>
            /// Seconds between six-way bursts; set by level in the constructor.
            /// </summary>
            private float firingTime;

            /// <summary>
            /// Static, so all star-firing robos share one array, and every constructor replaces it
            /// with a new one.
            /// </summary>
            protected static VertexPositionColor[] vertices2;

            private float firingIndex = 0f;

            /// <summary>
            /// Seconds into the shield cycle, wrapping after shieldTime in Update.
            /// </summary>
            internal float shieldIndex = 0f;

            internal float shieldTime = 4f;

            internal float shieldRadius = 200f;

            protected int divisions = 32;

            /// <summary>
            /// Picks fire rate and score from the level, then sets a 1 s heading period, speed 400
            /// and the green sprite set.
            /// </summary>
            public StarFiringRobo(Vector2 position) : base(position)
            {
                // The harder 0.75 s rate and 400 score apply from level 15 up, and also at
                // negative levels once enemiesKilled reaches 100.
                if (Game1.levelNumber >= 15 || (Game1.levelNumber < 0 && Game1.enemiesKilled >= 100))
                {
                    base.score = 400;
                    this.firingTime = 0.75f;
                }
                else if (Game1.levelNumber == 5)
                {
                    base.score = 300;
                    this.firingTime = 0.75f;
                }
                else
                {
                    base.score = 300;
                    this.firingTime = 1f;
                }
                base.moveTime = 1f;
                base.roboSpeed = 400;
                base.collisionColor = Game1.greenColor;
                base.texture1 = Game1.green1;
                base.texture2 = Game1.green2;
                base.texture3 = Game1.green3;
                base.collisionTexture = Game1.green1;
                base.currentTexture = Game1.green1;
                StarFiringRobo.vertices2 = new VertexPositionColor[divisions + 1];
                // Both timers start at random points in their cycles so robos created together do
                // not fire or cycle shields in step.
                this.firingIndex = (float) (this.firingTime*Game1.rand.NextDouble());
                this.shieldIndex = (float) (this.shieldTime*Game1.rand.NextDouble());
            }

            /// <summary>
            /// base.Update first, then the firing timer, then the shield timer, which wraps to zero
            /// after shieldTime.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                base.Update(gameTime);
                this.FireRobo(gameTime);
                this.shieldIndex += elapsed;
                if (this.shieldIndex > this.shieldTime)
                {
                    this.shieldIndex = 0f;
                }
            }

            /// <summary>
            /// The timer wraps every firingTime seconds whether or not the robo is visible. A burst
            /// is only fired when inScreen was set true, which needs the robo to be wholly on
            /// screen.
            /// </summary>
            protected void FireRobo(GameTime gameTime)
            {
                float elapsed = gameTime.ElapsedGameTime.Milliseconds/1000f;
                this.firingIndex += elapsed;
                if (this.firingIndex > this.firingTime)
                {
                    this.firingIndex = 0f;
                    if (base.inScreen)
                    {
                        this.fireWeapon();
                    }
                }
            }

            /// <summary>
            /// Six shots from 15 units up and left of the robo's centre, at multiples of π/3,
            /// giving an even six-pointed spread, with one sound per burst.
            /// </summary>
            private void fireWeapon()
            {
                if (Options.soundEffects)
                {
                    Game1.enemyLaserSound.Play();
                }
                for (int i = 0; i < 6; i++)
                {
                    Vector2 start = base.position +
                                    new Vector2(Game1.EnemyRobo.width/2f, Game1.EnemyRobo.width/2f) -
                                    new Vector2(15f, 15f);
                    Game1.enemyWeapons.AddLast(new Game1.EnemyWeapon(start, (float)Math.PI / 3 * i));
                }
            }
        }
    }
}
