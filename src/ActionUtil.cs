namespace Game
{
    /// <summary>
    /// Whether the ship can do an action now, by the crew functions the database lists: ranks run
    /// from 1, commander, to 5, ensign, and a higher rank can do what a lower one can. Commanders
    /// pilot across the cosmos, lieutenant commanders within systems and lieutenants over bodies.
    /// On the bridge, at action stations only, lieutenant commanders can do every action,
    /// lieutenants the limited ones and crewmen and ensigns the basic ones. Engineers build,
    /// remove, repair and upgrade. Hailing and jamming also need the communications array, and
    /// beaming in or out the telepopper. Damaged drives only slow the ship, and a damaged
    /// telepopper on a body or in the cargo bay is refused by the caller with its own warning, so
    /// neither is checked here.
    /// </summary>
    class ActionUtil
    {
        /// <summary>
        /// The text key of the reason the last CanPerform refused, shown by FlagCannotPerform.
        /// </summary>
        private static string refusal = "warnNoQualification";

        /// <summary>
        /// The ids are 1, 2 and 3 for piloting across the cosmos, within a system and over a body,
        /// then the Constant.ACTION_* and Constant.TOKEN_ACTION_* values. Any other action, such as
        /// beaming cargo or mining, only needs someone aboard, and the commander in slot 0 can
        /// never be dismissed.
        /// </summary>
        public static bool CanPerform(int action)
        {
            switch (action)
            {
                case 1:
                    return HasCrew(true, 1, 1);
                case 2:
                    return HasCrew(true, 1, 2);
                case 3:
                    return HasCrew(true, 1, 3);
                case Constant.ACTION_BUILD:
                case Constant.ACTION_REMOVE:
                case Constant.ACTION_REPAIR:
                case Constant.ACTION_CONTROLS:
                    return HasCrew(true, 7, 7);
                case Constant.TOKEN_ACTION_HAIL:
                case Constant.TOKEN_ACTION_JAM:
                    return HasCrew(GameState.actionStations, 1, 5) && IsWorking(ComponentType.COMMUNICATIONS, "damagedCommunications");
                case Constant.TOKEN_ACTION_SCAN:
                case Constant.TOKEN_ACTION_FUTONS:
                    return HasCrew(GameState.actionStations, 1, 5);
                case Constant.TOKEN_ACTION_BEAM_IN:
                case Constant.TOKEN_ACTION_BEAM_OUT:
                    return HasCrew(GameState.actionStations, 1, 3) && IsWorking(ComponentType.TELEPOPPER, "damagedTelepopper");
                case Constant.TOKEN_ACTION_BACK_AWAY:
                case Constant.TOKEN_ACTION_EVADE:
                case Constant.TOKEN_ACTION_PARKING:
                    return HasCrew(GameState.actionStations, 1, 3);
                case Constant.TOKEN_ACTION_RAM:
                case Constant.TOKEN_ACTION_ZAP:
                case Constant.TOKEN_ACTION_DESTROY:
                    return HasCrew(GameState.actionStations, 1, 2);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Called straight after CanPerform refused, so the warning gives that refusal's reason.
        /// </summary>
        public static void FlagCannotPerform(Beeper beeper)
        {
            beeper.BeepError();
            ProgramUtil.SetWarning(ProgramState.language.GetText(refusal));
        }

        /// <summary>
        /// True when the crew are at their posts and one of them holds a position from first to
        /// last (LanguageUtil.GetCrewName's numbering).
        /// </summary>
        private static bool HasCrew(bool atPosts, byte first, byte last)
        {
            for (int i = 0; i < GameState.crew.GetLength(0) && atPosts; i++)
            {
                if (GameState.crew[i, 0] > 0 && GameState.crew[i, 1] >= first && GameState.crew[i, 1] <= last)
                {
                    return true;
                }
            }
            refusal = "warnNoQualification";
            return false;
        }

        private static bool IsWorking(byte component, string damagedTextKey)
        {
            if (GameState.shipComponents[component])
            {
                refusal = damagedTextKey;
                return false;
            }
            return true;
        }
    }
}
