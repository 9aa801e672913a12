/*
 * Enemy hit tests, aiming and animation for the game's missiles and robots, all reading shared
 * static Game1 state such as heroPosition, heroPositions, laserPosition, bombIndex and theLevel.
 * Missile turns toward a hero on each Update and offers geometric tests against the laser segment,
 * the bomb and juggernaut rings and the spiked shield. EnemyRobo is the abstract base for robots:
 * it cycles animation frames, draws itself relative to the camera with a minimap dot, and runs
 * box, ring, pixel-alpha and level-tile collision tests. BasicRobo picks its speed, move time and
 * score from the level number or kill count, tints itself by speed, and hands movement to MoveRobo
 * or MoveRoboSurvival after the base animation step. Campaign methods use the single-hero fields,
 * while the Survival and player-indexed forms read the per-player arrays.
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
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {

        private partial class Missile : EnemyWeapon
        {
            /// <summary>
            /// Returns true when the hero's laser segment, from heroPosition to laserPosition,
            /// crosses any of the four edges of the missile's square box whose top-left corner is
            /// position.
            /// </summary>
            internal bool CheckLaserIntersection()
            {
                // Cheap reject before the segment tests; distance is measured from the box's
                // top-left corner rather than its nearest point, so the allowance is LASERLENGTH
                // plus missileDiagonal rather than LASERLENGTH alone.
                if (Vector2.Distance(this.position, heroPosition) > LASERLENGTH + missileDiagonal)
                {
                    return false;
                }
                // Corners of the missile's square box, width on each side.
                Vector2 topRight = this.position;
                Vector2 bottomLeft = this.position;
                Vector2 bottomRight = this.position;
                topRight.X += width;
                bottomLeft.Y += width;
                bottomRight.X += width;
                bottomRight.Y += width;
                // Edges are tested in the order top, left, right, bottom, and the first one
                // SegmentIntersection reports ends the chain.
                if (Game1.SegmentIntersection(heroPosition, laserPosition, this.position, topRight) || Game1.SegmentIntersection(heroPosition, laserPosition, this.position, bottomLeft) || Game1.SegmentIntersection(heroPosition, laserPosition, topRight, bottomRight) || Game1.SegmentIntersection(heroPosition, laserPosition, bottomLeft, bottomRight))
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Runs the base EnemyWeapon update first, then points angle at a hero; when the hero
            /// cannot be targeted, angle keeps its previous value.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                // In survival the target field picks which player to chase, and aiming happens
                // only while multiStates[target] is MultiState.normal and that player is not
                // immune; every other mode aims at the single hero while gameState is playing and
                // immune is false.
                if (gameMode == GameMode.survival)
                {
                    if (multiStates[target] == MultiState.normal && !immunes[target])
                    {
                        // Equal X coordinates would make the Atan argument divide by zero, so the
                        // angle is set directly: PI/2 toward larger Y, or -PI/2 toward smaller Y.
                        if (this.position.X == heroPositions[target].X)
                        {
                            if (heroPositions[target].Y > this.position.Y)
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
                            // Atan only returns angles between -PI/2 and PI/2, which covers
                            // targets to the right; adding PI below flips it for targets to the
                            // left. Example: missile at (100,100) and target at (50,50) give
                            // Atan(-50/-50) = PI/4, plus PI = 5PI/4, pointing left and up.
                            // Positions are compared corner to corner, not centre to centre.
                            this.angle = (float)Math.Atan((heroPositions[target].Y - this.position.Y) / (heroPositions[target].X - this.position.X));
                            if (heroPositions[target].X < this.position.X)
                            {
                                this.angle += (float)Math.PI;
                            }
                        }
                    }
                }
                else if (gameState == GameState.playing && !immune)
                {
                    // Same aiming as the survival branch, using heroPosition instead of
                    // heroPositions[target].
                    if (this.position.X == heroPosition.X)
                    {
                        if (heroPosition.Y > this.position.Y)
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
                        this.angle = (float)Math.Atan((heroPosition.Y - this.position.Y) / (heroPosition.X - this.position.X));
                        if (heroPosition.X < this.position.X)
                        {
                            this.angle += (float)Math.PI;
                        }
                    }
                }
            }
            /// <summary>
            /// Tests the missile against one player's expanding bomb ring. The ring radius is
            /// maxRadius scaled by bombIndexes[player] over bombTime, centred on the middle of that
            /// player's hero sprite (hero1A's size). A hit needs the missile's centre to lie
            /// strictly inside a band 42.43 wide on each side of the ring. Example: with a radius
            /// of 200, centre distances between 157.57 and 242.43 hit.
            /// </summary>
            internal bool CheckBombHitSurvival(int player)
            {
                float radius = Game1.maxRadius * Game1.bombIndexes[player] / Game1.bombTime;
                Vector2 ringCenter = Game1.heroPositions[player] + new Vector2(Game1.hero1A.Width / 2f, Game1.hero1A.Height / 2f);
                Vector2 roboCenter = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 42.43f && Vector2.Distance(ringCenter, roboCenter) < radius + 42.43f;
            }
            /// <summary>
            /// Treats the shield as a half-disc: the missile hits when its position is within
            /// spikedShield.Width of shieldPosition and lies on the side the shield faces.
            /// </summary>
            internal bool CheckSpikedShieldHit(Vector2 shieldPosition, float angle)
            {
                // Unit vector of the shield's facing angle.
                Vector2 facing = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                float distance = Vector2.Distance(this.position, shieldPosition);
                if (distance <= Game1.spikedShield.Width)
                {
                    Vector2 direction = this.position - shieldPosition;
                    direction.Normalize();
                    // The dot of two unit vectors is the cosine of the angle between them, so a
                    // value from 0 to 1 means within 90 degrees either side of the facing.
                    // Example: angle 0 with a missile offset of (10,10) gives a dot of 0.707 and a
                    // hit; an offset of (-10,0) gives -1 and a miss.
                    float dot = Vector2.Dot(facing, direction);
                    if (dot <= 1f && dot >= 0f)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Campaign form of CheckBombHitSurvival, using the single bombIndex and heroPosition
            /// with the same 42.43 band.
            /// </summary>
            internal bool CheckBombHit()
            {
                float radius = Game1.maxRadius * Game1.bombIndex / Game1.bombTime;
                Vector2 ringCenter = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 roboCenter = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 42.43f && Vector2.Distance(ringCenter, roboCenter) < radius + 42.43f;
            }
            /// <summary>
            /// Fixed ring of radius 64 around the hero sprite's centre; with the 42.43 band, a
            /// missile centre counts only at distances between 21.57 and 106.43, so one sitting
            /// right on the hero's centre is not hit.
            /// </summary>
            internal bool CheckJuggernautHit()
            {
                float radius = 64f;
                Vector2 ringCenter = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 roboCenter = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 42.43f && Vector2.Distance(ringCenter, roboCenter) < radius + 42.43f;
            }
            /// <summary>
            /// Survival form of CheckJuggernautHit for one player's hero.
            /// </summary>
            internal bool CheckJuggernautHitSurvival(int player)
            {
                float radius = 64f;
                Vector2 ringCenter = heroPositions[player] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 roboCenter = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 42.43f && Vector2.Distance(ringCenter, roboCenter) < radius + 42.43f;
            }
        }

        /// <summary>
        /// Abstract robot base; a subclass constructor such as BasicRobo's sets the textures,
        /// collision data, position and score, and an override of Update calls base.Update each
        /// frame to advance the animation.
        /// </summary>
        private abstract class EnemyRobo
        {
            /// <summary>
            /// Animation frames, which Update shows in the order 1, 2, 3, 2.
            /// </summary>
            protected Texture2D texture1;
            protected Texture2D texture2;
            protected Texture2D texture3;
            /// <summary>
            /// Frame picked by Update and drawn by Draw.
            /// </summary>
            protected Texture2D currentTexture;
            /// <summary>
            /// collisionColor is read as a row-major array of collisionTexture.Width by
            /// collisionTexture.Height entries, and only each entry's alpha matters.
            /// </summary>
            protected Texture2D collisionTexture;
            protected Color[] collisionColor;
            internal Vector2 position;
            /// <summary>
            /// Set to the constructor's position argument by BasicRobo.
            /// </summary>
            protected internal Vector2 originalPosition;
            /// <summary>
            /// Points value; BasicRobo's constructor sets it by difficulty tier.
            /// </summary>
            protected internal int score = 0;
            /// <summary>
            /// True only while the robot's screen rectangle lies fully inside screenRectangle, as
            /// of the last Draw.
            /// </summary>
            protected bool inScreen = false;
            
            /// <summary>
            /// Side of every robot's square box in world and screen pixels; it is static, so
            /// changing it resizes every robot and the pixel tests' sampling at once.
            /// </summary>
            internal static int width = 64;
            /// <summary>
            /// Seconds into the four-phase animation cycle; it is reset to zero once it reaches 4 *
            /// switchTime.
            /// </summary>
            private float switchCounter = 0f;
            /// <summary>
            /// Approximates the spiked shield by eight sample points and reports a hit at the first
            /// one inside the robot's box. The points are the tip straight ahead, the full-width
            /// points at 90 and 45 degrees either side, the shield centre, and the half-width
            /// points at 90 degrees either side. Each point is truncated to whole pixels before
            /// Rectangle.Contains.
            /// </summary>
            internal bool CheckSpikedShieldHit(Vector2 shieldPosition, float angle)
            {
                // Rejects early when shieldPosition is farther from the robot's top-left corner
                // than the shield width plus roboDiagonal.
                if (Vector2.Distance(shieldPosition, this.position) > Game1.spikedShield.Width + roboDiagonal)
                {
                    return false;
                }
                Rectangle roboRectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                // Example: a shield at (100,100) facing angle 0 puts the tip at (100 +
                // spikedShield.Width, 100).
                Vector2 tip = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                Point tipPoint = new Point((int)tip.X, (int)tip.Y);
                if (roboRectangle.Contains(tipPoint))
                {
                    return true;
                }
                // Adding PI/2 turns the offset a quarter turn, so these points sit beside the
                // shield rather than in front of it.
                Vector2 side1 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle + Math.PI / 2.0), (float)Math.Sin(angle + Math.PI / 2.0));
                Point side1Point = new Point((int)side1.X, (int)side1.Y);
                if (roboRectangle.Contains(side1Point))
                {
                    return true;
                }
                Vector2 side2 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle - Math.PI / 2.0), (float)Math.Sin(angle - Math.PI / 2.0));
                Point side2Point = new Point((int)side2.X, (int)side2.Y);
                if (roboRectangle.Contains(side2Point))
                {
                    return true;
                }
                Vector2 diagonal1 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle + Math.PI / 4.0), (float)Math.Sin(angle + Math.PI / 4.0));
                Point diagonal1Point = new Point((int)diagonal1.X, (int)diagonal1.Y);
                if (roboRectangle.Contains(diagonal1Point))
                {
                    return true;
                }
                Vector2 diagonal2 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle - Math.PI / 4.0), (float)Math.Sin(angle - Math.PI / 4.0));
                Point diagonal2Point = new Point((int)diagonal2.X, (int)diagonal2.Y);
                if (roboRectangle.Contains(diagonal2Point))
                {
                    return true;
                }
                Point centerPoint = new Point((int)shieldPosition.X, (int)shieldPosition.Y);
                if (roboRectangle.Contains(centerPoint))
                {
                    return true;
                }
                Vector2 halfSide1 = shieldPosition + Game1.spikedShield.Width / 2f * new Vector2((float)Math.Cos(angle + Math.PI / 2.0), (float)Math.Sin(angle + Math.PI / 2.0));
                Point halfSide1Point = new Point((int)halfSide1.X, (int)halfSide1.Y);
                if (roboRectangle.Contains(halfSide1Point))
                {
                    return true;
                }
                Vector2 halfSide2 = shieldPosition + Game1.spikedShield.Width / 2f * new Vector2((float)Math.Cos(angle - Math.PI / 2.0), (float)Math.Sin(angle - Math.PI / 2.0));
                Point halfSide2Point = new Point((int)halfSide2.X, (int)halfSide2.Y);
                return roboRectangle.Contains(halfSide2Point);
            }
            /// <summary>
            /// Campaign laser test, with the same corner-distance reject and four-edge segment test
            /// as Missile.CheckLaserIntersection but using roboDiagonal.
            /// </summary>
            internal bool CheckLaserIntersection()
            {
                if (Vector2.Distance(this.position, heroPosition) > LASERLENGTH + roboDiagonal)
                {
                    return false;
                }
                Vector2 topRight = this.position;
                Vector2 bottomLeft = this.position;
                Vector2 bottomRight = this.position;
                topRight.X += width;
                bottomLeft.Y += width;
                bottomRight.X += width;
                bottomRight.Y += width;
                return Game1.SegmentIntersection(heroPosition, laserPosition, this.position, topRight) || Game1.SegmentIntersection(heroPosition, laserPosition, this.position, bottomLeft) || Game1.SegmentIntersection(heroPosition, laserPosition, topRight, bottomRight) || Game1.SegmentIntersection(heroPosition, laserPosition, bottomLeft, bottomRight);
            }
            /// <summary>
            /// Per-player form, where the laser runs from heroPositions[player] to
            /// laserPositions[player].
            /// </summary>
            internal bool CheckLaserIntersection(int player)
            {
                if (Vector2.Distance(this.position, heroPositions[player]) > LASERLENGTH + roboDiagonal)
                {
                    return false;
                }
                Vector2 topRight = this.position;
                Vector2 bottomLeft = this.position;
                Vector2 bottomRight = this.position;
                topRight.X += width;
                bottomLeft.Y += width;
                bottomRight.X += width;
                bottomRight.Y += width;
                return Game1.SegmentIntersection(heroPositions[player], laserPositions[player], this.position, topRight) || Game1.SegmentIntersection(heroPositions[player], laserPositions[player], this.position, bottomLeft) || Game1.SegmentIntersection(heroPositions[player], laserPositions[player], topRight, bottomRight) || Game1.SegmentIntersection(heroPositions[player], laserPositions[player], bottomLeft, bottomRight);
            }
            /// <summary>
            /// Draws the robot at its world position shifted into screen space, updates inScreen,
            /// and in campaign adds a minimap dot.
            /// </summary>
            internal virtual void Draw(SpriteBatch spriteBatch)
            {
                // World-to-screen shift that puts the followed point at heroCenter. The followed
                // point is the hero in campaign, the only active player when one controller is
                // active, and cameraPosition otherwise. Example: with heroCenter (600,300) and a
                // followed point at (1000,1000), a robot at (1100,1000) is drawn at (700,300).
                Vector2 transformation;
                if (gameMode == GameMode.campaign)
                {
                    transformation = heroCenter - heroPosition;
                }
                else if (activeControllers.Count == 1)
                {
                    transformation = heroCenter - heroPositions[(int)activeControllers[0]];
                }
                else
                {
                    transformation = heroCenter - cameraPosition;
                }
                Rectangle drawerRectangle = new Rectangle((int)(this.position.X + transformation.X), (int)(this.position.Y + transformation.Y), width, width);
                // Any sprite that overlaps the screen is drawn, but inScreen below needs full
                // containment, so a robot half on screen is drawn while inScreen is false.
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(currentTexture, drawerRectangle, Color.White);
                }
                if (screenRectangle.Contains(drawerRectangle))
                {
                    inScreen = true;
                }
                else
                {
                    inScreen = false;
                }
                if (gameMode == GameMode.campaign)
                {
                    // Minimap dot of 5 by 5 pixels: the level width in pixels (levelWidth *
                    // BRICKWIDTH) is scaled onto 200 pixels starting at x = 952, and the height
                    // onto 100 pixels starting at y = 548. Example: a robot halfway across the
                    // level puts its dot at x = 1052.
                    spriteBatch.Draw(redTexture, new Rectangle((int)(952f + this.position.X * 200f / (levelWidth * BRICKWIDTH)), (int)(548f + this.position.Y * 100f / (levelHeight * BRICKWIDTH)), 5, 5), Color.White);
                }
            }
            /// <summary>
            /// Two-stage hero test: a cheap box check against heroRectangle, then a per-pixel check
            /// in which both the robot's collision pixel and the hero's pixel must have nonzero
            /// alpha. The pixel stage places the hero sprite unscaled at heroPosition, using
            /// hero1A's size and Game1.heroColor, so heroRectangle should describe that same spot.
            /// </summary>
            internal virtual bool CheckHeroCollision(Rectangle heroRectangle)
            {
                Rectangle roboRectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                if (roboRectangle.Intersects(heroRectangle))
                {
                    Vector2 offset = this.position - heroPosition;
                    // i walks robot rows and j walks robot columns across the 64 by 64 box; offset
                    // converts them into hero sprite rows and columns.
                    for (int i = 0; i < width; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            int heroRow = (int)(i + offset.Y);
                            int heroColumn = (int)(j + offset.X);
                            // Robot pixels that fall outside the hero sprite cannot overlap it and
                            // are skipped.
                            if (heroRow < 0 || heroRow >= hero1A.Height || heroColumn < 0 || heroColumn >= hero1A.Width)
                            {
                                continue;
                            }
                            // Nearest-neighbour lookup that scales the box onto collisionTexture.
                            // Evaluated left to right, the row is i * Height / width, which is
                            // then multiplied by the stride Width. Example: a 128 by 128 texture
                            // with i = 10 and j = 20 reads row 20, column 40, at index 20 * 128 +
                            // 40 = 2600.
                            Color roboPixel = this.collisionColor[i * this.collisionTexture.Height / width * this.collisionTexture.Width + j * this.collisionTexture.Width / width];
                            Color heroPixel = Game1.heroColor[heroRow * hero1A.Width + heroColumn];
                            if (roboPixel.A != 0 && heroPixel.A != 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Survival form of CheckHeroCollision that places the hero sprite at
            /// heroPositions[player].
            /// </summary>
            internal virtual bool CheckHeroCollisionSurvival(Rectangle heroRectangle, int player)
            {
                Rectangle roboRectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                if (roboRectangle.Intersects(heroRectangle))
                {
                    Vector2 offset = this.position - heroPositions[player];
                    for (int i = 0; i < width; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            int heroRow = (int)(i + offset.Y);
                            int heroColumn = (int)(j + offset.X);
                            if (heroRow < 0 || heroRow >= hero1A.Height || heroColumn < 0 || heroColumn >= hero1A.Width)
                            {
                                continue;
                            }
                            Color roboPixel = this.collisionColor[i * this.collisionTexture.Height / width * this.collisionTexture.Width + j * this.collisionTexture.Width / width];
                            Color heroPixel = Game1.heroColor[heroRow * hero1A.Width + heroColumn];
                            if (roboPixel.A != 0 && heroPixel.A != 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Advances the looping animation through texture1, texture2, texture3 and texture2,
            /// each shown for switchTime seconds. Example: with switchTime 0.1, a counter of 0.25
            /// selects texture3 and 0.35 selects texture2.
            /// </summary>
            internal virtual void Update(GameTime gameTime)
            {
                // Milliseconds is only the millisecond part of the TimeSpan, so elapsed stays
                // below one second per call.
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
                // The frame is chosen before the counter advances, so it reflects the time reached
                // on the previous call.
                if (this.switchCounter < switchTime)
                {
                    this.currentTexture = this.texture1;
                }
                else if (this.switchCounter < 2f * switchTime)
                {
                    this.currentTexture = this.texture2;
                }
                else if (this.switchCounter < 3f * switchTime)
                {
                    this.currentTexture = this.texture3;
                }
                else
                {
                    this.currentTexture = this.texture2;
                }
                this.switchCounter += elapsed;
                // Resetting to zero rather than subtracting drops any overshoot past the end of
                // the cycle.
                if (this.switchCounter >= 4f * switchTime)
                {
                    this.switchCounter = 0f;
                }
            }
            /// <summary>
            /// Tile test for a candidate rectangle in world pixels: it returns true if the
            /// rectangle overlaps any solid tile of theLevel, which is indexed [row, column]. Tiles
            /// outside the level grid are skipped, so nothing outside the grid blocks.
            /// </summary>
            protected bool CheckCollision(Rectangle tempHeroRectangle)
            {
                int topRow = tempHeroRectangle.Y / BRICKWIDTH;
                int leftColumn = tempHeroRectangle.X / BRICKWIDTH;
                // One extra column and row, together with the inclusive loop bounds below, widen
                // the scanned range so partial tiles at either edge are covered. Example: if
                // BRICKWIDTH were 32, a 64 by 64 rectangle gives rows = 3 and scans rows topRow to
                // topRow + 3, four rows in all.
                int columns = tempHeroRectangle.Width / BRICKWIDTH + 1;
                int rows = tempHeroRectangle.Height / BRICKWIDTH + 1;
                for (int i = topRow; i <= topRow + rows; i++)
                {
                    for (int j = leftColumn; j <= leftColumn + columns; j++)
                    {
                        if (j >= 0 && j < levelWidth)
                        {
                            if (i >= 0 && i < levelHeight)
                            {
                                // Characters counted as solid; any other tile never blocks.
                                if (theLevel[i, j] == 'C' || theLevel[i, j] == 'V' || theLevel[i, j] == 'H' || theLevel[i, j] == '7' || theLevel[i, j] == 'F' || theLevel[i, j] == 'f' || theLevel[i, j] == 'R' || theLevel[i, j] == 'r' || theLevel[i, j] == 'X' || theLevel[i, j] == 'x')
                                {
                                    // A '7' tile blocks only while a door in doors sits at that
                                    // column (x) and row (y); without one, the tile is passed
                                    // over.
                                    if (theLevel[i, j] == '7')
                                    {
                                        bool doorFound = false;
                                        foreach (Game1.Door door in doors)
                                        {
                                            if (door.x == j && door.y == i)
                                            {
                                                doorFound = true;
                                                break;
                                            }
                                        }
                                        if (!doorFound)
                                        {
                                            continue;
                                        }
                                    }
                                    // Exact box overlap with the tile, since the scanned range can
                                    // include tiles the rectangle does not touch.
                                    Rectangle tempRectangle = new Rectangle(j * BRICKWIDTH, i * BRICKWIDTH, BRICKWIDTH, BRICKWIDTH);
                                    if (tempHeroRectangle.Intersects(tempRectangle))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Tests a WEAPONWIDTH square at weaponPosition against the robot: box overlap first,
            /// then a search for any weapon pixel lying over a robot collision pixel with nonzero
            /// alpha. Weapon pixels themselves are not sampled, so the whole square counts as
            /// solid.
            /// </summary>
            internal bool CheckWeaponCollision(Vector2 weaponPosition)
            {
                // The weapon's corner in the robot's local pixels; here i steps along X and j
                // along Y, the reverse of the hero tests.
                Vector2 offset = weaponPosition - this.position;
                Rectangle weaponRectangle = new Rectangle((int)weaponPosition.X, (int)weaponPosition.Y, WEAPONWIDTH, WEAPONWIDTH);
                Rectangle roboRectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                if (!weaponRectangle.Intersects(roboRectangle))
                {
                    return false;
                }
                for (int i = 0; i < WEAPONWIDTH; i++)
                {
                    for (int j = 0; j < WEAPONWIDTH; j++)
                    {
                        int roboX = i + (int)offset.X;
                        int roboY = j + (int)offset.Y;
                        if (roboX < 0 || roboX >= width || roboY < 0 || roboY >= width)
                        {
                            continue;
                        }
                        // Scales box coordinates onto collisionTexture, as in CheckHeroCollision.
                        int textureX = roboX * this.collisionTexture.Width / width;
                        int textureY = roboY * this.collisionTexture.Height / width;
                        Color pixel = this.collisionColor[textureY * this.collisionTexture.Width + textureX];
                        if (pixel.A != 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Robot version of the bomb ring test, like Missile.CheckBombHit but with a band of
            /// 45.255 on each side of the ring radius.
            /// </summary>
            internal bool CheckBombHit()
            {
                float radius = Game1.maxRadius * Game1.bombIndex / Game1.bombTime;
                Vector2 ringCenter = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 roboCenter = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 45.255f && Vector2.Distance(ringCenter, roboCenter) < radius + 45.255f;
            }
            /// <summary>
            /// Juggernaut ring of radius 64 with the 45.255 band: robot centres strictly between
            /// 18.745 and 109.255 from the hero's centre count.
            /// </summary>
            internal bool CheckJuggernautHit()
            {
                float radius = 64f;
                Vector2 ringCenter = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 roboCenter = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 45.255f && Vector2.Distance(ringCenter, roboCenter) < radius + 45.255f;
            }
            /// <summary>
            /// Hits if the robot's centre is within MINERADIUS of the centre of any mine whose
            /// mineDone is set; other mines are ignored, and an empty list gives false.
            /// </summary>
            internal bool CheckMineHit()
            {
                foreach (Game1.Mine mine in mines)
                {
                    if (mine.mineDone)
                    {
                        // A mine's centre is taken as 45 pixels right of and below its position.
                        Vector2 mineCenter = new Vector2(45f, 45f) + mine.position;
                        Vector2 roboCenter = new Vector2(width / 2f, width / 2f) + this.position;
                        if (Vector2.Distance(mineCenter, roboCenter) < MINERADIUS)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Survival bomb ring for one player, using bombIndexes[player] and
            /// heroPositions[player].
            /// </summary>
            internal bool CheckBombHitSurvival(int player)
            {
                float radius = Game1.maxRadius * Game1.bombIndexes[player] / Game1.bombTime;
                Vector2 ringCenter = heroPositions[player] + new Vector2(Game1.hero1A.Width / 2f, Game1.hero1A.Height / 2f);
                Vector2 roboCenter = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 45.255f && Vector2.Distance(ringCenter, roboCenter) < radius + 45.255f;
            }
            /// <summary>
            /// Survival juggernaut ring around heroPositions[player].
            /// </summary>
            internal bool CheckJuggernautHitSurvival(int player)
            {
                float radius = 64f;
                Vector2 ringCenter = heroPositions[player] + new Vector2(Game1.hero1A.Width / 2f, Game1.hero1A.Height / 2f);
                Vector2 roboCenter = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(ringCenter, roboCenter) > radius - 45.255f && Vector2.Distance(ringCenter, roboCenter) < radius + 45.255f;
            }
        }

        private partial class BasicRobo : EnemyRobo
        {
            private float moveCounter = 0f;
            /// <summary>
            /// The defaults match the first difficulty tier; the constructor overwrites moveTime
            /// and roboSpeed with one tier's pair.
            /// </summary>
            protected float moveTime = 1f;
            /// <summary>
            /// Also selects the tint in Draw; every value other than 200, 400 and 500 draws yellow.
            /// </summary>
            protected int roboSpeed = 200;
            /// <summary>
            /// Heading set once at random in the constructor.
            /// </summary>
            private float angle;
            /// <summary>
            /// Same placement, inScreen update and minimap dot as EnemyRobo.Draw, but tinted by
            /// roboSpeed: 200 draws white, 400 cyan, 500 pale green, and any other speed, including
            /// the constructor's 600 and 700, yellow.
            /// </summary>
            internal override void Draw(SpriteBatch spriteBatch)
            {
                Vector2 transformation;
                if (gameMode == GameMode.campaign)
                {
                    transformation = heroCenter - heroPosition;
                }
                else if (activeControllers.Count == 1)
                {
                    transformation = heroCenter - heroPositions[(int)activeControllers[0]];
                }
                else
                {
                    transformation = heroCenter - cameraPosition;
                }
                Rectangle drawerRectangle = new Rectangle((int)(this.position.X + transformation.X), (int)(this.position.Y + transformation.Y), EnemyRobo.width, EnemyRobo.width);
                if (drawerRectangle.Intersects(screenRectangle))
                {
                    if (this.roboSpeed == 200)
                    {
                        spriteBatch.Draw(this.currentTexture, drawerRectangle, Color.White);
                    }
                    else if (this.roboSpeed == 400)
                    {
                        spriteBatch.Draw(this.currentTexture, drawerRectangle, Color.Cyan);
                    }
                    else if (this.roboSpeed == 500)
                    {
                        spriteBatch.Draw(this.currentTexture, drawerRectangle, Color.PaleGreen);
                    }
                    else
                    {
                        spriteBatch.Draw(this.currentTexture, drawerRectangle, Color.Yellow);
                    }
                }
                if (screenRectangle.Contains(drawerRectangle))
                {
                    inScreen = true;
                }
                else
                {
                    inScreen = false;
                }
                if (gameMode == GameMode.campaign)
                {
                    spriteBatch.Draw(redTexture, new Rectangle((int)(952f + position.X * 200f / (levelWidth * BRICKWIDTH)), (int)(548f + position.Y * 100f / (levelHeight * BRICKWIDTH)), 5, 5), Color.White);
                }
            }
            /// <summary>
            /// Picks the difficulty tier. A positive levelNumber uses level bands of five (1 to 5,
            /// 6 to 10, 11 to 15, then above 15). A levelNumber of zero or below uses enemiesKilled
            /// bands (under 20, 40, 80, 160, then beyond). Example: levelNumber 7 gives moveTime
            /// 0.5, speed 400 and score 150; levelNumber 0 with 50 kills gives score 200, moveTime
            /// 0.5 and speed 500.
            /// </summary>
            public BasicRobo(Vector2 position)
            {
                if (levelNumber > 0)
                {
                    if (levelNumber <= 5)
                    {
                        score = 100;
                        moveTime = 1f;
                        roboSpeed = 200;
                    }
                    else if (levelNumber <= 10)
                    {
                        moveTime = .5f;
                        roboSpeed = 400;
                        score = 150;
                    }
                    else if (levelNumber <= 15)
                    {
                        moveTime = .3f;
                        roboSpeed = 500;
                        score = 200;
                    }
                    else
                    {
                        score = 250;
                        moveTime = .1f;
                        roboSpeed = 600;
                    }
                }
                else
                {
                    if (enemiesKilled < 20)
                    {
                        score = 100;
                        moveTime = 1f;
                        roboSpeed = 200;
                    }
                    else if (enemiesKilled < 40)
                    {
                        score = 150;
                        moveTime = .7f;
                        roboSpeed = 400;
                    }
                    else if (enemiesKilled < 80)
                    {
                        score = 200;
                        moveTime = .5f;
                        roboSpeed = 500;
                    }
                    else if (enemiesKilled < 160)
                    {
                        score = 250;
                        moveTime = .3f;
                        roboSpeed = 600;
                    }
                    else
                    {
                        score = 300;
                        moveTime = .1f;
                        roboSpeed = 700;
                    }
                }
                // The starting point is kept in originalPosition as well as in the live position.
                this.position = position;
                this.originalPosition = position;
                // collisionColor is paired with purple1 as collisionTexture, whose size drives the
                // indexing in the pixel tests.
                this.collisionColor = purpleColor;
                this.texture1 = purple1;
                this.texture2 = purple2;
                this.texture3 = purple3;
                this.collisionTexture = purple1;
                this.currentTexture = this.texture1;

                // Heading in radians, drawn between 0 and 2PI from the shared rand.
                this.angle = (float)(rand.NextDouble() * 2 * Math.PI);
            }
            /// <summary>
            /// Runs the base animation step first, then movement: MoveRobo in campaign and
            /// MoveRoboSurvival in every other mode.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                if (gameMode == GameMode.campaign)
                    MoveRobo(gameTime);
                else
                    MoveRoboSurvival(gameTime);
            }
        }
    }
}
