/*
 * Aims, places and draws each hero's blade and shield weapons, and fires weapons from the right
 * thumbstick. Once per frame, FireWeapons turns each active pad's right-stick direction into an
 * angle stored in targettingAngles. It then spawns projectiles or mines, or calls SetupLaserMulti
 * or SetupSpikedShieldMulti, which write world positions and set the on flags. The Draw methods
 * later read those positions and angles, shift them into screen space and draw the blade as
 * handle, body and tip sprites, or the shield as one rotated sprite. The single-player versions do
 * the same with the unindexed fields heroPosition, laserPosition, shieldPosition and
 * targettingAngle, and weaponCounters paces firing against weaponTimes.
 */
using System;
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
    public partial class Game1 : DrawableGameComponent
    {

        #region DRAWINGS
        //Spiked Shield
        private void DrawSpikedShieldMulti(int player, Color c)         //Multiplayer
        {
            // World-to-screen offset: with one controller the hero itself is drawn at heroCenter,
            // so e.g. heroCenter (400,240) and hero at (1000,500) give diff (-600,-260); with more
            // players everything shifts by the camera instead.
            Vector2 diff;
            if (activeControllers.Count == 1)
                diff = heroCenter - heroPositions[player];
            else
                diff = heroCenter - cameraPosition;
            Vector2 his = heroPositions[player] + diff;
            Vector2 shieldPos = shieldPositions[player] + diff;
            // Any power other than spikedShield draws the adjustableShield texture, but both are
            // sized from spikedShield's dimensions; the origin (0, height/2) puts the middle of
            // the sprite's left edge at shieldPos and rotates it about that point by the aim
            // angle.
            if (powerUps[currentPowers[player]] == PowerUps.spikedShield)
                spriteBatch.Draw(spikedShield, new Rectangle((int)shieldPos.X, (int)shieldPos.Y, spikedShield.Width, spikedShield.Height), null, c, targettingAngles[player], new Vector2(0, spikedShield.Height / 2f), SpriteEffects.None, 0);
            else
                spriteBatch.Draw(adjustableShield, new Rectangle((int)shieldPos.X, (int)shieldPos.Y, spikedShield.Width, spikedShield.Height), null, c, targettingAngles[player], new Vector2(0, spikedShield.Height / 2f), SpriteEffects.None, 0);
        }
        //Laser
        private void DrawLaserMulti(int player, Color c)                //Multiplayer
        {
            Vector2 diff;
            if (activeControllers.Count == 1)
                diff = heroCenter - heroPositions[player];
            else
                diff = heroCenter - cameraPosition;
            Vector2 his = heroPositions[player] + diff;
            Vector2 laserPos = laserPositions[player] + diff;
            // Screen-space center of the hero sprite; the blade starts here and runs toward
            // laserEnd, the point SetupLaserMulti stopped at.
            Vector3 laserCenter = new Vector3(his.X + Game1.hero1A.Width / 2f, his.Y + Game1.hero1A.Height / 2f, 0);
            Vector3 laserEnd = new Vector3(laserPos.X, laserPos.Y, 0);
            float angle = targettingAngles[player];
            int handleL = 50;               //handle length
            // The body stretches to fill whatever the fixed 50 px handle and the tip leave: a 300
            // px reach with a 20 px tip gives a 230 px body; a reach shorter than 50 plus the tip
            // width makes this negative.
            float bodyL = Vector3.Distance(laserCenter, laserEnd) - handleL - swordTip.Width;             //bodylength every time is differnt

            // Each stretched piece is one pixel wider than its step along the blade, so
            // consecutive pieces overlap; all three pieces use the body's half height as origin so
            // they share one center line.
            spriteBatch.Draw(swordHandle, new Rectangle((int)laserCenter.X, (int)laserCenter.Y, handleL + 1, swordHandle.Height), null, c,
                             angle, new Vector2(0, swordBody.Height / 2f), SpriteEffects.None, 0);

            // The body starts handleL along the aim direction: at angle 0 that is 50 px right of
            // the center, at pi/2 50 px below it.
            spriteBatch.Draw(swordBody, new Rectangle((int)(handleL * Math.Cos(angle) + laserCenter.X), (int)(laserCenter.Y + handleL * Math.Sin(angle)),
                             (int)bodyL + 1, swordBody.Height), null, c, angle, new Vector2(0, swordBody.Height / 2f), SpriteEffects.None, 0);

            // The tip starts handleL + bodyL along the angle, which is the reach minus the tip
            // width, so its far edge lands on laserEnd.
            spriteBatch.Draw(swordTip, new Rectangle((int)((handleL + bodyL) * Math.Cos(angle) + laserCenter.X),
                             (int)(laserCenter.Y + (handleL + bodyL) * Math.Sin(angle)), swordTip.Width, swordTip.Height), null, c,
                             angle, new Vector2(0, swordBody.Height / 2f), SpriteEffects.None, 0);
        }
        //Dagger
        private void DrawDaggerMulti(int player, Color c)              //Multiplayer
        {
            // Same offset and three-piece layout as DrawLaserMulti, with the dagger textures and
            // dagger tip width.
            Vector2 diff;
            if (activeControllers.Count == 1)
                diff = heroCenter - heroPositions[player];
            else
                diff = heroCenter - cameraPosition;
            Vector2 his = heroPositions[player] + diff;
            Vector2 laserPos = laserPositions[player] + diff;
            Vector3 laserCenter = new Vector3(his.X + Game1.hero1A.Width / 2f, his.Y + Game1.hero1A.Height / 2f, 0);
            Vector3 laserEnd = new Vector3(laserPos.X, laserPos.Y, 0);
            float angle = targettingAngles[player];
            int handleL = 50;               //handle length
            // The reach here comes from SetupLaserMulti's DAGGERLENGTH loop, so the body fills
            // whatever length that march produced.
            float bodyL = Vector3.Distance(laserCenter, laserEnd) - handleL - daggerTip.Width;             //bodylength every time is differnt

            spriteBatch.Draw(daggerHandle, new Rectangle((int)laserCenter.X, (int)laserCenter.Y, handleL + 1, daggerHandle.Height), null, c,
                             angle, new Vector2(0, daggerBody.Height / 2f), SpriteEffects.None, 0);

            spriteBatch.Draw(daggerBody, new Rectangle((int)(handleL * Math.Cos(angle) + laserCenter.X), (int)(laserCenter.Y + handleL * Math.Sin(angle)),
                             (int)bodyL + 1, daggerBody.Height), null, c, angle, new Vector2(0, daggerBody.Height / 2f), SpriteEffects.None, 0);

            spriteBatch.Draw(daggerTip, new Rectangle((int)((handleL + bodyL) * Math.Cos(angle) + laserCenter.X),
                             (int)(laserCenter.Y + (handleL + bodyL) * Math.Sin(angle)), daggerTip.Width, daggerTip.Height), null, c,
                             angle, new Vector2(0, daggerBody.Height / 2f), SpriteEffects.None, 0);
        }

        private void DrawLaser()
        {
            // Single-player mapping: heroPosition lands on the heroCenter field, so that field is
            // the hero sprite's screen top-left, and half the sprite size is added below to reach
            // its middle.
            Vector2 diff = heroCenter - heroPosition;
            Vector2 laserPos = laserPosition + diff;
            Vector3 laserCenter = new Vector3(heroCenter.X + Game1.hero1A.Width / 2f, heroCenter.Y + Game1.hero1A.Height / 2f, 0);
            Vector3 laserEnd = new Vector3(laserPos.X, laserPos.Y, 0);
            int handleL = 50;               //handle length
            float angle = targettingAngle;
            float bodyL = Vector3.Distance(laserCenter, laserEnd) - handleL - swordTip.Width;             //bodylength every time is differnt

            // Same point as laserCenter, recomputed inline for each piece.
            spriteBatch.Draw(swordHandle, new Rectangle((int)(heroCenter.X
                             + Game1.hero1A.Width / 2f),
                             (int)(heroCenter.Y + Game1.hero1A.Height / 2f), handleL + 1, swordHandle.Height), null, Color.White,
                             angle, new Vector2(0, swordBody.Height / 2f), SpriteEffects.None, 0);

            // Body begins 50 px from the hero's middle along the aim angle, as in the multiplayer
            // version.
            spriteBatch.Draw(swordBody, new Rectangle((int)(handleL * Math.Cos(angle) + heroCenter.X + Game1.hero1A.Width / 2f),
                             (int)(heroCenter.Y + Game1.hero1A.Height / 2f + handleL * Math.Sin(angle)), (int)bodyL + 1, swordBody.Height), null, Color.White, angle,
                             new Vector2(0, swordBody.Height / 2f), SpriteEffects.None, 0);

            // Tip placed at handle plus body length so it ends at the laser's end point.
            spriteBatch.Draw(swordTip, new Rectangle((int)((handleL + bodyL) * Math.Cos(angle) + heroCenter.X + Game1.hero1A.Width / 2f),
                             (int)(heroCenter.Y + Game1.hero1A.Height / 2f + (handleL + bodyL) * Math.Sin(angle)), swordTip.Width, swordTip.Height), null, Color.White,
                             angle, new Vector2(0, swordBody.Height / 2f), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Single-player shield drawn untinted, with the same texture choice and pivot as
        /// DrawSpikedShieldMulti.
        /// </summary>
        private void DrawSpikedShield()
        {
            Vector2 diff = heroCenter - heroPosition;
            Vector2 shieldPos = shieldPosition + diff;
            if (powerUps[currentPower] == PowerUps.spikedShield)
                spriteBatch.Draw(spikedShield, new Rectangle((int)shieldPos.X, (int)shieldPos.Y, spikedShield.Width, spikedShield.Height), null, Color.White, targettingAngle, new Vector2(0, spikedShield.Height / 2f), SpriteEffects.None, 0);
            else
                spriteBatch.Draw(adjustableShield, new Rectangle((int)shieldPos.X, (int)shieldPos.Y, spikedShield.Width, spikedShield.Height), null, Color.White, targettingAngle, new Vector2(0, spikedShield.Height / 2f), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Single-player dagger, built from handle, body and tip exactly like DrawLaser.
        /// </summary>
        private void DrawDagger()
        {
            Vector2 diff = heroCenter - heroPosition;
            Vector2 laserPos = laserPosition + diff;
            Vector3 laserCenter = new Vector3(heroCenter.X + Game1.hero1A.Width / 2f, heroCenter.Y + Game1.hero1A.Height / 2f, 0);
            Vector3 laserEnd = new Vector3(laserPos.X, laserPos.Y, 0);
            int handleL = 50;               //handle length
            float angle = targettingAngle;
            float bodyL = Vector3.Distance(laserCenter, laserEnd) - handleL - daggerTip.Width;             //bodylength every time is differnt

            spriteBatch.Draw(daggerHandle, new Rectangle((int)(heroCenter.X
                             + Game1.hero1A.Width / 2f),
                             (int)(heroCenter.Y + Game1.hero1A.Height / 2f), handleL + 1, daggerHandle.Height), null, Color.White,
                             angle, new Vector2(0, daggerBody.Height / 2f), SpriteEffects.None, 0);

            spriteBatch.Draw(daggerBody, new Rectangle((int)(handleL * Math.Cos(angle) + heroCenter.X + Game1.hero1A.Width / 2f),
                             (int)(heroCenter.Y + Game1.hero1A.Height / 2f + handleL * Math.Sin(angle)), (int)bodyL + 1, daggerBody.Height), null, Color.White, angle,
                             new Vector2(0, daggerBody.Height / 2f), SpriteEffects.None, 0);

            spriteBatch.Draw(daggerTip, new Rectangle((int)((handleL + bodyL) * Math.Cos(angle) + heroCenter.X + Game1.hero1A.Width / 2f),
                             (int)(heroCenter.Y + Game1.hero1A.Height / 2f + (handleL + bodyL) * Math.Sin(angle)), daggerTip.Width, daggerTip.Height), null, Color.White,
                             angle, new Vector2(0, daggerBody.Height / 2f), SpriteEffects.None, 0);
        }
        #endregion

        #region UTILITIES
        /// <summary>
        /// Tests whether segment AB crosses segment CD by solving for each segment's parameter;
        /// touching endpoints count as crossing, and parallel or collinear segments report false.
        /// </summary>
        private static bool SegmentIntersection(Vector2 A, Vector2 B, Vector2 C, Vector2 D)
        {
            Vector2 AB = B - A;
            Vector2 CD = D - C;
            Vector2 perpenAB = new Vector2(-AB.Y, AB.X);
            Vector2 perpenCD = new Vector2(-CD.Y, CD.X);
            // A zero denominator means CD has no component across AB, i.e. the segments are
            // parallel.
            float denom = DotProduct(CD, perpenAB);
            if (denom == 0) return false;
            // b is how far along CD the crossing lies; example A(0,0) B(2,0) C(1,-1) D(1,1) gives
            // perpAB (0,2), denom 4 and b = 2/4 = 0.5.
            float b = DotProduct(A - C, perpenAB) / DotProduct(CD, perpenAB);
            // AB·perpCD is the negative of denom, so it is nonzero here too; the same example
            // gives a = -2/-4 = 0.5, and both parameters in [0,1] mean a hit.
            float a = DotProduct(C - A, perpenCD) / DotProduct(AB, perpenCD);
            if (b >= 0 && b <= 1 && a >= 0 && a <= 1) return true;
            else return false;
        }
        /// <summary>
        /// Plain 2D dot product, the same value Vector2.Dot returns.
        /// </summary>
        private static float DotProduct(Vector2 A, Vector2 B)
        {
            return A.X * B.X + A.Y * B.Y;
        }
        #endregion
        #region SHIELD UTILITIES
        /// <summary>
        /// Puts the shield shieldDistance from the hero sprite's world center along the angle, e.g.
        /// angle 0 and distance 60 puts it 60 px to the right; the flag lets drawing and other code
        /// know it is out.
        /// </summary>
        private void SetupSpikedShield(float angle)             //single controller
        {
            shieldPosition = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) +
                             shieldDistance * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            spikedShieldOn = true;
        }

        /// <summary>
        /// Per-player version reading that player's own shield distance.
        /// </summary>
        private void SetupSpikedShieldMulti(float angle, int player)   //multiple controller
        {
            shieldPositions[player] = heroPositions[player] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) +
                             shieldDistances[player] * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            spikedShieldOns[player] = true;
        }
        #endregion
        #region LASER UTILITIES
        /// <summary>
        /// Marches the beam end out from the hero's world center in 1.5 px steps until it reaches
        /// the weapon's length or CheckCollision reports a hit.
        /// </summary>
        private void SetupLaser(float angle)                   //single controller   
        {
            laserPointer = true;
            // This local is the world center and shadows the heroCenter field, which holds a
            // screen position.
            Vector2 heroCenter = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
            laserPosition = heroCenter;
            
            // Only the laser power uses LASERLENGTH; every other power takes the DAGGERLENGTH
            // branch. The start point is checked first, so a collision at the center leaves the
            // end there, and a hit stops the end on the first step that collides.
            if (powerUps[currentPower] == PowerUps.laser)
                while (Vector2.Distance(laserPosition, heroCenter) < LASERLENGTH && !CheckCollision(laserPosition))
                    laserPosition += 1.5f * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            else
                while (Vector2.Distance(laserPosition, heroCenter) < DAGGERLENGTH && !CheckCollision(laserPosition))
                    laserPosition += 1.5f * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Per-player version of SetupLaser writing into laserPositions, which DrawLaserMulti and
        /// DrawDaggerMulti read.
        /// </summary>
        private void SetupLaserMulti(float angle, int player)            //multiple controller   
        {
            laserPointers[player] = true;
            Vector2 heroCenter = heroPositions[player] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f);
            laserPositions[player] = heroCenter;

            if (powerUps[currentPowers[player]] == PowerUps.laser)
                while (Vector2.Distance(laserPositions[player], heroCenter) < LASERLENGTH && !CheckCollision(laserPositions[player]))
                    laserPositions[player] += 1.5f * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            else
                while (Vector2.Distance(laserPositions[player], heroCenter) < DAGGERLENGTH && !CheckCollision(laserPositions[player]))
                    laserPositions[player] += 1.5f * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        #endregion
        #region FireWeapon
        private void FireWeapons(GameTime gameTime)         //fire weapons
        {
            // Elapsed frame time in seconds taken from the millisecond component, e.g. 16 ms gives
            // 0.016.
            float ms = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
            foreach (PlayerIndex p in activeControllers)
            {
                // Players in any state other than normal are skipped, leaving their counters and
                // flags as they were.
                if (multiStates[(int)p] != MultiState.normal)
                    continue;
                GamePadState s = GamePad.GetState(p);
                // Any nonzero right-stick deflection counts as aiming and firing; releasing the
                // stick goes to the reset branch below.
                if (Math.Abs(s.ThumbSticks.Right.X) > 0 || Math.Abs(s.ThumbSticks.Right.Y) > 0)
                {      //exclude those laser and dagger and spikedShield stuff
                    // Fires when the counter is exactly 0, or during the first half of the cycle
                    // for laser, the first three quarters for dagger, or always for either shield;
                    // with weaponTimes 1 a laser stays out for 0.5 s of each second.
                    if (!(weaponCounters[(int)p] != 0 &&
                          (powerUps[currentPowers[(int)p]] != PowerUps.laser || weaponCounters[(int)p] >= weaponTimes[(int)p] / 2) &&
                          (powerUps[currentPowers[(int)p]] != PowerUps.dagger || weaponCounters[(int)p] >= weaponTimes[(int)p] * 3 / 4) &&
                          (powerUps[currentPowers[(int)p]] != PowerUps.spikedShield) && (powerUps[currentPowers[(int)p]] != PowerUps.adjustableShield)))
                    {
                        Rectangle heroBox = new Rectangle((int)heroPositions[(int)p].X, (int)heroPositions[(int)p].Y, hero1A.Width, hero1A.Height);
                        float targetAngle = 0;
                        #region finding out target angle from a direction on the right stick...
                        // Straight-up or straight-down stick; stick Y is positive upward while
                        // screen Y grows downward, hence -pi/2 for up.
                        if (s.ThumbSticks.Right.X == 0)
                        {
                            if (s.ThumbSticks.Right.Y > 0)
                                targetAngle = -(float)Math.PI / 2;
                            else
                                targetAngle = (float)Math.PI / 2;
                        }
                        else
                        {
                            // Negating Y flips the stick into screen space; Atan covers only the
                            // right half, so pi is added for a left-leaning stick, e.g. stick
                            // (-1,0) gives 0 + pi, pointing left.
                            targetAngle = (float)Math.Atan(-s.ThumbSticks.Right.Y / s.ThumbSticks.Right.X);
                            if (s.ThumbSticks.Right.X < 0)
                                targetAngle += (float)Math.PI;
                        }
                        #endregion
                        // Stored so the draw methods rotate the blade and shield to the same aim.
                        targettingAngles[(int)p] = targetAngle;
                        if (powerUps[currentPowers[(int)p]] == Game1.PowerUps.normal)
                        {
                            // A single shot spawns at the hero's center offset by (15,15) toward
                            // the top-left and flies along the aim angle.
                            HeroWeapon fire = new HeroWeapon(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15), targetAngle, p);
                            Game1.heroWeapons.AddLast(fire);
                            if (Options.soundEffects)
                                Game1.heroLaserSound.Play();
                        }
                        else if (powerUps[currentPowers[(int)p]] == Game1.PowerUps.spread)
                        {
                            // Spread fires five shots: the aim plus pairs at pi/15 (12 degrees)
                            // and pi/30 (6 degrees) on each side.
                            float angleL = (targetAngle - (float)Math.PI / 15);
                            float angleR = (targetAngle + (float)Math.PI / 15);
                            float angleL2 = (targetAngle - (float)Math.PI / 30);
                            float angleR2 = (targetAngle + (float)Math.PI / 30);
                            HeroWeapon fire = new HeroWeapon(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15), targetAngle, p);
                            Game1.heroWeapons.AddLast(fire);
                            HeroWeapon fireL = new HeroWeapon(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15), angleL, p);
                            Game1.heroWeapons.AddLast(fireL);
                            HeroWeapon fireR = new HeroWeapon(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15), angleR, p);
                            Game1.heroWeapons.AddLast(fireR);
                            HeroWeapon fireL2 = new HeroWeapon(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15), angleL2, p);
                            Game1.heroWeapons.AddLast(fireL2);
                            HeroWeapon fireR2 = new HeroWeapon(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15), angleR2, p);
                            Game1.heroWeapons.AddLast(fireR2);
                            if (Options.soundEffects)
                                Game1.heroLaserSound.Play();
                        }
                        else if (powerUps[currentPowers[(int)p]] == Game1.PowerUps.mine)
                        {
                            // Mines drop at the hero's center offset by (45,45) and play no sound.
                            Mine m = new Mine(heroPositions[(int)p] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(45, 45), p);
                            Game1.mines.AddLast(m);
                        }
                        //its laser and stuff 
                        else if ((powerUps[currentPowers[(int)p]] == PowerUps.laser) || (powerUps[currentPowers[(int)p]] == PowerUps.dagger))
                        {
                            // Re-traces the beam each firing frame, so it follows the stick while
                            // it stays out.
                            SetupLaserMulti(targetAngle, (int)p);
                        }
                        else if ((powerUps[currentPowers[(int)p]] == PowerUps.spikedShield) || (powerUps[currentPowers[(int)p]] == PowerUps.adjustableShield))
                        {
                            // Re-places the shield every frame the stick is held, since shields
                            // always pass the firing test.
                            SetupSpikedShieldMulti(targetAngle, (int)p);
                        }
                    }
                    //make the laser pointer disappear when counter resets
                    else
                    {
                        // Outside the active part of the cycle the beam or shield is hidden until
                        // the counter wraps to 0.
                        if (powerUps[currentPowers[(int)p]] == Game1.PowerUps.laser || powerUps[currentPowers[(int)p]] == Game1.PowerUps.dagger)
                            laserPointers[(int)p] = false;
                        else if (powerUps[currentPowers[(int)p]] == PowerUps.spikedShield || powerUps[currentPowers[(int)p]] == PowerUps.adjustableShield)
                            spikedShieldOns[(int)p] = false;
                    }
                    // The counter grows by the frame time and wraps to exactly 0 once it passes
                    // weaponTimes, which is what lets single-shot powers fire again: with 0.25 s
                    // and 0.016 s frames that is one shot every 16 frames.
                    weaponCounters[(int)p] += ms;
                    if (weaponCounters[(int)p] > weaponTimes[(int)p])
                        weaponCounters[(int)p] = 0;
                }
                else
                {
                    // Letting go of the stick clears the counter so the next press fires at once,
                    // and hides any beam or shield.
                    weaponCounters[(int)p] = 0;
                    laserPointers[(int)p] = false;
                    spikedShieldOns[(int)p] = false;
                }
            }
        }
        #endregion
    }
}
