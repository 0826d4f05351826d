/*
 * Fixed values for the maze game: state codes held in MazeBaseGameState.state, entity type codes
 * matched against Entity3D.type, and timer intervals that the processor compares with the clock
 * value from ProgramUtil.GetMillis.
 */
namespace Game.MazeBase
{
  class MazeBaseConstant
  {
    /// <summary>
    /// MazeBaseProcessor.Process handles any state value other than 1, 2 or 3 as the menu, not only
    /// 0.
    /// </summary>
    public const byte STATE_MENU = 0;
    public const byte STATE_GAME = 1;
    public const byte STATE_WIN = 2;
    public const byte STATE_LOSE = 3;

    public const byte ENT_POINTS = 0;
    public const byte ENT_BADDY = 1;
    public const byte ENT_KEY = 2;

    public static readonly byte[] POINTS_PER_LEVEL = {4, 6, 8, 16, 1};

    public const byte MAP_X_MOD = 5;
    public const byte MAP_Z_MOD = 2;

    public const byte VIGNETTE_TIME = 25;

    public const byte FOG_OF_WAR_RANGE = 5;
    public const byte FOG_OF_WAR_FOV = 30;

    public const int MAP_DIG_ITERATIONS = 1000;
    public const int HALF_MAP_DIG_ITERATIONS = 500;

    public static short JEFFERIES_TUBE_CHANCE = 10;

    public const int BADDY_WALK_SPEED = 1;
    public const long ENTITY_THINK_TICK = 2000;
    public const long ENTITY_MOVE_TICK = 100;
    public const long BADDY_ATTACK_TICK = 1000;
    public const long PLAYER_ATTACK_TICK = 5;

    /// <summary>
    /// DOUBLE_FOV and HALF_FOV are written as literals, so changing FOV does not change them.
    /// </summary>
    public const double FOV = 60;
    public const double DOUBLE_FOV = 120;
    public const double HALF_FOV = 30;
    public const double HORIZONTAL_SCALE_3D = 108;
    public const double VERTICAL_SCALE_3D = 2;

    public static readonly short[] FLOOR_COLOURS = {1, 2, 4, 5, 6};
  }
}
