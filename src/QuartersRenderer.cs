/*
 * Draws the crew quarters, then the UI menus when showUi is set. It shows the space background for
 * the current system and entity, the quarters scene, up to six crew sprites at fixed spots and a
 * countdown badge. A positive first column in GameState.crew marks a slot as occupied, and
 * GameState.selectedCrewMember picks the highlighted slot. The crew animation uses a 500 ms
 * limited roll, timed by this renderer's own lastMovementTime.
 */
using System;

namespace Game
{
    class QuartersRenderer
    {
        private readonly Random random;

        private long lastMovementTime = 0;

        public QuartersRenderer()
        {
            random = new Random();
        }

        public void Draw()
        {
            SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
            DrawQuarters();
            if (ProgramState.showUi)
                DrawUi();
        }

        private void DrawQuarters()
        {
            ImageDrawUtil.DrawScene(Resource.quartersScene);
            long currentMillis = ProgramUtil.GetMillis();
            // There is one roll per 500 ms. The odds of a pose change are 1 in 2 during
            // destruction and 1 in 10 otherwise, and the timer resets whether or not the roll
            // hits.
            if (currentMillis >= lastMovementTime + 500)
            {
                if (random.Next(GameState.destructionSystemOn ? 2 : 10) == 0) GameUtil.UpdateCrewFrames();
                lastMovementTime = currentMillis;
            }

            for (int i = 0; i < 6; i++)
            {
                int characterPosX, characterPosY;
                // These are the fixed sprite origins for the six slots: slots 0 and 1 sit at y 53,
                // 4 and 5 at y 13, and 2 and 3 between them.
                switch (i)
                {
                    case 0:
                        characterPosX = 24;
                        characterPosY = 53;
                        break;
                    case 1:
                        characterPosX = 94;
                        characterPosY = 53;
                        break;
                    case 2:
                        characterPosX = 15;
                        characterPosY = 30;
                        break;
                    case 3:
                        characterPosX = 101;
                        characterPosY = 33;
                        break;
                    case 4:
                        characterPosX = 19;
                        characterPosY = 13;
                        break;
                    case 5:
                        characterPosX = 87;
                        characterPosY = 13;
                        break;
                    default:
                        characterPosX = characterPosY = 0; // never used
                        break;
                }
                // A selected occupied slot gets an action-colour box and a name button 4 pixels
                // above the sprite. A selected empty slot gets a neutral box on flash frames only,
                // so it blinks. The selected sprite is drawn one pixel higher on non-flash frames.
                if (GameState.selectedCrewMember == i)
                {
                    if (GameState.crew[GameState.selectedCrewMember, 0] > 0)
                    {
                        Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, characterPosX -1, characterPosY - 2, characterPosX + 7, characterPosY + 5);
                        Graphics2D.DrawButton(LanguageUtil.GetCrewName(GameState.crew[i, 0], GameState.crew[i, 1]), ProgramState.actionInterfaceColour, characterPosX - 1, characterPosY - 4);
                    }
                    else if (ProgramState.flash)
                        Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, characterPosX - 1, characterPosY - 2, characterPosX + 7, characterPosY + 5);
                    if (GameState.crew[i, 0] > 0)
                        ImageDrawUtil.DrawCharacterFrame(GameState.crewFrames[i], characterPosX, ProgramState.flash ? characterPosY : characterPosY - 1);
                }
                else if (GameState.crew[i, 0] > 0)
                    ImageDrawUtil.DrawCharacterFrame(GameState.crewFrames[i], characterPosX, characterPosY);
            }

            // The badge is drawn at fixed screen coordinates that do not follow the screen size.
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
            {
                Graphics2D.DrawRoundedBox(4, 54, 5, 66, 10);
                Graphics2D.DrawRoundedBox(0, 55, 6, 65, 9);
                Graphics2D.DrawRightText("T - " + GameState.destructionCountdown, 62, 7);
            }
        }

        private void DrawUi()
        {
            DrawContextControls();
            DrawGeneralControls();
            UiUtil.DrawTransmissions();
        }

        private void DrawContextControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 21, ProgramState.screenHeight);
            // Dismiss (key i) needs an occupied slot other than slot 0, so slot 0 is never offered
            // for dismissal.
            if (GameState.selectedCrewMember > 0 && GameState.crew[GameState.selectedCrewMember, 0] > 0)
                Graphics2D.DrawText(ProgramState.language.GetText("dismiss"), 1, ProgramState.screenHeight - 3, 'i');
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
        }

        /// <summary>
        /// The quarters entry is left out because this is the current screen, leaving row
        /// screenHeight - 5 blank. Overview hides during destruction.
        /// </summary>
        private void DrawGeneralControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 9, ProgramState.screenWidth, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 8, '`');
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : "‼"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, 'r');
            Graphics2D.DrawText(ProgramState.language.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'b');
            if (!GameState.destructionSystemOn) Graphics2D.DrawText(ProgramState.language.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
            Graphics2D.DrawText(ProgramState.language.GetText("cargoBay"), ProgramState.screenWidth- 15, ProgramState.screenHeight - 3, 'c');
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.screenWidth- 15, ProgramState.screenHeight - 2, 'e');
        }
    }
}
