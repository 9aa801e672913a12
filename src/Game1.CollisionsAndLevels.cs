using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ArchRobo
  {
  /// <summary>
  /// This is the main type for your game
  /// </summary>
  public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
      //telling how to interpret a specific value in the 2D array
    private const char levelSpace = '0';
    private const char levelBorder = '1';
    private const char enemyBasic = '2';
    private const char enemyBouncer = '3';
    private const char enemyFollower = '4';
    private const char levelHero = 'A';
    private const char freeze = 'J';
    private const char starFiring = 'K';
    private const char speedy = 'L';
    private const char exit = '5';
    private const char levelVerticalLaser = '|';
    private const char levelHorizontalLaser = '-';
    private const char boss1 = 'B';
    private const char boss2 = 'Q';
    private const char boss3 = 'Y';
    private const char livesUpper = 'S';
    private const char key = '6';
    private const char doorOpen = '7';

      //method to check if the Juggernaut hits an enemy or missile
    private void CheckJuggernautCollision()
	    {
	    Rectangle heroRect = new Rectangle((int) heroPosition.X,
		    (int) heroPosition.Y, currentHeroTexture.Width, 
		    currentHeroTexture.Height);

	    foreach (LinkedList<EnemyRobo> l in allRobos)
		    {
		    List<EnemyRobo> deadEnemies = new List<EnemyRobo>();
		    foreach (EnemyRobo e in l)
			    {
			    if (e.CheckJuggernautHit() == true)
				    {
				    // The -150 offsets centre the explosion sprite on the object, which implies a
				    // 300-wide explosion image. The same offset is used for every explosion in
				    // this file.
				    Vector2 newPosition = e.position 
					    + new Vector2(EnemyRobo.width / 2 - 150,
					    EnemyRobo.width / 2 - 150) ;
				    Explosion newBoom = new Explosion(newPosition);
				    explosions.AddLast(newBoom);
				    // When totalEnemies is 1 the enemy hit is treated as the boss. Each ram
				    // removes 0.5 life, and the boss dies only when bossLife reaches zero or
				    // below.
				    if (totalEnemies != 1)
					    {
					    enemiesKilled++;
					    //this effectively adds 0.3 to the score multiplier
					    //but does not allow it to get higher than 11
					    if (scoreMultiplier + 0.3f < 11)
						    {
						    scoreMultiplier += 0.3f;
						    }
					    // The multiplier is truncated when scoring. Starting from 1, it takes 4
					    // kills (1 + 1.2 = 2.2) before kills score double. The cap check keeps it
					    // below 11.
					    score += e.score * (int) scoreMultiplier;
					    //Make the enemt die
					    deadEnemies.Add(e);
					    }
				    //we are dealing with a boss
				    else
					    {
					    bossLife -= 0.5f;
					    if (bossLife <= 0)
						    {
						    enemiesKilled++;
						    //this effectively adds 0.3 to 
						    //the score multiplier
						    //but does not allow it to get 
						    //higher than 11
						    if (scoreMultiplier + 0.3f < 11)
							    {
							    scoreMultiplier += 0.3f;
							    }
						    score += e.score * (int) scoreMultiplier;

						    EnemyRobo theBoss = e;
						    // The Super is dropped at the boss's starting position, not where it
						    // died.
						    super = new Super(theBoss.originalPosition);
						    deadEnemies.Add(e);

						    // On the final level the music stops when the boss dies.
						    if (levelNumber == totalLevels)
							    MediaPlayer.Stop();

						    }
					    }
				    }

			    }
		    // Dead enemies are gathered first and removed after the scan, since removing from a
		    // LinkedList while enumerating it would throw.
		    foreach (EnemyRobo e in deadEnemies)
			    {
			    l.Remove(e);
			    }
		    }
	    List<Missile> deadMissiles = new List<Missile>();
	    foreach (Missile m in missiles)
		    {
		    if (m.CheckJuggernautHit() == true)
			    {
			    Explosion newBoom = new Explosion(new Vector2(m.position.X + m.width / 2 - 150,
			    m.position.Y + m.width / 2 - 150));
			    explosions.AddLast(newBoom);
			    deadMissiles.Add(m);
			    }
		    }
	    foreach (Missile m in deadMissiles)
		    {
		    missiles.Remove(m);
		    }
	    }

      //method to check if the Juggernaut hits an enemy or missile
      //in survival mode
    private void CheckJuggernautCollisions(int player)
	    {
	    Rectangle heroRect = new Rectangle((int)heroPositions[player].X,
		    (int)heroPositions[player].Y, currentHeroTexture.Width,
		    currentHeroTexture.Height);

	    foreach (LinkedList<EnemyRobo> l in allRobos)
		    {
		    List<EnemyRobo> deadEnemies = new List<EnemyRobo>();
		    foreach (EnemyRobo e in l)
			    {
			    // Survival has no boss branch: every rammed enemy dies and scores at once.
			    if (e.CheckJuggernautHitSurvival(player) == true)
				    {
				    Vector2 newPosition = e.position
					    + new Vector2(EnemyRobo.width / 2 - 150,
					    EnemyRobo.width / 2 - 150);
				    Explosion newBoom = new Explosion(newPosition);
				    explosions.AddLast(newBoom);
				    enemiesKilled++;
				    //this effectively adds 0.3 to the score multiplier
				    //but does not allow it to get higher than 11
				    if (scoreMultiplier + 0.3f < 11)
					    {
					    scoreMultiplier += 0.3f;
					    }
				    score += e.score * (int)scoreMultiplier;
				    //Make the enemt die
				    deadEnemies.Add(e);
				    }
			    
			    }
		    foreach (EnemyRobo e in deadEnemies)
			    {
			    l.Remove(e);
			    }
		    }
	    List<Missile> deadMissiles = new List<Missile>();
	    foreach (Missile m in missiles)
		    {
		    if (m.CheckJuggernautHitSurvival(player) == true)
			    {
			    Explosion newBoom = new Explosion(new Vector2(m.position.X + m.width / 2 - 150,
			    m.position.Y + m.width / 2 - 150));
			    explosions.AddLast(newBoom);
			    deadMissiles.Add(m);
			    }
		    }
	    foreach (Missile m in deadMissiles)
		    {
		    missiles.Remove(m);
		    }
	    }

      //method to check if hero hits the top bomber robot or a missle
    private void CheckEnemyCollision()
      {
      Rectangle heroRect = new Rectangle((int) heroPosition.X,
        (int) heroPosition.Y, currentHeroTexture.Width,
        currentHeroTexture.Height);

      foreach (LinkedList<EnemyRobo> l in allRobos)
          {
          foreach (EnemyRobo r in l)
            {
            if (r.CheckHeroCollision(heroRect) == true)
              {
              gameState = GameState.dying;
              lives--;
			  weaponCounter = 0;
			  laserPointer = false;
			  heroExplosion.position = heroPosition + new Vector2(currentHeroTexture.Width / 2 - 150,
				  currentHeroTexture.Height / 2 - 150);
			  laserPointer = false;
			  laserCounter = 0;
			  shieldIndex = 0;
			  bombIndex = 0;
              return;
              }
            }
          }

      	//check if hero collides with an enemy weapon
      	foreach(EnemyWeapon w in enemyWeapons)
      	  {
      	  if( CheckWeaponCollision(w.position, (int) w.width, (int) w.width) )
      	    {
      	    // The list is modified only just before return, so the foreach is never advanced after
      	    // the change. Removing without the return would throw on the next iteration.
      	    enemyWeapons.Remove(w);
			heroExplosion.position = heroPosition + new Vector2(currentHeroTexture.Width / 2 - 150,
				  currentHeroTexture.Height / 2 - 150);
      	    gameState = GameState.dying;
      	    lives--;
			weaponCounter = 0;
			laserPointer = false;
			shieldIndex = 0;
			bombIndex = 0;
      	    return;
      	    }
      	  }


      	//check if hero collides with a missile
      	foreach(Missile missile in missiles)
      	  {
      	  if( CheckWeaponCollision(missile.position, (int) missile.width, (int) missile.width) )
      	    {
      	    // The same rule applies here: removing inside the foreach is only valid because the
      	    // method returns straight after.
      	    missiles.Remove(missile);
			heroExplosion.position = heroPosition + new Vector2(currentHeroTexture.Width / 2 - 150,
				  currentHeroTexture.Height / 2 - 150);
      	    gameState = GameState.dying;
      	    lives--;
			weaponCounter = 0;
			laserPointer = false;
			shieldIndex = 0;
			bombIndex = 0;
      	    return;
      	    }
      	  }

      	//checking if we hit a boomb
      	ArrayList nonProjectiles = new ArrayList();
      	nonProjectiles.Add(bombingRobos);
      	nonProjectiles.Add(bosses1);
      	nonProjectiles.Add(bosses2);
      	nonProjectiles.Add(bosses3);

      	foreach(LinkedList<EnemyRobo> l in nonProjectiles)
      	  {
      	  foreach(EnemyRobo r in l)
      	    {
      	    //in certain cases, an enemy does not have a bomb and/or bombDrawing
      	    if(r is BombingRobo)
      	      {
      	      BombingRobo b = (BombingRobo)r;
      	      // The bomb ring grows linearly with bombIndex. Example: with maxRadius 200 and
      	      // bombIndex at half of bombTime, the radius is 100. The order of the integer math
      	      // matters: maxRadius * bombIndex is taken before the divide.
      	      float radius = b.maxRadius * b.bombIndex / b.bombTime;

			  Vector2 bombPosition = b.position + new Vector2(EnemyRobo.width / 2, EnemyRobo.width / 2);
                //there is no way the player can be hit
			if (Vector2.Distance(heroPosition, bombPosition) > radius + heroDiagonal)
			  {
			  //there is also no reason to check the 4 sides of the hero
			  continue;
			  }

        	for(int i = 0; i < hero1A.Width; i++)
        	  {
        	  for(int j = 0; j < hero1A.Height; j++)
        	    {
        	    //this position's distance from the bomb's coordinate
        	    Vector2 currentPosition = heroPosition + new Vector2(i, j);

        	    // Only a band 4 units wide at the ring's edge kills. A hero wholly inside the
        	    // expanding circle is not hit.
        	    if ( Vector2.Distance(currentPosition, bombPosition) < radius + 2
        		 && Vector2.Distance(currentPosition, bombPosition) > radius - 2 )
			{
        	    gameState = GameState.dying;
        	    lives--;
				weaponCounter = 0;
				laserPointer = false;
				heroExplosion.position = heroPosition + new Vector2(currentHeroTexture.Width / 2 - 150,
				  currentHeroTexture.Height / 2 - 150);
				shieldIndex = 0;
				bombIndex = 0;
        	    return;
        	    }
        	  } //end of j for loop

        	  } //end of i for loop
        	} //end of if statement for bomb robos

      	  } //end of foreach enemy r
        } //end of foreach linkedlist l

	  // Fences only hurt during the first half of each laserTime cycle. The sound plays once, at
	  // the start of the cycle, and only if some fence is within range.
	  if (laserCounter < laserTime / 2 )
	    {
	    bool soundPlayed = false;
	    foreach (VerticalLaserBrick l in laserBricks)
		    {
		    if (!soundPlayed && laserCounter == 0 && Options.soundEffects == true
			    && Vector2.Distance(heroPosition, l.position) < 734.3f)
			    {
			    fenceSound.Play();
		            soundPlayed = true;
			    }
		    if (l.CheckHeroCollision(heroRect) == true)
			    {
                gameState = GameState.dying;
                lives--;
			    weaponCounter = 0;
				laserPointer = false;
				heroExplosion.position = heroPosition + new Vector2(currentHeroTexture.Width / 2 - 150,
				  currentHeroTexture.Height / 2 - 150);
				bombIndex = 0;
				shieldIndex = 0;
                return;
            }
	    }
	}

    }

      //method to determine if a given position of size theWeaponWidth and 
      //theWeaponHeight collides with the hero
    internal bool CheckWeaponCollision(Vector2 weaponPosition, int theWeaponWidth, 
      int theWeaponHeight)
      {
      //first I will check that both squares intersect
      Vector2 difference = weaponPosition - heroPosition;
      Rectangle drawingRectangle = new Rectangle((int) weaponPosition.X,
        (int) weaponPosition.Y, theWeaponWidth, theWeaponHeight);
      Rectangle heroRectangle = new Rectangle((int) heroPosition.X,
        (int) heroPosition.Y, hero1A.Width, hero1A.Height);

	    if (drawingRectangle.Intersects(heroRectangle) == false)
          return false;
      //the 2 squares intersect; I will check for collisions and define a transparent
      //pixel as an invalid collision
      for(int x = 0; x < theWeaponWidth; x++)
        {
        for(int y = 0; y < theWeaponHeight; y++)
          {
		  //these 2 values are the test point in the hero's grid
          int testY = y + (int) difference.Y;
          int testX = x + (int) difference.X;

          // Weapon pixels that fall outside the hero sprite are skipped. This also keeps the
          // heroColor index in range.
          if(testX < 0 || testX >= hero1A.Width ||
			  testY < 0 || testY >= hero1A.Height)
              {
              continue;
              }
          // heroColor must hold hero1A's pixels in row-major order, with hero1A.Width as the
          // stride.
          Color tc = heroColor[ testY * hero1A.Width + testX ];
          if(tc.A != 0)
            {
                        //there is a pixel in the hero's region that
                        //correlates with a valid pixel in the weapon's region
			return true;
	    }
          }
        }
    //collision has been averted
      return false;
      }

      //method to determine if a given position of size theWeaponWidth and 
      //theWeaponHeight collides with a particular player in survival mode
    internal bool CheckWeaponCollisionSurvival(Vector2 weaponPosition, int theWeaponWidth,
	    int theWeaponHeight, int player)
	    {
	    //first I will check that both squares intersect
	    Vector2 difference = weaponPosition - heroPositions[player];
	    Rectangle drawingRectangle = new Rectangle((int)weaponPosition.X,
	      (int)weaponPosition.Y, theWeaponWidth, theWeaponHeight);
	    Rectangle heroRectangle = new Rectangle((int)heroPositions[player].X,
	      (int)heroPositions[player].Y, hero1A.Width, hero1A.Height);

	    if (drawingRectangle.Intersects(heroRectangle) == false)
		    return false;
	    //the 2 squares intersect; I will check for collisions and define a transparent
	    //pixel as an invalid collision
	    for (int x = 0; x < theWeaponWidth; x++)
		    {
		    for (int y = 0; y < theWeaponHeight; y++)
			    {
			    //these 2 values are the test point in the hero's grid
			    int testY = y + (int)difference.Y;
			    int testX = x + (int)difference.X;

			    if (testX < 0 || testX >= hero1A.Width ||
				    testY < 0 || testY >= hero1A.Height)
				    {
				    continue;
				    }
			    Color tc = heroColor[testY * hero1A.Width + testX];
			    if (tc.A != 0)
				    {
				    //there is a pixel in the hero's region that
				    //correlates with a valid pixel in the weapon's region
				    return true;
				    }
			    }
		    }
	    //collision has been averted
	    return false;
	    }

      //method to generate a random level
    private void RandomLevel(int theLevelWidth, int theLevelHeight, bool survival)
      {
	    //the number of empty blocks that bricks may fill
	    int numEmptyBlocks = 0;

      	//WE WILL BASE THE RANDOM LEVEL ON THE FOLLOWING
      	//1. The level will be theLevelWidth * theLevelHeight large
      	//2. Walls will be on the outer edges of the level
      	//3. There will only be a 7% chance of a brick being in the middle
      	//4. There will be a 1 level radius around the edges of the actual 
      	//   level; no brick will be around the edges

      	if (survival == false)
      	  {

		  // In campaign mode the level is forced to at least 6x6 and to even sides, so that the
		  // 2x2 hero block centres exactly.
		  if (theLevelWidth < 6)
			  theLevelWidth = 6;

		  if (theLevelHeight < 6)
			  theLevelHeight = 6;

      	  if(theLevelWidth % 2 == 1)
      	    theLevelWidth++;

      	  if(theLevelHeight % 2 == 1)
      	    theLevelHeight++;

      	  theLevel = new char[theLevelHeight, theLevelWidth];
          //this represents the size of the level 
          //irrespective of the row/column size of the 2d array
      	  levelWidth = theLevelWidth;
      	  levelHeight = theLevelHeight;

          //first I will draw a simple border around the level
      	  for(int i = 0; i < levelHeight; i++)
      	    {
      	    for(int j = 0; j < levelWidth; j++)
      	      {
      	      if( i == 0 || i == levelHeight - 1 || j == 0 || j == levelWidth - 1)
      		{
      		theLevel[i, j] = levelBorder;
      		}
                else
      		  theLevel[i, j] = levelSpace;
            }
	    }
	//where the hero appears
	theLevel[levelHeight / 2, levelWidth / 2] = levelHero;
	theLevel[levelHeight / 2 - 1, levelWidth / 2] = levelHero;
	theLevel[levelHeight / 2, levelWidth / 2 - 1] = levelHero;
	theLevel[levelHeight / 2 - 1, levelWidth / 2 - 1] = levelHero;
            //There are a total of (levelHeight - 2) * (levelWidth - 2) - 4 empty possible blocks 
            //for bricks to fill a random level
	numEmptyBlocks = (levelHeight - 2) * (levelWidth - 2) - 4;
      	  }
      //the survival mode is different from normal random levels
      	else
              {
              // Survival wants odd sides of at least 7 so the plus of bricks at the centre and the
              // four diagonal hero starts all fit inside the border. For 7x7 the hero cells are
              // (2,2), (2,4), (4,2) and (4,4).
              if (theLevelWidth < 7)
              	  theLevelWidth = 7;

              if (theLevelHeight < 7)
              	  theLevelHeight = 7;

          if (theLevelWidth % 2 == 0)
              theLevelWidth++;

          if (theLevelHeight % 2 == 0)
              theLevelHeight++;

              theLevel = new char[theLevelHeight, theLevelWidth];
              //this represents the size of the level 
              //irrespective of the row/column size of the 2d array
              levelWidth = theLevelWidth;
              levelHeight = theLevelHeight;

              //first I will draw a simple border around the level
              for (int i = 0; i < levelHeight; i++)
                  {
                  for (int j = 0; j < levelWidth; j++)
                      {
                      if (i == 0 || i == levelHeight - 1 || j == 0 || j == levelWidth - 1)
                          {
                          theLevel[i, j] = levelBorder;
                          }
                      else
                          theLevel[i, j] = levelSpace;
                      }
                  }
              //where the hero appears and a couple bricks around the hero
              theLevel[levelHeight / 2, levelWidth / 2] = levelBorder;
              theLevel[levelHeight / 2 - 1, levelWidth / 2] = levelBorder;
              theLevel[levelHeight / 2, levelWidth / 2 - 1] = levelBorder;
	      theLevel[levelHeight / 2, levelWidth / 2 + 1] = levelBorder;
	      theLevel[levelHeight / 2 + 1, levelWidth / 2] = levelBorder;
	      // These four hero cells are found by ProcessLevel in row-major order and handed to
	      // players 1 to 4 in that order.
	      theLevel[levelHeight / 2 + 1, levelWidth / 2 - 1] = levelHero;
	      theLevel[levelHeight / 2 + 1, levelWidth / 2 + 1] = levelHero;
	      theLevel[levelHeight / 2 - 1, levelWidth / 2 - 1] = levelHero;
	      theLevel[levelHeight / 2 - 1, levelWidth / 2 + 1] = levelHero;
            //There are a total of (levelHeight - 2) * (levelWidth - 2) - 25 empty possible blocks 
            //for bricks to fill a random level, the 5x5 block of heroes, bricks and their ring aside
              numEmptyBlocks = (levelHeight - 2) * (levelWidth - 2) - 25;
              }
      	//the total number of bricks to place in the level
      	int numBricks = (int) (.07f * numEmptyBlocks);

      int numBricksSoFar = 0;  
      // A single sweep can end short of numBricks, because the draw below shrinks only as bricks
      // are placed, and outside survival the hero ring still counts in numEmptyBlocks. The outer loop
      // repeats the sweep until the count is met.
      while (numBricksSoFar < numBricks)
        {
      for(int i = 1; i < levelHeight - 1; i++)
        {
        for(int j = 1; j < levelWidth - 1; j++)
          {
      	//this position must be free from bricks
      	if(theLevel[i, j] != levelSpace)
      	    {
      	    continue;
      	    }
      	//we need to leave a ring around the hero
			if (theLevel[i - 1, j - 1] == levelHero
			|| theLevel[i - 1, j] == levelHero
			|| theLevel[i - 1, j + 1] == levelHero
			|| theLevel[i, j - 1] == levelHero
			|| theLevel[i, j + 1] == levelHero
			|| theLevel[i + 1, j - 1] == levelHero
			|| theLevel[i + 1, j] == levelHero
			|| theLevel[i + 1, j + 1] == levelHero)
			    {
			    continue;
			    }

      	//this is used to determine if we should place a brick here
      	  int num = rand.Next(numEmptyBlocks - numBricksSoFar);
			// Reservoir-style draw: a brick goes here with chance (bricks still needed) / (cells
			// still unfilled), so the sweep spreads numBricks over the grid. Once numBricksSoFar
			// reaches numEmptyBlocks the bound is zero and rand.Next(0) returns 0, which is not below
			// zero remaining, so nothing more is placed.
			if (num < numBricks - numBricksSoFar)
			    {
			    theLevel[i, j] = levelBorder;
			    numBricksSoFar++;
			    }
		  }
          }
        }
      	  }

      //this method reads in a text file and puts the information in theLevel
    private void ReadLevel()
      {
        //THIS SECTION IS FOR READING FROM A FILE
      	string theLevelString = "Levels/level" + levelNumber + ".txt";
      	theLevelString = System.IO.Path.Combine(StorageContainer.TitleLocation, 
      	"Content/" + theLevelString);

        //read in from text file for the current level of a game
      	if (File.Exists(theLevelString) == true)
      	  {
      	  List<string> lines = new List<string>();
      	  using (StreamReader sr = new StreamReader(theLevelString))
      	    {
      	    //read in the first line to get the length of all lines
      	    string line = sr.ReadLine();
      	    // The first line sets the width. An empty file gives a null line here, and reading its
      	    // Length throws.
      	    levelWidth = line.Length;

      	    //now I will read 1 line at a time and store it in a list
      	    while (line != null)
      	        {
      	        lines.Add(line);
      	        // Every row must have the first line's length, or the level load fails with an
      	        // exception.
      	        if (line.Length != levelWidth)
      		  {
      		  throw new Exception(string.Format("The length of line {0} is different from all preceeding lines.",
      		      lines.Count));
      		  }
      	        line = sr.ReadLine();
      		}
      	    }
      	  //this represents the size of the level 
      	  //irrespective of the row/column size of the 2d array
      	  levelHeight = lines.Count;
      	  theLevel = new char[levelHeight, levelWidth];
      	  for (int y = 0; y < levelHeight; y++)
      	      {
      	      for (int x = 0; x < levelWidth; x++)
      		{
      		// The rows are stored as [y, x], so the text file is laid out exactly as seen on
      		// screen.
      		theLevel[y, x] = lines[y][x];
      		}
      	      }
      	  }

    }

      //method to initialize all values based on the level
    private void ProcessLevel()
      {

      // The camera starts at the centre of the level in world units: for a 10x8-brick level that
      // is (5*BRICKWIDTH, 4*BRICKWIDTH).
      cameraPosition = new Vector2(levelWidth * BRICKWIDTH / 2, levelHeight * BRICKWIDTH / 2);

      //multiplayer counter
      //this is used for multiplayer game
      int currentPlayer = 1;

	  for (int y = 0; y < levelHeight; y++)
	      {
	      for (int x = 0; x < levelWidth; x++)
		{
		// A hero cell's coordinates times BRICKWIDTH give a world position in pixels. In campaign
		// mode, a later hero cell overwrites an earlier one, so the last 'A' in row-major order
		// wins.
		if (theLevel[y, x] == levelHero)
		    {
                if (gameMode == GameMode.campaign)
                  {
                  //this gets the initial position of the hero
                  heroPosition.X = x * BRICKWIDTH;
                  heroPosition.Y = y * BRICKWIDTH;

                  //we will save the original position for the boss fight positioning
                  originalPosition = heroPosition;
                  }
                else
            	  {
            	  // Hero cells are dealt to players in scan order, whether or not those players
            	  // are ready. An unready player's slot still uses up its cell. Hero cells past
            	  // the fourth match no case and are ignored.
            	  switch(currentPlayer)
            	    {
            	    case 1:
            	      {
            	      if (PlayersDetect.gamer1Ready == true)
            	        {
            	        heroPositions[0].X = x * BRICKWIDTH;
            	        heroPositions[0].Y = y * BRICKWIDTH;
            	        }
            	      break;
            	      }
            	    case 2:
            	      {
            	      if (PlayersDetect.gamer2Ready == true)
            	        {
            	        heroPositions[1].X = x * BRICKWIDTH;
            	        heroPositions[1].Y = y * BRICKWIDTH;
            	        }
            	      break;
            	      }
            	    case 3:
            	      {
            	      if (PlayersDetect.gamer3Ready == true)
            	        {
            	        heroPositions[2].X = x * BRICKWIDTH;
            	        heroPositions[2].Y = y * BRICKWIDTH;
            	        }
            	      break;
            	      }
            	    case 4:
            	      {
            	      if (PlayersDetect.gamer4Ready == true)
            	        {
            	        heroPositions[3].X = x * BRICKWIDTH;
            	        heroPositions[3].Y = y * BRICKWIDTH;
            	        }
            	      break;
            	      }
            	    }
            	  currentPlayer++;
            	  }
		    }
		else
          		{
			if (theLevel[y, x] == enemyBasic)
			    {
			    basicRobos.AddLast(new BasicRobo(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			else

			if (theLevel[y, x] == levelVerticalLaser)
			    {
                laserBricks.AddLast(new VerticalLaserBrick(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
                }
			    
			else

			if (theLevel[y, x] == levelHorizontalLaser)
			    {
                laserBricks.AddLast(new HorizontalLaserBrick(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
                }
			    
			else

			if (theLevel[y, x] == boss1)
			    {
			    bosses1.AddLast(new Boss1(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else

			if (theLevel[y, x] == boss2)
			    {
			    bosses2.AddLast(new Boss2(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else

			if (theLevel[y, x] == boss3)
			    {
			    bosses3.AddLast(new Boss3(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else

			if (theLevel[y, x] == livesUpper)
			    {
			    // For these single items a later cell replaces an earlier one, so only the last
			    // occurrence in the file takes effect.
			    livesUp = new LivesUp(x, y);
			    }
			    
			else  

			if (theLevel[y, x] == enemyBouncer)
			    {
			    firingRobos.AddLast(new FiringRobo(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else 

			if (theLevel[y, x] == starFiring)
			    {
			    starFiringRobos.AddLast(new StarFiringRobo(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else

			if (theLevel[y, x] == speedy)
			    {
			    speedyRobos.AddLast(new SpeedyRobo(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else

			if (theLevel[y, x] == enemyFollower)
			    {
			    bombingRobos.AddLast(new BombingRobo(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH)));
			    }
			    
			else

			if (theLevel[y, x] == exit)
			    {
			    doorPosition = new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH);
			    }
			    
			else

			if (theLevel[y, x] == freeze)
			    {
			    thePower = new PowerUpGraphic(new Vector2(x * BRICKWIDTH,
				y * BRICKWIDTH));
			    }
			    
			else  
			
			if (theLevel[y, x] == doorOpen)
			    {
			    doors.AddLast(new Door(x, y));
			    }
			    
			else 

			if (theLevel[y, x] == key)
			    {

			    keys.AddLast(new Key(x, y));
			    }
                  }
		}
	    }

	// The enemy count is taken after every robot has been added. The collision code uses a count
	// of 1 to detect a boss fight.
	totalEnemies = totalRobos();
	//this corrects the positioning of the top rangers
	processCorners();

    }

  } //end of class
  } //end of namespace
