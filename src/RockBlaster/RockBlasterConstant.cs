/*
 * Fixed values for Rock Blaster: pool sizes for the bullet and rock ring buffers, rock size,
 * health and scoring rules, the play area's last column and row, the bullet cooldown and rock
 * speeds per update.
 */
namespace Game.RockBlaster
{
  class RockBlasterConstant
  {
    public const byte ROCK_BLASTER_BULLETS = 64;
    public const byte ROCK_BLASTER_BULLET_HORIZONTAL_TICKS = 40;
    public const byte ROCK_BLASTER_BULLET_VERTICAL_TICKS = 20;

    public const byte ROCK_BLASTER_ROCKS = 64;
    public const byte ROCK_BLASTER_SPAWN_RATE = 200;
    public const byte ROCK_BLASTER_BIG_ROCK_RADIUS = 6;
    public const byte ROCK_BLASTER_SMALL_ROCK_RADIUS = 3;
    public const byte ROCK_BLASTER_MINIMUM_HEALTH = 2;
    /// <summary>
    /// Passed to Random.Next as an exclusive upper bound, so spawned rocks get health 2 to 9.
    /// </summary>
    public const byte ROCK_BLASTER_MAXIMUM_HEALTH = 10;
    public const byte ROCK_BLASTER_BIG_ROCK_THRESHOLD = 5;
    public const byte ROCK_BLASTER_BIG_ROCK_POINTS = 100;
    public const byte ROCK_BLASTER_SMALL_ROCK_POINTS = 10;

    /// <summary>
    /// Coordinates run from 0 up to these values inclusive, so the area is 80 by 40 cells.
    /// </summary>
    public const byte ROCK_BLASTER_PLAY_AREA_WIDTH = 79;
    public const byte ROCK_BLASTER_PLAY_AREA_HEIGHT = 39;

    public const int ROCK_BLASTER_START_HIGH_SCORE = 1337;

    public const int BULLET_DELAY = 250;

    public const float IDLE_SPEED = 0.06f;
    public const float SHATTER_SPEED = 0.2f;
  }
}
