/*
 * Numbers the story progress stages from 0 to 12 with no gaps, with INTRO_COMPLETE at 6 between
 * the two groups. As C# consts, the values are copied into the code that uses them at compile
 * time, so renumbering needs those callers to be rebuilt.
 */
namespace Game
{
    class StoryConstant
    {
        public const int LOOKING_FOR_STATION = 0;
        public const int HAVE_FOUND_STATION = 1;
        public const int HAVE_BOUGHT_STUFF = 2;
        public const int MINE_ON_MINERAL = 3;
        public const int MINE_POWERED = 4;
        public const int REFINERY_BUILT = 5;

        public const int INTRO_COMPLETE = 6;

        public const int LOOKING_FOR_PIRATE_STATION = 7;
        public const int LOOKING_FOR_GROG = 8;
        public const int DISCOVERED_GROG_ENERGY_FUNNELS = 9;
        public const int DEALING_WITH_GROG = 10;
        public const int GROG_A_DESTROYED = 11;
        public const int GROG_B_DESTROYED = 12;

    }
}
