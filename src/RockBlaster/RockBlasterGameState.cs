/*
 * Static state shared by the Rock Blaster processor and renderer. alive defaults to false, so play
 * starts only once space is pressed.
 */
namespace Game.RockBlaster
{
  class RockBlasterGameState
  {
    public static bool alive;

    public static byte shipDirection = 0;
    public static int shipX = 40;
    public static int shipY = 20;
    /// <summary>
    /// These are the next pool slots to fill; the processor wraps them to 0 at the pool size.
    /// </summary>
    public static int lastBullet = 0;
    public static int lastRock = 0;
    public static int rockTicks = 0;
    public static int points = 0;

    public static Bullet[] bullets = new Bullet[RockBlasterConstant.ROCK_BLASTER_BULLETS];
    public static Rock[] rocks = new Rock[RockBlasterConstant.ROCK_BLASTER_ROCKS];
  }
}
