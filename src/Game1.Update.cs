/*
 * Advances one frame of the play screen, reading gamepads for pausing and shared button latches,
 * then running the update for whichever gameState is current. While playing, dying or returning to
 * the start point, it ticks immunity timers and the hero animation, routes input and hit checks to
 * single-player (campaign) or per-controller (battle and survival) helpers, and updates and culls
 * mines, spawns, shots, missiles, robots and explosions. Campaign deaths, level exits and storage
 * selection lead into the transition, transitionComplete and fadingOut states, which hand off to
 * the next level or the final screen. Pausing and game over go through the SmallMenu component by
 * disabling this one, and startFlag stops the menu from reopening while Start is still held.
 */
#region Using Statements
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
using System.Xml.Serialization;


#endregion

namespace ArchRobo
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {


        /// <summary>
        /// Runs once per frame while Enabled is true; every pause or game-over path sets Enabled to
        /// false, so the component stays idle until something re-enables it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Nothing at all is updated while the system Guide overlay is shown, so timers do not
            // advance during that time.
            if (!Guide.IsVisible)
            {

                // Frame time in seconds, taken from the millisecond part of the elapsed time; a 16
                // ms frame gives 0.016. Every timer below adds this value.
                float timeJustPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;


                base.Update(gameTime);



                // Cycles from 0 to just past laserTime and then wraps back to 0.
                laserCounter += timeJustPassed;

                if (laserCounter > laserTime)

                    laserCounter = 0.0f;



                // check multiple pauses
                List<PlayerIndex> checkPauses;

                // Outside campaign, every active controller can pause; in campaign, the list
                // starts empty and only the main player's pad is added below.
                if (gameMode != GameMode.campaign)

                    checkPauses = new List<PlayerIndex>(activeControllers);

                else
                    checkPauses = new List<PlayerIndex>();

                // Ensures the main player's pad is always checked, without a duplicate entry when
                // it is already active.
                if (!checkPauses.Contains(player))

                    checkPauses.Add(player);



                // Stays true only if every checked pad has Start released; it then clears the
                // startFlag latch after the loop.
                bool foundPause = true;

                foreach (PlayerIndex i in checkPauses)
                {
                    GamePadState checkPause = GamePad.GetState(i);




                    // Pauses when the pad is unplugged, Start is down, or a game message is
                    // pending. startFlag blocks a second open in the same press, and only a
                    // running game can pause. The loop keeps running after a pause so foundPause
                    // still sees every pad.
                    if ((!checkPause.IsConnected || (checkPause.Buttons.Start == ButtonState.Pressed || gameMessage))
                        && !startFlag && gameState == GameState.playing)
                    {
                        // Relies on the SmallMenu being at index 1 of the game's component list.
                        SmallMenu menu = (SmallMenu)Game.Components[1];

                        menu.MakeReady();

                        startFlag = true;
                        gameState = GameState.paused;
                        this.Enabled = false;
                    }

                    if (checkPause.Buttons.Start != ButtonState.Released)
                    {
                        // A held Start, or any state other than Released, keeps the latch set so
                        // the menu cannot reopen before the button is let go.
                        foundPause = false;
                    }



                }

                if (foundPause)

                    startFlag = false;









                // The single-player pressFlag latch clears only once A, B, X and Y are all
                // released. A flag set while one is held stays set until all four are up.
                GamePadState state = GamePad.GetState(player);

                if (state.Buttons.A == ButtonState.Released && state.Buttons.B == ButtonState.Released &&
                     state.Buttons.X == ButtonState.Released && state.Buttons.Y == ButtonState.Released)
                {
                    pressFlag = false;

                }



                // Same face-button latch for each active controller, stored by PlayerIndex value
                // (0 to 3) in pressFlags.
                foreach (PlayerIndex i in activeControllers)
                {
                    GamePadState stateActive = GamePad.GetState(i);

                    if (stateActive.Buttons.A == ButtonState.Released && stateActive.Buttons.B == ButtonState.Released &&
                         stateActive.Buttons.X == ButtonState.Released && stateActive.Buttons.Y == ButtonState.Released)
                    {
                        pressFlags[(int)i] = false;

                    }



                    // In multiplayer, losing any active controller pauses the game in the same way
                    // as pressing Start.
                    if (!stateActive.IsConnected && !startFlag && gameState == GameState.playing)
                    {
                        SmallMenu menu = (SmallMenu)Game.Components[1];

                        menu.MakeReady();

                        startFlag = true;
                        gameState = GameState.paused;
                        this.Enabled = false;
                    }



                }







                // Gameplay runs during playing, dying and backToMain. The remaining states take
                // the else-if chain below instead, so none of this section runs during level
                // transitions or the fade-out.
                if (gameState == GameState.playing || gameState == GameState.dying
                    || gameState == GameState.backToMain)
                {



                    // Immunity lasts a little over immuneTime seconds. The timer is cleared to 0
                    // when it expires, so the next grant of immunity starts fresh.
                    if (immune == true)
                    {
                        immuneIndex += timeJustPassed;


                        if (immuneIndex > immuneTime)
                        {


                            immuneIndex = 0.0f;

                            immune = false;

                        }



                    }

                    // The four slots match the PlayerIndex values One to Four cast to int, which
                    // is how the multiplayer arrays are indexed throughout.
                    for (int i = 0; i < 4; i++)
                    {
                        if (immunes[i] == true)
                        {
                            immuneIndexes[i] += timeJustPassed;

                            if (immuneIndexes[i] > immuneTime)
                            {
                                immuneIndexes[i] = 0.0f;

                                immunes[i] = false;
                            }

                        }
                    }




                    // animate hero sprite

                    if (heroFrameCounter < switchTime)
                    {
                        // The frames play A, B, C, B and then repeat, each for switchTime seconds.
                        // With switchTime 0.1, frame A shows from 0 to 0.1 s, B to 0.2 s, C to 0.3
                        // s and B again to 0.4 s, when the counter resets. Evolutions 0 and 1
                        // share the first hero set, and any other evolution value leaves the
                        // previous texture in place.
                        currentFireTexture = fire1Texture;

                        switch (evolution)
                        {
                            case 0:
                                currentHeroTexture = hero1A;
                                break;
                            case 1:
                                currentHeroTexture = hero1A;
                                break;

                            case 2:
                                currentHeroTexture = hero2A;
                                break;

                            case 3:
                                currentHeroTexture = hero3A;
                                break;

                        }
                    }
                    else if (heroFrameCounter < 2 * switchTime)
                    {
                        currentFireTexture = fire2Texture;

                        switch (evolution)
                        {
                            case 0:
                                currentHeroTexture = hero1B;
                                break;

                            case 1:
                                currentHeroTexture = hero1B;
                                break;

                            case 2:
                                currentHeroTexture = hero2B;
                                break;

                            case 3:
                                currentHeroTexture = hero3B;
                                break;

                        }

                    }
                    else if (heroFrameCounter < 3 * switchTime)
                    {
                        currentFireTexture = fire3Texture;

                        switch (evolution)
                        {
                            case 0:
                                currentHeroTexture = hero1C;
                                break;

                            case 1:
                                currentHeroTexture = hero1C;
                                break;

                            case 2:
                                currentHeroTexture = hero2C;
                                break;

                            case 3:
                                currentHeroTexture = hero3C;
                                break;

                        }

                    }
                    else
                    {
                        // The fourth quarter of the cycle repeats the B frames, so the animation
                        // swings back and forth rather than jumping from C to A.
                        currentFireTexture = fire2Texture;

                        switch (evolution)
                        {
                            case 0:
                                currentHeroTexture = hero1B;
                                break;

                            case 1:
                                currentHeroTexture = hero1B;
                                break;

                            case 2:
                                currentHeroTexture = hero2B;
                                break;

                            case 3:
                                currentHeroTexture = hero3B;
                                break;

                        }

                    }




                    heroFrameCounter += timeJustPassed;


                    // Resets to 0 rather than subtracting the period, so any time past 4 *
                    // switchTime is dropped at the wrap.
                    if (heroFrameCounter >= 4 * switchTime)
                    {
                        heroFrameCounter = 0.0f;
                    }





                    // identify gameState functions
                    if (gameState == GameState.playing)
                    {
                        // spawnReadyIndex is 0 only before the timer below first advances. On the
                        // first campaign level this queues the intro message, and the pause check
                        // at the top of the next frame then opens the menu because gameMessage is
                        // set.
                        if (spawnReadyIndex == 0 && maxLevel == 1 && gameMode == GameMode.campaign)
                        {
                            gameMessageString = message_intro;

                            gameMessage = true;
                        }

                        // spawnReady becomes true on the first frame after spawnReadyIndex reaches
                        // spawnReadyTime, and nothing here sets it back to false.
                        if (spawnReadyIndex < spawnReadyTime)
                        {
                            spawnReadyIndex += timeJustPassed;
                        }
                        else
                        {
                            spawnReady = true;
                        }

                        // Campaign takes input immediately. Battle and survival take it only after
                        // the spawnReady delay, and only survival spawns robots.
                        if (gameMode == GameMode.campaign)
                        {
                            MoveCharacter(gameTime);

                            FireWeapon(gameTime);

                            FireBomb(gameTime);

                            FireSlow(gameTime);

                            StartShield(gameTime);

                            SwitchWeapon(gameTime);

                            FireJuggernaut(gameTime);



                        }
                        else
                        {
                            if (spawnReady)
                            {
                                MoveCharacters(gameTime);

                                FireWeapons(gameTime);

                                FireBombs(gameTime);

                                FireSlows(gameTime);

                                StartShields(gameTime);

                                SwitchWeapons(gameTime);

                                FireJuggernauts(gameTime);



                            }

                            if (spawnReady && gameMode == GameMode.survival)
                                SpawnRobos(gameTime);

                        }



                    }


                    // Finished mines are collected here but removed only after the hit checks
                    // below, so they are still in the list while those checks run.
                    List<Mine> deleteMines = new List<Mine>();



                    foreach (Mine mine in mines)
                    {

                        mine.Update(gameTime);



                        if (mine.mineDone == true)
                        {
                            deleteMines.Add(mine);
                        }
                    }

                    // The hit helpers differ by mode. Campaign uses the single-player state,
                    // battle uses the player-against-player checks, and any other mode, which
                    // includes survival, runs per-controller checks and turns finished spawns into
                    // enemies.
                    if (gameMode == GameMode.campaign)
                    {

                        // This test passes on every campaign frame on which the kill count equals
                        // the total, and on each of those frames the sound call is made again.
                        if (enemiesKilled == totalEnemies)
                            EnemiesFinishedSound.playSound();

                        if (bombIndex > 0)
                            CheckBombHits();

                        CheckShield();

                        // Laser hits are checked only while the pointer is on and the selected
                        // power-up is a laser or a dagger.
                        if (laserPointer && (powerUps[currentPower] == PowerUps.laser || powerUps[currentPower] == PowerUps.dagger))
                            CheckLaserHits();

                        if (spikedShieldOn)
                            CheckSpikedShieldHits();
                    }
                    else if (gameMode == GameMode.battle)
                    {
                        CheckBattleCollisions();

                        CheckBattleBombs();

                        CheckShieldsBattle();

                        CheckBattleLasers();

                        CheckBattleSpikedShields();

                        CheckBattleJuggernautCollisions();
                    }
                    else
                    {
                        foreach (PlayerIndex i in activeControllers)
                        {
                            // Each per-player check uses that controller's own bomb counter, power
                            // selection, laser pointer and spiked shield state, indexed by the
                            // PlayerIndex value.
                            if (bombIndexes[(int)i] > 0)
                                CheckBombHitses((int)i);

                            if (laserPointers[(int)i] && (powerUps[currentPowers[(int)i]] == PowerUps.laser || powerUps[currentPowers[(int)i]] == PowerUps.dagger))
                                CheckLaserHits((int)i);

                            if (spikedShieldOns[(int)i])
                                CheckSpikedShieldHitses((int)i);


                        }

                        CheckShields();



                        // Finished spawns are removed after the loop, so the spawn collection is
                        // not changed while it is being enumerated.
                        List<Spawn> deleteSpawns = new List<Spawn>();



                        foreach (Spawn sp in spawns)
                        {
                            sp.Update(gameTime);



                            if (sp.finished)
                                deleteSpawns.Add(sp);

                        }



                        foreach (Spawn sp in deleteSpawns)
                        {
                            spawns.Remove(sp);

                            // totalEnemies grows by one for each finished spawn, so the enemy
                            // total keeps pace with the number of spawns completed.
                            totalEnemies++;

                            // Negative level numbers choose the enemy mix: -1 picks uniformly from
                            // 3 types, -2 from 5 and -3 from 7. rand.Next(n) returns 0 to n-1, so
                            // for -2 a roll of 3 gives a Boss1. For any other level number the
                            // spawn is counted but no robot is added.
                            switch (levelNumber)
                            {
                                case (-1):
                                    {
                                        int randomo = rand.Next(3);

                                        if (randomo == 0)
                                        {
                                            basicRobos.AddLast(new BasicRobo(sp.position));
                                        }
                                        else if (randomo == 1)
                                        {
                                            firingRobos.AddLast(new FiringRobo(sp.position));
                                        }
                                        else
                                        {
                                            bombingRobos.AddLast(new BombingRobo(sp.position));
                                        }
                                        break;
                                    }
                                case (-2):
                                    {
                                        int randomo = rand.Next(5);

                                        if (randomo == 0)
                                        {
                                            basicRobos.AddLast(new BasicRobo(sp.position));
                                        }
                                        else if (randomo == 1)
                                        {
                                            firingRobos.AddLast(new FiringRobo(sp.position));
                                        }
                                        else if (randomo == 2)
                                        {
                                            bombingRobos.AddLast(new BombingRobo(sp.position));
                                        }
                                        else if (randomo == 3)
                                        {
                                            bosses1.AddLast(new Boss1(sp.position));
                                        }
                                        else
                                        {
                                            starFiringRobos.AddLast(new StarFiringRobo(sp.position));
                                        }

                                        break;
                                    }
                                case (-3):
                                    {
                                        int randomo = rand.Next(7);

                                        if (randomo == 0)
                                        {
                                            basicRobos.AddLast(new BasicRobo(sp.position));
                                        }
                                        else if (randomo == 1)
                                        {
                                            firingRobos.AddLast(new FiringRobo(sp.position));
                                        }
                                        else if (randomo == 2)
                                        {
                                            bombingRobos.AddLast(new BombingRobo(sp.position));
                                        }
                                        else if (randomo == 3)
                                        {
                                            bosses1.AddLast(new Boss1(sp.position));
                                        }
                                        else if (randomo == 4)
                                        {
                                            starFiringRobos.AddLast(new StarFiringRobo(sp.position));
                                        }
                                        else if (randomo == 5)
                                        {
                                            bosses2.AddLast(new Boss2(sp.position));
                                        }
                                        else if (randomo == 6)
                                        {
                                            speedyRobos.AddLast(new SpeedyRobo(sp.position));
                                        }

                                        break;
                                    }

                            }



                        }
                    }



                    List<HeroWeapon> deleteHeroWeapons = new List<HeroWeapon>();

                    // A hero shot is culled once it has lived more than 0.7 s or when its own
                    // CheckCollision reports a hit. Both values are computed every frame, so
                    // CheckCollision also runs for shots that are already past that age.
                    foreach (HeroWeapon weap in heroWeapons)
                    {
                        weap.Update(gameTime);

                        bool out_of_field = weap.time > .7f;

                        bool hits_something = weap.CheckCollision();

                        if (out_of_field || hits_something)
                        {
                            deleteHeroWeapons.Add(weap);
                        }
                    }

                    foreach (HeroWeapon weap in deleteHeroWeapons)
                    {
                        heroWeapons.Remove(weap);
                    }







                    // In battle, shots are tested against the other players, one controller at a
                    // time. In other modes they are tested against mines and enemies, and a second
                    // pass removes any shot that CheckWeaponHits reports at its position.
                    if (gameMode == GameMode.battle)
                    {
                        foreach (PlayerIndex i in activeControllers)
                            CheckBattleWeaponCollisions((int)i);

                    }
                    else
                    {

                        CheckMineHits();

                        List<HeroWeapon> deleteHeroWeapons2 = new List<HeroWeapon>();



                        foreach (HeroWeapon weap in heroWeapons)
                        {
                            if (CheckWeaponHits(weap.position))
                            {
                                deleteHeroWeapons2.Add(weap);
                            }
                        }


                        foreach (HeroWeapon weap in deleteHeroWeapons2)
                        {
                            heroWeapons.Remove(weap);
                        }

                    }



                    // Deferred removal of the mines that finished during this frame's update
                    // above.
                    foreach (Mine mine in deleteMines)
                    {
                        mines.Remove(mine);
                    }



                    List<EnemyWeapon> deleteWeapons = new List<EnemyWeapon>();


                    // Enemy shots update first and are then removed when their collision test
                    // reports a hit.
                    foreach (EnemyWeapon weap in enemyWeapons)

                    {

                        weap.Update(gameTime);

                        if (weap.CheckCollision())

                            deleteWeapons.Add(weap);

                    }

                    foreach (EnemyWeapon weap in deleteWeapons)

                    {

                        enemyWeapons.Remove(weap);

                    }





                    List<Missile> deleteMissiles = new List<Missile>();


                    // A missile that collides is replaced by an explosion added to the explosions
                    // list, so the culling loop below updates it from the next frame on.
                    foreach (Missile weap in missiles)

                    {

                        weap.Update(gameTime);

                        if (weap.CheckCollision())

                        {
                            // The explosion is centred on the missile. 150 is half the explosion
                            // size, and both offsets use width, so the missile is
                            // treated as square.
                            Explosion exp = new Explosion(new Vector2(weap.position.X + weap.width / 2.0f - 150.0f, weap.position.Y + weap.width / 2.0f - 150.0f));

                            explosions.AddLast(exp);

                            deleteMissiles.Add(weap);
                        }




                    }

                    foreach (Missile weap in deleteMissiles)

                    {

                        missiles.Remove(weap);

                    }



                    // The multiplier falls by 0.3 per second and never goes below 1. For example,
                    // 2.5 drops to 2.2 after one second and reaches the floor of 1 after five
                    // seconds.
                    scoreMultiplier -= .3f * timeJustPassed;

                    if (scoreMultiplier < 1)
                        scoreMultiplier = 1;

                    // Robots move after the shots and hit checks of this frame, so the collision
                    // checks used positions from the previous update.
                    foreach (Boss2 robo in bosses2)
                        robo.Update(gameTime);

                    foreach (Boss1 robo in bosses1)
                        robo.Update(gameTime);

                    foreach (BasicRobo robo in basicRobos)
                        robo.Update(gameTime);

                    foreach (SpeedyRobo robo in speedyRobos)
                        robo.Update(gameTime);

                    foreach (FiringRobo robo in firingRobos)
                        robo.Update(gameTime);

                    foreach (StarFiringRobo robo in starFiringRobos)
                        robo.Update(gameTime);

                    foreach (BombingRobo robo in bombingRobos)
                        robo.Update(gameTime);

                    foreach (Boss3 robo in bosses3)
                        robo.Update(gameTime);



                    // Explosions, and mine explosions below, are removed once they report
                    // finished, using the same collect-then-remove pattern as the other lists.
                    List<Explosion> deleteExplosions = new List<Explosion>();


                    foreach (Explosion exp in explosions)

                    {

                        exp.Update(gameTime);



                        if (exp.finished == true)

                            deleteExplosions.Add(exp);

                    }

                    foreach (Explosion exp in deleteExplosions)

                    {

                        explosions.Remove(exp);

                    }


                    List<MineExplosion> deleteMineExplosions = new List<MineExplosion>();


                    foreach (MineExplosion exp in mineExplosions)

                    {

                        exp.Update(gameTime);



                        if (exp.finished == true)

                            deleteMineExplosions.Add(exp);

                    }

                    foreach (MineExplosion exp in deleteMineExplosions)

                    {

                        mineExplosions.Remove(exp);

                    }

                    if (gameMode == GameMode.campaign)
                    {

                        // Enemy contact is checked only while playing and not immune.
                        // juggernautIndex of 0 selects the normal collision check, and any other
                        // value selects the juggernaut check.
                        if (gameState == GameState.playing && !immune)

                        {

                            if (juggernautIndex == 0)

                                CheckEnemyCollision();

                            else
                                CheckJuggernautCollision();




                        }

                        else if (gameState == GameState.dying)

                        {

                            // While dying, only the hero's explosion animation advances here. Once
                            // it finishes, a lives value of 0 or more restarts through reset(),
                            // and a negative value ends the game and saves the high scores.
                            heroExplosion.Update(gameTime);



                            if (heroExplosion.finished)

                            {

                                if (lives >= 0)

                                    reset();

                                else

                                {
                                    gameState = GameState.gameOver;
                                    SaveHighScores();

                                }



                            }



                        }

                    }

                    else
                    {
                        if (gameState == GameState.playing)
                        {
                            // Enemy contact applies only in survival, and only to players who are
                            // in the normal state and not immune. In battle, or for dead players,
                            // the else branch runs, and it acts only on players whose state is
                            // dead.
                            foreach (PlayerIndex i in activeControllers)
                            {
                                if (gameMode == GameMode.survival && multiStates[(int)i] == MultiState.normal && !immunes[(int)i])
                                {
                                    if (juggernautIndexes[(int)i] == 0)
                                        CheckEnemyCollisions((int)i);
                                    else
                                        CheckJuggernautCollisions((int)i);

                                }
                                else
                                {
                                    if (multiStates[(int)i] == MultiState.dead)
                                    {
                                        heroExplosions[(int)i].Update(gameTime);

                                        if (heroExplosions[(int)i].finished)
                                        {
                                            // A dead player with 0 or more lives returns in the
                                            // normal state with a fresh immunity period and a
                                            // reset explosion. Otherwise the player is marked
                                            // finished and leaves the round.
                                            if (liveses[(int)i] >= 0)
                                            {
                                                immunes[(int)i] = true;
                                                heroExplosions[(int)i].reset();
                                                multiStates[(int)i] = MultiState.normal;

                                            }

                                            else
                                                multiStates[(int)i] = MultiState.finished;

                                        }

                                    }



                                }
                            }

                            // Counts the players not yet finished. theWinner keeps the name of the
                            // last such player in activeControllers order, so it names the sole
                            // survivor only when winners is 1. For example, with three players of
                            // whom two are finished, winners is 1 and the text is that player's
                            // name followed by " WINS!".
                            int winners = 0;
                            string theWinner = "";
                            foreach (PlayerIndex i in activeControllers)
                            {
                                if (multiStates[(int)i] != MultiState.finished)
                                {
                                    winners++;
                                    switch (i)
                                    {
                                        case PlayerIndex.One:
                                            theWinner = PlayersDetect.gamer1Name + " WINS!";
                                            break;

                                        case PlayerIndex.Two:
                                            theWinner = PlayersDetect.gamer2Name + " WINS!";
                                            break;

                                        case PlayerIndex.Three:
                                            theWinner = PlayersDetect.gamer3Name + " WINS!";
                                            break;

                                        case PlayerIndex.Four:
                                            theWinner = PlayersDetect.gamer4Name + " WINS!";
                                            break;
                                    }
                                }
                            }


                            // Survival ends only when every player is finished and saves high
                            // scores. Battle ends when one player or none remains, sets the end
                            // message, and saves no high scores.
                            if (gameMode == GameMode.survival && winners == 0)
                            {
                                gameState = GameState.gameOver;
                                SaveHighScores();
                            }
                            else if (gameMode == GameMode.battle && winners <= 1)
                            {
                                if (winners == 0)
                                    gameEndMessage = "NOBODY WINS!";
                                else
                                    gameEndMessage = theWinner;
                                gameState = GameState.gameOver;
                            }



                        }


                    }




                    // The outer block also runs during dying and backToMain, so this check limits
                    // level exit to active campaign play.
                    if (gameState == GameState.playing && gameMode == GameMode.campaign)

                    {

                        // The level exit fires when the hero is within 50 units of the door and
                        // every counted enemy has been killed.
                        if (Vector2.Distance(heroPosition, doorPosition) < 50 && totalEnemies == enemiesKilled)

                        {
                            // Storage must be ready before the save. If no connected device is
                            // known, the device selector is requested and the exit is retried on
                            // later frames at the door until storageReady is true. Any exception
                            // from the selector call is swallowed.
                            if (!storageReady)
                            {
                                if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                                {
                                    storageReady = true;
                                }
                                else
                                {
                                    try
                                    {
                                        Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback,

                                                   null);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {

                                // Save data changes only on a newly reached level or a better
                                // score. On a newly reached level the stored score for it is
                                // replaced even if it is lower. highScores is indexed by
                                // levelNumber - 1, so level 1 uses slot 0.
                                if (Options.soundEffects)
                                    teleportSound.Play();

                                // save


                                if (levelNumber + 1 > maxLevel || score > highScores[levelNumber - 1])
                                {

                                    if (levelNumber + 1 > maxLevel)
                                        maxLevel = levelNumber + 1;

                                    highScores[levelNumber - 1] = score;





                                    // The autosave is written after maxLevel and the high score
                                    // are updated, so it includes this level's result.
                                    Save("autosave.txt");

                                    // When maxLevel goes past totalLevels, every level has been
                                    // completed, so the high-score table is saved as well.
                                    if (maxLevel > totalLevels)
                                    {

                                        // save high scores
                                        SaveHighScores();
                                    }

                                }



                                // Clearing the final level starts the fade-out to the credits and
                                // moves levelNumber past totalLevels. Any earlier level starts the
                                // transition to the next one.
                                if (levelNumber + 1 > totalLevels)
                                {
                                    // go to end credits screen
                                    gameState = GameState.fadingOut;
                                    fadeOutIndex = 0.0f;
                                    levelNumber++;

                                    if (Options.music)
                                        MediaPlayer.Play(music7);


                                }
                                else
                                {


                                    gameState = GameState.transition;

                                    transitionIndex = 0.0f;
                                }


                            }
                        }
                    }

                }
                else if (gameState == GameState.transition)
                {
                    // The transition waits one second, then checks storage as the level exit does,
                    // and only then calls nextLevel(). The state is set to transitionComplete
                    // first, and that state runs a second one-second wait before play resumes.
                    if (transitionIndex < 1)
                        transitionIndex += timeJustPassed;
                    else
                    {
                        if (!storageReady)
                        {
                            if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                            {
                                storageReady = true;
                            }
                            else
                            {
                                try
                                {
                                    Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback,
                                               null);
                                }
                                catch { }
                            }
                        }
                        else
                        {

                            transitionIndex = 0.0f;

                            gameState = GameState.transitionComplete;

                            nextLevel();

                        }
                    }
                }
                else if (gameState == GameState.fadingOut)
                {
                    // The fade-out lasts fadeOutTime seconds. For the last 37.5% of it, this
                    // screen is hidden and the FinalScreen fades in. At the end, this component
                    // removes itself and hands control to that screen.
                    fadeOutIndex += timeJustPassed;

                    if (fadeOutIndex >= fadeOutTime)
                    {

                        // end credits

                        fadeOutIndex = 0.0f;

                        gameState = GameState.playing;

                        this.Enabled = false;

                        this.Visible = false;

                        // This component is removed before the final screen is looked up, so index
                        // 15 refers to the component list after the removal.
                        Game.Components.Remove(this);

                        FinalScreen sc = (FinalScreen)Game.Components[15];

                        FinalScreen.backToMain = true;

                        sc.MakeReady();

                        // The return skips the backToMain and flash updates, because this
                        // component is no longer in the game.
                        return;

                    }
                    else if (fadeOutIndex > (fadeOutTime * .625f))
                    {
                        // start fade out

                        this.Visible = false;

                        FinalScreen sc = (FinalScreen)Game.Components[15];

                        FinalScreen.fading = true;

                        // The alpha rises from 0 to 255 over the last 37.5% of the fade. With
                        // fadeOutTime 8, the fade starts at 5 s, and at 6.5 s the alpha is 1.5 *
                        // 255 / 3 = 127.5, which is stored as 127.
                        FinalScreen.theAlpha = (byte)((fadeOutIndex - (fadeOutTime * .625f)) * 255 / (fadeOutTime * .375f));

                        sc.Visible = true;

                    }

                }
                else if (gameState == GameState.transitionComplete)
                {
                    transitionIndex += timeJustPassed;

                    if (transitionIndex >= 1)
                    {
                        transitionIndex = 0.0f;

                        gameState = GameState.playing;
                    }
                }
                else if (gameState == GameState.gameOver)
                {
                    // Game over opens the SmallMenu and disables this component. Setting startFlag
                    // keeps the pause check from reopening the menu until every checked pad has
                    // released Start.
                    SmallMenu menu = (SmallMenu)Game.Components[1];

                    menu.MakeReady();

                    startFlag = true;

                    this.Enabled = false;


                }


                // Each frame moves the hero a tenth of the remaining distance toward
                // originalPosition, then snaps it there once it is within 2 units. From 100 units
                // away this takes 38 frames, since 100 * 0.9^n first drops below 2 at n = 38.
                if (gameState == GameState.backToMain)
                {
                    // move hero to original position

                    heroPosition = ((9 * heroPosition) + originalPosition) / 10;

                    if (Vector2.Distance(heroPosition, originalPosition) < 2)
                    {
                        heroPosition = originalPosition;

                        gameState = GameState.playing;
                    }
                }

                // Once the campaign kill count reaches the total, flashIndex cycles from 0 to
                // flashTime.
                if (gameMode == GameMode.campaign && enemiesKilled == totalEnemies)
                {
                    flashIndex += timeJustPassed;

                    if (flashIndex > flashTime)
                        flashIndex = 0.0f;
                }

            }


        }
    }
}
