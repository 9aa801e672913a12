/*
 * Handles per-frame weapon cycling and shield movement for the hero or heroes, lets shields
 * destroy projectiles, writes score and progress files, and advances levels. The singular methods
 * (SwitchWeapon, CheckShield) work on scalar fields such as currentPower and shieldDistance. The
 * plural methods do the same for each active controller through parallel arrays indexed by
 * PlayerIndex. The switching methods set the power index, the spikedShieldOns flags and the shield
 * distances, and the shield checks read that state to decide which shots to delete. The save
 * methods write line-based text files into the "ArchRobo" storage container and swallow any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;


namespace ArchRobo
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
       
        /// <summary>
        /// Multi-controller weapon switching. The power index, weapon counter, fire time, shield
        /// and laser state live in arrays indexed by each controller's PlayerIndex. They all share
        /// the one powerUps list, so every player cycles through the same set of collected weapons.
        /// </summary>
        private void SwitchWeapons(GameTime gameTime)
        {
            float time = gameTime.ElapsedGameTime.Milliseconds / 1000f;

            foreach (PlayerIndex controller in activeControllers)
            {
                GamePadState gamepadState = GamePad.GetState(controller);
                // triggerFlags latches a shoulder press. After a switch, no further switch happens
                // for that controller until both shoulders are released, so holding a button steps
                // only one weapon.
                if (!triggerFlags[(int)controller])
                {
                    if (gamepadState.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        triggerFlags[(int)controller] = true;
                        // The loop steps forward with wrap-around and repeats while it lands on
                        // juggernaut, so switching only stops on a non-juggernaut entry. Example:
                        // with powerUps [normal, juggernaut, spread] and index 0, one press goes 0
                        // -> 1 (juggernaut) -> 2; the next press wraps 2 -> 0.
                        do
                        {
                            if (currentPowers[(int)controller] + 1 < powerUps.Count)
                            {
                                currentPowers[(int)controller]++;
                                weaponCounters[(int)controller] = 0;
                            }
                            else if (currentPowers[(int)controller] != 0)
                            {
                                currentPowers[(int)controller] = 0;
                                weaponCounters[(int)controller] = 0;
                            }
                        } while (powerUps[currentPowers[(int)controller]] == PowerUps.juggernaut);
                        if (Options.soundEffects) reloadSound.Play();
                    }
                    else if (gamepadState.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        triggerFlags[(int)controller] = true;
                        // This is the mirror of the right-shoulder loop: it steps backward and
                        // wraps from 0 to the last index. Example: with index 0 and Count 3, it
                        // goes straight to 2.
                        do
                        {
                            if (currentPowers[(int)controller] - 1 >= 0)
                            {
                                currentPowers[(int)controller]--;
                                weaponCounters[(int)controller] = 0;
                            }
                            else if (currentPowers[(int)controller] != powerUps.Count - 1)
                            {
                                currentPowers[(int)controller] = powerUps.Count - 1;
                                weaponCounters[(int)controller] = 0;
                            }
                        } while (powerUps[currentPowers[(int)controller]] == PowerUps.juggernaut);
                        if (Options.soundEffects) reloadSound.Play();
                    }
                    // The switch runs on every call while the shoulder latch is clear, not only on
                    // the frame of a switch. The fire time and shield resets are therefore
                    // reapplied continuously for the current weapon.
                    switch (powerUps[currentPowers[(int)controller]])
                    {
                        case PowerUps.normal:
                            weaponTimes[(int)controller] = 0.1f;
                            spikedShieldOns[(int)controller] = false;
                            shieldDistances[(int)controller] = SHIELDDISTANCEMIN;
                            laserPointers[(int)controller] = false;
                            break;

                        case PowerUps.spread:
                            weaponTimes[(int)controller] = 0.4f;
                            spikedShieldOns[(int)controller] = false;
                            shieldDistances[(int)controller] = SHIELDDISTANCEMIN;
                            laserPointers[(int)controller] = false;
                            break;

                        // Laser and dagger are the only cases that leave laserPointers unchanged.
                        // Whatever value they had before stays in place.
                        case PowerUps.laser:
                            weaponTimes[(int)controller] = 1.0f;
                            spikedShieldOns[(int)controller] = false;
                            shieldDistances[(int)controller] = SHIELDDISTANCEMIN;
                            break;

                        case PowerUps.dagger:
                            weaponTimes[(int)controller] = 1.0f;
                            spikedShieldOns[(int)controller] = false;
                            shieldDistances[(int)controller] = SHIELDDISTANCEMIN;
                            break;

                        case PowerUps.mine:
                            weaponTimes[(int)controller] = 0.7f;
                            spikedShieldOns[(int)controller] = false;
                            shieldDistances[(int)controller] = SHIELDDISTANCEMIN;
                            laserPointers[(int)controller] = false;
                            break;

                        // Both shield weapons keep their previous fire time, spikedShieldOns and
                        // shield distance. Only the laser pointer is turned off.
                        case PowerUps.spikedShield:
                            laserPointers[(int)controller] = false;
                            break;

                        case PowerUps.adjustableShield:
                            laserPointers[(int)controller] = false;
                            break;
                    }
                }
                else
                {
                    // The latch clears only when both shoulders are up. Releasing one while the
                    // other is still held keeps switching blocked.
                    if (gamepadState.Buttons.LeftShoulder == ButtonState.Released && gamepadState.Buttons.RightShoulder == ButtonState.Released)
                        triggerFlags[(int)controller] = false;
                }

                // This runs whatever the latch state is, so shield movement continues while a
                // shoulder is held.
                if (powerUps[currentPowers[(int)controller]] == PowerUps.spikedShield)
                {
                    if (gamepadState.Triggers.Right > 0.5f)
                    {
                        // realTriggerFlags detects a rising edge of the right trigger past 0.5.
                        // Only a fresh pull starts a thrust, and holding the trigger does not
                        // restart one.
                        if (!realTriggerFlags[(int)controller])
                        {
                            realTriggerFlags[(int)controller] = true;
                            spikedShieldMovings[(int)controller] = true;
                        }
                    }
                    else
                        realTriggerFlags[(int)controller] = false;

                    // A thrust grows the distance by 32 per call, with no scaling by elapsed time,
                    // while it is below SHIELDDISTANCEMAX. The last step can overshoot the maximum
                    // by up to 31. The next call then snaps the distance back to SHIELDDISTANCEMIN
                    // and ends the thrust.
                    if (spikedShieldMovings[(int)controller])
                    {
                        if (shieldDistances[(int)controller] < SHIELDDISTANCEMAX)
                        {
                            shieldDistances[(int)controller] += 32;
                        }
                        else
                        {
                            shieldDistances[(int)controller] = SHIELDDISTANCEMIN;
                            spikedShieldMovings[(int)controller] = false;
                        }
                    }
                }
                else if (powerUps[currentPowers[(int)controller]] == PowerUps.adjustableShield)
                {
                    // The adjustable shield moves 4 units per call: the right trigger pushes out
                    // and the left pulls in. The right trigger wins if both are pulled. The bounds
                    // checks keep a distance that starts inside [SHIELDDISTANCEMIN,
                    // SHIELDDISTANCEMAX] inside that range.
                    if (shieldDistances[(int)controller] + 4 <= SHIELDDISTANCEMAX && gamepadState.Triggers.Right > 0.5f)
                    {
                        shieldDistances[(int)controller] += 4;
                    }
                    else if (shieldDistances[(int)controller] - 4 >= SHIELDDISTANCEMIN && gamepadState.Triggers.Left > 0.5f)
                    {
                        shieldDistances[(int)controller] -= 4;
                    }
                }
            }
        }
        
        /// <summary>
        /// Single-player counterpart of SwitchWeapons, reading the gamepad of the player field. It
        /// keeps the same latching, juggernaut skipping, per-weapon settings and shield movement,
        /// using scalar fields instead of per-controller arrays.
        /// </summary>
        private void SwitchWeapon(GameTime gameTime)
        {
            float time = gameTime.ElapsedGameTime.Milliseconds / 1000f;
            GamePadState gamepadState = GamePad.GetState(player);
            // Same release latch as triggerFlags: one weapon step per shoulder press.
            if (!triggerFlag)
            {
                if (gamepadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    triggerFlag = true;
                    do
                    {
                        if (currentPower + 1 < powerUps.Count)
                        {
                            currentPower++;
                            weaponCounter = 0;
                        }
                        else if (currentPower != 0)
                        {
                            currentPower = 0;
                            weaponCounter = 0;
                        }
                    } while (powerUps[currentPower] == PowerUps.juggernaut);
                    if (Options.soundEffects) reloadSound.Play();
                }
                else if (gamepadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    triggerFlag = true;
                    do
                    {
                        if (currentPower - 1 >= 0)
                        {
                            currentPower--;
                            weaponCounter = 0;
                        }
                        else if (currentPower != powerUps.Count - 1)
                        {
                            currentPower = powerUps.Count - 1;
                            weaponCounter = 0;
                        }
                    } while (powerUps[currentPower] == PowerUps.juggernaut);
                    if (Options.soundEffects) reloadSound.Play();
                }
                // Applied on every unlatched call. Laser and dagger leave laserPointer as it was,
                // and the two shields keep their weaponTime and shieldDistance.
                switch (powerUps[currentPower])
                {
                    case PowerUps.normal:
                        weaponTime = 0.1f;
                        spikedShieldOn = false;
                        laserPointer = false;
                        shieldDistance = SHIELDDISTANCEMIN;
                        break;

                    case PowerUps.spread:
                        weaponTime = 0.4f;
                        spikedShieldOn = false;
                        laserPointer = false;
                        shieldDistance = SHIELDDISTANCEMIN;
                        break;

                    case PowerUps.laser:
                        weaponTime = 1.0f;
                        spikedShieldOn = false;
                        shieldDistance = SHIELDDISTANCEMIN;
                        break;

                    case PowerUps.dagger:
                        weaponTime = 1.0f;
                        spikedShieldOn = false;
                        shieldDistance = SHIELDDISTANCEMIN;
                        break;

                    case PowerUps.mine:
                        weaponTime = 0.7f;
                        spikedShieldOn = false;
                        shieldDistance = SHIELDDISTANCEMIN;
                        laserPointer = false;
                        break;

                    case PowerUps.spikedShield:
                        laserPointer = false;
                        break;

                    case PowerUps.adjustableShield:
                        laserPointer = false;
                        break;
                }
            }
            else
            {
                if (gamepadState.Buttons.LeftShoulder == ButtonState.Released && gamepadState.Buttons.RightShoulder == ButtonState.Released)
                    triggerFlag = false;
            }

            // Same edge-triggered thrust: +32 per call, then a reset to SHIELDDISTANCEMIN once the
            // distance has reached SHIELDDISTANCEMAX.
            if (powerUps[currentPower] == PowerUps.spikedShield)
            {
                if (gamepadState.Triggers.Right > 0.5f)
                {
                    if (!realTriggerFlag)
                    {
                        realTriggerFlag = true;
                        spikedShieldMoving = true;
                    }
                }
                else
                    realTriggerFlag = false;

                if (spikedShieldMoving)
                {
                    if (shieldDistance < SHIELDDISTANCEMAX)
                    {
                        shieldDistance += 32;
                    }
                    else
                    {
                        shieldDistance = SHIELDDISTANCEMIN;
                        spikedShieldMoving = false;
                    }
                }
            }
            else if (powerUps[currentPower] == PowerUps.adjustableShield)
            {
                // Same 4-unit adjustment, with the right trigger taking priority over the left.
                if (shieldDistance + 4 <= SHIELDDISTANCEMAX && gamepadState.Triggers.Right > 0.5f)
                {
                    shieldDistance += 4;
                }
                else if (shieldDistance - 4 >= SHIELDDISTANCEMIN && gamepadState.Triggers.Left > 0.5f)
                {
                    shieldDistance -= 4;
                }
            }
        }

        /// <summary>
        /// Removes enemy shots that hit the single hero's defences. The first check is a ring
        /// shield active when shieldIndex is positive. The second is a directional spiked shield
        /// active when a shield weapon is selected and spikedShieldOn is set.
        /// </summary>
        private void CheckShield()
        {
            if (shieldIndex > 0)
            {
                List<EnemyWeapon> removeList = new List<EnemyWeapon>();
                foreach (EnemyWeapon enemyWeapon in enemyWeapons)
                {
                    // The centre is the sprite centre shifted by (15,15), half the 30-unit shot,
                    // so it is compared with the shots' top-left corners.
                    Vector2 enemyHeroPosition = heroPosition + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15);
                    // A shot is caught only inside a band 20 units wide centred on shieldRadius.
                    // Example: with shieldRadius 100, shots between 90 and 110 units from the
                    // centre are removed. Shots closer in or farther out pass through.
                    if (Vector2.Distance(enemyWeapon.position, enemyHeroPosition) > shieldRadius - 10 &&
                        Vector2.Distance(enemyWeapon.position, enemyHeroPosition) < shieldRadius + 10)
                    {
                        removeList.Add(enemyWeapon);
                        if (Options.soundEffects) whooshSound.Play();
                    }
                }
                // Removals are collected first and applied after the loop, because removing from
                // enemyWeapons while enumerating it would make the foreach throw.
                foreach (EnemyWeapon enemyWeapon in removeList)
                {
                    enemyWeapons.Remove(enemyWeapon);
                }
            }
            if ((powerUps[currentPower] == PowerUps.spikedShield || powerUps[currentPower] == PowerUps.adjustableShield) && spikedShieldOn)
            {
                // Spiked Shield
                List<EnemyWeapon> removeList = new List<EnemyWeapon>();
                float spikedShieldRadius = spikedShield.Width;
                // Unit vector of the aim angle. Shots are tested against the shield position, not
                // the hero centre.
                Vector2 direction = new Vector2((float)Math.Cos(targettingAngle), (float)Math.Sin(targettingAngle));
                foreach (EnemyWeapon enemyWeapon in enemyWeapons)
                {
                    float targettingDistance = Vector2.Distance(enemyWeapon.position, shieldPosition);
                    if (targettingDistance <= spikedShieldRadius)
                    {
                        Vector2 enemyShipVector = enemyWeapon.position - shieldPosition;
                        // Normalizing a zero vector yields NaN components. A shot exactly on
                        // shieldPosition then gets a NaN dot product, fails both comparisons and
                        // is kept.
                        enemyShipVector.Normalize();
                        float dotProduct = Vector2.Dot(direction, enemyShipVector);
                        // For two unit vectors the dot product lies in [-1, 1]. Requiring at least
                        // 0 keeps shots within 90 degrees of the aim direction, so the spiked
                        // shield covers a half disc of radius spikedShield.Width in front of it.
                        if (dotProduct <= 1.0f && dotProduct >= 0.0f)
                        {
                            removeList.Add(enemyWeapon);
                        }
                    }
                }

                foreach (EnemyWeapon enemyWeapon in removeList)
                {
                    enemyWeapons.Remove(enemyWeapon);
                }
            }
        }
        // heroWeapons of cp2 can destroy heroWeapons of cp1
        private void CheckShieldsBattle()
        {
            // Versus-mode checks. The loop variable player hides the player field used by
            // SwitchWeapon. Players are handled in activeControllers order, and a shot removed by
            // an earlier player's shield is no longer seen by later ones.
            foreach (PlayerIndex player in activeControllers)
            {
                if ((shieldIndexes[(int)player] > 0))
                {
                    List<HeroWeapon> removeList = new List<HeroWeapon>();

                    foreach (HeroWeapon heroWeapon in heroWeapons)
                    {
                        //must not consider his own weapons
                        if (heroWeapon.player == player)
                            continue;

                        // Uses the same centre offset and 20-unit band as CheckShield, centred on
                        // this player's hero. The whoosh plays once for every shot caught.
                        Vector2 enemyHeroPosition = heroPositions[(int)player] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15);
                        if (Vector2.Distance(heroWeapon.position, enemyHeroPosition) > shieldRadius - 10 &&
                            Vector2.Distance(heroWeapon.position, enemyHeroPosition) < shieldRadius + 10)
                        {
                            if (Options.soundEffects) whooshSound.Play();
                            removeList.Add(heroWeapon);
                        }
                    }
                    foreach (HeroWeapon heroWeapon in removeList)
                    {
                        heroWeapons.Remove(heroWeapon);
                    }
                }

                // Same half-disc test as CheckShield, using this player's aim angle and shield
                // position. Shots owned by this player are skipped, so only opponents' shots are
                // destroyed.
                if ((powerUps[currentPowers[(int)player]] == PowerUps.spikedShield || powerUps[currentPowers[(int)player]] == PowerUps.adjustableShield) && spikedShieldOns[(int)player])
                {
                    // Spiked Shield
                    List<HeroWeapon> removeList = new List<HeroWeapon>();
                    float spikedShieldRadius = spikedShield.Width;
                    Vector2 direction = new Vector2((float)Math.Cos(targettingAngles[(int)player]), (float)Math.Sin(targettingAngles[(int)player]));
                    foreach (HeroWeapon heroWeapon in heroWeapons)
                    {
                        //must not consider his own weapons
                        if (heroWeapon.player == player)
                            continue;

                        float targettingDistance = Vector2.Distance(heroWeapon.position, shieldPositions[(int)player]);
                        if (targettingDistance <= spikedShieldRadius)
                        {
                            Vector2 enemyShipVector = heroWeapon.position - shieldPositions[(int)player];
                            enemyShipVector.Normalize();
                            float dotProduct = Vector2.Dot(direction, enemyShipVector);
                            if (dotProduct <= 1.0f && dotProduct >= 0.0f)
                            {
                                removeList.Add(heroWeapon);
                            }
                        }
                    }

                    foreach (HeroWeapon heroWeapon in removeList)
                    {
                        heroWeapons.Remove(heroWeapon);
                    }
                }
            }
        }
        /// <summary>
        /// Co-op counterpart of CheckShield. Each active player's ring and spiked shields remove
        /// enemy shots, and a shot removed by one player is gone before the next player is checked.
        /// </summary>
        private void CheckShields()
        {
            foreach (PlayerIndex player in activeControllers)
            {
                if ((shieldIndexes[(int)player] > 0))
                {
                    List<EnemyWeapon> removeList = new List<EnemyWeapon>();
                    foreach (EnemyWeapon enemyWeapon in enemyWeapons)
                    {
                        Vector2 enemyHeroPosition = heroPositions[(int)player] + new Vector2(hero1A.Width / 2f, hero1A.Height / 2f) - new Vector2(15, 15);
                        if (Vector2.Distance(enemyWeapon.position, enemyHeroPosition) > shieldRadius - 10  &&
                            Vector2.Distance(enemyWeapon.position, enemyHeroPosition) < shieldRadius + 10)
                        {
                            if (Options.soundEffects) whooshSound.Play();
                            removeList.Add(enemyWeapon);
                        }
                    }
                    foreach(EnemyWeapon enemyWeapon in removeList)
                    {
                        enemyWeapons.Remove(enemyWeapon);
                    }
                }
                // Uses the same half-disc rule as CheckShield, per player. A shot exactly on the
                // shield position is kept because of the NaN dot product.
                if ((powerUps[currentPowers[(int)player]] == PowerUps.spikedShield || powerUps[currentPowers[(int)player]] == PowerUps.adjustableShield) && spikedShieldOns[(int)player])
                {
                    List<EnemyWeapon> removeList = new List<EnemyWeapon>();
                    float spikedShieldRadius = spikedShield.Width;
                    Vector2 direction = new Vector2((float)Math.Cos(targettingAngles[(int)player]), (float)Math.Sin(targettingAngles[(int)player]));
                    foreach (EnemyWeapon enemyWeapon in enemyWeapons)
                    {
                        float targettingDistance = Vector2.Distance(enemyWeapon.position, shieldPositions[(int)player]);
                        if (targettingDistance <= spikedShieldRadius)
                        {
                            Vector2 enemyShipVector = enemyWeapon.position - shieldPositions[(int)player];
                            enemyShipVector.Normalize();
                            float dotProduct = Vector2.Dot(direction, enemyShipVector);
                            if (dotProduct <= 1.0f && dotProduct >= 0.0f)
                            {
                                removeList.Add(enemyWeapon);
                            }
                        }
                    }

                    foreach (EnemyWeapon enemyWeapon in removeList)
                    {
                        enemyWeapons.Remove(enemyWeapon);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the finished run to ControllerDetect.highScores and writes the whole list to a text
        /// file. A negative levelNumber records the plain score under one of four per-mode files.
        /// Otherwise the campaign total from totalScore() goes to CampaignScores.txt.
        /// </summary>
        internal static void SaveHighScores()
        {
            string fileName = "";
            // Only levelNumber values -1 to -4 map to a file name.
            if (levelNumber < 0)
            {
                ControllerDetect.highScores.Add(new ControllerDetect.HighScore(playersLabel, score));
                switch (levelNumber)
                {
                    case -1:
                        fileName = "High Scores 1.txt";
                        break;
                    case -2:
                        fileName = "High Scores 2.txt";
                        break;
                    case -3:
                        fileName = "High Scores 3.txt";
                        break;
                    case -4:
                        fileName = "High Scores 4.txt";
                        break;
                }
            }
            else
            {
                ControllerDetect.highScores.Add(new ControllerDetect.HighScore(playersLabel, totalScore()));
                fileName = "CampaignScores.txt";
            }
            // At most one entry is dropped per call: the one that sorts first under HighScore's
            // own ordering. A list of 21 goes back to 20. The list is sorted only when trimming;
            // otherwise it is written in insertion order.
            if (ControllerDetect.highScores.Count > 20)
            {
                ControllerDetect.highScores.Sort();
                ControllerDetect.highScores.RemoveAt(0);
            }

            try
            {
                // Disposing the container at the end of the using block closes it after the writer
                // has been flushed and closed by its own using.
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string filename = Path.Combine(container.Path, fileName);
                    StreamWriter sw = new StreamWriter(filename);
                    using (sw)
                    {
                        // Each entry takes two lines: the players label, then the score.
                        foreach (ControllerDetect.HighScore hs in ControllerDetect.highScores)
                        {
                            sw.WriteLine(hs.players);
                            sw.WriteLine(hs.score);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes campaign progress to the given file name in the "ArchRobo" container. The layout
        /// is a fixed sequence of label lines, each followed by its value line. Any failure,
        /// including an out-of-range index into highScores, is swallowed, and the file may be left
        /// partly written.
        /// </summary>
        internal static void Save(string fileName)
        {
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("ArchRobo"))
                {
                    string filename = Path.Combine(container.Path, fileName);
                    StreamWriter sw = new StreamWriter(filename);
                    using (sw)
                    {
                        sw.WriteLine("Date");
                        // The timestamp uses the current culture's default DateTime format.
                        sw.WriteLine(DateTime.Now.ToString());
                        sw.WriteLine("MaxLevel");
                        sw.WriteLine(maxLevel);
                        sw.WriteLine("Evolution");
                        sw.WriteLine(evolution);
                        sw.WriteLine("ExtraLives");
                            // The flag is stored as 1 or 0 rather than True or False.
                            if (extraLives)
                                sw.WriteLine(1);
                            else
                                sw.WriteLine(0);
                        // The PowerUps section, label included, is written only when more than one
                        // power-up is held. With one, the file goes straight from the ExtraLives
                        // value to HighScores.
                        if (powerUps.Count > 1)
                        {
                            sw.WriteLine("PowerUps");
                            int powerNumber = 0;
                            string powerUpsRead = "";
                            foreach (PowerUps powerUp in powerUps)
                            {
                                // Power-ups are written as their numeric enum values,
                                // space-separated, and the value 0 is left out. Example: held
                                // values [0, 2, 5] produce the line "2 5". powerNumber counts
                                // written values, so spaces appear only between them.
                                int powerUpNumber = (int)powerUp;
                                if (powerUpNumber != 0)
                                {
                                    if (powerNumber++ != 0)
                                    {
                                        powerUpsRead += " ";
                                    }
                                    powerUpsRead += powerUpNumber;
                                }
                            }
                            sw.WriteLine(powerUpsRead);
                        }
                        sw.WriteLine("HighScores");
                        // Writes one line per level from the Game1 highScores field, which is
                        // separate from ControllerDetect.highScores. Exactly totalLevels lines are
                        // expected.
                        for (int i = 0; i < totalLevels; i++)
                        {
                            sw.WriteLine(highScores[i]);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Advances to the next level. In trial mode, once the number passes trialMaxLevel, it
        /// hands control to the unlock menu instead of loading the level.
        /// </summary>
        private void nextLevel()
        {
            levelNumber++;
            // Initialize sets the game up again for the incremented levelNumber. Outside trial
            // mode this branch is always taken.
            if (!Guide.IsTrialMode || levelNumber <= trialMaxLevel)
            {
                Initialize();
			}
			else
            {
                // Disabling and hiding this component stops its Update and Draw, so the level does
                // not keep running behind the menu.
                MediaPlayer.Stop();
                this.Enabled = false;
                this.Visible = false;
                // Relies on the unlock menu being the component at index 6 of Game.Components. A
                // different registration order would make this cast throw InvalidCastException.
                SmallUnlockMenu smallUnlockMenu = (SmallUnlockMenu)Game.Components[6];
                smallUnlockMenu.MakeReady();
            }
        }
    }
}
