/*
 * Draws the cargo bay screen: the scene, one animated crew sprite, a grid of 30 cargo slots read
 * from GameState.inventory and a self-destruct countdown, then the label and menus when
 * ProgramState.showUi is set. The crew animation is limited by the lastMovementTime field, so a
 * faster frame rate does not speed it up. GameState.cargoChoice (the selected slot) and
 * GameState.pickedUpCargo (the lifted slot) decide both how the grid is highlighted and which
 * control hints appear in the menus.
 */
using System;

namespace Game
{
    class CargoBayRenderer
    {
        /// <summary>
        /// Used only to roll whether the crew sprites change pose.
        /// </summary>
        private readonly Random random;

        /// <summary>
        /// Clock reading of the last animation roll, in ProgramUtil.GetMillis units; starting at 0
        /// lets the first roll happen once the clock reads 500 or more.
        /// </summary>
        private long lastMovementTime = 0;

        public CargoBayRenderer()
        {
            random = new Random();
        }

        public void Draw()
        {
            DrawCargoBay();
            if (ProgramState.showUi)
                DrawUi();
        }

        private void DrawCargoBay()
        {
            ImageDrawUtil.DrawScene(Resource.cargoBayScene, false);
            long currentMillis = ProgramUtil.GetMillis();
            // There is at most one roll per 500 ms. The odds of a pose change are 1 in 2 while the
            // destruction system is on and 1 in 10 otherwise, and the timer resets whether or not
            // the roll hits.
            if (currentMillis >= lastMovementTime + 500)
            {
                if (random.Next(GameState.destructionSystemOn ? 2 : 10) == 0) GameUtil.UpdateCrewFrames();
                lastMovementTime = currentMillis;
            }

            ImageDrawUtil.DrawCharacterFrame(GameState.crewFrames[0], 10, 20);
            // Slot i sits at column i % 5 and row i / 5, stepping 18 pixels across and 7 down from
            // (22, 18). Slot 7 is column 2, row 1, so its box runs from (58, 25) to (74, 31). A
            // slot counts as filled only when it has a non-zero item id in column 0 and a positive
            // count in column 1.
            for (int i = 0; i < 30; i++)
                if (GameState.inventory[i, 0] != 0 && GameState.inventory[i, 1] > 0)
                {
                    // A selected filled slot is boxed and its item is drawn at y offset 17, raised
                    // to 16 on flash frames or when it is the lifted cargo. Unselected items sit
                    // at 18, or 16 when lifted.
                    if (GameState.cargoChoice == i)
                    {
                        Graphics2D.DrawRoundedBox(8, 22 + i % 5 * 18, 18 + i / 5 * 7, 38 + i % 5 * 18, 24 + i / 5 * 7);
                        ImageDrawUtil.DrawImage(Resource.items[GameState.inventory[i, 0]], 22 + i % 5 * 18, (ProgramState.flash || GameState.pickedUpCargo == i ? 16 : 17) + i / 5 * 7);
                    }
                    else
                        ImageDrawUtil.DrawImage(Resource.items[GameState.inventory[i, 0]], 22 + i % 5 * 18, (GameState.pickedUpCargo == i ? 16 : 18) + i / 5 * 7);
                }
                else
                    if (GameState.cargoChoice == i) Graphics2D.DrawRoundedBox(8, 22 + i % 5 * 18, 18 + i / 5 * 7, 38 + i % 5 * 18, 24 + i / 5 * 7);

            // The badge appears only while destruction is on and the count is above zero: a colour
            // 4 box, a colour 0 box inside it, and the text right-aligned within.
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
            {
                Graphics2D.DrawRoundedBox(4, ProgramState.screenWidth - 22, 8, ProgramState.screenWidth - 10, 13);
                Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - 21, 9, ProgramState.screenWidth - 11, 12);
                Graphics2D.DrawRightText("T - " + GameState.destructionCountdown, ProgramState.screenWidth - 14, 10);
            }
        }

        private void DrawUi()
        {
            DrawCargoLabel();
            DrawContextControls();
            DrawGeneralControls();
            UiUtil.DrawTransmissions();
        }

