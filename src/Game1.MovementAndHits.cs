/*
 * Turns the level grid's wall cells into shape markers and moves heroes by thumbstick, then
 * settles what lasers, weapon shots and mines hit. Movement normalises the left stick to a fixed
 * speed of 600 px/s, or 2000 px/s while a juggernaut index is above zero. It tries the vertical
 * and horizontal steps separately against CheckCollision, and in multiplayer also against
 * CheckCamera, which may shift the shared cameraPosition. The hit methods share allRobos,
 * missiles, explosions, score, scoreMultiplier and enemiesKilled. Each destroyed target queues an
 * explosion and is scored. In campaign with totalEnemies equal to 1, robot hits lower bossLife
 * instead, and when bossLife reaches zero a Super is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace ArchRobo
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {

        /// <summary>
        /// Reclassifies every '1' wall cell as 'H', 'V' or 'C' from its four neighbours and copies
        /// all other cells unchanged. Results go into a separate array because the new letters are
        /// no longer '1'; rewriting theLevel in place would make later cells see already-converted
        /// neighbours as empty.
        /// </summary>
        private void processCorners()
        {
            char[,] rectifiedLevel = new char[levelHeight, levelWidth];

            for (int i = 0; i < levelHeight; i++)
            {
                for (int j = 0; j < levelWidth; j++)
                {
                    rectifiedLevel[i, j] = theLevel[i, j];

                    // Rule for interior cells, checked in the final else-if chain: 'V' when a wall
                    // lies above or below and none lies left or right, 'H' when a wall lies left
                    // or right and none above or below, otherwise 'C'. For example, a cell with
                    // walls above and to the right becomes 'C', as does an isolated cell.
                    if (theLevel[i, j] != '1') continue;

                    // Border rows and columns get their own branches so that no neighbour index
                    // falls outside the grid. On the top row, both corner cells are 'C', and other
                    // cells are 'H' if they have a horizontal neighbour and no wall below.
                    if (i == 0)
                    {
                        if (j == 0 || j == levelWidth - 1)
                            rectifiedLevel[i, j] = 'C';
                        else if ((theLevel[i, j + 1] == '1' || theLevel[i, j - 1] == '1') && theLevel[i + 1, j] != '1')
                            rectifiedLevel[i, j] = 'H';
                        else
                            rectifiedLevel[i, j] = 'C';
                    }
                    else if (i == levelHeight - 1)
                    {
                        // Bottom row mirrors the top row, testing the cell above instead of below.
                        if (j == 0 || j == levelWidth - 1)
                            rectifiedLevel[i, j] = 'C';
                        else if ((theLevel[i, j + 1] == '1' || theLevel[i, j - 1] == '1') && theLevel[i - 1, j] != '1')
                            rectifiedLevel[i, j] = 'H';
                        else
                            rectifiedLevel[i, j] = 'C';
                    }
                    else if (j == 0)
                    {
                        // Left column, excluding the corner rows already handled, so i-1 and i+1
                        // are valid. A cell is 'V' with a wall above or below and none to its
                        // right.
                        if ((theLevel[i + 1, j] == '1' || theLevel[i - 1, j] == '1') && theLevel[i, j + 1] != '1')
                            rectifiedLevel[i, j] = 'V';
                        else
                            rectifiedLevel[i, j] = 'C';
                    }
                    else if (j == levelWidth - 1)
                    {
                        // Right column mirrors the left, testing the cell to the left.
                        if ((theLevel[i + 1, j] == '1' || theLevel[i - 1, j] == '1') && theLevel[i, j - 1] != '1')
                            rectifiedLevel[i, j] = 'V';
                        else
                            rectifiedLevel[i, j] = 'C';
                    }
                    else if ((theLevel[i + 1, j] == '1' || theLevel[i - 1, j] == '1') && theLevel[i, j - 1] != '1' && theLevel[i, j + 1] != '1')
                        rectifiedLevel[i, j] = 'V';
                    else if ((theLevel[i, j + 1] == '1' || theLevel[i, j - 1] == '1') && theLevel[i - 1, j] != '1' && theLevel[i + 1, j] != '1')
                        rectifiedLevel[i, j] = 'H';
                    else rectifiedLevel[i, j] = 'C';

                }
            }

            // Replaces the whole grid. A second call finds no '1' cells and changes nothing.
            theLevel = rectifiedLevel;
        }



        /// <summary>
        /// Single-player movement of heroPosition, driven by the left stick of the controller in
        /// the player field.
        /// </summary>
        private void MoveCharacter(GameTime gameTime)
        {
            // Frame time in seconds; a 16 ms frame gives 0.016.
            float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;

            GamePadState gamePadState = GamePad.GetState(player);

            // Collision probe sized from the hero1A texture, placed at the current
            // integer-truncated position.
            Rectangle tempHeroRectangle = new Rectangle((int)heroPosition.X, (int)heroPosition.Y, hero1A.Width, hero1A.Height);

            // Any nonzero deflection moves the hero. This guard also keeps offset, the stick
            // magnitude, above zero before it is used as a divisor.
            if (Math.Abs(gamePadState.ThumbSticks.Left.X) > 0 || Math.Abs(gamePadState.ThumbSticks.Left.Y) > 0)
            {
                // Dividing each axis by the magnitude normalises the direction, so speed does not
                // depend on how far the stick is pushed. Stick (0.3, 0.4) gives offset 0.5, so the
                // amounts are 360 and -480, a total of 600 px/s.
                float offset = (float)Math.Sqrt(gamePadState.ThumbSticks.Left.X * gamePadState.ThumbSticks.Left.X + gamePadState.ThumbSticks.Left.Y * gamePadState.ThumbSticks.Left.Y);

                float moveXAmount;
                float moveYAmount;

                // Juggernaut state raises the speed from 600 to 2000 px/s.
                if (juggernautIndex > 0)
                {
                    moveXAmount = gamePadState.ThumbSticks.Left.X * 2000 / offset;
                    // Y is negated because stick up is positive while screen Y grows downward.
                    moveYAmount = -gamePadState.ThumbSticks.Left.Y * 2000 / offset;
                }
                else
                {
                    moveXAmount = (gamePadState.ThumbSticks.Left.X * 600 / offset);
                    moveYAmount = -(gamePadState.ThumbSticks.Left.Y * 600 / offset);
                };

                // At 600 px/s and 0.016 s, a full horizontal push moves 9.6 px.
                float moveX = (float)(moveXAmount * elapsed);
                float moveY = (float)(moveYAmount * elapsed);


                // Vertical step is tested alone first, so a wall blocking one axis still lets the
                // hero slide along the other.
                tempHeroRectangle.Y = (int)(heroPosition.Y + moveY);
                if (!CheckCollision(tempHeroRectangle))
                    heroPosition.Y += moveY;

                // Y is reset to the accepted position, which may or may not include moveY, so the
                // horizontal test uses where the hero really is.
                tempHeroRectangle.Y = (int)(heroPosition.Y);
                tempHeroRectangle.X = (int)(heroPosition.X + moveX);
                if (!CheckCollision(tempHeroRectangle))
                    heroPosition.X += moveX;

            }
        }

    
        /// <summary>
        /// Multiplayer movement: each active controller steers heroPositions indexed by its
        /// PlayerIndex value. Heroes whose multiStates entry is not normal are skipped.
        /// </summary>
        private void MoveCharacters(GameTime gameTime)
        {
            float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;

            foreach (PlayerIndex player in activeControllers)
            {
                if (multiStates[(int)player] != MultiState.normal)
                    continue;

                GamePadState gamePadState = GamePad.GetState(player);

                Rectangle tempHeroRectangle = new Rectangle((int)heroPositions[(int)player].X, (int)heroPositions[(int)player].Y, hero1A.Width, hero1A.Height);

                if (Math.Abs(gamePadState.ThumbSticks.Left.X) > 0 || Math.Abs(gamePadState.ThumbSticks.Left.Y) > 0)
                {
                    float offset = (float)Math.Sqrt(gamePadState.ThumbSticks.Left.X * gamePadState.ThumbSticks.Left.X + gamePadState.ThumbSticks.Left.Y * gamePadState.ThumbSticks.Left.Y);

                    float moveXAmount;
                    float moveYAmount;

                    // Speed is chosen per player from juggernautIndexes, using the same 600 and
                    // 2000 px/s values as single-player movement.
                    if (juggernautIndexes[(int)player] > 0)
                    {
                        moveXAmount = gamePadState.ThumbSticks.Left.X * 2000 / offset;
                        moveYAmount = -gamePadState.ThumbSticks.Left.Y * 2000 / offset;
                    }
                    else
                    {
                        moveXAmount = (gamePadState.ThumbSticks.Left.X * 600 / offset);
                        moveYAmount = -(gamePadState.ThumbSticks.Left.Y * 600 / offset);
                    };

                    float moveX = (float)(moveXAmount * elapsed);
                    float moveY = (float)(moveYAmount * elapsed);

                    tempHeroRectangle.Y = (int)(heroPositions[(int)player].Y + moveY);

                    // A step is accepted only if it hits no wall and CheckCamera agrees.
                    // CheckCamera may move cameraPosition as a side effect, so the vertical check
                    // can shift the camera before the horizontal one runs.
                    if (!CheckCollision(tempHeroRectangle) && CheckCamera(tempHeroRectangle, (int)player))
                        heroPositions[(int)player].Y += moveY;

                    tempHeroRectangle.Y = (int)(heroPositions[(int)player].Y);
                    tempHeroRectangle.X = (int)(heroPositions[(int)player].X + moveX);

                    if (!CheckCollision(tempHeroRectangle) && CheckCamera(tempHeroRectangle, (int)player))
                        heroPositions[(int)player].X += moveX;
                }
            }
        }


        /// <summary>
        /// Decides whether a proposed hero rectangle may be used in multiplayer, scrolling the
        /// camera if needed. With one active controller every move is allowed. currentCenter
        /// converts world coordinates to screen coordinates.
        /// </summary>
        private bool CheckCamera(Rectangle tempHeroRectangle, int player)
        {
            if (activeControllers.Count == 1) return true;

            Vector2 currentCenter = heroCenter - cameraPosition;

            // The value named newPositionLeftBorder is the rectangle's right side on screen (X
            // plus Width), and newPositionRightBorder is its left side. The Up/Down pair likewise
            // holds bottom and top.
            float newPositionLeftBorder = tempHeroRectangle.X + currentCenter.X + tempHeroRectangle.Width;
            float newPositionRightBorder = tempHeroRectangle.X + currentCenter.X;
            float newPositionDownBorder = tempHeroRectangle.Y + currentCenter.Y;
            float newPositionUpBorder = tempHeroRectangle.Y + currentCenter.Y + tempHeroRectangle.Height;

            // Camera changes go to a copy first, so a rejected move leaves cameraPosition
            // untouched.
            Vector2 cameraPositionCopy = cameraPosition;
            bool changed = false;

            // Overshoot past an edge of screenRectangle2 shifts the copy by exactly that amount. A
            // left side at screen X 90 with Left at 100 lowers the camera X by 10, which raises
            // the hero's screen X back to 100.
            if (newPositionRightBorder < screenRectangle2.Left)
            {
                cameraPositionCopy.X -= (screenRectangle2.Left - newPositionRightBorder);
                changed = true;
            }
            if (newPositionLeftBorder > screenRectangle2.Right)
            {
                cameraPositionCopy.X += (newPositionLeftBorder - screenRectangle2.Right);
                changed = true;
            }

            if (newPositionDownBorder < screenRectangle2.Top)
            {
                cameraPositionCopy.Y -= (screenRectangle2.Top - newPositionDownBorder);
                changed = true;
            }
            if (newPositionUpBorder > screenRectangle2.Bottom)
            {
                cameraPositionCopy.Y += (newPositionUpBorder - screenRectangle2.Bottom);
                changed = true;
            }

            // The shift is kept only if every other ready gamer's hero still lies fully inside
            // screenRectangle2 under the shifted camera. Otherwise the move is refused.
            if (changed)
            {
                List<PlayerIndex> others = new List<PlayerIndex>();

                // Other players are taken from the PlayersDetect ready flags, not from
                // activeControllers. The mover is excluded by comparing its integer index.
                if (PlayersDetect.gamer1Ready && player != 0) others.Add(PlayerIndex.One);
                if (PlayersDetect.gamer2Ready && player != 1) others.Add(PlayerIndex.Two);
                if (PlayersDetect.gamer3Ready && player != 2) others.Add(PlayerIndex.Three);
                if (PlayersDetect.gamer4Ready && player != 3) others.Add(PlayerIndex.Four);

                foreach (PlayerIndex player1 in others)
                {
                    Vector2 currentCenter1 = heroCenter - cameraPositionCopy;
                    Rectangle tempHeroRectangle1 = new Rectangle((int)(heroPositions[(int)player1].X + currentCenter1.X), (int)(heroPositions[(int)player1].Y + currentCenter1.Y), hero1A.Width, hero1A.Height);
                    if (!screenRectangle2.Contains(tempHeroRectangle1))
                    {
                        return false;
                    }
                }

                // Commits the scroll only after all other heroes have passed the check.
                cameraPosition = cameraPositionCopy;

            }
            // True when no scroll was needed or when the scroll keeps everyone on screen.
            return true;

        }



        /// <summary>
        /// Removes every robot and missile whose laser test reports a hit. Hits are collected in a
        /// list and removed after each loop, because removing from a collection while a foreach
        /// enumerates it invalidates the enumerator.
        /// </summary>
        private void CheckLaserHits()
        {
            
            foreach (LinkedList<EnemyRobo> robos in allRobos)
            {
                List<EnemyRobo> currentDead = new List<EnemyRobo>();

                foreach (EnemyRobo robo in robos)
                {
                    if (robo.CheckLaserIntersection())
                    {
                        // Explosion is placed at the robot's centre minus 150 on each axis.
                        Vector2 explosionPosition = robo.position + new Vector2(EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150);
                        Explosion explosion = new Explosion(explosionPosition);
                        explosions.AddLast(explosion);
                        // In campaign with a single enemy, the hit damages bossLife instead of
                        // killing the robot outright.
                        if (totalEnemies != 1 || gameMode != GameMode.campaign)
                        {
                            enemiesKilled++;
                            // Each kill adds 0.3 to the multiplier while the result stays below
                            // 11, and the score uses its truncated integer value. Starting from
                            // 1.0, kills three and four give 1.9 and then 2.2, so the factor rises
                            // from 1 to 2 on the fourth kill.
                            if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                            score += robo.score * ((int)scoreMultiplier);
                            currentDead.Add(robo);
                        }
                        else
                        {
                            // A laser hit takes 0.5. A boss that survives stays in its list, so
                            // the next call can hit it again.
                            bossLife -= 0.5f;
                            if (bossLife <= 0)
                            {
                                enemiesKilled++;
                                if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                                score += robo.score * ((int)scoreMultiplier);
                                // On the boss kill, a Super is created at the robot's
                                // originalPosition, and on the final level (levelNumber equal to
                                // totalLevels) the music stops.
                                EnemyRobo copy = robo;
                                super = new Super(copy.originalPosition);
                                currentDead.Add(robo);
                                if (levelNumber == totalLevels)
                                    MediaPlayer.Stop();
                            }
                        }
                    }
                }

                foreach (EnemyRobo robo in currentDead)
                {
                    robos.Remove(robo);
                }
            }

            // Missiles hit by the laser only explode and are removed; they add no score.
            List<Missile> currentDead1 = new List<Missile>();
            foreach (Missile missile in missiles)
            {
                if (missile.CheckLaserIntersection())
                {
                    Explosion explosion = new Explosion(new Vector2(missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150));
                    explosions.AddLast(explosion);
                    currentDead1.Add(missile);
                }
            }
            foreach (Missile missile in currentDead1)
            {
                missiles.Remove(missile);
            }
        }


        /// <summary>
        /// Per-player laser variant. It has no boss branch, so every robot hit by this player's
        /// laser is scored and removed.
        /// </summary>
        private void CheckLaserHits(int player)
        {

            foreach (LinkedList<EnemyRobo> robos in allRobos)
            {
                List<EnemyRobo> currentDead = new List<EnemyRobo>();

                foreach (EnemyRobo robo in robos)
                {
                    if (robo.CheckLaserIntersection(player))
                    {

                        Vector2 explosionPosition = robo.position + new Vector2(EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150);

                        Explosion explosion = new Explosion(explosionPosition);
                        explosions.AddLast(explosion);

                        enemiesKilled++;

                        if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                        score += robo.score * ((int)scoreMultiplier);

                        currentDead.Add(robo);
                    }
                }

                foreach (EnemyRobo robo in currentDead)
                {
                    robos.Remove(robo);
                }
            }

            List<Missile> currentDead1= new List<Missile>();
            foreach (Missile missile in missiles)
            {
                if (missile.CheckLaserIntersection(player))
                {
                    Explosion explosion = new Explosion(new Vector2(missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150));
                    explosions.AddLast(explosion);
                    currentDead1.Add(missile);
                }
            }
            foreach (Missile missile in currentDead1)
            {
                missiles.Remove(missile);
            }
        }






        /// <summary>
        /// Resolves one weapon shot at position and returns true as soon as anything absorbs it, so
        /// a shot affects at most one target. Checks run in order: robots, missiles, shields of
        /// firing robots (on qualifying levels only), then boss shields.
        /// </summary>
        private bool CheckWeaponHits(Vector2 position)
        {
            foreach (LinkedList<EnemyRobo> robos in allRobos)
            {
                EnemyRobo currentDead = null;

                foreach (EnemyRobo robo in robos)
                {
                    if (robo.CheckWeaponCollision(position))
                    {
                        currentDead = robo;
                        // Stops at the first robot hit in this list. The removal below therefore
                        // happens after the enumeration has ended.
                        break;
                    }
                }

                if (currentDead != null)
                {
                    Vector2 explosionPosition = currentDead.position + new Vector2(EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150);

                    Explosion explosion = new Explosion(explosionPosition);
                    explosions.AddLast(explosion);

                    if (totalEnemies != 1 || gameMode != GameMode.campaign)
                    {
                        enemiesKilled++;
                        if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                        score += currentDead.score * ((int)scoreMultiplier);
                        robos.Remove(currentDead);
                    }
                    else
                    {
                        // A weapon hit costs the boss 1 life. The method still returns true when
                        // the boss survives.
                        bossLife--;
                        if (bossLife <= 0)
                        {
                            enemiesKilled++;
                            if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                            score += currentDead.score * ((int)scoreMultiplier);
                            EnemyRobo copy = currentDead;
                            super = new Super(copy.originalPosition);
                            robos.Remove(currentDead);
                            if (levelNumber == totalLevels)
                                MediaPlayer.Stop();
                        }
                    }

                    return true;
                }


            }

            // The shot is treated as a WEAPONWIDTH square whose top-left corner is at position,
            // and each missile as a square of its own width.
            Rectangle playerArea = new Rectangle((int)position.X, (int)position.Y, WEAPONWIDTH, WEAPONWIDTH);

            foreach (Missile missile in missiles)
            {
                Rectangle missileArea = new Rectangle((int)missile.position.X, (int)missile.position.Y, (int)missile.width, (int)missile.width);

                if (playerArea.Intersects(missileArea))
                {
                    Explosion explosion = new Explosion(new Vector2(missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150));
                    explosions.AddLast(explosion);
                    // Removing inside the foreach is followed straight away by a return, so the
                    // enumeration never continues.
                    missiles.Remove(missile);

                    return true;
                }
            }
            // CHECK FIRING ROBOS SHIELDs

            if (levelNumber >= 15 || levelNumber < 0 && enemiesKilled >= 80) 
            {

                // The enclosing condition reads as levelNumber >= 15, or a negative levelNumber
                // together with at least 80 kills, because && binds tighter than ||.
                foreach (FiringRobo frobo in firingRobos)
                {
                    // Shield is up while shieldIndex is below half of shieldTime. It blocks a shot
                    // that falls within 10 of shieldRadius from the robot's centre minus (15, 15).
                    // With radius 100, distances strictly between 90 and 110 count. The shot is
                    // consumed but nothing is destroyed.
                    if (frobo.shieldIndex < frobo.shieldTime / 2)
                    {
                        Vector2 point = frobo.position + new Vector2(EnemyRobo.width / 2, EnemyRobo.width / 2) - new Vector2(15, 15);

                        if (Vector2.Distance(position, point) > frobo.shieldRadius - 10 &&
                            Vector2.Distance(position, point) < frobo.shieldRadius + 10)
                        {
                            if (Options.soundEffects)
                                whooshSound.Play();

                            return true;
                        }
                    }
                }

                // Star firing robots' shields use the same band test.
                foreach (StarFiringRobo froboStar in starFiringRobos)
                {
                    if (froboStar.shieldIndex < froboStar.shieldTime / 2)
                    {
                        Vector2 point = froboStar.position + new Vector2(EnemyRobo.width / 2, EnemyRobo.width / 2) - new Vector2(15, 15);

                        if (Vector2.Distance(position, point) > froboStar.shieldRadius - 10 &&
                            Vector2.Distance(position, point) < froboStar.shieldRadius + 10)
                        {
                            if (Options.soundEffects)
                                whooshSound.Play();

                            return true;
                        }
                    }
                }
            }

            // Boss shields are checked on every level, outside the level condition.
            foreach (Boss2 frobo in bosses2)
            {
                if (frobo.shieldIndex < frobo.shieldTime / 2)
                {
                    Vector2 point = frobo.position + new Vector2(EnemyRobo.width / 2, EnemyRobo.width / 2) - new Vector2(15, 15);

                    if (Vector2.Distance(position, point) > frobo.shieldRadius - 10 &&
                        Vector2.Distance(position, point) < frobo.shieldRadius + 10)
                    {
                        if (Options.soundEffects)
                            whooshSound.Play();
                        return true;
                    }
                }
            }

            foreach (Boss3 frobo in bosses3)
            {
                if (frobo.shieldIndex < frobo.shieldTime / 2)
                {
                    Vector2 point = frobo.position + new Vector2(EnemyRobo.width / 2, EnemyRobo.width / 2) - new Vector2(15, 15);

                    if (Vector2.Distance(position, point) > frobo.shieldRadius - 10 &&
                        Vector2.Distance(position, point) < frobo.shieldRadius + 10)
                    {
                        if (Options.soundEffects)
                            whooshSound.Play();

                        return true;
                    }
                }
            }

            // False means the shot hit nothing and may continue.
            return false;
        }


        /// <summary>
        /// Same flow as the laser check, but a mine takes 5 from bossLife. Every explosion it
        /// queues is marked explosionSoundDone first, unlike laser explosions.
        /// </summary>
        private void CheckMineHits()
        {
            foreach (LinkedList<EnemyRobo> robos in allRobos)
            {
                List<EnemyRobo> currentDead = new List<EnemyRobo>();

                foreach (EnemyRobo robo in robos)
                {
                    if (robo.CheckMineHit())
                    {
                        Vector2 explosionPosition = robo.position + new Vector2(EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150);

                        Explosion explosion = new Explosion(explosionPosition);
                        explosion.explosionSoundDone = true;
                        explosions.AddLast(explosion);

                        if (totalEnemies != 1 || gameMode != GameMode.campaign)
                        {
                            enemiesKilled++;

                            if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                            score += robo.score * ((int)scoreMultiplier);

                            currentDead.Add(robo);
                        }
                        else
                        {
                            bossLife -= 5;

                            if (bossLife <= 0)
                            {
                                enemiesKilled++;

                                if (scoreMultiplier + 0.3f < 11) scoreMultiplier += 0.3f;
                                score += robo.score * ((int)scoreMultiplier);

                                EnemyRobo copy = robo;
                                super = new Super(copy.originalPosition);
                                currentDead.Add(robo);
                                if (levelNumber == totalLevels)
                                    MediaPlayer.Stop();
                            }
                        }
                    }
                }

                foreach (EnemyRobo robo in currentDead)
                {
                    robos.Remove(robo);
                }
            }




            // Missiles caught by a mine are queued for removal after the loop, also with
            // explosionSoundDone set.
            List<Missile> currentDead1 = new List<Missile>();
            foreach (Missile missile in missiles)
            {
                if (missile.CheckMineHit())
                {
                    Explosion explosion = new Explosion(new Vector2(missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150));
                    explosion.explosionSoundDone = true;
                    explosions.AddLast(explosion);
                    currentDead1.Add(missile);
                }
            }

            foreach (Missile missile in currentDead1)
            {
                missiles.Remove(missile);
            }
        }
    }

}
