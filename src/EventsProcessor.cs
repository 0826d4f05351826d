using System;

namespace Game
{
    /// <summary>
    /// The cosmos's own news. Most headlines are set where the player's actions cause them; this
    /// one breaks news of its own every 600 cosmos ticks, about every ten minutes of play.
    /// </summary>
    class EventsProcessor
    {
        private readonly Random random = new Random();

        /// <summary>
        /// Process runs many times per cosmos tick, so the tick of the last news is kept to break
        /// it only once.
        /// </summary>
        private long lastEventClock;

        public void Process()
        {
            if (GameState.cosmosClock > 0 && GameState.cosmosClock % 600 == 0 && GameState.cosmosClock != lastEventClock)
            {
                lastEventClock = GameState.cosmosClock;
                switch (random.Next(3))
                {
                    case 0:
                        GameState.headline = ProgramState.language.GetText("eventTamper");
                        break;
                    case 1:
                        GameState.headline = ProgramState.language.GetText("eventGamble");
                        break;
                    default:
                        LandMeteor();
                        break;
                }
            }
        }

        /// <summary>
        /// A meteor (air tile 47) lands on a random spot of a random planet or moon. When the pick is anything else, or the spot is not open rock, soil or
        /// grass under clear air, nothing lands and no news is made.
        /// </summary>
        private void LandMeteor()
        {
            int systemIndex = random.Next(GameState.systemCount);
            System system = GameState.systems[systemIndex];
            if (system.entities.Length == 0)
            {
                return;
            }
            int entityIndex = random.Next(system.entities.Length);
            Entity entity = system.entities[entityIndex];
            if (entity != null && (entity.type == Constant.ENTITY_MOON || entity.type == Constant.ENTITY_PLANET))
            {
                int x = random.Next(entity.GetWidth());
                int z = random.Next(entity.GetEditableDepth());
                if (entity.GetGroundRaw(x, z) >= 98 && entity.GetGroundRaw(x, z) <= 100 && TileUtil.TileIsPassable(entity.GetAirRaw(x, z)))
                {
                    entity.SetAirRaw(x, z, 47);
                    GameState.headline = ProgramState.language.GetText("eventMeteor") + entity.name +
                                         ProgramState.language.GetText("eventIn") + system.name +
                                         ProgramState.language.GetText("eventSystem");
                    if (systemIndex == GameState.inSystem && entityIndex == GameState.inEntity)
                    {
                        ProgramUtil.SetMessage(ProgramState.language.GetText("meteorLanded"));
                    }
                }
            }
        }
    }
}
