/*
 * Drives the story, event, transmission, captain's log, cutscene and action rules through their
 * processors and utilities, one tick at a time, against the static GameState and ProgramState.
 * Each test sets only the shared fields it needs, calls Process or a utility, and then checks the
 * fields that changed. Key presses go through the Press helper, so each key is visible to the
 * Process call that follows it. Every test restores the fields it touched in a finally block. Some
 * are put back to values saved at the start, others to fixed defaults, so later tests start from a
 * known state.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Hands one key press to the next tick, as the reading thread and Processor do.
        /// </summary>
        private static void Press(Input input, char character, ConsoleKey key, bool control = false)
        {
            // ConsoleKeyInfo takes the shift, alt and control flags in that order, so only control
            // can be set here and shift and alt are always false.
            input.Press(new ConsoleKeyInfo(character, key, false, false, control));
            // Input.Press only queues the key, and this Reset is what makes it readable, as
            // ScreenTests checks; without it no processor would see the key.
            input.Reset();
        }

        [Fact]
        public void StoryMovesOnOnlyOnceDockedAtTheHomeStation()
        {
            // Only these three fields are saved for restoring; storyPoint and viewingTransmission
            // go back to fixed zeros in finally instead.
            List<Transmission> transmissions = GameState.transmissions;
            byte perspective = GameState.perspective;
            int inSystem = GameState.inSystem;
            try
            {
                GameState.storyPoint = StoryConstant.LOOKING_FOR_STATION;
                GameState.transmissions = new List<Transmission>();
                GameState.doggos = false;
                GameState.inSystem = 0;
                GameState.perspective = Perspective.Overview;
                var story = new StoryProcessor();

                // The perspective is still Overview, so neither call can count as docking, and the
                // second call shows that a later tick adds nothing new.
                story.Process();
                story.Process();

                // The opening orders go out once, and the story waits for the docking.
                Assert.Equal(StoryConstant.LOOKING_FOR_STATION, GameState.storyPoint);
                // Assert.Single fails unless the list holds exactly one transmission, and returns
                // that one so its text can be compared.
                Assert.Equal(ProgramState.language.GetText("story0ACatto"), Assert.Single(GameState.transmissions).text);

                // A station in another system is not the home station.
                GameState.perspective = Perspective.Station;
                GameState.inSystem = 1;
                story.Process();
                Assert.Equal(StoryConstant.LOOKING_FOR_STATION, GameState.storyPoint);

                // Back in system 0 with the Station perspective still set, both conditions for
                // docking at home now hold on the same tick.
                GameState.inSystem = 0;
                story.Process();

                Assert.Equal(StoryConstant.HAVE_FOUND_STATION, GameState.storyPoint);
                // The new orders are appended after the opening message, so they sit at index 1.
                Assert.Equal(ProgramState.language.GetText("story0B"), GameState.transmissions[1].text);
                // viewingTransmission is expected to follow the newly sent message, which here is
                // index 1.
                Assert.Equal(1, GameState.viewingTransmission);
            }
            finally
            {
                // storyPoint was not saved at the start, so it is reset to 0 rather than restored.
                GameState.storyPoint = 0;
                GameState.transmissions = transmissions;
                GameState.perspective = perspective;
                GameState.inSystem = inSystem;
                GameState.viewingTransmission = 0;
            }
        }

        [Fact]
        public void MineOverDirtIsToldOnceAndMineOverOreMovesTheStoryOn()
        {
            // Only the list is saved; the story point and tile fields return to fixed values in
            // finally.
            List<Transmission> transmissions = GameState.transmissions;
            try
            {
                GameState.storyPoint = StoryConstant.HAVE_BOUGHT_STUFF;
                GameState.transmissions = new List<Transmission>();
                // One message is sent first so the dirt notice is expected at index 1 and the ore
                // notice at index 2.
                GameUtil.SendTransmission(0, ProgramState.language.GetText("story1"));
                GameState.transientAirTile = 105;
                GameState.transientGroundTile = 99;
                var story = new StoryProcessor();

                // Two ticks over the same dirt must add one notice, not two, which is why the
                // count below is 2.
                story.Process();
                story.Process();

                Assert.Equal(StoryConstant.HAVE_BOUGHT_STUFF, GameState.storyPoint);
                Assert.Equal(2, GameState.transmissions.Count);
                Assert.Equal(ProgramState.language.GetText("story2N"), GameState.transmissions[1].text);

                // Potanium ore.
                GameState.transientGroundTile = 3;
                // Only the ground tile changes, so the move to MINE_ON_MINERAL comes from the ore
                // alone.
                story.Process();

                Assert.Equal(StoryConstant.MINE_ON_MINERAL, GameState.storyPoint);
                Assert.Equal(ProgramState.language.GetText("story2"), GameState.transmissions[2].text);
            }
            finally
            {
                GameState.storyPoint = 0;
                GameState.transmissions = transmissions;
                GameState.transientAirTile = 0;
                GameState.transientGroundTile = 0;
                GameState.viewingTransmission = 0;
            }
        }

        [Fact]
        public void NewsBreaksOnceEverySixHundredTicks()
        {
            System[] systems = GameState.systems;
            int systemCount = GameState.systemCount;
            string headline = GameState.headline;
            try
            {
                // A planet of open soil, so a meteor always finds somewhere to land.
                var planet = new Entity("Rockball", 2, 0, 10, 0);
                // Every column down to GetEditableDepth is set to 99, so no cell is left for a
                // meteor to miss.
                for (int x = 0; x < planet.GetWidth(); x++)
                {
                    for (int z = 0; z < planet.GetEditableDepth(); z++)
                    {
                        planet.SetGroundRaw(x, z, 99);
                    }
                }
                // The single system holds only this planet, and systemCount is kept in step with
                // the array on the next line.
                GameState.systems = new[] { new System("Home", 0, 0, 0, 0) { entities = new[] { planet } } };
                GameState.systemCount = 1;
                GameState.headline = null;
                var events = new EventsProcessor();

                // 599 is one tick short of the 600-tick period, so no headline may appear yet.
                GameState.cosmosClock = 599;
                events.Process();
                Assert.Null(GameState.headline);

                // 600 is a whole multiple of the period, so this call is expected to break the
                // news and set headline.
                GameState.cosmosClock = 600;
                events.Process();
                Assert.NotNull(GameState.headline);

                // Clearing headline and calling Process again at once must not raise a second
                // headline within the same period.
                GameState.headline = null;
                events.Process();
                Assert.Null(GameState.headline);
            }
            finally
            {
                GameState.systems = systems;
                GameState.systemCount = systemCount;
                GameState.headline = headline;
                GameState.cosmosClock = 0;
                // ProgramState.message is shared by every test, so it is cleared as well.
                ProgramState.message = null;
            }
        }

        [Fact]
        public void TransmissionOpensIsReadBrowsedAndCloses()
        {
            System[] systems = GameState.systems;
            List<Transmission> transmissions = GameState.transmissions;
            try
            {
                GameState.systems = new[] { new System("Home", 0, 0, 0, 0) { entities = new Entity[0] } };
                GameState.inSystem = 0;
                GameState.transmissions = new List<Transmission>();
                // "older" lands at index 0 and "newer" at index 1, and opening the list is
                // expected to mark index 1 first.
                GameUtil.SendTransmission(0, "older");
                GameUtil.SendTransmission(0, "newer");
                var input = new Input();
                var overview = new OverviewProcessor(input, new Beeper());
                var transmissionsProcessor = new TransmissionsProcessor(input);

                // Both processors run on the same key in one tick: the overview processor opens
                // the list and the transmissions processor then marks the newest message seen.
                Press(input, 'r', ConsoleKey.R);
                overview.Process();
                transmissionsProcessor.Process();

                Assert.True(GameState.transmissionsOpen);
                Assert.True(GameState.transmissions[1].seen);
                Assert.False(GameState.transmissions[0].seen);

                // Control with the up arrow steps back from index 1 to index 0 and marks that
                // message seen.
                Press(input, '\0', ConsoleKey.UpArrow, true);
                transmissionsProcessor.Process();

                Assert.Equal(0, GameState.viewingTransmission);
                Assert.True(GameState.transmissions[0].seen);
                // transmissionStaticUpdate is expected to be set to a time later than now whenever
                // the viewed message changes.
                Assert.True(GameState.transmissionStaticUpdate > ProgramUtil.GetMillis());

                // Only the overview processor runs here; pressing r while the list is open closes
                // it.
                Press(input, 'r', ConsoleKey.R);
                overview.Process();

                Assert.False(GameState.transmissionsOpen);
            }
            finally
            {
                GameState.systems = systems;
                GameState.transmissions = transmissions;
                GameState.transmissionsOpen = false;
                GameState.viewingTransmission = 0;
                GameState.transmissionStaticUpdate = 0;
            }
        }

        [Fact]
        public void LogLineTypedAndCommittedIsKept()
        {
            string[] captainsLog = GameState.captainsLog;
            try
            {
                GameState.captainsLog = new string[16];
                Array.Fill(GameState.captainsLog, "");
                GameState.captainsLog[1] = "Day 2";
                GameState.captainsLogLine = 0;
                GameState.captainsLogOpen = true;
                // Typing must be on so the letters reach the log as characters instead of firing
                // key commands.
                ProgramState.typing = true;
                ProgramState.typedString = "";
                var input = new Input();
                var captainsLogProcessor = new CaptainsLogProcessor(input);

                foreach (char character in "Hi!")
                {
                    // ConsoleKey.NoName is passed because, while typing, the character rather than
                    // the key is what gets typed.
                    Press(input, character, ConsoleKey.NoName);
                    captainsLogProcessor.Process();
                }
                // Backspace drops the "!" from "Hi!", leaving "Hi".
                Press(input, '\0', ConsoleKey.Backspace);
                captainsLogProcessor.Process();
                Press(input, '\r', ConsoleKey.Enter);
                captainsLogProcessor.Process();

                Assert.Equal("Hi", GameState.captainsLog[0]);
                Assert.Equal(1, GameState.captainsLogLine);
                Assert.Equal("Day 2", ProgramState.typedString);
            }
            finally
            {
                GameState.captainsLog = captainsLog;
                GameState.captainsLogLine = 0;
                GameState.captainsLogOpen = false;
                ProgramState.typing = false;
                ProgramState.typedString = "";
            }
        }

        [Fact]
        public void SelfDestructCutsceneEndsBackInTheGame()
        {
            System[] systems = GameState.systems;
            CutsceneSlide[] cutsceneSlides = Resource.cutsceneSlides;
            byte mode = ProgramState.mode;
            try
            {
                GameState.systems = new[] { new System("Home", 0, 0, 0, 0) { entities = new Entity[0] } };
                // A single slide replaces the real ones, so the cutscene has exactly one step to
                // play.
                Resource.cutsceneSlides = new[] { new CutsceneSlide(0, "POW", "", "", 1) };
                var cutscene = new CutsceneProcessor(new Input());

                // SelfDestruct switches the mode to Cutscene straight away, before any processor
                // runs.
                GameUtil.SelfDestruct();
                Assert.Equal(GameMode.Cutscene, ProgramState.mode);

                // The one-frame slide ends on the first step, and the next tick hands back.
                cutscene.Process();
                Assert.Equal(GameMode.Cutscene, ProgramState.mode);
                // This call finds no slides left and is expected to return to Game, with the
                // player on a body and the self-destruct message set.
                cutscene.Process();

                Assert.Equal(GameMode.Game, ProgramState.mode);
                Assert.Equal(Location.Body, GameState.location);
                Assert.Equal(ProgramState.language.GetText("selfDestructed"), ProgramState.message);
            }
            finally
            {
                GameState.systems = systems;
                Resource.cutsceneSlides = cutsceneSlides;
                ProgramState.mode = mode;
                ProgramState.message = null;
                // The slide and frame counters go back to 0 so a later cutscene starts from its
                // first slide.
                GameState.cutsceneSlide = 0;
                GameState.cutsceneFrame = 0;
            }
        }

        [Fact]
        public void HailIsRefusedWhileCommunicationsAreDamaged()
        {
            try
            {
                // A fresh 6-by-2 crew array clears any crew left behind by other tests before one
                // member is added.
                GameState.crew = new byte[6, 2];
                GameUtil.AddCrew(1, 5);
                GameState.actionStations = true;
                // A fresh component array leaves communications undamaged, so the only change
                // between the two checks is the entry set below.
                GameState.shipComponents = new bool[4];

                Assert.True(ActionUtil.CanPerform(Constant.TOKEN_ACTION_HAIL));

                // Setting the COMMUNICATIONS entry to true marks that component damaged, and the
                // same hail is then refused.
                GameState.shipComponents[ComponentType.COMMUNICATIONS] = true;

                Assert.False(ActionUtil.CanPerform(Constant.TOKEN_ACTION_HAIL));
                // FlagCannotPerform is called right after the refused check and turns its reason
                // into ProgramState.warning.
                ActionUtil.FlagCannotPerform(new Beeper());
                Assert.Equal(ProgramState.language.GetText("damagedCommunications"), ProgramState.warning);
            }
            finally
            {
                // Crew and components go back to fresh empty arrays rather than to saved ones.
                GameState.crew = new byte[6, 2];
                GameState.actionStations = false;
                GameState.shipComponents = new bool[4];
                ProgramState.warning = null;
            }
        }

        [Fact]
        public void OnlyACommanderPilotsAcrossTheCosmos()
        {
            try
            {
                GameState.crew = new byte[6, 2];
                GameUtil.AddCrew(1, 2);

                // With this single crew member, action 2 is allowed and action 1 refused, and the
                // warning then names a missing qualification rather than damage.
                Assert.True(ActionUtil.CanPerform(2));
                Assert.False(ActionUtil.CanPerform(1));
                ActionUtil.FlagCannotPerform(new Beeper());
                Assert.Equal(ProgramState.language.GetText("warnNoQualification"), ProgramState.warning);
            }
            finally
            {
                GameState.crew = new byte[6, 2];
                ProgramState.warning = null;
            }
        }
    }
}
