/*
 * Decides each frame which heroes lose a life in battle and survival play, using overlap tests
 * between heroes and hero weapons, enemy robots, enemy shots, missiles, mines, expanding bomb
 * rings, spiked shields, laser beams and timed laser bricks. Hit tests take box, pixel, distance
 * or segment form, mostly led by a cheap bounding check before the per-pixel work. Every lethal
 * branch does the same bookkeeping on the per-player arrays indexed by player number: one life is
 * taken, the weapon counter and laser pointer are cleared, the multi-state becomes dead and the
 * explosion is placed relative to the hero, with shield and bomb indexes also zeroed on some
 * paths. Only heroes whose state is normal, and mostly only those not immune, are tested, so a
 * player already killed earlier in the same frame is skipped by later checks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections;

namespace ArchRobo
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Returns true when two heroes touch at the pixel level: a box test comes first, then
        /// per-pixel alpha comparison over the overlap.
        /// </summary>
        internal bool CheckMutualCollision(int player1, int player2)
        {
            //find intersection between boxes
            Rectangle one = new Rectangle((int)heroPositions[player1].X, (int)heroPositions[player2].Y, hero1A.Width, hero1A.Height);
            Rectangle two = new Rectangle((int)heroPositions[player2].X, (int)heroPositions[player2].Y, hero1A.Width, hero1A.Height);
            // Picks the colour data for the current evolution stage; evolutions 0 and 1 share
            // heroColor, and any value outside 0 to 3 keeps the heroColor default.
            Color[] color1 = heroColor;
            switch (evolution)
            {
                case 0: color1 = heroColor;
                    break;
                case 1: color1 = heroColor;
                    break;
                case 2: color1 = heroColor2;
                    break;
                case 3: color1 = heroColor3;
                    break;
            }
            // Pixel scanning runs only when the boxes overlap, so distant heroes cost a single
            // rectangle test.
            if (one.Intersects(two))
            {
                //find pixel collisions
                Vector2 difference = heroPositions[player2] - heroPositions[player1];
                for (int i = 0; i < hero1A.Height; i++)
                {
                    for (int j = 0; j < hero1A.Width; j++)
                    {
                        // Maps pixel (i, j) of the first hero into the second hero's local grid;
                        // for example, with a difference of (10, 5), pixel i=0, j=0 maps to row 5,
                        // column 10.
                        int row = (int)(i + difference.Y);
                        int column = (int)(j + difference.X);
                        //make sure no overloading
                        if (row < 0 || row >= hero1A.Height || column < 0 || column >= hero1A.Width)
                            continue;
                        // Both samples are read from the same colour array, because every hero
                        // uses one texture shape for a given evolution.
                        Color color1a = color1[i * hero1A.Width + j];
                        Color color2a = color1[row * hero1A.Width + column];
                        // A hit needs a non-transparent pixel in both heroes at the same screen
                        // spot; touching transparent margins does not count.
                        if (color1a.A != 0 && color2a.A != 0)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sums highScores over the first totalLevels entries; with zero levels the result is 0.
        /// </summary>
        internal static int totalScore()
        {
            int score = 0;
            for (int i = 0; i < totalLevels; i++)
                score += highScores[i];
            return score;
        }

        /// <summary>
        /// Kills the given player on the first lethal contact found, checking enemy hero weapons,
        /// then laser bricks, then enemy mines, and returning at once so at most one life is lost
        /// per call.
        /// </summary>
        private void CheckBattleWeaponCollisions(int player)
        {
            // Dead, dying or immune players cannot be hit, which also stops repeated life loss
            // while the explosion plays.
            if (multiStates[player] != MultiState.normal || immunes[player])
                return;
            foreach (HeroWeapon weapon in heroWeapons)
            {
                // A player's own shots are ignored; only weapons fired by another player can kill.
                if ((int)weapon.player == player)
                    continue;
                if (CheckWeaponCollisionSurvival(weapon.position, WEAPONWIDTH, WEAPONWIDTH, player))
                {
                    // The weapon that hit is removed so it cannot strike again.
                    heroWeapons.Remove(weapon);
                    heroExplosions[player].position = heroPositions[player] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    liveses[player]--;
                    weaponCounters[player] = 0f;
                    laserPointers[player] = false;
                    multiStates[player] = MultiState.dead;
                    shieldIndexes[player] = 0f;
                    bombIndexes[player] = 0f;
                    return;
                }
            }
            // The fence sound starts only on the frame where laserCounter is exactly zero, with
            // sound enabled and at least one laser brick present.
            if (laserCounter == 0 && Options.soundEffects && laserBricks.Count > 0)
                fenceSound.Play();
            // Laser bricks are lethal only during the first half of the laserTime cycle; in the
            // second half they are passed over.
            if (laserCounter < laserTime / 2)
            {
                Rectangle hero = new Rectangle((int)heroPositions[player].X, (int)heroPositions[player].Y, currentHeroTexture.Width, currentHeroTexture.Height);
                foreach (VerticalLaserBrick laserBrick in laserBricks)
                {
                    if (laserBrick.CheckHeroCollision(hero, player))
                    {
                        liveses[player]--;
                        weaponCounters[player] = 0f;
                        laserPointers[player] = false;
                        multiStates[player] = MultiState.dead;
                        heroExplosions[player].position = heroPositions[player] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                        bombIndexes[player] = 0;
                        shieldIndexes[player] = 0f;
                        return;
                    }
                }
            }
            // Mines belonging to this player, and mines whose mineDone flag is false, are skipped.
            foreach (Mine mine in mines)
            {
                //do not test hero-mine encounters after or before explosions
                if ((int)mine.player == player || !mine.mineDone)
                    continue;
                //try explosions
                Vector2 mineCenter = new Vector2(45, 45) + mine.position;
                //if within distance then set to destroy hero
                Vector2 heroCenter = heroPositions[player] + new Vector2(hero1A.Width / 2f, hero1A.Width / 2f);
                // A mine kills when the distance between its centre and the hero's centre is under
                // MINERADIUS, a plain circle test with no pixel check.
                if (Vector2.Distance(mineCenter, heroCenter) < MINERADIUS)
                {
                    liveses[player]--;
                    weaponCounters[player] = 0f;
                    laserPointers[player] = false;
                    multiStates[player] = MultiState.dead;
                    // Only the mine path sets explosionSoundDone on the hero explosion; the other
                    // death paths leave it as it is.
                    heroExplosions[player].explosionSoundDone = true;
                    heroExplosions[player].position = heroPositions[player] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    bombIndexes[player] = 0;
                    shieldIndexes[player] = 0f;
                    return;
                }
            }
        }

        /// <summary>
        /// Tests hero-versus-hero body contact in battle mode; when two heroes touch, each one
        /// without an active juggernaut loses a life, so a collision can kill both, one or neither.
        /// </summary>
        private void CheckBattleCollisions()
        {
            int counter = activeControllers.Count;
            int player1, player2;
            //first check inner collisions
            for (int i = 0; i < counter - 1; i++)
            {
                // The outer loop stops one short of the end and the inner loop starts at i + 1, so
                // each unordered pair is tested once; with three controllers the pairs are (0,1),
                // (0,2) and (1,2).
                player1 = (int)activeControllers[i];
                if (multiStates[player1] != MultiState.normal || immunes[player1])
                    continue;
                for (int j = i + 1; j <= counter - 1; j++)
                {
                    player2 = (int)activeControllers[j];
                    if (multiStates[player2] != MultiState.normal || immunes[player2])
                        continue;
                    //killing possibilities
                    if (CheckMutualCollision(player1, player2))
                    {
                        // A non-zero juggernaut index protects that hero from the body collision;
                        // each side is checked on its own.
                        if (juggernautIndexes[player1] == 0)
                        {
                            liveses[player1]--;
                            weaponCounters[player1] = 0f;
                            laserPointers[player1] = false;
                            multiStates[player1] = MultiState.dead;
                            heroExplosions[player1].position = heroPositions[player1] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                        }
                        if (juggernautIndexes[player2] == 0)
                        {
                            liveses[player2]--;
                            weaponCounters[player2] = 0f;
                            laserPointers[player2] = false;
                            multiStates[player2] = MultiState.dead;
                            heroExplosions[player2].position = heroPositions[player2] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets a hero with an active juggernaut kill other heroes that lack one and sit within a
        /// distance band around it; only the victim loses a life.
        /// </summary>
        private void CheckBattleJuggernautCollisions()
        {
            // Centre of the distance band used below; heroes whose centres are between 64 - 45.255
            // = 18.745 and 64 + 45.255 = 109.255 pixels apart are hit.
            const float radius = 64;
            int counter = activeControllers.Count;
            int player1, player2;
            //first check inner collisions
            for (int i = 0; i <= counter - 1; i++)
            {
                player1 = (int)activeControllers[i];
                // The attacker must be normal, not immune and have a non-zero juggernaut index.
                if (multiStates[player1] != MultiState.normal || immunes[player1] || juggernautIndexes[player1] == 0)
                    continue;
                for (int j = 0; j <= counter - 1; j++)
                {
                    player2 = (int)activeControllers[j];
                    // Victims must have a zero juggernaut index, so an attacker never tests itself
                    // and two juggernauts never harm each other.
                    if (multiStates[player2] != MultiState.normal || immunes[player2] || juggernautIndexes[player2] != 0)
                        continue;
                    //killing possibilities
                    Vector2 one = heroPositions[player1] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                    Vector2 two = heroPositions[player2] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
                    // Both bounds are strict, so a distance of exactly 18.745 or 109.255 does not
                    // kill.
                    if (Vector2.Distance(one, two) > radius - 45.255f && Vector2.Distance(one, two) < radius + 45.255f)
                    {
                        liveses[player2]--;
                        weaponCounters[player2] = 0f;
                        laserPointers[player2] = false;
                        multiStates[player2] = MultiState.dead;
                        heroExplosions[player2].position = heroPositions[player2] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    }
                }
            }
        }

        /// <summary>
        /// Kills any other normal, non-immune hero touched by the expanding ring of a player's
        /// bomb; every ordered pair of distinct active players is tested.
        /// </summary>
        private void CheckBattleBombs()
        {
            //first check inner collisions
            int counter = activeControllers.Count;
            int player1, player2;
            for (int i = 0; i <= counter - 1; i++)
            {
                player1 = (int)activeControllers[i];
                // Only players with a non-zero bomb index are treated as bombers; the bomber's own
                // immunity does not matter here.
                if (multiStates[player1] != MultiState.normal || bombIndexes[player1] == 0)
                    continue;
                for (int j = 0; j <= counter - 1; j++)
                {
                    // Compares loop positions rather than player numbers, so a bomber is never
                    // tested against itself.
                    if (i == j)
                        continue;
                    player2 = (int)activeControllers[j];
                    if (multiStates[player2] != MultiState.normal || immunes[player2])
                        continue;
                    //killing possibilities
                    if (CheckBattleBomb(player1, player2))
                    {
                        liveses[player2]--;
                        weaponCounters[player2] = 0f;
                        laserPointers[player2] = false;
                        multiStates[player2] = MultiState.dead;
                        heroExplosions[player2].position = heroPositions[player2] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    }
                }
            }
        }
        /// <summary>
        /// Kills any other normal, non-immune hero reached by a player's spiked shield, trying
        /// every ordered pair of distinct active players.
        /// </summary>
        private void CheckBattleSpikedShields()
        {
            int counter = activeControllers.Count;
            int player1;
            int player2;
            //first check inner collisions
            for (int i = 0; i <= counter - 1; i++)
            {
                player1 = (int)activeControllers[i];
                // The attacker needs a normal state and its spikedShieldOns flag set.
                if (multiStates[player1] != MultiState.normal || !spikedShieldOns[player1])
                    continue;
                for (int j = 0; j <= counter - 1; j++)
                {
                    if (i == j)
                        continue;
                    player2 = (int)activeControllers[j];
                    if (multiStates[player2] != MultiState.normal || immunes[player2])
                        continue;
                    //killing possibilities
                    if (CheckBattleSpikedShield(player1, player2))
                    {
                        liveses[player2]--;
                        weaponCounters[player2] = 0f;
                        laserPointers[player2] = false;
                        multiStates[player2] = MultiState.dead;
                        heroExplosions[player2].position = heroPositions[player2] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    }
                }
            }
        }

        /// <summary>
        /// Kills any other normal, non-immune hero crossed by a player's laser pointer beam, trying
        /// every ordered pair of distinct active players.
        /// </summary>
        private void CheckBattleLasers()
        {

            int counter = activeControllers.Count;
            int player1;
            int player2;
            //first check inner collisions
            for (int i = 0; i <= counter - 1; i++)
            {
                player1 = (int)activeControllers[i];
                // The attacker needs a normal state and an active laser pointer.
                if (multiStates[player1] != MultiState.normal || !laserPointers[player1])
                    continue;
                for (int j = 0; j <= counter - 1; j++)
                {
                    if (i == j)
                        continue;
                    player2 = (int)activeControllers[j];
                    if (multiStates[player2] != MultiState.normal || immunes[player2])
                        continue;
                    //killing possibilities
                    if (CheckBattleLaserHits(player1, player2))
                    {
                        liveses[player2]--;
                        weaponCounters[player2] = 0f;
                        laserPointers[player2] = false;
                        multiStates[player2] = MultiState.dead;
                        heroExplosions[player2].position = heroPositions[player2] + new Vector2(currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    }
                }
            }
        }

        /// <summary>
        /// Treats player1's laser as the segment from its hero position to laserPositions[player1]
        /// and reports a hit when that segment crosses any of four edges built around player2.
        /// </summary>
        private bool CheckBattleLaserHits(int player1, int player2)
        {
            Vector2 p2p0 = heroPositions[player2];
            Vector2 p2p1 = heroPositions[player2];
            Vector2 p2p2 = heroPositions[player2];

            // Corner offsets are all taken from hero1A.Width: p2p0 is shifted in X, p2p1 in Y and
            // p2p2 in both.
            p2p0.X += hero1A.Width;
            p2p1.Y += hero1A.Width;
            p2p2.X += hero1A.Width;
            p2p2.Y += hero1A.Width;
            // Edges are tested in order top, left, right and bottom, and the first crossing found
            // ends the test.
            if (SegmentIntersection(heroPositions[player1], laserPositions[player1], heroPositions[player2],
                p2p0) || SegmentIntersection(heroPositions[player1], laserPositions[player1],
                heroPositions[player2], p2p1) || SegmentIntersection(heroPositions[player1],
                laserPositions[player1], p2p0, p2p2) || SegmentIntersection(heroPositions[player1], laserPositions[player1],
                p2p1, p2p2))
                return true;
            return false;
        }

        /// <summary>
        /// Approximates the spiked shield as eight sample points around shieldPositions[player1]
        /// and reports a hit when any of them lies inside player2's box.
        /// </summary>
        private bool CheckBattleSpikedShield(int player1, int player2)
        {
            // Cheap rejection: if the shield is farther than its width plus the hero diagonal from
            // the hero's corner, no sample point can reach the box.
            if (Vector2.Distance(shieldPositions[player1], heroPositions[player2]) > spikedShield.Width + heroDiagonal)
                return false;
            Rectangle hero = new Rectangle((int)heroPositions[player2].X, (int)heroPositions[player2].Y, hero1A.Width,
                hero1A.Height);
            // Tip point, one shield width ahead along the targeting angle; Rectangle.Contains is
            // tested against the truncated integer point.
            Vector2 tip = shieldPositions[player1] + spikedShield.Width * new Vector2((float)Math
                .Cos(targettingAngles[player1]), (float)Math.Sin(targettingAngles[player1]));
            Point tipPoint = new Point((int)tip.X, (int)tip.Y);
            if (hero.Contains(tipPoint))
                return true;
            // Side points sit one shield width away at the targeting angle plus and minus 90
            // degrees.
            Vector2 side1 = shieldPositions[player1] + spikedShield.Width * new Vector2((float)Math
                .Cos(targettingAngles[player1] + Math.PI / 2.0), (float)Math.Sin(targettingAngles[player1] + Math.PI / 2.0));
            Point side1Point = new Point((int)side1.X, (int)side1.Y);
            if (hero.Contains(side1Point))
                return true;
            Vector2 side2 = shieldPositions[player1] + spikedShield.Width * new Vector2((float)Math
                .Cos(targettingAngles[player1] - Math.PI / 2.0), (float)Math.Sin(targettingAngles[player1] - Math.PI / 2.0));
            Point side2Point = new Point((int)side2.X, (int)side2.Y);
            if (hero.Contains(side2Point))
                return true;
            // Diagonal points sit one shield width away at plus and minus 45 degrees from the
            // targeting angle.
            Vector2 diagonal1 = shieldPositions[player1] + spikedShield.Width * new Vector2((float)Math
                .Cos(targettingAngles[player1] + Math.PI / 4.0), (float)Math.Sin(targettingAngles[player1] + Math.PI / 4.0));
            Point diagonal1Point = new Point((int)diagonal1.X, (int)diagonal1.Y);
            if (hero.Contains(diagonal1Point))
                return true;
            Vector2 diagonal2 = shieldPositions[player1] + spikedShield.Width * new Vector2((float)Math
                .Cos(targettingAngles[player1] - Math.PI / 4.0), (float)Math.Sin(targettingAngles[player1] - Math.PI / 4.0));
            Point diagonal2Point = new Point((int)diagonal2.X, (int)diagonal2.Y);
            if (hero.Contains(diagonal2Point))
                return true;
            // The shield centre itself is also tested, which covers a hero right on top of the
            // shield.
            Point centerPoint = new Point((int)shieldPositions[player1].X, (int)shieldPositions[player1].Y);
            if (hero.Contains(centerPoint))
                return true;
            // Half-width points on both sides fill the gap between the centre and the side points.
            Vector2 halfSide1 = shieldPositions[player1] + spikedShield.Width / 2f * new Vector2((float)Math
                .Cos(targettingAngles[player1] + Math.PI / 2.0), (float)Math.Sin(targettingAngles[player1] + Math.PI / 2.0));
            Point halfSide1Point = new Point((int)halfSide1.X, (int)halfSide1.Y);
            if (hero.Contains(halfSide1Point))
                return true;
            Vector2 halfSide2 = shieldPositions[player1] + spikedShield.Width / 2f * new Vector2((float)Math
                .Cos(targettingAngles[player1] - Math.PI / 2.0), (float)Math.Sin(targettingAngles[player1] - Math.PI / 2.0));
            Point halfSide2Point = new Point((int)halfSide2.X, (int)halfSide2.Y);
            if (hero.Contains(halfSide2Point))
                return true;
            return false;
        }

        /// <summary>
        /// Tests whether player1's bomb ring crosses any opaque pixel of player2; the ring grows as
        /// the bomb index rises.
        /// </summary>
        private bool CheckBattleBomb(int player1, int player2)
        {
            // Radius grows linearly with the bomb index; with bombIndexes equal to half of
            // bombTime the radius is half of maxRadius.
            float radius = maxRadius * bombIndexes[player1] / bombTime;
            Vector2 center1 = heroPositions[player1] + new Vector2((float)hero1A.Width / 2, (float)hero1A.Height / 2);
            // Bounding rejection on the distance from the bomber's centre to the victim's corner,
            // before any pixel scanning.
            if (Vector2.Distance(center1, heroPositions[player2]) > radius + heroDiagonal)
                return false;
            for (int i = 0; i < hero1A.Height; i++)
            {
                for (int j = 0; j < hero1A.Width; j++)
                {
                    // Transparent pixels of the hero shape are skipped, so only the visible body
                    // can be hit.
                    Color color = heroColor[i * hero1A.Width + j];
                    if (color.A == 0)
                        continue;
                    Vector2 center2 = new Vector2(heroPositions[player2].X + j, heroPositions[player2].Y + i);
                    // The ring is 4 pixels thick: with radius 100, pixels between 98 and 102 from
                    // the bomber's centre count, both bounds strict.
                    if (Vector2.Distance(center2, center1) > radius - 2f && Vector2.Distance(center2,
                        center1) < radius + 2f)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Kills the given survival-mode player on the first lethal contact found, checking enemy
        /// robot bodies, enemy shots, missiles, bombing robots' rings and then laser bricks,
        /// leaving after the first hit so at most one life is lost per call.
        /// </summary>
        private void CheckEnemyCollisions(int player)
        {
            Rectangle hero = new Rectangle((int)heroPositions[player].X, (int)heroPositions[player].Y, currentHeroTexture
                .Width, currentHeroTexture.Height);
            // allRobos holds several linked lists of robots, and each robot does its own hero
            // collision test.
            foreach (LinkedList<EnemyRobo> linkedList in allRobos)
            {
                foreach (EnemyRobo enemyRobo in linkedList)
                {
                    if (enemyRobo.CheckHeroCollisionSurvival(hero, player))
                    {
                        --liveses[player];
                        weaponCounters[player] = 0f;
                        laserPointers[player] = false;
                        multiStates[player] = MultiState.dead;
                        heroExplosions[player].position = heroPositions[player] + new Vector2(currentHeroTexture
                            .Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                        shieldIndexes[player] = 0f;
                        bombIndexes[player] = 0f;
                        return;
                    }
                }
            }
            // Enemy shots use a square box whose side equals the shot width.
            foreach (EnemyWeapon enemyWeapon in enemyWeapons)
            {
                if (CheckWeaponCollisionSurvival(enemyWeapon.position, (int)enemyWeapon.width, (int)
                    enemyWeapon.width, player))
                {
                    // The shot that hit is removed so it cannot strike again.
                    enemyWeapons.Remove(enemyWeapon);
                    heroExplosions[player].position = heroPositions[player] + new Vector2(currentHeroTexture
                        .Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    --liveses[player];
                    weaponCounters[player] = 0f;
                    laserPointers[player] = false;
                    multiStates[player] = MultiState.dead;
                    shieldIndexes[player] = 0f;
                    bombIndexes[player] = 0f;
                    return;
                }
            }
            // Missiles are tested the same way, with a square box of the missile width.
            foreach (Missile missile in missiles)
            {
                if (CheckWeaponCollisionSurvival(missile.position, (int)missile.width, (int)missile.width, player))
                {
                    missiles.Remove(missile);
                    heroExplosions[player].position = heroPositions[player] + new Vector2(currentHeroTexture
                        .Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                    --liveses[player];
                    weaponCounters[player] = 0f;
                    laserPointers[player] = false;
                    multiStates[player] = MultiState.dead;
                    shieldIndexes[player] = 0f;
                    bombIndexes[player] = 0f;
                    return;
                }
            }
            // Robots with bomb rings are gathered from three lists; each ArrayList item is cast to
            // LinkedList<EnemyRobo>, and each robot in it is cast to BombingRobo by the typed
            // foreach, so an element of any other type throws InvalidCastException.
            foreach (LinkedList<EnemyRobo> linkedList in new ArrayList()
            {
                bombingRobos,
                bosses1,
                bosses2
            })
            {
                foreach (BombingRobo bombingRobo in linkedList)
                {
                    // Ring radius scales with the robot's bomb index the same way as the hero
                    // bomb: maxRadius times bombIndex divided by bombTime.
                    float radius = bombingRobo.maxRadius * bombingRobo.bombIndex /
                        bombingRobo.bombTime;
                    Vector2 position = bombingRobo.position + new Vector2(EnemyRobo.width / 2f,
                        EnemyRobo.width / 2f);
                    // Bounding rejection on the distance from the ring centre to the hero's
                    // corner.
                    if (Vector2.Distance(heroPositions[player], position) > radius + heroDiagonal)
                        continue;
                    // Every pixel of the hero box is tested, transparent or not, against a
                    // 4-pixel-thick ring with strict bounds.
                    for (int x = 0; x < hero1A.Width; ++x)
                    {
                        for (int y = 0; y < hero1A.Height; ++y)
                        {
                            Vector2 pixel = heroPositions[player] + new Vector2(x, y);
                            if (Vector2.Distance(pixel, position) < radius + 2f && Vector2.Distance(pixel,
                                position) > radius - 2f)
                            {
                                --liveses[player];
                                weaponCounters[player] = 0.0f;
                                laserPointers[player] = false;
                                multiStates[player] = MultiState.dead;
                                heroExplosions[player].position = heroPositions[player] + new Vector2(
                                    currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                                shieldIndexes[player] = 0.0f;
                                bombIndexes[player] = 0.0f;
                                return;
                            }
                        }
                    }
                }
            }
            // Plays the fence sound on the frame where laserCounter is zero, with sound enabled
            // and laser bricks present, as in battle mode.
            if (laserCounter == 0 && Options.soundEffects && laserBricks.Count > 0)
                fenceSound.Play();
            // Laser bricks are lethal only while laserCounter is below half of laserTime.
            if (laserCounter < laserTime / 2.0)
            {
                foreach (VerticalLaserBrick laserBrick in laserBricks)
                {
                    if (laserBrick.CheckHeroCollision(hero, player))
                    {
                        --liveses[player];
                        weaponCounters[player] = 0.0f;
                        laserPointers[player] = false;
                        multiStates[player] = MultiState.dead;
                        heroExplosions[player].position = heroPositions[player] + new Vector2(
                            currentHeroTexture.Width / 2 - 150, currentHeroTexture.Height / 2 - 150);
                        bombIndexes[player] = 0.0f;
                        shieldIndexes[player] = 0.0f;
                        // Stops at the first brick that hits; this is the last check, so leaving
                        // the loop also ends the method.
                        break;
                    }
                }
            }
        }
    }
}
