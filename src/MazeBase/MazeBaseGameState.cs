/*
 * Static fields shared by the maze processor and other code. state holds one of the
 * MazeBaseConstant STATE_ values, and GeometryUtil.CalculateGeometry fills geometry when a game
 * starts.
 */
namespace Game.MazeBase
{
  class MazeBaseGameState
  {
    public static bool attacking;

    public static byte state;
    public static byte direction;
    public static byte swordPosition;
    public static byte playerFrame;

    public static short vignetteColour;
    public static short vignetteTicks;

    public static int level;
    public static int points;
    public static int health;
    public static int keys;
    public static int camAngle;
    public static int tileCount;

    public static Map3D geometry;
  }
}