        private void DrawCargoLabel()
        {
            // An empty selected slot shows the noCargo text; a filled one shows its tile name
            // followed by its count, such as "(x3)".
            string text = ProgramState.language.GetText("noCargo");
            if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
                text = ProgramState.language.GetTileName((byte)GameState.inventory[GameState.cargoChoice, 0]) + " (x" + GameState.inventory[GameState.cargoChoice, 1] + ")";
            // The button sits 6 pixels above the slot's box and is shifted left by half the text
            // length, so an 8-character label starts 4 columns left of the slot's x.
            Graphics2D.DrawButton(text, 9, 22 + GameState.cargoChoice % 5 * 18 - text.Length / 2, 12 + GameState.cargoChoice / 5 * 7, 3);
        }

        private void DrawContextControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 7, 19, ProgramState.screenHeight);
            // Beaming down needs all of the following: the DOWN action, a Body location, a current
            // entity of one of four surface types, not entity 0 of POOKA, none of the systems in
            // lintorianSystem, beeboopSystem or grogSystem, and a filled selected slot.
            if (ActionUtil.CanPerform(ControlId.DOWN) && GameState.location == Location.Body)
            {
                Entity entity = GameUtil.GetCurrentEntity();
                if (entity != null && (entity.type == EntityType.Moon || entity.type == EntityType.Rocks || entity.type == EntityType.GasGiant || entity.type == EntityType.Planet))
                    if (GameState.inSystem != SystemId.POOKA || GameState.inEntity != 0)
                        if (GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem)
                            if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
                            {
                                // The ground offset depends on entity size. Moons and planets
                                // move a further width to the right when flipSide is set.
                                int groundPosX;
                                int groundPosY;
                                // For a planet with bodyPosX 10 and flipSide set, the sample
                                // point's x is 10 + 128 + 128 = 266 and its y is bodyPosZ + 32.
                                switch (entity.type)
                                {
                                    case EntityType.Rocks:
                                        groundPosX = GameState.bodyPosX + 32;
                                        groundPosY = GameState.bodyPosZ + 16;
                                        break;
                                    case EntityType.Moon:
                                        groundPosX = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
                                        groundPosY = GameState.bodyPosZ + 16;
                                        break;
                                    case EntityType.GasGiant:
                                        groundPosX = GameState.bodyPosX + 64;
                                        groundPosY = GameState.bodyPosZ + 32;
                                        break;
                                    case EntityType.Planet:
                                        groundPosX = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
                                        groundPosY = GameState.bodyPosZ + 32;
                                        break;
                                    default:
                                        groundPosX = groundPosY = 0; // never used
                                        break;

                                }
                                // The fillYard hint (key f) is added only when the ground tile at
                                // the sample point equals 109. The beamDown line is drawn with no
                                // hotkey character.
                                if (entity.GetGround(groundPosX, groundPosY) == 109) Graphics2D.DrawText(ProgramState.language.GetText("fillYard"), 1, ProgramState.screenHeight - 6, 'f');

                                Graphics2D.DrawText(ProgramState.language.GetText("beamDown"), 1, ProgramState.screenHeight - 5);
                            }
            }

            // A pickedUpCargo of -1 means nothing is lifted. A filled slot then offers move (m);
            // otherwise it offers place (p), and jettison (j) needs a filled slot. An empty slot
            // still offers place while cargo is lifted.
            if (ActionUtil.CanPerform(ControlId.MOVE_CARGO))
            {
                if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
                {
                    if (GameState.pickedUpCargo == -1) Graphics2D.DrawText(ProgramState.language.GetText("moveCargo"), 1, ProgramState.screenHeight - 4, 'm');
                    else Graphics2D.DrawText(ProgramState.language.GetText("placeCargo"), 1, ProgramState.screenHeight - 4, 'p');
                    Graphics2D.DrawText(ProgramState.language.GetText("jettison"), 1, ProgramState.screenHeight - 3, 'j');
                }
                else if (GameState.pickedUpCargo > -1) Graphics2D.DrawText(ProgramState.language.GetText("placeCargo"), 1, ProgramState.screenHeight - 4, 'p');
            }
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
        }

        private void DrawGeneralControls()
        {
            // The cargo bay entry is left out because this is the current screen, leaving row
            // screenHeight - 3 blank. Overview hides during destruction, and transmissions gains a
            // ‼ suffix whenever flashTransmission is false.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 9, ProgramState.screenWidth, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 8, '`');
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : "‼"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, 'r');
            Graphics2D.DrawText(ProgramState.language.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'b');
            Graphics2D.DrawText(ProgramState.language.GetText("quarters"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'u');
            if (!GameState.destructionSystemOn) Graphics2D.DrawText(ProgramState.language.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');
        }
    }
}
