/*
 * Renders one gameplay frame inside a single sprite batch, in painter's order so that later calls
 * cover earlier ones: background tiles, the brick grid, pickups and weapon effects, player status
 * panels, heroes, enemies, explosions and projectiles, score and timer bars, prompts, and last the
 * full-screen overlays (transition wipe and credits fade). Nearly every branch depends on the
 * shared gameMode and gameState fields. Campaign reads single-hero fields such as lives, slowIndex
 * and heroPosition. The other modes read per-player arrays, indexed by the PlayerIndex value of
 * each entry in activeControllers. The statements in this method assign only locals, never fields.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using System.IO.IsolatedStorage;
namespace ArchRobo
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Because GraphicsDevice.Clear follows base.Draw, anything the base call draws to the back
        /// buffer is erased. The whole frame is one Begin/End pair that closes at the bottom of the
        /// method. Deferred sort mode submits sprites in call order, so the order of the statements
        /// below is the layering. NonPremultiplied blending treats color alpha as straight alpha,
        /// which is why setting A to 127 on a tint gives a half-transparent sprite.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            //The screen is cleared to dark grey
            GraphicsDevice.Clear(new Color(25, 25, 25));

            //Ready to draw the sprites for the backgroundTile
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //Draw the background images first
            foreach (BackgroundTile backgroundTile in backgroundTiles)
                backgroundTile.Draw(spriteBatch);

            // Picks which set of brick textures to use. Positive level numbers take one set per
            // five levels: (levelNumber - 1) / 5 sends levels 1 to 5 to 0, 6 to 10 to 1 and level
            // 12 to 2. The listed negative numbers map to fixed sets, and 0 or any other negative
            // value falls to 5. Level 31 yields 6, so the brick arrays need an entry for every
            // index the level numbers in use can produce.
            int levelNum = 0;
            if (levelNumber > 0)
                levelNum = (levelNumber - 1) / 5;
            else if (levelNumber == -21)
                levelNum = 1;
            else if (levelNumber == -22)
                levelNum = 2;
            else if (levelNumber == -23)
                levelNum = 4;
            else if (levelNumber == -1)
                levelNum = 0;
            else if (levelNumber == -2)
                levelNum = 3;
            else
                levelNum = 5;

            // Drawing the bricks
            for (int y = 0; y < levelHeight; y++)
            {
                for (int x = 0; x < levelWidth; x++)
                {
                    // theLevel is indexed [row, column], so y comes first. Brick.Draw receives
                    // grid coordinates, not pixels. Characters with no case, such as blanks, draw
                    // nothing.
                    switch (theLevel[y, x])
                    {
                        case 'C':
                            // The three wall shapes share levelNum, so the corner, vertical and
                            // horizontal arrays must be indexed in step.
                            Texture2D cornerBrickTexture = cornerBricks[levelNum];
                            Brick.Draw(spriteBatch, x, y, cornerBrickTexture);
                            break;

                        case 'V':
                            Texture2D verticalBrickTexture = verticalBricks[levelNum];
                            Brick.Draw(spriteBatch, x, y, verticalBrickTexture);
                            break;

                        case 'H':
                            Texture2D horizontalBrickTexture = horizontalBricks[levelNum];
                            Brick.Draw(spriteBatch, x, y, horizontalBrickTexture);
                            break;

                        // The exit tile switches to its active texture only once enemiesKilled
                        // equals totalEnemies. Until then it shows inactiveDoorTexture in the same
                        // cell.
                        case '5':
                            if (totalEnemies == enemiesKilled)
                                Brick.Draw(spriteBatch, x, y, doorTexture);
                            else
                                Brick.Draw(spriteBatch, x, y, inactiveDoorTexture);
                            break;

                        // Each of the six letters F, f, R, r, X and x selects its own red brick
                        // texture. Apart from the texture, they are drawn exactly like walls.
                        case 'F':
                            {
                                Brick.Draw(spriteBatch, x, y, redBrickTexture);
                                break;
                            }

                        case 'f':
                            {
                                Brick.Draw(spriteBatch, x, y, redBrickTexture2);
                                break;
                            }

                        case 'R':
                            {
                                Brick.Draw(spriteBatch, x, y, redBrickTexture3);
                                break;
                            }

                        case 'r':
                            {
                                Brick.Draw(spriteBatch, x, y, redBrickTexture4);
                                break;
                            }

                        case 'X':
                            {
                                Brick.Draw(spriteBatch, x, y, redBrickTexture5);
                                break;
                            }

                        case 'x':
                            {
                                Brick.Draw(spriteBatch, x, y, redBrickTexture6);
                                break;
                            }

                        // Laser tiles blink. They are drawn only while laserCounter is in the
                        // first half of laserTime, so with a laserTime of 2 they show while the
                        // counter is below 1 and are hidden for the rest of the cycle.
                        case '|':
                            if (laserCounter < laserTime / 2f)
                                Brick.Draw(spriteBatch, x, y, verticalLaser);
                            break;

                        case '-':
                            if (laserCounter < laserTime / 2f)
                                Brick.Draw(spriteBatch, x, y, horizontalLaser);
                            break;

                        default:
                            break;
                    }
                }
            }

            // lightColor is a tint reused by several later draws. Each use resets it to White
            // first, and some then lower its alpha.
            Color lightColor = Color.White;

            // Player tints are indexed by PlayerIndex value but assigned in activeControllers
            // order. With controllers [Two, Four], multiColors[1] becomes White and multiColors[3]
            // LightGreen. Slots of inactive players keep the default (all-zero) color, and a fifth
            // entry would hit the default case and get no tint.
            Color[] multiColors = new Color[4];
            int cclr = 1;
            foreach (PlayerIndex p in activeControllers)
            {
                switch (cclr++)
                {
                    case 1:
                        multiColors[(int)p] = Color.White;
                        break;

                    case 2:
                        multiColors[(int)p] = Color.LightGreen;
                        break;

                    case 3:
                        multiColors[(int)p] = Color.Yellow;
                        break;

                    case 4:
                        multiColors[(int)p] = Color.Magenta;
                        break;

                    default:
                        break;
                }
            }

            // Mines, missiles, keys and doors are drawn after the bricks and before heroes and
            // enemies, so moving actors appear on top of them.
            foreach (Mine mine in mines)
                mine.Draw(spriteBatch);

            foreach (Missile missile in missiles)
                missile.Draw(spriteBatch);

            foreach (Key key in keys)
                key.Draw(spriteBatch);

            foreach (Door door in doors)
                door.Draw(spriteBatch);

            //Draw lasers and daggers
            if (gameMode == GameMode.campaign)
            {
                // At most one weapon overlay is drawn, chosen by the current power. Laser and
                // dagger also need laserPointer to be set, and the two shield types need
                // spikedShieldOn. Nothing is drawn while fading out.
                if (gameState != GameState.fadingOut)
                {
                    if (powerUps[currentPower] == PowerUps.laser && laserPointer)
                        DrawLaser();
                    else if (powerUps[currentPower] == PowerUps.dagger && laserPointer)
                        DrawDagger();
                    else if ((powerUps[currentPower] == PowerUps.spikedShield ||
                        powerUps[currentPower] == PowerUps.adjustableShield) && spikedShieldOn)
                        DrawSpikedShield();

                    // Minimap backing: blackTexture at half alpha at (952, 548). World positions
                    // are scaled into a 200 by 100 area. For example, with levelWidth 40 and
                    // BRICKWIDTH 32 the world is 1280 wide, so a door at X 640 lands at 952 + 640
                    // * 200 / 1280 = 1052.
                    lightColor = Color.White;
                    lightColor.A = 127;
                    spriteBatch.Draw(blackTexture, new Rectangle(952, 548, MAPWIDTH,
                        MAPHEIGHT), lightColor);
                    // A negative doorPosition.X skips the gold door dot entirely.
                    if (doorPosition.X >= 0)
                        spriteBatch.Draw(goldTexture, new Rectangle((int)(952 +
                            (doorPosition.X * 200) / (levelWidth * BRICKWIDTH)),
                           (int)(548 + (doorPosition.Y * 100) / (levelHeight*BRICKWIDTH)),
                        5, 5), Color.White);
                }
            }
            else
            {
                // Each active player's overlay is tinted with that player's color. These draws
                // come before the immune alpha change further down, so they use the fully opaque
                // tints.
                foreach (PlayerIndex p in activeControllers)
                {
                    if (powerUps[currentPowers[(int)p]] == PowerUps.laser
                        && laserPointers[(int)p])
                    {
                        DrawLaserMulti((int)p, multiColors[(int)p]);
                    }
                    else if (powerUps[currentPowers[(int)p]] == PowerUps.dagger
                        && laserPointers[(int)p])
                    {
                        DrawDaggerMulti((int)p, multiColors[(int)p]);
                    }
                    else if ((powerUps[currentPowers[(int)p]] == PowerUps.spikedShield ||
                        powerUps[currentPowers[(int)p]] == PowerUps.adjustableShield)
                        && spikedShieldOns[(int)p])
                    {
                        DrawSpikedShieldMulti((int)p, multiColors[(int)p]);
                    }

                }

            }
            
            // Spawn points are drawn only in survival. Battle mode shows none.
            if (gameMode == GameMode.survival)
            {
                foreach (Spawn spawn in spawns)
                    spawn.Draw(spriteBatch);
            }

            if (gameMode != GameMode.campaign)
            {
                // Player status columns start at x = 192 and step right by 250 for
                // each active controller.
                float incr = 192;
                foreach (PlayerIndex p in activeControllers)
                {
                    // Names come from PlayersDetect's static fields and are cut to three
                    // characters for the column, so "Player" becomes "Pla". Shorter names are kept
                    // whole.
                    string playerName = "";
                    switch (p)
                    {
                        case PlayerIndex.One:
                            playerName = PlayersDetect.gamer1Name;
                            break;

                        case PlayerIndex.Two:
                            playerName = PlayersDetect.gamer2Name;
                            break;

                        case PlayerIndex.Three:
                            playerName = PlayersDetect.gamer3Name;
                            break;

                        case PlayerIndex.Four:
                            playerName = PlayersDetect.gamer4Name;
                            break;

                        default:
                            playerName = "";
                            break;
                    }

                    string playerNameText = playerName;
                    if (playerNameText.Length > 3)
                        playerNameText = playerNameText.Substring(0, 3);

                    spriteBatch.DrawString(spFont2, playerNameText,
                        new Vector2(incr, 72), Color.White);

                    // A negative life count replaces the whole panel with a "Dead" label. Zero
                    // lives still shows the full panel.
                    if (liveses[(int)p] >= 0)
                    {
                        spriteBatch.DrawString(spFont2, "Lives: " + liveses[(int)p],
                            new Vector2(incr, 86.4f), Color.White);

                        // Item counters appear as evolution rises: above 0 the Y button with
                        // slowses, above 1 the B button with bombses, above 2 the X button with
                        // shieldses. Each count is drawn in black, 15 px right and 10 px down from
                        // its button's corner, so it sits over the button icon.
                        if (evolution > 0)
                        {
                            spriteBatch.Draw(yButton,
                                new Vector2(incr + 30, 88 + 30), null, Color.White,
                                0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                            spriteBatch.DrawString(spFont2, "" + slowses[(int)p],
                                new Vector2(incr + 45,
                                88 + 40), Color.Black);
                        }

                        if (evolution > 1)
                        {
                            spriteBatch.Draw(bButton,
                                new Vector2(incr + 60, 88 + 60), null, Color.White,
                                0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                            spriteBatch.DrawString(spFont2, "" + bombses[(int)p],
                                new Vector2(incr + 75, 88 + 70), Color.Black);
                        }

                        if (evolution > 2)
                        {
                            spriteBatch.Draw(xButton,
                                new Vector2(incr, 88 + 60), null, Color.White,
                                0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                            spriteBatch.DrawString(spFont2, "" + shieldses[(int)p],
                                new Vector2(incr + 15, 88 + 70), Color.Black);
                        }

                        // The A button counter appears when juggernaut is anywhere in powerUps,
                        // not only when it is the player's selected power.
                        if (powerUps.Contains(PowerUps.juggernaut))
                        {
                            spriteBatch.Draw(aButton,
                                new Vector2(incr + 30, 88 + 90), null, Color.White,
                                0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                            spriteBatch.DrawString(spFont2, "" + juggernautses[(int)p],
                                new Vector2(incr + 45, 88 + 100), Color.Black);
                        }

                        // Shows the icon of the player's current power at incr + 105, y 143. A
                        // PowerUps value without a case here, such as juggernaut, shows no icon.
                        switch (powerUps[currentPowers[(int)p]])
                        {
                            case PowerUps.adjustableShield:
                                spriteBatch.Draw(adjustableIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            case PowerUps.spikedShield:
                                spriteBatch.Draw(spikedIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            case PowerUps.dagger:
                                spriteBatch.Draw(daggerIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            case PowerUps.laser:
                                spriteBatch.Draw(laserSwordIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            case PowerUps.normal:
                                spriteBatch.Draw(straightShotIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            case PowerUps.spread:
                                spriteBatch.Draw(spreadShotIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            case PowerUps.mine:
                                spriteBatch.Draw(mineIcon,
                                    new Vector2(incr + 85 + 20, 143),
                                    null, Color.White,
                                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                                break;

                            default:
                                break;
                        }

                        // The shield, juggernaut and slow rows share one timer bar layout: an 80
                        // px track at incr + 85. The blue width is (time - index) * 80 / time, and
                        // the pink part starts where blue ends, with width index * 80 / time. The
                        // label prints time - index to one decimal. With shieldTime 10 and index
                        // 4, blue is 48 px, pink starts at incr + 133 and is 32 px, and the label
                        // reads 6.0.
                        if (gameMode != GameMode.campaign
                            && shieldIndexes[(int)p] > 0)
                        {
                            spriteBatch.DrawString(spFont2, "Shield ",
                                new Vector2(incr, 226),
                                Color.White);
                            spriteBatch.Draw(blueTexture,
                            new Rectangle((int)(incr + 85), 233,
                            (int)(((shieldTime - shieldIndexes[(int)p]) *
                            80) / shieldTime), 10), Color.White);
                            spriteBatch.Draw(pinkTexture,
                            new Rectangle((int)(incr + 85) +
                            (int)(((shieldTime - shieldIndexes[(int)p]) *
                            80) / shieldTime),
                            233, (int)((80 * shieldIndexes[(int)p])
                            / shieldTime), 10), Color.White);
                            spriteBatch.DrawString(spFont2,
                                (shieldTime - shieldIndexes[(int)p]).ToString("#0.0"),
                                new Vector2(incr + 170,
                                    226), Color.White);
                        }

                        if (gameMode != GameMode.campaign
                            && juggernautIndexes[(int)p] > 0)
                        {
                            spriteBatch.DrawString(spFont2, "  Jugg ",
                                new Vector2(incr, 246),
                                Color.White);
                            spriteBatch.Draw(blueTexture,
                            new Rectangle((int)(incr + 85), 253,
                            (int)(((juggernautTime - juggernautIndexes[(int)p]) *
                            80) / juggernautTime), 10), Color.White);
                            spriteBatch.Draw(pinkTexture,
                            new Rectangle((int)(incr + 85) +
                            (int)(((juggernautTime - juggernautIndexes[(int)p]) *
                            80) / juggernautTime),
                            253, (int)((80 * juggernautIndexes[(int)p])
                            / juggernautTime), 10), Color.White);
                            spriteBatch.DrawString(spFont2,
                                (juggernautTime - juggernautIndexes[(int)p]).ToString("#0.0"),
                                new Vector2(incr + 170,
                                    246), Color.White);
                        }

                        // The per-player slow bar appears only in battle. Survival shows one
                        // shared slow bar in the left score panel instead.
                        if (gameMode == GameMode.battle
                            && slowIndexes[(int)p] > 0)
                        {
                            spriteBatch.DrawString(spFont2, "  Slow ",
                                new Vector2(incr, 266),
                                Color.White);
                            spriteBatch.Draw(blueTexture,
                            new Rectangle((int)(incr + 85), 273,
                            (int)(((slowTime - slowIndexes[(int)p]) *
                            80) / slowTime), 10), Color.White);
                            spriteBatch.Draw(pinkTexture,
                            new Rectangle((int)(incr + 85) +
                            (int)(((slowTime - slowIndexes[(int)p]) *
                            80) / slowTime),
                            273, (int)((80 * slowIndexes[(int)p])
                            / slowTime), 10), Color.White);
                            spriteBatch.DrawString(spFont2,
                                (slowTime - slowIndexes[(int)p]).ToString("#0.0"),
                                new Vector2(incr + 170,
                                    266), Color.White);
                        }
                    }
                    else
                        spriteBatch.DrawString(spFont2, "Dead",
                            new Vector2(incr, 86.4f), Color.White);

                    // Moves to the next player's column, 250 px to the right, so four players
                    // occupy x 192, 442, 692 and 942.
                    incr += 250;
                }

            }

            //Draw death animation for multiplayer
            if (gameState == GameState.playing || gameState == GameState.backToMain)
            {
                // In campaign the hero is drawn at half alpha while immune. The hero sprite is
                // drawn with heroCenter as its top-left corner, so adding half of hero1A's size
                // gives its middle. The 128 by 128 fire texture is offset by 64 from that middle
                // to center it. The fire is drawn before the hero so the hero appears on top.
                if (gameMode == GameMode.campaign)
                {
                   lightColor = Color.White;
                   if (immune)
                   {
                       lightColor.A = 127;
                   }

                   if (juggernautIndex > 0)
                   {
                       Rectangle fireRectangle = new Rectangle((int)(heroCenter.X
                         + hero1A.Width / 2f - 64), (int)(heroCenter.Y
                         + hero1A.Height / 2f - 64), 128, 128);

                       spriteBatch.Draw(currentFireTexture, fireRectangle,
                        Color.White);
                    }

                    spriteBatch.Draw(currentHeroTexture, heroCenter,
                        lightColor);

                    lightColor = Color.White;
                    // Hero dot on the minimap, using the same scaling as the door dot. lightColor
                    // is White again here, which the exit arrow later relies on.
                    spriteBatch.Draw(whiteTexture, new Rectangle((int)(952 +
                       (heroPosition.X * 200) / (levelWidth * BRICKWIDTH)),
                        (int)(548 + (heroPosition.Y * 100) / (levelHeight*BRICKWIDTH)),
                        5, 5), lightColor);
               }
               else
               {
                   foreach (PlayerIndex p in activeControllers)
                   {
                       // Only players in the normal state get a hero sprite, and dead players get
                       // their explosion. Any other state draws nothing. Lowering A on the
                       // multiColors entry lasts for the rest of this frame.
                       if (multiStates[(int)p] == MultiState.normal)
                       {
                           if (immunes[(int)p])
                           {
                               multiColors[(int)p].A = 127;
                           }

                           // With one player, heroCenter is used as is. With more, each player's
                           // world position is moved to screen space by subtracting cameraPosition
                           // and adding heroCenter. For example, heroCenter (600, 300), camera
                           // (1000, 800) and heroPositions (1100, 750) give (700, 250). All
                           // players share currentHeroTexture and differ only by tint.
                           Vector2 heroPos = heroCenter;
                           if (activeControllers.Count > 1)
                           {
                               heroPos = heroCenter - cameraPosition
                               + heroPositions[(int)p];
                           }

                           if (juggernautIndexes[(int)p] > 0)
                           {
                               Rectangle fireRectangle = new Rectangle((int)(heroPos.X
                                 + hero1A.Width / 2f - 64), (int)(heroPos.Y
                                 + hero1A.Height / 2f - 64), 128, 128);

                               spriteBatch.Draw(currentFireTexture, fireRectangle,
                                Color.White);
                           }

                           spriteBatch.Draw(currentHeroTexture, heroPos,
                               multiColors[(int)p]);
                       }
                       else if (multiStates[(int)p] == MultiState.dead)
                       {
                           heroExplosions[(int)p].Draw(spriteBatch);
                       }
                   }
               }
            }
            // Every enemy type is drawn after the heroes, so enemies cover heroes where they
            // overlap. Bosses come last among them.
            foreach (BasicRobo basicRobo in basicRobos)
                basicRobo.Draw(spriteBatch);

            foreach (SpeedyRobo speedyRobo in speedyRobos)
                speedyRobo.Draw(spriteBatch);

            foreach (FiringRobo firingRobo in firingRobos)
                firingRobo.Draw(spriteBatch);

            foreach (StarFiringRobo starFiringRobo in starFiringRobos)
                starFiringRobo.Draw(spriteBatch);

            foreach (BombingRobo bombingRobo in bombingRobos)
                bombingRobo.Draw(spriteBatch);

            foreach (Boss1 boss1 in bosses1)
                boss1.Draw(spriteBatch);

            foreach (Boss2 boss2 in bosses2)
                boss2.Draw(spriteBatch);

            foreach (Boss3 boss3 in bosses3)
                boss3.Draw(spriteBatch);

            // The campaign hero explosion shows only during the dying state. The multiplayer
            // explosions are handled per player above.
            if (gameState == GameState.dying)
            {
                heroExplosion.Draw(spriteBatch);
            }

            //Occasionally shows some explosions
            foreach (Explosion explosion in explosions)
                explosion.Draw(spriteBatch);

            // Mine explosions, then hero and enemy shots, are drawn after the robots, so
            // projectiles stay visible over enemies.
            foreach (MineExplosion mineExplosion in mineExplosions)
                mineExplosion.Draw(spriteBatch);

            foreach (HeroWeapon heroWeapon in heroWeapons)
                heroWeapon.Draw(spriteBatch);

            foreach (EnemyWeapon enemyWeapon in enemyWeapons)
                enemyWeapon.Draw(spriteBatch);

            // Boss health bar, shown in campaign when exactly one enemy remains. It is 100 px wide
            // at (960, 144): green for the life left, then red from where green ends. With
            // bossLife 30 and maxBossLife 120, green is 25 px and red starts at x 985.
            if (totalEnemies == 1 && gameMode == GameMode.campaign && gameState != GameState.fadingOut)
            {
                spriteBatch.Draw(greenTexture,
                          new Rectangle(960, 144,
                          (int)(bossLife * 100 / maxBossLife), 30),
                          Color.White);

                spriteBatch.Draw(redTexture,
                            new Rectangle((int)(960 + (bossLife * 100) / maxBossLife), 144,
                            (int)(100 * (1 - bossLife / maxBossLife)), 30),
                            Color.White);
            }

            // These pickups are null when none is present, and each is drawn only when set.
            if (super != null)
                super.Draw(spriteBatch);

            if (livesUp != null)
                livesUp.Draw(spriteBatch);

            if (thePower != null)
                thePower.Draw(spriteBatch);

            // robosLeft is used only by the survival "Enemies Left" counter.
            int robosLeft = totalRobos();
            
            if (gameMode == GameMode.campaign && gameState != GameState.fadingOut)
            {
                // Draws one 30 by 30 copy of hero1A per life, 40 px apart, so three lives sit at x
                // 128, 168 and 208.
                if (lives > 0)
                {
                    for (int x = 0; x < lives; x++)
                    {
                        spriteBatch.Draw(hero1A,
                            new Rectangle(128 + x * 40,
                                72,
                                30, 30), Color.White);
                    }
                }

                // Builds a row at y 115: the LT button, the current power's icon, then RT. RT is
                // placed using spreadShotIcon.Width whatever icon is shown, so it lines up only
                // when the shown icon is as wide as spreadShotIcon.
                spriteBatch.Draw(LT, new Vector2(120, 115), null, Color.White,
                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                switch (powerUps[currentPower])
                {
                    case PowerUps.adjustableShield:
                        spriteBatch.Draw(adjustableIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    case PowerUps.spikedShield:
                        spriteBatch.Draw(spikedIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    case PowerUps.dagger:
                        spriteBatch.Draw(daggerIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    case PowerUps.laser:
                        spriteBatch.Draw(laserSwordIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    case PowerUps.normal:
                        spriteBatch.Draw(straightShotIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    case PowerUps.spread:
                        spriteBatch.Draw(spreadShotIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    case PowerUps.mine:
                        spriteBatch.Draw(mineIcon, new Vector2(130 + LT.Width,
                            115), null, Color.White,
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                        break;

                    default:
                        break;
                }

                spriteBatch.Draw(RT, new Vector2(140 + LT.Width + spreadShotIcon.Width,
                    115), null, Color.White,
                    0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);

                // Held keys form a second row at y 170, using the same 40 px spacing as the lives
                // row.
                for (int x = 0; x < keysHolding; x++)
                {
                    spriteBatch.Draw(keyTexture,
                        new Rectangle(128 + x * 40,
                            170,
                            30, 30), Color.White);
                }

                // Campaign counters use the same evolution thresholds and juggernaut check as the
                // multiplayer panels, but at fixed screen positions and from the single-hero
                // fields slows, bombs, juggernauts and shields.
                if (evolution > 0)
                {
                    spriteBatch.Draw(yButton,
                        new Vector2(158, 536), null, Color.White,
                        0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(spFont2, "" + slows,
                        new Vector2(173,
                        546), Color.Black);
                }

                if (evolution > 1)
                {
                    spriteBatch.Draw(bButton,
                        new Vector2(188, 566), null, Color.White,
                        0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(spFont2, "" + bombs,
                        new Vector2(203, 576), Color.Black);
                }

                if (powerUps.Contains(PowerUps.juggernaut))
                {
                    spriteBatch.Draw(aButton,
                        new Vector2(158, 596), null, Color.White,
                        0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(spFont2, "" + juggernauts,
                        new Vector2(173, 606), Color.Black);
                }

                if (evolution > 2)
                {
                    spriteBatch.Draw(xButton,
                        new Vector2(128, 566), null, Color.White,
                        0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(spFont2, "" + shields,
                        new Vector2(143, 576), Color.Black);
                }

                // Campaign counts remaining enemies as totalEnemies - enemiesKilled, while
                // survival uses totalRobos(). Both are drawn at the same spot in color1.
                spriteBatch.DrawString(inGameFont3, "Enemies Left: ",
                        new Vector2(495,
                        640), color1);
                spriteBatch.DrawString(inGameFont4, "" + (totalEnemies - enemiesKilled),
                        new Vector2(710,
                        632), color1);
            }
            else if (gameMode == GameMode.survival)
            {
                spriteBatch.DrawString(inGameFont3, "Enemies Left: ",
                        new Vector2(495,
                        640), color1);
                spriteBatch.DrawString(inGameFont4, "" + robosLeft,
                        new Vector2(710,
                        632), color1);
            }

            //Score for Campaign Mode is broadcast starting here
            if (gameMode != GameMode.battle)
            {
                // The campaign score panel is hidden while fading out. It shows netScore on the
                // right and this level's score beside the level number.
                if (gameMode == GameMode.campaign && gameState != GameState.fadingOut)
                {
                    spriteBatch.DrawString(inGameFont2, "Score: ",
                            new Vector2(925,
                            76), color3);
                    spriteBatch.DrawString(inGameFont3, "" + netScore,
                        new Vector2(1010,
                        73), color3);

                    // The multiplier is split into two parts. The integer part is printed as "X2",
                    // and the fractional part fills a 100 px bar at (690, 88). With
                    // scoreMultiplier 2.25, blue is 25 px and pink starts at x 715 with a width of
                    // 75.
                    spriteBatch.DrawString(spFont2, "X" + (int)scoreMultiplier,
                        new Vector2(800, 79), Color.White);

                    spriteBatch.DrawString(inGameFont1, "lvl " + levelNumber + " Scr: ",
                            new Vector2(405,
                            76), color2);
                    spriteBatch.DrawString(inGameFont2, "" + score,
                            new Vector2(515,
                            72), color2);

                    spriteBatch.Draw(blueTexture,
                        new Rectangle(690, 88,
                        (int)((scoreMultiplier - (int)scoreMultiplier) * 100), 10), Color.White);

                    spriteBatch.Draw(pinkTexture,
                        new Rectangle((int)(690 + ((scoreMultiplier - (int)scoreMultiplier) * 100)), 88,
                        (int)(100 * (1 - (scoreMultiplier - (int)scoreMultiplier))), 10), Color.White);

                    // Campaign timer bars use the same formula as the multiplayer ones, but on a
                    // 100 px track at x 690 with labels at x 795. The slow, shield and juggernaut
                    // rows are 20 px apart.
                    if (slowIndex > 0)
                    {
                        spriteBatch.DrawString(spFont2, "  Slow ",
                            new Vector2(615,
                            106), Color.White);
                        spriteBatch.Draw(blueTexture,
                        new Rectangle(690, 113,
                        (int)(((slowTime - slowIndex) *
                        100) / slowTime), 10), Color.White);
                        spriteBatch.Draw(pinkTexture,
                        new Rectangle(690 +
                        (int)(((slowTime - slowIndex) *
                        100) / slowTime),
                        113, (int)((100 * slowIndex)
                        / slowTime), 10), Color.White);
                        spriteBatch.DrawString(spFont2,
                            (slowTime - slowIndex).ToString("#0.0"),
                            new Vector2(795,
                                106), Color.White);
                    }

                    if (shieldIndex > 0)
                    {
                        spriteBatch.DrawString(spFont2, "Shield ",
                            new Vector2(615,
                            126), Color.White);
                        spriteBatch.Draw(blueTexture,
                        new Rectangle(690, 133,
                        (int)(((shieldTime - shieldIndex) *
                        100) / shieldTime), 10), Color.White);
                        spriteBatch.Draw(pinkTexture,
                        new Rectangle(690 +
                        (int)(((shieldTime - shieldIndex) *
                        100) / shieldTime),
                        133, (int)((100 * shieldIndex)
                        / shieldTime), 10), Color.White);
                        spriteBatch.DrawString(spFont2,
                            (shieldTime - shieldIndex).ToString("#0.0"),
                            new Vector2(795,
                                126), Color.White);
                    }

                    if (juggernautIndex > 0)
                    {
                        spriteBatch.DrawString(spFont2, "  Jugg ",
                            new Vector2(615,
                            146), Color.White);
                        spriteBatch.Draw(blueTexture,
                        new Rectangle(690, 153,
                        (int)(((juggernautTime - juggernautIndex) *
                        100) / juggernautTime), 10), Color.White);
                        spriteBatch.Draw(pinkTexture,
                        new Rectangle(690 +
                        (int)(((juggernautTime - juggernautIndex) *
                        100) / juggernautTime),
                        153, (int)((100 * juggernautIndex)
                        / juggernautTime), 10), Color.White);
                        spriteBatch.DrawString(spFont2,
                            (juggernautTime - juggernautIndex).ToString("#0.0"),
                            new Vector2(795,
                                146), Color.White);
                    }
 
                }
                else
                {
                    // Survival puts a smaller score panel on the left side, with the same
                    // multiplier bar at (128, 382).
                    spriteBatch.DrawString(spFont2, "X" + (int)scoreMultiplier,
                        new Vector2(128 + 100, 373.6f), Color.White);

                    spriteBatch.DrawString(inGameFont1, "Scr: ",
                            new Vector2(128, 344.8f), color2);
                    spriteBatch.DrawString(inGameFont2, "" + score,
                            new Vector2(178, 340.8f), color2);

                    spriteBatch.Draw(blueTexture,
                        new Rectangle(128, 382,
                        (int)((scoreMultiplier - (int)scoreMultiplier) * 100), 10), Color.White);

                    spriteBatch.Draw(pinkTexture,
                        new Rectangle((int)(128 + ((scoreMultiplier - (int)scoreMultiplier) * 100)), 382,
                        (int)(100 * (1 - (scoreMultiplier - (int)scoreMultiplier))), 10), Color.White);

                    // Finds the smallest nonzero slow timer among active players, so the bar
                    // tracks the timer with the smallest index. For [0, 3, 5] it stays 0, then
                    // takes 3, then keeps min(3, 5) = 3. For [5, 0, 3] it takes 5, skips 0, then
                    // takes 3. If every entry is 0, no slow bar is drawn.
                    float theSlowIndex = 0f;
                    foreach (PlayerIndex p in activeControllers)
                    {
                        if (theSlowIndex == 0f)
                            theSlowIndex = slowIndexes[(int)p];
                        else if(slowIndexes[(int)p] > 0f)
                            theSlowIndex = Math.Min(theSlowIndex, slowIndexes[(int)p]);
                    }

                    if (theSlowIndex > 0)
                    {
                        spriteBatch.DrawString(spFont2, "Slow",
                            new Vector2(128, 406), Color.White);
                        spriteBatch.Draw(blueTexture,
                        new Rectangle(128, 433,
                        (int)(((slowTime - theSlowIndex) *
                        100) / slowTime), 10), Color.White);
                        spriteBatch.Draw(pinkTexture,
                        new Rectangle(128 +
                        (int)(((slowTime - theSlowIndex) *
                        100) / slowTime),
                        433, (int)((100 * theSlowIndex)
                        / slowTime), 10), Color.White);
                        spriteBatch.DrawString(spFont2,
                            (slowTime - theSlowIndex).ToString("#0.0"),
                            new Vector2(233,
                                423), Color.White);
                    }
                }
            }

            // Before spawning starts in the non-campaign modes, the prompt changes every third of
            // spawnReadyTime. With spawnReadyTime 3, "GET READY!" shows while the index is below
            // 1, "GET SET!" below 2, and after that the mode's start message.
            if (gameMode != GameMode.campaign && spawnReady == false)
            {
                if (spawnReadyIndex < spawnReadyTime / 3f)
                {
                    spriteBatch.DrawString(spFont, "GET READY!",
                        new Vector2(550.4f, 180), Color.Yellow);
                }
                else if (spawnReadyIndex < 2 * spawnReadyTime / 3f)
                {
                    spriteBatch.DrawString(spFont, "GET SET!",
                        new Vector2(550.4f, 180), Color.Yellow);
                }
                else
                {
                    if (gameMode == GameMode.survival)
                        spriteBatch.DrawString(spFont, "STAY ALIVE!",
                            new Vector2(550.4f, 180), Color.Yellow);
                    else
                        spriteBatch.DrawString(spFont, "BATTLE!",
                            new Vector2(550.4f, 180), Color.Yellow);
                }
            }

            if (gameMode == GameMode.campaign && enemiesKilled == totalEnemies
                && gameState == GameState.playing
                && super == null)
            {
                // Angle from hero to door. The equal-X case is set to ±π/2 directly because the
                // slope would divide by zero. Atan only returns angles between -π/2 and π/2, so π
                // is added when the door is to the left. With the door at (0, 0) and the hero at
                // (100, 100), atan(1) = π/4, and adding π gives 5π/4, which points up and left
                // with y growing downward.
                float theta;
                if (heroPosition.X == doorPosition.X)
                {
                    if (doorPosition.Y > heroPosition.Y)
                        theta = (float)Math.PI / 2;
                    else
                        theta = -(float)Math.PI / 2;
                }
                else
                {
                    theta = (float)Math.Atan((double)
                        ((doorPosition.Y - heroPosition.Y) / (doorPosition.X - heroPosition.X)));
                }

                if (doorPosition.X < heroPosition.X)
                    theta += (float)Math.PI;

                // The arrow rotates about its own center and sits below the hero's middle by 0.8
                // of its height. This branch needs campaign and the playing state, so lightColor
                // was last set to White for the minimap hero dot.
                spriteBatch.Draw(arrowTexture, heroCenter +
                    new Vector2(hero1A.Width / 2f,
                    hero1A.Height / 2f + arrowTexture.Height * 0.8f), null, lightColor,
                    theta, new Vector2(arrowTexture.Width / 2f, arrowTexture.Height / 2f),
                    1.0f, SpriteEffects.None, 0);

                // "Proceed to exit" blinks twice per flash cycle: it shows while flashIndex is
                // below one eighth of flashTime, or between two and three eighths. With flashTime
                // 8, that is below 1 and between 2 and 3.
                if (flashIndex < flashTime / 8f
                    || (flashIndex > 2 * flashTime / 8f && flashIndex < 3 * flashTime / 8f))
                {
                    spriteBatch.DrawString(spFont, "Proceed to exit", heroCenter - 
                    new Vector2(70, 50), Color.White);
                }
            }

            if (gameState == GameState.transition || gameState == GameState.transitionComplete)
            {
                // transitionIndex is used as a 0..1 fraction. The black wipe covers that fraction
                // of the 1280-wide screen and shrinks back during transitionComplete.
                float length = transitionIndex / 1f;
                // The wipe width runs backward during transitionComplete. A transitionIndex of
                // 0.25 covers 320 px during transition and 960 px during transitionComplete.
                if (gameState == GameState.transitionComplete)
                {
                    length = 1 - length;
                }
                spriteBatch.Draw(blackTexture, new Rectangle(0, 0, (int)(1280 *
                length), 720),
                    Color.White);
            }

            // The bomb blast circle grows from 0 to maxRadius as bombIndex goes from 0 to
            // bombTime. The square's corner is offset by the radius from the hero's middle so the
            // circle stays centered on it. Halfway through with maxRadius 200, it is a 200 by 200
            // square. It is not drawn during either transition state.
            if (bombIndex > 0 && gameState != GameState.transitionComplete &&
                gameState != GameState.transition)
            {
                float radius = (bombIndex / bombTime) * maxRadius;
                Vector2 circleCenter = heroCenter + new Vector2(hero1A.Width / 2f - radius,
                    hero1A.Height / 2f - radius);
                spriteBatch.Draw(redCircle, new Rectangle(
                        (int)(circleCenter.X), (int)(circleCenter.Y), (int)(2 * radius), (int)(2 * radius)),
                        Color.White);

            }

            // The campaign shield circle has a fixed shieldRadius and is centered on the hero's
            // middle the same way as the bomb circle.
            if (shieldIndex > 0 && gameState != GameState.transitionComplete &&
                gameState != GameState.transition)
            {
                Vector2 circleCenter = heroCenter + new Vector2(hero1A.Width / 2f - shieldRadius,
                    hero1A.Height / 2f - shieldRadius);
                spriteBatch.Draw(blueCircle, new Rectangle(
                        (int)(circleCenter.X), (int)(circleCenter.Y), (int)(2 * shieldRadius), (int)(2 * shieldRadius)),
                        Color.White);
            }

            if (gameMode != GameMode.campaign)
            {
                foreach (PlayerIndex p in activeControllers)
                {
                    if (bombIndexes[(int)p] > 0)
                    {
                        // Per-player bomb and shield circles use the same positioning rule as the
                        // hero sprites above: heroCenter for a single player, and camera-relative
                        // positions otherwise.
                        float radius = (bombIndexes[(int)p] / bombTime) * maxRadius;
                        Vector2 circleCenter;
                        if (activeControllers.Count == 1)
                            circleCenter = heroCenter + new Vector2(hero1A.Width / 2f - radius,
                            hero1A.Height / 2f - radius);
                        else
                            circleCenter = heroCenter - cameraPosition + heroPositions[(int)p] +
                                new Vector2(hero1A.Width / 2f - radius,
                        hero1A.Height / 2f - radius);
                        spriteBatch.Draw(redCircle, new Rectangle(
                                (int)(circleCenter.X), (int)(circleCenter.Y), (int)(2 * radius), (int)(2 * radius)),
                                Color.White);
                    }

                    if (shieldIndexes[(int)p] > 0)
                    {
                        Vector2 circleCenter;
                        if (activeControllers.Count == 1)
                            circleCenter= heroCenter + new Vector2(hero1A.Width / 2f - shieldRadius,
                            hero1A.Height / 2f - shieldRadius);
                        else
                            circleCenter = heroCenter - cameraPosition + heroPositions[(int)p] +
                                new Vector2(hero1A.Width / 2f - shieldRadius,
                        hero1A.Height / 2f - shieldRadius);
                        spriteBatch.Draw(blueCircle, new Rectangle(
                                (int)(circleCenter.X), (int)(circleCenter.Y), (int)(2 * shieldRadius), (int)(2 * shieldRadius)),
                                Color.White);
                    }
                }
            }

            // The credits screen fades during fadingOut, visible from one eighth to five eighths
            // of fadeOutTime. Alpha ramps up over the second eighth, holds at 255, and ramps down
            // over the fifth eighth. With fadeOutTime 8, an index of 1.5 gives A = 127, and 4.5
            // gives 255 - 127.5, which the byte cast truncates to 127.
            if (gameState == GameState.fadingOut &&
                (fadeOutIndex >= fadeOutTime / 8f) && (fadeOutIndex < 5 * fadeOutTime / 8f))
            {
                Color fadeColor = Color.White;
                if (fadeOutIndex < 2 * fadeOutTime / 8f)
                    fadeColor.A = (byte)(((fadeOutIndex - fadeOutTime / 8f) * 255) /
                        (fadeOutTime / 8f));
                else if (fadeOutIndex > 4 * fadeOutTime / 8f)
                    fadeColor.A = (byte)(255 -
                        (((fadeOutIndex - 4 * fadeOutTime / 8f) * 255) / (fadeOutTime / 8f)));
                spriteBatch.Draw(creditsScreen, screenRectangle, fadeColor);
            }

            // Flushes every queued sprite in submission order. Any drawing added to this method
            // must come before this call.
            spriteBatch.End();
        }
    }
}
