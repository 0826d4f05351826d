/*
 * Draws the ready room, then the UI menus when showUi is set. It shows the space background, the
 * scene, and a shelf of 16 collectible slots in two rows. The slot in
 * GameState.lookingAtCollectible gets a blinking marker and a name button. Slot i stands for item
 * id i + 240 and counts as filled when that id is in GameState.collectibles. The first loop draws
 * owned items and records whether any exist. The second loop uses that flag to label empty slots
 * or, when nothing is owned, to place cobwebs on the shelf.
 */
namespace Game
{
    class ReadyroomRenderer
    {
        public void Draw()
        {
            SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
            DrawReadyroom();
            if (ProgramState.showUi)
                DrawUi();
        }

        private void DrawReadyroom()
        {
            bool anyCollectible = false;
            ImageDrawUtil.DrawScene(Resource.readyroomScene);
            // Slots 8 to 15 form the row at y 10 and slots 0 to 7 the row at y 19, with slots 10
            // pixels apart from x 40. The marker sits one row above the item and 5 pixels in: slot
            // 9 has its item at (50, 10) and its marker at (55, 9).
            for (byte i = 0; i < 16; i++)
            {
                if (GameState.lookingAtCollectible == i && ProgramState.flash && ProgramState.showUi)
                    if (i >= 8)
                        Graphics2D.DrawCharacter(1, '▼', 45 + (i - 8) * 10, 9);
                    else
                        Graphics2D.DrawCharacter(1, '▼', 45 + i * 10, 18);
                if (AttributeUtil.Contains(GameState.collectibles, (byte)(i + 240)))
                {
                    anyCollectible = true;
                    if (i >= 8)
                        ImageDrawUtil.DrawImage(Resource.items[i + 240], 40 + (i - 8) * 10, 10);
                    else
                        ImageDrawUtil.DrawImage(Resource.items[i + 240], 40 + i * 10, 19);
                    if (GameState.lookingAtCollectible == i && ProgramState.showUi)
                        Graphics2D.DrawButton(ProgramState.language.GetTileName((byte)(i + 240)), ProgramState.actionInterfaceColour, 40, 4);
                }
            }
            // This loop must come after the first because it reads anyCollectible. If anything is
            // owned, an empty looked-at slot reads noCollectible. If nothing is owned, slots where
            // i % 6 == 2 (2, 8 and 14) show a cobweb and the other slots are labelled dust.
            for (byte i = 0; i < 16; i++)
                if (anyCollectible)
                {
                    if (!AttributeUtil.Contains(GameState.collectibles, (byte)(i + 240)) && GameState.lookingAtCollectible == i && ProgramState.showUi)
                        Graphics2D.DrawButton(ProgramState.language.GetText("noCollectible"), ProgramState.actionInterfaceColour, 40, 4);
                }
                else
                {
                    if (i % 6 == 2)
                        if (i >= 8)
                            ImageDrawUtil.DrawImage(Resource.cobweb, 40 + (i - 8) * 10, 10);
                        else
                            ImageDrawUtil.DrawImage(Resource.cobweb, 40 + i * 10, 19);
                    if (GameState.lookingAtCollectible == i && ProgramState.showUi)
                        Graphics2D.DrawButton(ProgramState.language.GetText(i % 6 == 2 ? "cobweb" : "dust"), ProgramState.actionInterfaceColour, 40, 4);
                }
            // While the countdown runs, a small colour 4 box at (110, 35) blinks with flash.
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0 && ProgramState.flash)
                Graphics2D.DrawRoundedBox(4, 110, 35, 112, 37);
        }

        private void DrawUi()
        {
            DrawContextControls();
            DrawGeneralControls();
            DrawShelfControls();
            UiUtil.DrawTransmissions();
        }

        private void DrawContextControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 16, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
        }

        /// <summary>
        /// Lists every screen except this one, each with its hotkey; overview hides during
        /// destruction.
        /// </summary>
        private void DrawGeneralControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 9, ProgramState.screenWidth, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 8, '`');
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : "‼"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, 'r');
            Graphics2D.DrawText(ProgramState.language.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'b');
            Graphics2D.DrawText(ProgramState.language.GetText("quarters"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'u');
            if (!GameState.destructionSystemOn) Graphics2D.DrawText(ProgramState.language.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
            Graphics2D.DrawText(ProgramState.language.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');
        }

        /// <summary>
        /// A hint box for choosing a shelf slot, drawn in the action colour with no hotkey.
        /// </summary>
        private void DrawShelfControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 18, ProgramState.screenHeight - 3, 34, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("shelfSelect"), 19, ProgramState.screenHeight - 2);
        }
    }
}
