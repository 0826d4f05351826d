/*
 * Runs one pass of Rock Blaster per Process call. Steering and firing are read on every call,
 * while bullets, rocks, collisions and rock spawning advance only every 20 ms while alive. Bullets
 * and rocks live in fixed pools used as ring buffers, so new ones overwrite the oldest slots. A
 * rock touching the ship ends the game and updates the high score, and space then restarts through
 * ResetGame.
 */
using System;

namespace Game.RockBlaster
{
  class RockBlasterProcessor
  {
    private Input input;
    private Beeper beeper;
    private Random random;
    private long lastBulletTime = 0;
    private long lastMoveUpdate = 0;

    public RockBlasterProcessor(Input input, Beeper beeper)
    {
      this.input = input;
      this.beeper = beeper;
      this.random = new Random();
    }

    public void Process()
    {
      long currentTime = ProgramUtil.GetMillis();

      if (!ProgramState.typing)
      {
        // The ship moves one cell per call while a key is held, not per timed update. Directions
        // are 0 up, 1 right, 2 down and 3 left, and the last key checked wins when several are
        // held.
        if (input.upKey || input.wKey)
        {
          RockBlasterGameState.shipY--;
          RockBlasterGameState.shipDirection = 0;
        }

        if (input.downKey || input.sKey)
        {
          RockBlasterGameState.shipY++;
          RockBlasterGameState.shipDirection = 2;
        }

        if (input.leftKey || input.aKey)
        {
          RockBlasterGameState.shipX--;
          RockBlasterGameState.shipDirection = 3;
        }

        if (input.rightKey || input.dKey)
        {
          RockBlasterGameState.shipX++;
          RockBlasterGameState.shipDirection = 1;
        }

        // Shots are at least BULLET_DELAY apart. Steering and firing are read even after the game
        // is over.
        if (input.spaceKey && currentTime >= this.lastBulletTime + RockBlasterConstant.BULLET_DELAY)
        {
          this.Fire();
          this.lastBulletTime = currentTime;
        }

        // Positions wrap from one edge to the other: 0 to 79 across and 0 to 39 down.
        if (RockBlasterGameState.shipX < 0)
        {
          RockBlasterGameState.shipX = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
        }

        if (RockBlasterGameState.shipX > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH)
        {
          RockBlasterGameState.shipX = 0;
        }

        if (RockBlasterGameState.shipY < 0)
        {
          RockBlasterGameState.shipY = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
        }

        if (RockBlasterGameState.shipY > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT)
        {
          RockBlasterGameState.shipY = 0;
        }
      }

      if (RockBlasterGameState.alive)
      {
        if (currentTime >= this.lastMoveUpdate + 20)
        {
          foreach (Bullet bullet in RockBlasterGameState.bullets)
          {
            // ticks is the bullet's remaining lifetime in updates. A bullet at 0 is neither moved,
            // drawn nor able to hit anything.
            if (bullet != null && bullet.ticks > 0)
            {
              switch (bullet.dir)
              {
                case 2:
                  bullet.y++;
                  break;

                case 1:
                  bullet.x++;
                  break;

                case 3:
                  bullet.x--;
                  break;

                default:
                  bullet.y--;
                  break;
              }

              if (bullet.x < 0)
              {
                bullet.x = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
              }

              if (bullet.x > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH)
              {
                bullet.x = 0;
              }

              if (bullet.y < 0)
              {
                bullet.y = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
              }

              if (bullet.y > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT)
              {
                bullet.y = 0;
              }

              bullet.ticks--;
            }
          }

          foreach (Rock rock in RockBlasterGameState.rocks)
          {
            if (rock != null && rock.health > 0)
            {
              rock.x += rock.vx;
              rock.y += rock.vy;

              if (rock.x < 0)
              {
                rock.x = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
              }

              if (rock.x > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH)
              {
                rock.x = 0;
              }

              if (rock.y < 0)
              {
                rock.y = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
              }

              if (rock.y > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT)
              {
                rock.y = 0;
              }

              // Integer division makes the hit boxes smaller than the drawn size: a big rock gives
              // 2 * (6 / 3) = 4 and a small one 2 * (3 / 3) = 2. The ship is hit within half of
              // that (±2 or ±1 cells), and a bullet within the full value (±4 or ±2).
              int rockRadius = 2 * ((rock.health > RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD ? RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_RADIUS : RockBlasterConstant.ROCK_BLASTER_SMALL_ROCK_RADIUS) / 3);

              if (RockBlasterGameState.shipX >= rock.x - rockRadius / 2 && RockBlasterGameState.shipX <= rock.x + rockRadius / 2 && RockBlasterGameState.shipY >= rock.y - rockRadius / 2 && RockBlasterGameState.shipY <= rock.y + rockRadius / 2)
              {
                this.EndGame();
              }

              foreach (Bullet bullet in RockBlasterGameState.bullets)
              {
                if (bullet != null && bullet.ticks > 0 && bullet.x >= rock.x - rockRadius && bullet.x <= rock.x + rockRadius && bullet.y >= rock.y - rockRadius && bullet.y <= rock.y + rockRadius)
                {
                  // A rock shatters when hit at health exactly 5: it gets a new, faster random
                  // velocity, a health-2 fragment spawns at its position, and 100 points are
                  // scored. The last hit, at health 1, scores 10. For example, a rock spawned at 7
                  // reaches 5 after two hits, shatters on the third and dies after four more;
                  // rocks spawned at 2 to 4 never shatter.
                  if (rock.health == RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD)
                  {
                    rock.vx = this.random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;
                    rock.vy = this.random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;
                    this.SpawnRock((int) rock.x, (int) rock.y);

                    RockBlasterGameState.points += RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_POINTS;
                  }

                  if (rock.health == 1)
                  {
                    RockBlasterGameState.points += RockBlasterConstant.ROCK_BLASTER_SMALL_ROCK_POINTS;
                  }

                  rock.health--;
                  // Setting ticks to 0 spends the bullet, so it cannot hit a later rock in this
                  // update.
                  bullet.ticks = 0;
                }
              }
            }
          }

          // A random rock spawns every 201 updates, about every 4 seconds at one update per 20 ms.
          RockBlasterGameState.rockTicks++;

          if (RockBlasterGameState.rockTicks > RockBlasterConstant.ROCK_BLASTER_SPAWN_RATE)
          {
            this.SpawnRandomRock();
            RockBlasterGameState.rockTicks = 0;
          }

          this.lastMoveUpdate = currentTime;
        }
      }
      else if (input.spaceKey)
      {
        this.ResetGame();
      }
    }

