namespace Game
{
    /// <summary>
    /// Moves the story through its opening stages, LOOKING_FOR_STATION to INTRO_COMPLETE. Each
    /// stage moves on once the player has done what the last homeworld transmission asked, and
    /// the transmission for the next stage is sent at the same time. The stages after
    /// INTRO_COMPLETE are moved on by the processors where they happen.
    /// </summary>
    class StoryProcessor
    {
        public void Process()
        {
            switch (GameState.storyPoint)
            {
                case StoryConstant.LOOKING_FOR_STATION:
                    // A new game starts with no transmissions, so the opening orders go out on the
                    // first tick and never again.
                    if (GameState.transmissions.Count == 0)
                    {
                        Send(GameState.doggos ? "story0ADoggo" : "story0ACatto");
                    }
                    // Docked at a station in the home system, system 0.
                    if (GameState.perspective == Perspective.Station && GameState.inSystem == 0)
                    {
                        Advance("story0B");
                    }
                    break;
                case StoryConstant.HAVE_FOUND_STATION:
                    // The shopping list of story0B: fluff, crayons, ird bars, stiff fibres, juice.
                    if (InventoryUtil.GetAmount(GameState.inventory, 129) >= 4 &&
                        InventoryUtil.GetAmount(GameState.inventory, 133) >= 4 &&
                        InventoryUtil.GetAmount(GameState.inventory, 38) >= 3 &&
                        InventoryUtil.GetAmount(GameState.inventory, 143) >= 1 &&
                        InventoryUtil.GetAmount(GameState.inventory, 128) >= 1)
                    {
                        Advance("story1");
                    }
                    break;
                case StoryConstant.HAVE_BOUGHT_STUFF:
                    // The ship hovers over a mine. Over ground a mine cannot work, which only an
                    // unlimited build allows, the stage stays and the player is told, unless that
                    // is already the latest transmission.
                    if (GameState.transientAirTile == 105)
                    {
                        if (TileUtil.TileIsMinable(GameState.transientGroundTile))
                        {
                            Advance("story2");
                        }
                        else if (!GameState.transmissions[GameState.transmissions.Count - 1].text.Equals(ProgramState.language.GetText("story2N")))
                        {
                            Send("story2N");
                        }
                    }
                    break;
                case StoryConstant.MINE_ON_MINERAL:
                    // Set by GameProcessor when a mine is fed life forms and power.
                    if (GameState.suppliedMineFlag)
                    {
                        Advance("story3");
                    }
                    break;
                case StoryConstant.MINE_POWERED:
                    if (GameState.transientAirTile == 107)
                    {
                        Advance("story4");
                    }
                    break;
                case StoryConstant.REFINERY_BUILT:
                    if (GameState.suppliedRefineryFlag)
                    {
                        Advance("story5");
                    }
                    break;
            }
        }

        private static void Advance(string textKey)
        {
            GameState.storyPoint++;
            Send(textKey);
        }

        /// <summary>
        /// Story transmissions come from the homeworld, shown with the player's own species.
        /// </summary>
        private static void Send(string textKey)
        {
            GameUtil.SendTransmission(GameState.doggos ? (byte)27 : (byte)0, ProgramState.language.GetText(textKey));
        }
    }
}
