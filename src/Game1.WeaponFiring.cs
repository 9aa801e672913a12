/*
 * Handles the hero's weapons and special abilities and resolves their hits. The Fire and Start
 * methods read the gamepad, spend an ability count and run its timer. Each has a single-player
 * form using scalar fields and a multiplayer form using arrays indexed by PlayerIndex, and
 * FireWeapon aims and spawns shots, lasers and shields along the right thumbstick. The Check
 * methods ask each enemy and missile whether the bomb or shield hit it, spawn explosions, add
 * score with a growing multiplier and remove what was destroyed; a campaign boss loses bossLife
 * instead. The ability timers share one convention: zero means idle and a positive value is the
 * seconds elapsed. CheckCollision maps a position onto the level's tile grid to find walls and
 * doors.
 */
using System;
using System.Collections.Generic;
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
        //Check Hits With Enemies
        private void CheckBombHits( )
        {
            // Walks every enemy list in allRobos and asks each enemy whether the bomb has hit it;
            // the hit test itself is EnemyRobo.CheckBombHit. Each hit is turned here into an
            // explosion, score and removal, with a separate path for the lone enemy of a campaign
            // level.
            foreach ( LinkedList<EnemyRobo> eRobos in allRobos )
            {
                // Hit enemies are gathered here and removed only after the inner loop ends,
                // because removing from a LinkedList while a foreach is enumerating it makes the
                // enumerator throw.
                List<EnemyRobo> temps = new List<EnemyRobo>( );
                foreach ( EnemyRobo enemy in eRobos )
                {
                    if ( enemy.CheckBombHit( ) )
                    {
                        // The explosion origin is the enemy's center moved 150 up and 150 left;
                        // EnemyRobo.width is used for both axes, so the enemy is treated as
                        // square.
                        Vector2 pos = enemy.position + new Vector2( EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150 );
                        Explosion expl = new Explosion( pos );
                        explosions.AddLast( expl );
                        // When a campaign level has exactly one enemy, that enemy is treated as
                        // the boss: a hit takes from bossLife instead of removing it. In every
                        // other case the hit kills the enemy outright.
                        if ( !( totalEnemies == 1 && gameMode == GameMode.campaign ) )
                        {
                            enemiesKilled++;

                            // The multiplier grows by 0.3 per kill only while the result stays
                            // under 11, so it stops at its last value below 11; 10.8 stays 10.8
                            // because 11.1 fails the test.
                            if ( scoreMultiplier + .3f < 11 )
                                scoreMultiplier += .3f;
                            // The cast truncates the multiplier, so points rise only at whole
                            // steps: at 2.9 an enemy worth 100 gives 200, and only the next kill
                            // (3.2) gives 300.
                            score += enemy.score * (int)scoreMultiplier;
                            temps.Add( enemy );
                        }
                        else
                        {
                            // A bomb takes 5 from bossLife, ten times the 0.5 a shield hit takes
                            // in CheckSpikedShieldHits.
                            bossLife -= 5;
                            // Clearing bombIndex ends the bomb timer that FireBomb advances, since
                            // FireBomb only counts up while the index is above zero.
                            bombIndex = 0;
                            if ( bossLife <= 0 )
                            {
                                enemiesKilled++;

                                if ( scoreMultiplier + .3f < 11 )
                                    scoreMultiplier += .3f;
                                score += enemy.score * (int)scoreMultiplier;

                                EnemyRobo e = enemy;
                                // The defeated boss leaves a Super at its starting position, not
                                // where it died.
                                super = new Super( e.originalPosition );

                                temps.Add( enemy );
                                // On the final level the boss's death also stops the background
                                // music.
                                if ( levelNumber == totalLevels )
                                    MediaPlayer.Stop( );
                            }
                        }
                    }
                }
                foreach ( EnemyRobo temp in temps )
                    eRobos.Remove( temp );
            }

            // Missiles get the same collect-then-remove treatment, but a destroyed missile only
            // spawns an explosion and adds no kill or score.
            List<Missile> ms = new List<Missile>( );
            foreach ( Missile missile in missiles )
            {
                if ( missile.CheckBombHit( ) )
                {
                    // Missiles use their own instance width for both axes, while enemies share the
                    // static EnemyRobo.width.
                    Explosion expl = new Explosion( new Vector2( missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150 ) );
                    explosions.AddLast( expl );
                    ms.Add( missile );
                }
            }
            foreach ( Missile destroyed in ms )
                missiles.Remove( destroyed );
        }
        //Check Spiked Sheild's disks hits with enemy Robos
        private void CheckSpikedShieldHits( )
        {
            // Same flow as CheckBombHits, but the hit test uses shieldPosition and
            // targettingAngle, the angle FireWeapon stores on each frame it aims.
            foreach ( LinkedList<EnemyRobo> eRobos in allRobos )
            {
                List<EnemyRobo> temps = new List<EnemyRobo>( );
                foreach ( EnemyRobo enemy in eRobos )
                {
                    if ( enemy.CheckSpikedShieldHit( shieldPosition, targettingAngle ) )
                    {
                        Vector2 pos = enemy.position + new Vector2( EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150 );
                        Explosion expl = new Explosion( pos );
                        explosions.AddLast( expl );
                        if ( !( totalEnemies == 1 && gameMode == GameMode.campaign ) )
                        {
                            enemiesKilled++;

                            if ( scoreMultiplier + .3f < 11 )
                                scoreMultiplier += .3f;
                            score += enemy.score * (int)scoreMultiplier;
                            temps.Add( enemy );
                        }
                        else
                        {
                            // A shield hit costs the boss only 0.5, and unlike the bomb path
                            // nothing is reset here, so the shield can keep hitting on later
                            // calls.
                            bossLife -= .5f;
                            if ( bossLife <= 0 )
                            {
                                enemiesKilled++;

                                if ( scoreMultiplier + .3f < 11 )
                                    scoreMultiplier += .3f;
                                score += enemy.score * (int)scoreMultiplier;

                                EnemyRobo e = enemy;
                                super = new Super( e.originalPosition );

                                temps.Add( enemy );
                                if ( levelNumber == totalLevels )
                                    MediaPlayer.Stop( );
                            }
                        }
                    }
                }
                foreach ( EnemyRobo temp in temps )
                    eRobos.Remove( temp );
            }
            List<Missile> ms = new List<Missile>( );
            foreach ( Missile missile in missiles )
            {
                if ( missile.CheckSpikedShieldHit( shieldPosition, targettingAngle ) )
                {
                    Explosion expl = new Explosion( new Vector2( missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150 ) );
                    explosions.AddLast( expl );
                    ms.Add( missile );
                }
            }
            foreach ( Missile destroyed in ms )
                missiles.Remove( destroyed );

        }
        //Check Bomb hits
        private void CheckBombHitses( int player )
        {
            // Multiplayer bomb check: the player index picks whose bomb CheckBombHitSurvival
            // tests. There is no boss branch, so every hit enemy is scored and removed, and kills
            // and score go to shared totals rather than per player.
            foreach ( LinkedList<EnemyRobo> eRobos in allRobos )
            {
                List<EnemyRobo> temps = new List<EnemyRobo>( );
                foreach ( EnemyRobo enemy in eRobos )
                {
                    if ( enemy.CheckBombHitSurvival( player ) )
                    {
                        enemiesKilled++;

                        if ( scoreMultiplier + .3f < 11 )
                            scoreMultiplier += .3f;
                        score += enemy.score * (int)scoreMultiplier;

                        Vector2 pos = enemy.position + new Vector2( EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150 );
                        Explosion expl = new Explosion( pos );
                        explosions.AddLast( expl );
                        temps.Add( enemy );
                    }
                }
                foreach ( EnemyRobo temp in temps )
                    eRobos.Remove( temp );
            }

            List<Missile> ms = new List<Missile>( );
            foreach ( Missile missile in missiles )
            {
                if ( missile.CheckBombHitSurvival( player ) )
                {
                    Explosion expl = new Explosion( new Vector2( missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150 ) );
                    explosions.AddLast( expl );
                    ms.Add( missile );
                }
            }
            foreach ( Missile destroyed in ms )
                missiles.Remove( destroyed );
        }
        //Check Spiked Sheild's disks hits with enemy Robos
        private void CheckSpikedShieldHitses( int player )
        {
            // Multiplayer shield check: this player's entries in shieldPositions and
            // targettingAngles drive the test, and, as in CheckBombHitses, every hit is a kill.
            foreach ( LinkedList<EnemyRobo> eRobos in allRobos )
            {
                List<EnemyRobo> temps = new List<EnemyRobo>( );
                foreach ( EnemyRobo enemy in eRobos )
                {
                    if ( enemy.CheckSpikedShieldHit( shieldPositions[player], targettingAngles[player] ) )
                    {
                        enemiesKilled++;

                        if ( scoreMultiplier + .3f < 11 )
                            scoreMultiplier += .3f;
                        score += enemy.score * (int)scoreMultiplier;

                        Vector2 pos = enemy.position + new Vector2( EnemyRobo.width / 2 - 150, EnemyRobo.width / 2 - 150 );
                        Explosion expl = new Explosion( pos );
                        explosions.AddLast( expl );
                        temps.Add( enemy );
                    }
                }
                foreach ( EnemyRobo temp in temps )
                    eRobos.Remove( temp );
            }
            List<Missile> ms = new List<Missile>( );
            foreach ( Missile missile in missiles )
            {
                if ( missile.CheckSpikedShieldHit( shieldPositions[player], targettingAngles[player] ) )
                {
                    Explosion expl = new Explosion( new Vector2( missile.position.X + missile.width / 2 - 150, missile.position.Y + missile.width / 2 - 150 ) );
                    explosions.AddLast( expl );
                    ms.Add( missile );
                }
            }
            foreach ( Missile destroyed in ms )
                missiles.Remove( destroyed );

        }

        /// <summary>
        /// Slow-down ability for the single player on the Y button, available once evolution
        /// reaches 1. slowIndex is both state and timer: zero means idle, and a positive value is
        /// the seconds the effect has run.
        /// </summary>
        private void FireSlow( GameTime gameTime )
        {
            if ( evolution < 1 )
                return;
            // ElapsedGameTime.Milliseconds is only the millisecond part of the TimeSpan, so
            // dividing by 1000 gives the frame time in seconds when a frame takes under one
            // second; a 16 ms frame gives 0.016.
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            if ( slows > 0 )
            {
                GamePadState gs = GamePad.GetState( player );
                // All three must hold: the button is down, pressFlag is clear, and no slow is
                // running. pressFlag is shared with the bomb, juggernaut and shield handlers, so
                // one press can start at most one of them.
                if ( gs.Buttons.Y == ButtonState.Pressed && !pressFlag && slowIndex == 0 )
                {
                    if ( Options.soundEffects )
                        slowSound.Play( );
                    pressFlag = true;
                    slows--;
                    // Seeding the index with this frame's time makes it positive, which marks the
                    // slow as running; the return skips the advance below so this frame is not
                    // counted twice.
                    slowIndex = milliseconds;
                    return;
                }
            }
            // With 16 ms frames the index goes 0.016, 0.032, 0.048 and so on. It drops back to
            // zero on the first frame it passes slowTime, which ends the effect and allows a new
            // activation.
            if ( slowIndex > 0.0f )
                slowIndex += milliseconds;
            if ( slowIndex > slowTime )
                slowIndex = 0.0f;
        }
        /// <summary>
        /// Juggernaut ability on the A button for the single player. Besides its timer it switches
        /// the song to music7 while active and back to currentSong when it ends, with
        /// realTimeCurrentSong recording which song was started.
        /// </summary>
        private void FireJuggernaut( GameTime gameTime )
        {
            //if this guy does not have a juggerneut power up or is immune
            //then leave and don't change your music
            if ( !powerUps.Contains( PowerUps.juggernaut ) || immune )
                return;


            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            if ( juggernauts > 0 )
            {
                GamePadState gs = GamePad.GetState( player );
                if ( gs.Buttons.A == ButtonState.Pressed && !pressFlag && juggernautIndex == 0 )
                {
                    // Music changes only when music is enabled in Options; the count, flag and
                    // timer still run when it is off.
                    if ( Options.music )
                    {
                        realTimeCurrentSong = music7;
                        MediaPlayer.Play( realTimeCurrentSong );
                    }
                    pressFlag = true;
                    juggernauts--;
                    juggernautIndex = milliseconds;
                    return;
                }
            }
            if ( juggernautIndex > 0.0f )
                juggernautIndex += milliseconds;
            // The song is restored once, on the frame the timer passes juggernautTime, because the
            // index is zeroed in the same step.
            if ( juggernautIndex > juggernautTime )
            {
                juggernautIndex = 0.0f;
                if ( Options.music )
                {
                    realTimeCurrentSong = currentSong;
                    MediaPlayer.Play( realTimeCurrentSong );
                }
            }
        }
        /// <summary>
        /// Bomb ability on the B button, available at evolution 2, with bombTime as its duration
        /// and the same count, flag and timer steps as FireSlow. CheckBombHits can zero bombIndex
        /// early after a boss hit.
        /// </summary>
        private void FireBomb( GameTime gameTime )
        {
            if ( evolution < 2 )
                return;
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            if ( bombs > 0 )
            {
                GamePadState gs = GamePad.GetState( player );
                if ( gs.Buttons.B == ButtonState.Pressed && !pressFlag && bombIndex == 0 )
                {
                    if ( Options.soundEffects )
                        bombSound.Play( );
                    pressFlag = true;
                    bombs--;
                    bombIndex = milliseconds;
                    return;
                }
            }
            if ( bombIndex > 0.0f )
                bombIndex += milliseconds;
            if ( bombIndex > bombTime )
                bombIndex = 0.0f;
        }

        /// <summary>
        /// Multiplayer form of FireSlow: each array is indexed by the controller's PlayerIndex cast
        /// to int. A controller not in MultiState.normal neither starts a slow nor advances its
        /// timer.
        /// </summary>
        private void FireSlows( GameTime gameTime )
        {
            if ( evolution < 1 )
                return;
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            foreach ( PlayerIndex pi in activeControllers )
            {
                if ( multiStates[(int)pi] != MultiState.normal )
                    continue;
                GamePadState gs = GamePad.GetState( pi );
                if ( slowses[(int)pi] > 0 )
                {
                    if ( gs.Buttons.Y == ButtonState.Pressed && !pressFlags[(int)pi] && slowIndexes[(int)pi] == 0 )
                    {
                        if ( Options.soundEffects )
                            slowSound.Play( );
                        pressFlags[(int)pi] = true;
                        slowses[(int)pi]--;
                        slowIndexes[(int)pi] = milliseconds;
                        // This return leaves the whole loop, so controllers after this one skip
                        // their timer advance for this frame.
                        return;
                    }
                }
                if ( slowIndexes[(int)pi] > 0.0f )
                    slowIndexes[(int)pi] += milliseconds;
                if ( slowIndexes[(int)pi] > slowTime )
                    slowIndexes[(int)pi] = 0.0f;
            }
        }
        /// <summary>
        /// Multiplayer juggernaut. The powerUps check uses one shared list, but counts, flags,
        /// timers and immunity are per controller. The song switches to music7 on an activation and
        /// returns to currentSong only when no checked controller still has a running timer.
        /// </summary>
        private void FireJuggernauts( GameTime gameTime )
        {

            if ( !powerUps.Contains( PowerUps.juggernaut ) )
                return;

            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            bool changeMusic = true;
            foreach ( PlayerIndex pi in activeControllers )
            {
                if ( multiStates[(int)pi] != MultiState.normal || immunes[(int)pi] )
                    continue;
                GamePadState gs = GamePad.GetState( pi );
                if ( juggernautses[(int)pi] > 0 )
                {
                    if ( gs.Buttons.A == ButtonState.Pressed && !pressFlags[(int)pi] && juggernautIndexes[(int)pi] == 0 )
                    {
                        // Comparing with music7 stops a second player's activation from restarting
                        // the song while another juggernaut is already playing it.
                        if ( Options.music && realTimeCurrentSong != music7 )
                        {
                            realTimeCurrentSong = music7;
                            MediaPlayer.Play( realTimeCurrentSong );
                        }
                        pressFlags[(int)pi] = true;
                        juggernautses[(int)pi]--;
                        juggernautIndexes[(int)pi] = milliseconds;
                        return;
                    }
                }
                if ( juggernautIndexes[(int)pi] > 0.0f )
                    juggernautIndexes[(int)pi] += milliseconds;
                if ( juggernautIndexes[(int)pi] > juggernautTime )
                    juggernautIndexes[(int)pi] = 0.0f;
                // A nonzero timer after the update means this player's juggernaut is still on, so
                // the music must stay; controllers skipped above never clear changeMusic.
                if ( juggernautIndexes[(int)pi] != 0 )
                    changeMusic = false;
            }
            // The restore needs all four: music enabled, a level song other than music7, music7
            // now playing, and no running juggernaut. With timers 0 and 0.5 music7 stays; once the
            // second timer passes juggernautTime and resets, currentSong is replayed in that same
            // call.
            if ( Options.music && currentSong != music7 && realTimeCurrentSong == music7 && changeMusic )
            {
                realTimeCurrentSong = currentSong;
                MediaPlayer.Play( realTimeCurrentSong );
            }
        }
        /// <summary>
        /// Multiplayer bomb, gated by evolution 2, using bombses and bombIndexes in the same
        /// per-controller pattern as FireSlows.
        /// </summary>
        private void FireBombs( GameTime gameTime )
        {
            if ( evolution < 2 )
                return;
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            foreach ( PlayerIndex pi in activeControllers )
            {
                if ( multiStates[(int)pi] != MultiState.normal )
                    continue;
                GamePadState gs = GamePad.GetState( pi );
                if ( bombses[(int)pi] > 0 )
                {
                    if ( gs.Buttons.B == ButtonState.Pressed && !pressFlags[(int)pi] && bombIndexes[(int)pi] == 0 )
                    {
                        if ( Options.soundEffects )
                            bombSound.Play( );
                        pressFlags[(int)pi] = true;
                        bombses[(int)pi]--;
                        bombIndexes[(int)pi] = milliseconds;
                        return;
                    }
                }
                if ( bombIndexes[(int)pi] > 0.0f )
                    bombIndexes[(int)pi] += milliseconds;
                if ( bombIndexes[(int)pi] > bombTime )
                    bombIndexes[(int)pi] = 0.0f;
            }
        }

        /// <summary>
        /// Shield ability on the X button for the single player, available at evolution 3, with
        /// shieldTime as its duration.
        /// </summary>
        private void StartShield( GameTime gameTime )
        {
            // If they don't have the shields power up then leave
            if ( evolution < 3 )
                return;

            // get the seconds in seconds
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            // if this guy has any shields left
            if ( shields > 0 )
            {
                // get the state of the controler
                GamePadState gs = GamePad.GetState( player );
                // if the button is pressed and it hasen't been pressed before and there is no current index
                if ( gs.Buttons.X == ButtonState.Pressed && !pressFlag && shieldIndex == 0 )
                {
                    // set the pressflag to true
                    pressFlag = true;
                    // take away one shield
                    shields--;
                    // start the shield index at a counter
                    shieldIndex = milliseconds;
                    if ( Options.soundEffects )
                        shieldSound.Play( );
                    // leave
                    return;
                }
            }
            // if there is a current index for the shield
            if ( shieldIndex > 0.0f )
                // keep adding to it
                shieldIndex += milliseconds;
            // if the index is greater then the time that you set for the shield
            if ( shieldIndex > shieldTime )
                // set the index back to zero to stop the counter
                shieldIndex = 0.0f;
        }
        /// <summary>
        /// Multiplayer shield, in the same per-controller pattern as the other handlers. The
        /// gamepad is read only for controllers that still have shields, and an activation returns
        /// out of the loop before later controllers advance their timers.
        /// </summary>
        private void StartShields( GameTime gameTime )
        {
            // If they don't have the shields power up then leave
            if ( evolution < 3 )
                return;

            // get the seconds in seconds
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            foreach ( PlayerIndex pi in activeControllers )
            {
                if ( multiStates[(int)pi] != MultiState.normal )
                    continue;
                // if this guy has any shields left
                if ( shieldses[(int)pi] > 0 )
                {
                    // get the state of the controler
                    GamePadState gs = GamePad.GetState( pi );
                    // if the button is pressed and it hasen't been pressed before and there is no current index
                    if ( gs.Buttons.X == ButtonState.Pressed && !pressFlags[(int)pi] && shieldIndexes[(int)pi] == 0 )
                    {
                        if ( Options.soundEffects )
                            shieldSound.Play( );
                        // set the pressflag to true
                        pressFlags[(int)pi] = true;
                        // take away one shield
                        shieldses[(int)pi]--;
                        // start the shield index at a counter
                        shieldIndexes[(int)pi] = milliseconds;
                        // leave
                        return;
                    }
                }
                // if there is a current index for the shield
                if ( shieldIndexes[(int)pi] > 0.0f )
                    // keep adding to it
                    shieldIndexes[(int)pi] += milliseconds;
                // if the index is greater then the time that you set for the shield
                if ( shieldIndexes[(int)pi] > shieldTime )
                    // set the index back to zero to stop the counter
                    shieldIndexes[(int)pi] = 0.0f;
            }
        }


        /// <summary>
        /// Fires the current power, powerUps[currentPower], along the right thumbstick.
        /// weaponCounter is the fire-rate timer: it counts up while the stick is held, wraps to
        /// zero after weaponTime, and is zeroed on release. Normal, spread and mine fire only at
        /// zero, that is, on the first held frame and the frame after each wrap. Laser stays on for
        /// the first half of each cycle, dagger for the first three quarters, and both shields on
        /// every held frame.
        /// </summary>
        private void FireWeapon( GameTime gameTime )
        {
            // get the elapsed time in seconds
            float milliseconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            // get the gamepad state
            GamePadState gs = GamePad.GetState( player );

            // if the user is trying to fire
            if ( Math.Abs( gs.ThumbSticks.Right.X ) > 0.0f ||
                 Math.Abs( gs.ThumbSticks.Right.Y ) > 0.0f )
            {
                // if the weapon is ready, or a laser, dagger or shield is still active
                if ( weaponCounter == 0 || ( powerUps[currentPower] == PowerUps.laser && weaponCounter < weaponTime / 2 ) ||
                    ( powerUps[currentPower] == PowerUps.dagger && weaponCounter < weaponTime * .75f ) || powerUps[currentPower] == PowerUps.spikedShield
                    || powerUps[currentPower] == PowerUps.adjustableShield )
                {
                    // targetting angle
                    float tAngle = 0.0f;

                    // Atan needs a nonzero X, so a straight vertical push is set directly: stick
                    // up gives -pi/2 and stick down gives pi/2.
                    if ( gs.ThumbSticks.Right.X == 0 )
                    {
                        if ( gs.ThumbSticks.Right.Y > 0 )
                            tAngle = -(float)Math.PI / 2.0f;
                        else
                            tAngle = (float)Math.PI / 2.0f;
                    }
                    else
                    {
                        // Y is negated because stick Y points up while screen Y grows downward. Pi
                        // is added for negative X because Atan only returns angles from -pi/2 to
                        // pi/2. Stick (1,1) gives -pi/4, up and right on screen; (-1,0) gives 0
                        // plus pi, pointing left.
                        tAngle = (float)Math.Atan( -gs.ThumbSticks.Right.Y /
                                            gs.ThumbSticks.Right.X );
                        if ( gs.ThumbSticks.Right.X < 0 )
                            tAngle += (float)Math.PI;
                    }
                    // The angle is stored so the shield hit checks use the direction aimed this
                    // frame.
                    targettingAngle = tAngle;
                    if ( powerUps[currentPower] == PowerUps.normal )
                    {

                        // Shots start at the center of the hero sprite, measured from hero1A's
                        // size, moved 15 up and 15 left.
                        HeroWeapon hw = new HeroWeapon(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 15, 15 ), tAngle );
                        heroWeapons.AddLast( hw );
                        if ( Options.soundEffects )
                            heroLaserSound.Play( );
                    }
                    else if ( powerUps[currentPower] == PowerUps.spread )
                    {
                        // The spread is five shots: the aimed one plus pairs pi/30 (6 degrees) and
                        // pi/15 (12 degrees) to each side.
                        float left1 = ( tAngle - (float)Math.PI / 15.0f );
                        float right1 = ( tAngle + (float)Math.PI / 15.0f );
                        float left2 = ( tAngle - (float)Math.PI / 30.0f );
                        float right2 = ( tAngle + (float)Math.PI / 30.0f );

                        HeroWeapon hw = new HeroWeapon(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 15, 15 ), tAngle );
                        heroWeapons.AddLast( hw );

                        HeroWeapon hw1 = new HeroWeapon(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 15, 15 ), left1 );
                        heroWeapons.AddLast( hw1 );

                        HeroWeapon hw2 = new HeroWeapon(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 15, 15 ), right1 );
                        heroWeapons.AddLast( hw2 );

                        HeroWeapon hw3 = new HeroWeapon(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 15, 15 ), left2 );
                        heroWeapons.AddLast( hw3 );

                        HeroWeapon hw4 = new HeroWeapon(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 15, 15 ), right2 );
                        heroWeapons.AddLast( hw4 );
                        if ( Options.soundEffects )
                            heroLaserSound.Play( );
                    }
                    else if ( powerUps[currentPower] == PowerUps.mine )
                    {

                        // Mines use the same center point moved by 45 instead of 15, and play no
                        // sound here.
                        Mine mine = new Mine(
                            heroPosition + new Vector2( hero1A.Width / 2f, hero1A.Height / 2f )
                        - new Vector2( 45, 45 ) );
                        mines.AddLast( mine );

                    }
                    else if ( powerUps[currentPower] == PowerUps.laser || powerUps[currentPower] == PowerUps.dagger )
                    {
                        SetupLaser( tAngle );
                    }
                    else if ( powerUps[currentPower] == PowerUps.spikedShield || powerUps[currentPower] == PowerUps.adjustableShield )
                    {
                        SetupSpikedShield( tAngle );
                    }

                }
                else
                {
                    // Outside its firing window the laser or dagger beam is switched off while the
                    // stick is still held, until the counter wraps.
                    if ( powerUps[currentPower] == PowerUps.laser || powerUps[currentPower] == PowerUps.dagger )
                        laserPointer = false;
                    else if ( powerUps[currentPower] == PowerUps.spikedShield || powerUps[currentPower] == PowerUps.adjustableShield )
                        spikedShieldOn = false;
                }
                // The counter advances on every held frame, whether or not anything fired. On the
                // first frame it exceeds weaponTime it returns to zero, which opens the next shot.
                weaponCounter += milliseconds;
                if ( weaponCounter > weaponTime )
                    weaponCounter = 0.0f;
            }
            else // the user is not trying to fire
            {
                // Releasing the stick resets the rate timer, so the next push fires at once, and
                // switches off the beam and shield flags.
                weaponCounter = 0;
                laserPointer = false;
                spikedShieldOn = false;
            }
        }

        //Check the walls using the position passed in
        internal bool CheckCollision( Vector2 position )
        {
            // Maps a pixel position to a 90-pixel tile in theLevel and reports whether that tile
            // blocks.
            float x = position.X;
            float y = position.Y;
            // get the row
            int row = (int)( y / 90 );
            // get the column
            int column = (int)( x / 90 );
            // These tile characters block in every case.
            if ( theLevel[row, column] == 'C' || theLevel[row, column] == 'V' ||
                    theLevel[row, column] == 'H' || theLevel[row, column] == 'F' || theLevel[row, column] == 'f' ||
                    theLevel[row, column] == 'R' || theLevel[row, column] == 'r' || theLevel[row, column] == 'X' || theLevel[row, column] == 'x' )
                return true;
            else if ( theLevel[row, column] == '7' )
            {
                // A '7' tile blocks only while some Door in doors has that column as x and that
                // row as y; with no match it falls through to false like an open tile.
                foreach ( Door d in doors )
                {
                    if ( d.x == column && d.y == row )
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
