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
            /// Cheap distance cut before the four edge tests. Lasers past this range from the hero
            /// are treated as missing.
            /// </summary>
            internal bool CheckLaserIntersection()
            {
                if (Vector2.Distance(this.position, heroPosition) > LASERLENGTH + missileDiagonal)
                {
                    return false;
                }
                // Corners of the missile's square box, width on each side: position is top-right,
                // position2 bottom-left, position3 bottom-right.
                Vector2 position = this.position;
                Vector2 position2 = this.position;
                Vector2 position3 = this.position;
                position.X += width;
                position2.Y += width;
                position3.X += width;
                position3.Y += width;
                // The laser is the segment from the hero to laserPosition. A hit means it crosses
                // any of the four box edges. A laser lying wholly inside the box crosses no edge
                // and so is not counted.
                if (Game1.SegmentIntersection(heroPosition, laserPosition, this.position, position) || Game1.SegmentIntersection(heroPosition, laserPosition, this.position, position2) || Game1.SegmentIntersection(heroPosition, laserPosition, position, position3) || Game1.SegmentIntersection(heroPosition, laserPosition, position2, position3))
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Points the missile at its target after the base update. In survival it aims at
            /// heroPositions[target], and only while that player is in game and not immune.
            /// Otherwise it keeps its last angle.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                if (gameMode == GameMode.survival)
                {
                    if (multiStates[target] == MultiState.normal && !immunes[target])
                    {
                        // Atan would divide by zero when dx is 0, so straight up or down is set
                        // directly as ±pi/2.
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
                            // Atan only returns -pi/2..pi/2, which covers only targets to the
                            // right. For a target to the left, pi is added. Example: target at dx
                            // = -10, dy = -10 gives atan(1) = pi/4, plus pi = 5pi/4, pointing
                            // up-left.
                            this.angle = (float)Math.Atan((heroPositions[target].Y - this.position.Y) / (heroPositions[target].X - this.position.X));
                            if (heroPositions[target].X < this.position.X)
                            {
                                this.angle += (float)Math.PI;
                                // This return ends the method, which has nothing left to do at
                                // this point.
                                return;
                            }
                        }
                    }
                }
                else if (gameState == GameState.inGame && !immune)
                {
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
                            return;
                        }
                    }
                }
            }
            /// <summary>
            /// Survival version of the bomb check: it uses the given player's bomb progress and
            /// position.
            /// </summary>
            internal bool CheckBombHitSurvival(int player)
            {
                // The bomb is an expanding ring. Its radius grows linearly with the bomb index.
                // Example: index at half of bombTime gives a radius of maxRadius / 2.
                float num = Game1.maxRadius * Game1.bombIndexes[player] / Game1.bombTime;
                Vector2 value = Game1.heroPositions[player] + new Vector2(Game1.hero1A.Width / 2f, Game1.hero1A.Height / 2f);
                Vector2 value2 = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                // A hit needs the centre distance inside a band of ±42.43 around the ring radius.
                // Things well inside the ring are not hit again.
                return Vector2.Distance(value, value2) > num - 42.43f && Vector2.Distance(value, value2) < num + 42.43f;
            }
            /// <summary>
            /// Hit when the missile lies within one shield width of the shield and in the
            /// half-plane the shield faces. A dot product of 0..1 between the facing and the
            /// direction to the missile means within 90 degrees either side.
            /// </summary>
            internal bool CheckSpikedShieldHit(Vector2 shieldPosition, float angle)
            {
                Vector2 value = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                float num = Vector2.Distance(this.position, shieldPosition);
                if (num <= Game1.spikedShield.Width)
                {
                    Vector2 vector = this.position - shieldPosition;
                    vector.Normalize();
                    float num2 = Vector2.Dot(value, vector);
                    if (num2 <= 1f && num2 >= 0f)
                    {
                        return true;
                    }
                }
                return false;
            }
            internal bool CheckBombHit()
            {
                float num = Game1.maxRadius * Game1.bombIndex / Game1.bombTime;
                Vector2 value = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 value2 = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(value, value2) > num - 42.43f && Vector2.Distance(value, value2) < num + 42.43f;
            }
            /// <summary>
            /// Same band test as the bomb, but the ring has a fixed radius of 64 around the hero.
            /// </summary>
            internal bool CheckJuggernautHit()
            {
                float num = 64f;
                Vector2 value = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 value2 = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(value, value2) > num - 42.43f && Vector2.Distance(value, value2) < num + 42.43f;
            }
            internal bool CheckJuggernautHitSurvival(int player)
            {
                float num = 64f;
                Vector2 value = heroPositions[player] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 value2 = new Vector2(this.position.X + width / 2f, this.position.Y + width / 2f);
                return Vector2.Distance(value, value2) > num - 42.43f && Vector2.Distance(value, value2) < num + 42.43f;
            }
        }

        /// <summary>
        /// Base for enemy robots. It holds a 64x64 box at position, with a three-frame animation
        /// and per-pixel alpha from collisionColor for the exact hit tests. The inScreen flag is
        /// refreshed on every Draw.
        /// </summary>
        private abstract class EnemyRobo
        {
            protected Texture2D texture1;
            protected Texture2D texture2;
            protected Texture2D texture3;
            protected Texture2D currentTexture;
            protected Texture2D collisionTexture;
            protected Color[] collisionColor;
            internal Vector2 position;
            protected internal Vector2 originalPosition;
            protected internal int score = 0;
            protected bool inScreen = false;
            
            /// <summary>
            /// Shared by every robot. The box, the drawn size and the scaling in the pixel tests
            /// all depend on it.
            /// </summary>
            internal static int width = 64;
            private float switchCounter = 0f;
            /// <summary>
            /// Samples eight points of the shield against the robot box: the tip, the points at ±45
            /// and ±90 degrees at full shield width, the centre, and the points at ±90 degrees at
            /// half width. A robot can slip between the samples without a hit.
            /// </summary>
            internal bool CheckSpikedShieldHit(Vector2 shieldPosition, float angle)
            {
                // Early out: beyond the shield width plus a margin, no sample point can reach the
                // box.
                if (Vector2.Distance(shieldPosition, this.position) > Game1.spikedShield.Width + roboDiagonal)
                {
                    return false;
                }
                Rectangle rectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                Vector2 vector = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                Point point = new Point((int)vector.X, (int)vector.Y);
                if (rectangle.Contains(point))
                {
                    return true;
                }
                Vector2 vector2 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle + Math.PI / 2.0), (float)Math.Sin(angle + Math.PI / 2.0));
                Point point2 = new Point((int)vector2.X, (int)vector2.Y);
                if (rectangle.Contains(point2))
                {
                    return true;
                }
                Vector2 vector3 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle - Math.PI / 2.0), (float)Math.Sin(angle - Math.PI / 2.0));
                Point point3 = new Point((int)vector3.X, (int)vector3.Y);
                if (rectangle.Contains(point3))
                {
                    return true;
                }
                Vector2 vector4 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle + Math.PI / 4.0), (float)Math.Sin(angle + Math.PI / 4.0));
                Point point4 = new Point((int)vector4.X, (int)vector4.Y);
                if (rectangle.Contains(point4))
                {
                    return true;
                }
                Vector2 vector5 = shieldPosition + Game1.spikedShield.Width * new Vector2((float)Math.Cos(angle - Math.PI / 4.0), (float)Math.Sin(angle - Math.PI / 4.0));
                Point point5 = new Point((int)vector5.X, (int)vector5.Y);
                if (rectangle.Contains(point5))
                {
                    return true;
                }
                Point point6 = new Point((int)shieldPosition.X, (int)shieldPosition.Y);
                if (rectangle.Contains(point6))
                {
                    return true;
                }
                Vector2 vector6 = shieldPosition + Game1.spikedShield.Width / 2f * new Vector2((float)Math.Cos(angle + Math.PI / 2.0), (float)Math.Sin(angle + Math.PI / 2.0));
                Point point7 = new Point((int)vector6.X, (int)vector6.Y);
                if (rectangle.Contains(point7))
                {
                    return true;
                }
                Vector2 vector7 = shieldPosition + Game1.spikedShield.Width / 2f * new Vector2((float)Math.Cos(angle - Math.PI / 2.0), (float)Math.Sin(angle - Math.PI / 2.0));
                Point point8 = new Point((int)vector7.X, (int)vector7.Y);
                return rectangle.Contains(point8);
            }
            internal bool CheckLaserIntersection()
            {
                if (Vector2.Distance(this.position, heroPosition) > LASERLENGTH + roboDiagonal)
                {
                    return false;
                }
                Vector2 position = this.position;
                Vector2 position2 = this.position;
                Vector2 position3 = this.position;
                position.X += width;
                position2.Y += width;
                position3.X += width;
                position3.Y += width;
                return Game1.SegmentIntersection(heroPosition, laserPosition, this.position, position) || Game1.SegmentIntersection(heroPosition, laserPosition, this.position, position2) || Game1.SegmentIntersection(heroPosition, laserPosition, position, position3) || Game1.SegmentIntersection(heroPosition, laserPosition, position2, position3);
            }
            /// <summary>
            /// Survival version: the laser segment runs from this player's hero to this player's
            /// laser end.
            /// </summary>
            internal bool CheckLaserIntersection(int player)
            {
                if (Vector2.Distance(this.position, heroPositions[player]) > LASERLENGTH + roboDiagonal)
                {
                    return false;
                }
                Vector2 position = this.position;
                Vector2 position2 = this.position;
                Vector2 position3 = this.position;
                position.X += width;
                position2.Y += width;
                position3.X += width;
                position3.Y += width;
                return Game1.SegmentIntersection(heroPositions[player], laserPositions[player], this.position, position) || Game1.SegmentIntersection(heroPositions[player], laserPositions[player], this.position, position2) || Game1.SegmentIntersection(heroPositions[player], laserPositions[player], position, position3) || Game1.SegmentIntersection(heroPositions[player], laserPositions[player], position2, position3);
            }
            /// <summary>
            /// The world-to-screen offset follows the campaign hero, the only survival player, or
            /// the shared camera when several controllers are active. This must match the offset
            /// used for the rest of the scene.
            /// </summary>
            internal virtual void Draw(SpriteBatch spriteBatch)
            {
                Vector2 vector;
                if (gameMode == GameMode.campaign)
                {
                    vector = heroCenter - heroPosition;
                }
                else if (activeControllers.Count == 1)
                {
                    vector = heroCenter - heroPositions[(int)activeControllers[0]];
                }
                else
                {
                    vector = heroCenter - cameraPosition;
                }
                Rectangle rectangle = new Rectangle((int)(this.position.X + vector.X), (int)(this.position.Y + vector.Y), width, width);
                // Drawn when the box only partly overlaps the screen, but inScreen is set only
                // when it lies fully inside.
                if (rectangle.Intersects(screenRectangle))
                {
                    spriteBatch.Draw(currentTexture, rectangle, Color.White);
                }
                if (screenRectangle.Contains(rectangle))
                {
                    inScreen = true;
                }
                else
                {
                    inScreen = false;
                }
                if (gameMode == GameMode.campaign)
                {
                    Color color = Color.White;
                    // Minimap dot: the level is scaled into a 200x100 area with its origin at
                    // (952, 548), and only in campaign. Example: a robot halfway across the level
                    // lands at x = 1052.
                    spriteBatch.Draw(redTexture, new Rectangle((int)(952f + this.position.X * 200f / (float)(levelWidth * BRICKWIDTH)), (int)(548f + this.position.Y * 100f / (float)(levelHeight * BRICKWIDTH)), 5, 5), color);
                }
            }
            /// <summary>
            /// Box overlap first, then a per-pixel test: a hit needs a pixel that is opaque in both
            /// the robot and the hero sprite.
            /// </summary>
            internal virtual bool CheckHeroCollision(Rectangle heroRectangle)
            {
                Rectangle rectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                if (rectangle.Intersects(heroRectangle))
                {
                    Vector2 vector = this.position - heroPosition;
                    for (int i = 0; i < width; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            // i walks rows and j columns of the 64 box. Adding the offset to the
                            // hero gives the matching hero pixel. Pixels off the hero sprite are
                            // skipped.
                            int num = (int)(i + vector.Y);
                            int num2 = (int)(j + vector.X);
                            if (num < 0 || num >= hero1A.Height || num2 < 0 || num2 >= hero1A.Width)
                            {
                                continue;
                            }
                            // Maps the 64-unit box onto the collision texture of any size by
                            // integer scaling: first the row, then the column.
                            Color color = this.collisionColor[i * this.collisionTexture.Height / width * this.collisionTexture.Width + j * this.collisionTexture.Width / width];
                            Color color2 = Game1.heroColor[num * hero1A.Width + num2];
                            if (color.A != 0 && color2.A != 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            internal virtual bool CheckHeroCollisionSurvival(Rectangle heroRectangle, int player)
            {
                Rectangle rectangle = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                if (rectangle.Intersects(heroRectangle))
                {
                    Vector2 vector = this.position - heroPositions[player];
                    for (int i = 0; i < width; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            int num = (int)(i + vector.Y);
                            int num2 = (int)(j + vector.X);
                            if (num < 0 || num >= hero1A.Height || num2 < 0 || num2 >= hero1A.Width)
                            {
                                continue;
                            }
                            Color color = this.collisionColor[i * this.collisionTexture.Height / width * this.collisionTexture.Width + j * this.collisionTexture.Width / width];
                            Color color2 = Game1.heroColor[num * hero1A.Width + num2];
                            if (color.A != 0 && color2.A != 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Animation cycle 1, 2, 3, 2. Each frame lasts switchTime, and the cycle restarts
            /// after 4 * switchTime. Only whole milliseconds of the frame time are counted.
            /// </summary>
            internal virtual void Update(GameTime gameTime)
            {
                float num = gameTime.ElapsedGameTime.Milliseconds / 1000f;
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
                this.switchCounter += num;
                // The counter is reset to zero rather than wrapped, so any time past the cycle end
                // is dropped.
                if (this.switchCounter >= 4f * switchTime)
                {
                    this.switchCounter = 0f;
                }
            }
            /// <summary>
            /// True when the rectangle overlaps any wall brick. The brick range is widened by one
            /// and the loop bounds are inclusive, so partly covered bricks on every side are
            /// checked. Cells outside the level are ignored.
            /// </summary>
            protected bool CheckCollision(Rectangle tempHeroRectangle)
            {
                int num = tempHeroRectangle.Y / BRICKWIDTH;
                int num2 = tempHeroRectangle.X / BRICKWIDTH;
                int num3 = tempHeroRectangle.Width / BRICKWIDTH + 1;
                int num4 = tempHeroRectangle.Height / BRICKWIDTH + 1;
                for (int i = num; i <= num + num4; i++)
                {
                    for (int j = num2; j <= num2 + num3; j++)
                    {
                        if (j >= 0 && j < levelWidth)
                        {
                            if (i >= 0 && i < levelHeight)
                            {
                                if (theLevel[i, j] == 'C' || theLevel[i, j] == 'V' || theLevel[i, j] == 'H' || theLevel[i, j] == '7' || theLevel[i, j] == 'F' || theLevel[i, j] == 'f' || theLevel[i, j] == 'R' || theLevel[i, j] == 'r' || theLevel[i, j] == 'X' || theLevel[i, j] == 'x')
                                {
                                    // A '7' cell blocks only while a matching entry exists in
                                    // doors. Otherwise it is passed through.
                                    if (theLevel[i, j] == '7')
                                    {
                                        bool flag = false;
                                        foreach (Game1.Door current in doors)
                                        {
                                            if (current.x == j && current.y == i)
                                            {
                                                flag = true;
                                                break;
                                            }
                                        }
                                        if (!flag)
                                        {
                                            continue;
                                        }
                                    }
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
            /// Weapon square against the robot's opaque pixels. Here i runs along X and j along Y,
            /// the reverse of the hero test.
            /// </summary>
            internal bool CheckWeaponCollision(Vector2 weaponPosition)
            {
                Vector2 vector = weaponPosition - this.position;
                Rectangle rectangle = new Rectangle((int)weaponPosition.X, (int)weaponPosition.Y, WEAPONWIDTH, WEAPONWIDTH);
                Rectangle rectangle2 = new Rectangle((int)this.position.X, (int)this.position.Y, width, width);
                if (!rectangle.Intersects(rectangle2))
                {
                    return false;
                }
                for (int i = 0; i < WEAPONWIDTH; i++)
                {
                    for (int j = 0; j < WEAPONWIDTH; j++)
                    {
                        int num = i + (int)vector.X;
                        int num2 = j + (int)vector.Y;
                        if (num < 0 || num >= width || num2 < 0 || num2 >= width)
                        {
                            continue;
                        }
                        int num3 = num * this.collisionTexture.Width / width;
                        int num4 = num2 * this.collisionTexture.Height / width;
                        Color color = this.collisionColor[num4 * this.collisionTexture.Width + num3];
                        if (color.A != 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            internal bool CheckBombHit()
            {
                float num = Game1.maxRadius * Game1.bombIndex / Game1.bombTime;
                Vector2 value = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 value2 = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(value, value2) > num - 45.255f && Vector2.Distance(value, value2) < num + 45.255f;
            }
            internal bool CheckJuggernautHit()
            {
                float num = 64f;
                Vector2 value = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                Vector2 value2 = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(value, value2) > num - 45.255f && Vector2.Distance(value, value2) < num + 45.255f;
            }
            internal bool CheckMineHit()
            {
                using (LinkedList<Game1.Mine>.Enumerator enumerator = mines.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Game1.Mine current = enumerator.Current;
                        // Only mines with mineDone set can hit. The mine centre is taken as
                        // position plus 45 on both axes.
                        if (current.mineDone)
                        {
                            Vector2 value = new Vector2(45f, 45f) + current.position;
                            Vector2 value2 = new Vector2(width / 2f, width / 2f) + this.position;
                            if (Vector2.Distance(value, value2) < MINERADIUS)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            internal bool CheckBombHitSurvival(int player)
            {
                float num = Game1.maxRadius * Game1.bombIndexes[player] / Game1.bombTime;
                Vector2 value = heroPositions[player] + new Vector2(Game1.hero1A.Width / 2f, Game1.hero1A.Height / 2f);
                Vector2 value2 = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(value, value2) > num - 45.255f && Vector2.Distance(value, value2) < num + 45.255f;
            }
            internal bool CheckJuggernautHitSurvival(int player)
            {
                float num = 64f;
                Vector2 value = heroPositions[player] + new Vector2(Game1.hero1A.Width / 2f, Game1.hero1A.Height / 2f);
                Vector2 value2 = this.position + new Vector2(width / 2f, width / 2f);
                return Vector2.Distance(value, value2) > num - 45.255f && Vector2.Distance(value, value2) < num + 45.255f;
            }
        }

        private partial class BasicRobo : EnemyRobo
        {
            /// <summary>
            /// moveTime and roboSpeed are set per difficulty tier in the constructor, which also
            /// sets score.
            /// </summary>
            private float moveCounter = 0f;
            protected float moveTime = 1f;
            protected int roboSpeed = 200;
            private float angle;
            internal override void Draw(SpriteBatch spriteBatch)
            {
                Vector2 vector;
                if (gameMode == GameMode.campaign)
                {
                    vector = heroCenter - heroPosition;
                }
                else if (activeControllers.Count == 1)
                {
                    vector = heroCenter - heroPositions[(int)activeControllers[0]];
                }
                else
                {
                    vector = heroCenter - cameraPosition;
                }
                Rectangle rectangle = new Rectangle((int)(this.position.X + vector.X), (int)(this.position.Y + vector.Y), EnemyRobo.width, EnemyRobo.width);
                if (rectangle.Intersects(screenRectangle))
                {
                    // The tint is chosen by comparing roboSpeed with the values the constructor
                    // assigns. New speed tiers fall through to Yellow unless they are added here.
                    if (this.roboSpeed == 200)
                    {
                        spriteBatch.Draw(this.currentTexture, rectangle, Color.White);
                    }
                    else if (this.roboSpeed == 400)
                    {
                        spriteBatch.Draw(this.currentTexture, rectangle, Color.Cyan);
                    }
                    else if (this.roboSpeed == 500)
                    {
                        spriteBatch.Draw(this.currentTexture, rectangle, Color.PaleGreen);
                    }
                    else
                    {
                        spriteBatch.Draw(this.currentTexture, rectangle, Color.Yellow);
                    }
                }
                if (screenRectangle.Contains(rectangle))
                {
                    inScreen = true;
                }
                else
                {
                    inScreen = false;
                }
                if (gameMode == GameMode.campaign)
                {
                    Color color = Color.White;
                    spriteBatch.Draw(redTexture, new Rectangle((int)(952f + position.X * 200f / (float)(levelWidth * BRICKWIDTH)), (int)(548f + position.Y * 100f / (float)(levelHeight * BRICKWIDTH)), 5, 5), color);
                }
            }
            /// <summary>
            /// A positive levelNumber picks the tier by level, in blocks of five. Otherwise the
            /// tier comes from enemiesKilled, with the thresholds doubling: 20, 40, 80, 160.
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
                this.position = position;
                this.originalPosition = position;
                this.collisionColor = purpleColor;
                this.texture1 = purple1;
                this.texture2 = purple2;
                this.texture3 = purple3;
                // The collision pixels and their texture size both come from purple1, so they stay
                // consistent for the pixel scaling.
                this.collisionTexture = purple1;
                this.currentTexture = this.texture1;

                // Random start heading, uniform over 0..2pi.
                this.angle = (float)(rand.NextDouble() * 2 * Math.PI);
            }
            /// <summary>
            /// Campaign and survival use different movement routines after the shared animation
            /// update.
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
