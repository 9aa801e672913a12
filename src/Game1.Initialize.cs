/*
 * Resets the game's state and builds the next level according to levelNumber. It applies the
 * volume options, picks a background song, sets starting lives and per-player counters, and clears
 * the entity lists. It then branches on levelNumber to build a battle, survival or campaign level
 * before calling ProcessLevel. After that call it lays background tiles over the level area, and
 * gives a campaign level with a single enemy a larger enemy width and a boss life. For the other
 * modes it records the ready controllers and joins their names into one label. The smaller helpers
 * clear static boost state, count enemies across allRobos, switch the game into play and send the
 * hero back after a death.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ArchRobo
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Runs before each game and is order-sensitive: the entity lists must be emptied before
        /// the level is built, and the tile, boss and player-label steps read data that only exists
        /// after ProcessLevel.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (Options.soundEffects)//if play sound is set true in options play sounds
                SoundEffect.MasterVolume = 1.0f * Options.effectsVolume/10;
            // Clamps levelNumber so the song bands and the campaign level load never see a number
            // past the last level.
            if (levelNumber > totalLevels) levelNumber = totalLevels;
            if (Options.music) //if play music is set true in options play music
            {
                MediaPlayer.Volume = 1.0f * Options.musicVolume/10;
                if (levelNumber > 0) //select current song for campaign mode
                {
                    // These five levels always play music2, overriding the level bands below.
                    if (levelNumber == 5 || levelNumber == 10 || levelNumber == 15 || levelNumber == 20 || levelNumber == 28)
                    {
                        currentSong = music2;
                    }
                    else
                    {
                        // The level bands are 1–4 music1, 6–9 music3, 11–14 music4, 16–19 music5,
                        // and 21 and up music6 (28 excepted). For example, level 12 fails each
                        // earlier test until levelNumber < 15 and gets music4.
                        if (levelNumber < 5)
                        {
                            currentSong = music1;
                        }
                        else
                        {
                            if (levelNumber < 10)
                            {
                                currentSong = music3;
                            }
                            else
                            {
                                if (levelNumber < 15)
                                {
                                    currentSong = music4;
                                }
                                else
                                {
                                    if (levelNumber < 20)
                                    {
                                        currentSong = music5;
                                    }
                                    else
                                    {
                                        currentSong = music6;
                                    }
                                }
                            }
                        }
                    }

                }
                else
                { //select song for other play modes
                    // In non-campaign modes the song pool grows with maxLevel. Below 5 only music1
                    // is possible; at 5 it is 2 songs; 6–10 gives 3; 11–15 gives 4; 16–20 gives 5;
                    // up to totalLevels gives 6; beyond that all 7. For example, maxLevel 12 makes
                    // rand.Next(4) return 0–3, so music1 through music4.
                    int selectsong; 
                    if (maxLevel < 5)
                        selectsong = 0;
                    else
                    {
                        if (maxLevel == 5)
                            selectsong = rand.Next(2);
                        else
                        {
                            if (maxLevel <= 10)
                                selectsong = rand.Next(3);
                            else
                            {
                                if (maxLevel <= 15)
                                    selectsong = rand.Next(4);
                                else
                                {
                                    if (maxLevel <= 20)
                                        selectsong = rand.Next(5);
                                    else
                                    {
                                        if (maxLevel <= totalLevels)
                                            selectsong = rand.Next(6);
                                        else
                                            selectsong = rand.Next(7);
                                    }
                                }
                            }
                        }
                    }

                    // The index maps in order onto music1 through music7, so a pool of size n
                    // always uses the first n songs.
                    switch (selectsong)
                    {
                        case 0:
                            currentSong = music1;
                            break;
                        case 1:
                            currentSong = music2;
                            break;
                        case 2:
                            currentSong = music3;
                            break;
                        case 3:
                            currentSong = music4;
                            break;
                        case 4:
                            currentSong = music5;
                            break;
                        case 5:
                            currentSong = music6;
                            break;
                        case 6:
                            currentSong = music7;
                            break;
                    }
                }
                // Playback restarts only when the chosen song differs from the one already
                // playing, so replaying a level with the same song does not cut it off and start
                // it again.
                if (realTimeCurrentSong != currentSong)
                {
                    realTimeCurrentSong = currentSong;
                    MediaPlayer.Play(realTimeCurrentSong);
                }
            }
            // Lives are 4, or 6 with extraLives; every one of the four per-player slots gets the
            // same starting count as the single-player value.
            if (!extraLives) //determine lives at start.
            {
                lives = 4;
                for (int i = 0; i < 4; i++) liveses[i] = 4;
            }
            else
            {
                lives = 6;
                for (int i = 0; i < 4; i++) liveses[i] = 6;
            }

            // Single-player hero state: no shield, no immunity, and the shield ring back at its
            // minimum distance.
            spikedShieldOn = false;
            spikedShieldMoving = false;
            immune = false;
            immuneIndex = 0;
            spawnReady = false;
            spawnTime = 2;
            spawnReadyIndex = 0;
            shieldDistance = SHIELDDISTANCEMIN;
            EnemiesFinishedSound.soundPlayed = false;

            // Each of the four player slots gets the same reset as the single-player fields: a
            // weapon time of 0.2, seven bombs, seven shields and seven slows, two juggernauts, and
            // the normal state. heroExplosions[i] must already exist, because reset is called on
            // it.
            for (int i = 0; i < 4; i++)
            {
                weaponTimes[i] = 200 / 1000f;
                immunes[i] = false;
                immuneIndexes[i] = 0;
                shieldIndexes[i] = 0;
                bombIndexes[i] = 0;
                slowIndexes[i] = 0;
                weaponCounters[i] = 0;
                bombses[i] = 7;
                shieldses[i] = 7;
                spikedShieldMovings[i] = false;
                spikedShieldOns[i] = false;
                shieldDistances[i] = SHIELDDISTANCEMIN;
                slowses[i] = 7;
                juggernautses[i] = 2;
                multiStates[i] = MultiState.normal;
                heroExplosions[i].reset();
                currentPowers[i] = 0;
                juggernautIndexes[i] = 0;
            }
            gameEndMessage = "";
            doorPosition = new Vector2(-100, -100);

            weaponTime = 200 / 1000f;
            flashIndex = 0;
        
            gameMessage = false;
            score = 0;
            // Clearing every collection here stops robots, shots and tiles from the previous game
            // from surviving into the new level.
            speedyRobos.Clear();
            explosions.Clear();
            mineExplosions.Clear();
            laserPointer = false;
            laserPosition = Vector2.Zero;
            totalEnemies = 0;
            enemiesKilled = 0;
            mines.Clear();
            backgroundTiles.Clear();
            missiles.Clear();
            // activeControllers starts empty and, in non-campaign modes, is refilled from the
            // ready gamers near the end of this method.
            activeControllers.Clear();

            basicRobos.Clear();
            firingRobos.Clear();
            starFiringRobos.Clear();
            doors.Clear();
            keys.Clear();
            bombingRobos.Clear();
            laserBricks.Clear();
            bosses1.Clear();
            bosses2.Clear();
            bosses3.Clear();
            spawns.Clear();
            gameMessage = false;
            juggernautIndex = 0;
            bombIndex = 0;
            shieldIndex = 0;
            slowIndex = 0;
            weaponCounter = 0;
            laserCounter = 0;
            // Nulling these three leaves no such pickup present when the level starts.
            super = null;
            livesUp = null;
            thePower = null;
            juggernauts = 2;
            slows = 7;
            bombs = 7;
            shields = 7;
            heroWeapons.Clear();
            enemyWeapons.Clear();
            heroExplosion.reset();
            keysHolding = 0;
            scoreMultiplier = 1;
            // levelNumber encodes the mode. Values -21 to -23 are battle, -1 to -3 are survival,
            // and 0 and above are campaign. Other negative values set a mode but match no case, so
            // RandomLevel is not called for them.
            if (levelNumber < -20)
            {
                gameMode = GameMode.battle;
                switch (levelNumber)
                {
                    case -21:
                        // Battle arenas are square at 17, 23 or 29, with false as the third
                        // argument; the survival sizes below are 20, 26 and 32, with true.
                        RandomLevel(17, 17, false);
                        break;
                    case -22:
                        RandomLevel(23, 23, false);
                        break;
                    case -23:
                        RandomLevel(29, 29, false);
                        break;
                }
            }
            else
            {
                if (levelNumber < 0)
                {
                    gameMode = GameMode.survival;
                    switch (levelNumber)
                    {
                        case -1:
                            // Each survival size reads its own high-score file before its level is
                            // generated.
                            ControllerDetect.ReadHighScores("High Scores 1.txt");
                            RandomLevel(20, 20, true);
                            break;
                        case -2:
                            ControllerDetect.ReadHighScores("High Scores 2.txt");
                            RandomLevel(26, 26, true);
                            break;
                        case -3:
                            ControllerDetect.ReadHighScores("High Scores 3.txt");
                            RandomLevel(32, 32, true);
                            break;
                    }
                }
                else
                {
                    gameMode = GameMode.campaign;
                    // The label defaults to the controller slot, such as "P2". A signed-in gamer's
                    // gamertag replaces it and is cut to 13 characters, so a 16-character tag
                    // keeps only its first 13.
                    switch (player)
                    {
                        case PlayerIndex.One:
                            playersLabel = "P1";
                            break;
                        case PlayerIndex.Two:
                            playersLabel = "P2";
                            break;
                        case PlayerIndex.Three:
                            playersLabel = "P3";
                            break;
                        case PlayerIndex.Four:
                            playersLabel = "P4";
                            break;
                    }
                    SignedInGamer g = Gamer.SignedInGamers[player];
                    if (g != null)
                    {
                        playersLabel = g.Gamertag;
                        if (playersLabel.Length > 13)
                            playersLabel = playersLabel.Substring(0, 13);
                    }
                    
                    ControllerDetect.ReadHighScores("CampaignScores.txt");
                    // Loads the campaign level; netScore is computed after the scores file has
                    // been read.
                    ReadLevel();
                    netScore = totalScore();
                }
            }
            // Every branch reaches this call. The tile grid uses levelWidth and levelHeight, and
            // the boss check uses totalEnemies and the enemy lists, so both must come after it.
            ProcessLevel();

            // Tiles are placed every 512 units, from one tile before the level's edge to at least
            // one tile past it. If the level spans 1024 units wide, x takes -512, 0, 512, 1024 and
            // 1536, giving five columns.
            for (float x = -512; x <= levelWidth * BRICKWIDTH + 512; x += 512)
            {

                for (float y = -512; y <= levelHeight * BRICKWIDTH + 512; y += 512)
                {



                    BackgroundTile tile = new BackgroundTile(new Vector2(x, y));
                    backgroundTiles.AddLast(tile);



                }


            }
            // A campaign level holding exactly one enemy sets the static EnemyRobo.width to 128,
            // otherwise 64. Boss life is taken from the first list holding exactly one entry, in
            // this order: bosses1 150, bosses2 200, starFiringRobos 100, speedyRobos 200, bosses3
            // 400. If none matches, bossLife keeps its earlier value.
            if (totalEnemies == 1 && gameMode == GameMode.campaign)
            {
                EnemyRobo.width = 128;
                if (bosses1.Count == 1)
                {
                    bossLife = 150;
                    maxBossLife = 150;
                }
                else
                {
                    if (bosses2.Count == 1)
                    {
                        bossLife = 200;
                        maxBossLife = 200;
                    }
                    else
                    {

                        if (starFiringRobos.Count == 1)
                        {
                            bossLife = 100;
                            maxBossLife = 100;
                        }
                        else
                        {
                            if (speedyRobos.Count == 1)
                            {
                                bossLife = 200;
                                maxBossLife = 200;
                            }
                            else
                            {
                                if (bosses3.Count == 1)
                                {
                                    bossLife = 400;
                                    maxBossLife = 400;
                                }
                            }
                        }




                    }
                }
            }
            else
                EnemyRobo.width = 64;

            // For non-campaign modes the label is rebuilt from the ready gamers in order 1 to 4.
            // Each name is cut to three characters, and names are joined with "/". With gamers 1
            // and 3 ready and named "Zeta" and "Bo", the label becomes "Zet/Bo".
            if (levelNumber < 0)
            {
                playersLabel = "";

                if (PlayersDetect.gamer1Ready)
                {
                    
                    activeControllers.Add(PlayerIndex.One);
                    if (PlayersDetect.gamer1Name.Length > 3)
                        playersLabel += PlayersDetect.gamer1Name.Substring(0, 3);
                    else
                        playersLabel += PlayersDetect.gamer1Name;
                }
                if (PlayersDetect.gamer2Ready)
                {
                    
                    activeControllers.Add(PlayerIndex.Two);
                    // The separator depends on the label being empty, not on which gamers were
                    // ready, so an earlier ready gamer with an empty name adds no slash.
                    if (playersLabel == "")
                    {
                        if (PlayersDetect.gamer2Name.Length > 3)
                            playersLabel += PlayersDetect.gamer2Name.Substring(0, 3);
                        else
                            playersLabel += PlayersDetect.gamer2Name;
                    }
                    else
                    {
                        if (PlayersDetect.gamer2Name.Length > 3)
                            playersLabel = playersLabel + "/" + PlayersDetect.gamer2Name.Substring(0, 3);
                        else
                            playersLabel = playersLabel + "/" + PlayersDetect.gamer2Name;
                    }
                }
                if (PlayersDetect.gamer3Ready)
                {
                   
                    activeControllers.Add(PlayerIndex.Three);
                    if (playersLabel == "")
                    {
                        if (PlayersDetect.gamer3Name.Length > 3)
                            playersLabel += PlayersDetect.gamer3Name.Substring(0, 3);
                        else
                            playersLabel += PlayersDetect.gamer3Name;
                    }
                    else
                    {
                        if (PlayersDetect.gamer3Name.Length > 3)
                            playersLabel = playersLabel + "/" + PlayersDetect.gamer3Name.Substring(0, 3);
                        else
                            playersLabel = playersLabel + "/" + PlayersDetect.gamer3Name;
                    }
                }
                if(PlayersDetect.gamer4Ready)
                {
            
                    activeControllers.Add(PlayerIndex.Four);
                    if (playersLabel == "")
                    {
                        if (PlayersDetect.gamer4Name.Length > 3)
                            playersLabel += PlayersDetect.gamer4Name.Substring(0, 3);
                        else
                            playersLabel += PlayersDetect.gamer4Name;
                    }
                    else
                    {
                        if (PlayersDetect.gamer4Name.Length > 3)
                            playersLabel = playersLabel + "/" + PlayersDetect.gamer4Name.Substring(0, 3);
                        else
                            playersLabel = playersLabel + "/" + PlayersDetect.gamer4Name;
                    }
            
                }
            }

        }
        /// <summary>
        /// Static, so it touches only shared progression state. powerUps is left with just the
        /// normal entry, extraLives goes off so the next Initialize gives 4 lives, and the first
        /// totalLevels high-score entries are zeroed.
        /// </summary>
        internal static void clearBoosts()
        {
            powerUps.Clear();
            powerUps.Add(PowerUps.normal);
            currentPower = 0;
            extraLives = false;
            evolution = 0;
            for (int i = 0; i < totalLevels; i++) highScores[i] = 0;
        }

        /// <summary>
        /// Sums the counts of every enemy list held in allRobos; an empty allRobos gives 0.
        /// </summary>
        private int totalRobos()
        {
            int count = 0;
            foreach (LinkedList<EnemyRobo> list in allRobos)
            {
                count += list.Count;
            }
            return count;
        }

        /// <summary>
        /// Switches the component into play after Initialize has filled activeControllers.
        /// </summary>
        internal void MakeReady()
        {
            gameState = GameState.playing;
            Enabled = true;
            pressFlag = true; //used to handle bugs with two players start right away.
            startFlag = true;
            // pressFlags is indexed by the PlayerIndex value 0–3, and only controllers that joined
            // get their flag set.
            foreach (PlayerIndex pi in activeControllers) pressFlags[(int)pi] = true; 
        }
        private void reset()
        {
            // Respawn starts with the hero immune, gliding back to the start.
            immune = true;
            // The hero explosion is reset and gameState is set to backToMain; the other hero
            // values are left as they are.
            heroExplosion.reset();
            gameState = GameState.backToMain;

        }
       
    }
}