    /// <summary>
    /// Reuses the slot's Bullet object when one exists. With 64 slots, the 65th shot overwrites the
    /// first, whatever its state.
    /// </summary>
    private void Fire()
    {
      if (RockBlasterGameState.bullets[RockBlasterGameState.lastBullet] == null)
      {
        RockBlasterGameState.bullets[RockBlasterGameState.lastBullet] = new Bullet(RockBlasterGameState.shipDirection, RockBlasterGameState.shipX, RockBlasterGameState.shipY);
      }
      else
      {
        RockBlasterGameState.bullets[RockBlasterGameState.lastBullet].Initialise(RockBlasterGameState.shipDirection, RockBlasterGameState.shipX, RockBlasterGameState.shipY);
      }

      RockBlasterGameState.lastBullet++;

      if (RockBlasterGameState.lastBullet >= RockBlasterConstant.ROCK_BLASTER_BULLETS)
      {
        RockBlasterGameState.lastBullet = 0;
      }
    }

    /// <summary>
    /// Each velocity component is -2 to 2 times IDLE_SPEED, so a rock is stationary when both are
    /// 0. Random.Next(4) picks the top, right, bottom or left edge. The upper bounds of Random.Next
    /// are exclusive, so positions along an edge stop one short of the last column or row.
    /// </summary>
    private void SpawnRandomRock()
    {
      int x;
      int y;
      float vx = this.random.Next(-2, 3) * RockBlasterConstant.IDLE_SPEED;
      float vy = this.random.Next(-2, 3) * RockBlasterConstant.IDLE_SPEED;

      switch (random.Next(4))
      {
        case 0:
          x = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH);
          y = 0;
          break;

        case 1:
          x = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
          y = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT);
          break;

        case 2:
          x = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH);
          y = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
          break;

        default:
          x = 0;
          y = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT);
          break;
      }

      if (RockBlasterGameState.rocks[RockBlasterGameState.lastRock] == null)
      {
        RockBlasterGameState.rocks[RockBlasterGameState.lastRock] = new Rock(x, y, vx, vy, random.Next(RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH, RockBlasterConstant.ROCK_BLASTER_MAXIMUM_HEALTH));
      }
      else
      {
        RockBlasterGameState.rocks[RockBlasterGameState.lastRock].Initialise(x, y, vx, vy, random.Next(RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH, RockBlasterConstant.ROCK_BLASTER_MAXIMUM_HEALTH));
      }

      RockBlasterGameState.lastRock++;

      if (RockBlasterGameState.lastRock >= RockBlasterConstant.ROCK_BLASTER_ROCKS)
      {
        RockBlasterGameState.lastRock = 0;
      }
    }

    /// <summary>
    /// Shatter fragments start where the parent was, with health 2 and velocity components of -2 to
    /// 2 times SHATTER_SPEED. They share the rock ring buffer, so they can overwrite an older rock.
    /// </summary>
    private void SpawnRock(int x, int y)
    {
      float vx = this.random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;
      float vy = this.random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;

      if (RockBlasterGameState.rocks[RockBlasterGameState.lastRock] == null)
      {
        RockBlasterGameState.rocks[RockBlasterGameState.lastRock] = new Rock(x, y, vx, vy, RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH);
      }
      else
      {
        RockBlasterGameState.rocks[RockBlasterGameState.lastRock].Initialise(x, y, vx, vy, RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH);
      }

      RockBlasterGameState.lastRock++;

      if (RockBlasterGameState.lastRock >= RockBlasterConstant.ROCK_BLASTER_ROCKS)
      {
        RockBlasterGameState.lastRock = 0;
      }
    }

    /// <summary>
    /// Can run several times in one update if several rocks touch the ship; the high score only
    /// ever rises.
    /// </summary>
    private void EndGame()
    {
      if (RockBlasterGameState.points > GameState.rockBlasterHighScore)
      {
        GameState.rockBlasterHighScore = RockBlasterGameState.points;
      }

      RockBlasterGameState.alive = false;
    }

    /// <summary>
    /// The new arrays drop every bullet and rock, while the ship's position and the pool indices
    /// carry over.
    /// </summary>
    private void ResetGame()
    {
      RockBlasterGameState.bullets = new Bullet[RockBlasterConstant.ROCK_BLASTER_BULLETS];
      RockBlasterGameState.rocks = new Rock[RockBlasterConstant.ROCK_BLASTER_ROCKS];
      RockBlasterGameState.alive = true;
      RockBlasterGameState.points = 0;
    }
  }
}
