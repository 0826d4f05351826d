/*
 * Draws the engineering screen, then the UI menus when showUi is set. It shows a centred panel
 * over the scene with the four ship components and their blinking damaged tags, the installed
 * add-ons, and the repair cost of the selected damaged component. The panel also holds the petroop
 * gauge with its upgrade and fuel-conversion options, and a countdown badge. Every position is an
 * offset from midScreenX and midScreenY, so the panel stays centred at any screen size.
 * GameState.componentChoice drives the arrow cursor, the repair cost list and the repair hint:
 * values below 4 pick components, and higher values step through the add-on rows.
 */
namespace Game
{
    class EngineeringRenderer
    {
        public void Draw()
        {
            DrawEngineering();
            if (ProgramState.showUi)
                DrawUi();
        }

        private void DrawEngineering()
        {
            ImageDrawUtil.DrawScene(Resource.engineeringScene);
            // The panel spans midScreenX - 20 to + 20 and midScreenY - 10 to + 19, and every later
            // line is placed inside it.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 20, ProgramState.midScreenY - 10, ProgramState.midScreenX + 20, ProgramState.midScreenY + 19);
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 9);
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY - 8, ProgramState.midScreenX + 19, ProgramState.midScreenY - 8);
            // The brackets frame ten rows, midScreenY - 6 to + 3, which cover the four component
            // rows and six add-on rows.
            for (short i = 0; i < 10; i++)
            {
                Graphics2D.DrawText("[", ProgramState.midScreenX - 19, ProgramState.midScreenY + i - 6);
                Graphics2D.DrawText("]", ProgramState.midScreenX + 18, ProgramState.midScreenY + i - 6);
            }
            Graphics2D.DrawText(ProgramState.language.GetText("shipComponents"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 7);
            Graphics2D.DrawText(ProgramState.language.GetText("cosmosDrive"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 6);
            Graphics2D.DrawText(ProgramState.language.GetText("systemDrive"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 5);
            Graphics2D.DrawText(ProgramState.language.GetText("communications"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 4);
            Graphics2D.DrawText(ProgramState.language.GetText("telepopper"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 3);
            // A true entry in shipComponents marks that part damaged, and the tag is drawn only on
            // flash frames, so it blinks. The tag starts at midScreenX + name length - 16: an
            // 11-letter name runs from - 17 to - 7 and the tag starts at - 5, leaving one blank
            // column.
            if (GameState.shipComponents[ComponentType.COSMOS_DRIVE]    && ProgramState.flash) Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), 4, ProgramState.midScreenX + ProgramState.language.GetText("cosmosDrive").Length - 16, ProgramState.midScreenY - 6);
            if (GameState.shipComponents[ComponentType.SYSTEM_DRIVE]    && ProgramState.flash) Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), 4, ProgramState.midScreenX + ProgramState.language.GetText("systemDrive").Length - 16, ProgramState.midScreenY - 5);
            if (GameState.shipComponents[ComponentType.COMMUNICATIONS] && ProgramState.flash) Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), 4, ProgramState.midScreenX + ProgramState.language.GetText("communications").Length - 16, ProgramState.midScreenY - 4);
            if (GameState.shipComponents[ComponentType.TELEPOPPER]      && ProgramState.flash) Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), 4, ProgramState.midScreenX + ProgramState.language.GetText("telepopper").Length - 16, ProgramState.midScreenY - 3);

            // The arrows sit on row componentChoice - 6. Choices 0 to 3 point at the component
            // rows, and choice 4 + n points at add-on n, whose row is n - 2.
            Graphics2D.DrawCharacter(4, '→', ProgramState.midScreenX - 20, ProgramState.midScreenY + GameState.componentChoice - 6);
            Graphics2D.DrawCharacter(4, '←', ProgramState.midScreenX + 19, ProgramState.midScreenY + GameState.componentChoice - 6);
            // Add-on i is drawn on row midScreenY + i - 2. A byte that matches none of the listed
            // AddonType values leaves its row blank.
            for (short i = 0; i < GameState.addons.Length; i++)
                switch (GameState.addons[i])
                {
                    case (byte)Constant.AddonType.Grabber:
                        Graphics2D.DrawText(ProgramState.language.GetText("grabberAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY + i - 2);
                        break;
                    case (byte)Constant.AddonType.WormHole:
                        Graphics2D.DrawText(ProgramState.language.GetText("wormHoleAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY + i - 2);
                        break;
                    case (byte)Constant.AddonType.Zoom:
                        Graphics2D.DrawText(ProgramState.language.GetText("zoomDriveAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY + i - 2);
                        break;
                    case (byte)Constant.AddonType.RadiationCompensator:
                        Graphics2D.DrawText(ProgramState.language.GetText("radiationCompensatorAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY + i - 2);
                        break;
                    case (byte)Constant.AddonType.FuelPump:
                        Graphics2D.DrawText(ProgramState.language.GetText("fuelPumpAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY + i - 2);
                        break;
                    case (byte)Constant.AddonType.ZippEngine:
                        Graphics2D.DrawText(ProgramState.language.GetText("zippEngineAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY + i - 2);
                        break;
                }
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY + 4, ProgramState.midScreenX + 19, ProgramState.midScreenY + 4);
            // The cost list appears only for a damaged component, which needs a choice below 4.
            // Each resource row reads name (owned/required), where owned comes from
            // InventoryUtil.GetAmount over GameState.inventory.
            if (GameState.componentChoice < 4 && GameState.shipComponents[GameState.componentChoice])
            {
                BuildTemplate template = Constant.REPAIR_MENU[GameState.componentChoice];
                Graphics2D.DrawText(ProgramState.language.GetText("repairCost"), ProgramState.midScreenX -19, ProgramState.midScreenY + 5, 'p');
                for (int i = 0; i < template.resources.GetLength(0); i++)
                    Graphics2D.DrawText(ProgramState.language.GetTileName(template.resources[i, 0]) + " (" + InventoryUtil.GetAmount(GameState.inventory, template.resources[i, 0]) + "/" + template.resources[i, 1] + ")",
                        ProgramState.midScreenX - 19, ProgramState.midScreenY + 6 + i);
            }
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY + 8, ProgramState.midScreenX + 19, ProgramState.midScreenY + 8);
            Graphics2D.DrawText(ProgramState.language.GetText("petroop"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 9);
            // The gauge box is two columns wide per point of maxPetroop, and petroop * 2 cells are
            // filled. With maxPetroop 10 and petroop 4, the box ends at midScreenX + 1, the cells
            // from - 19 to - 12 are filled, and the text "4/10" starts at midScreenX + 2.
            Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 19, ProgramState.midScreenY + 10, ProgramState.midScreenX + GameState.maxPetroop * 2 - 19, ProgramState.midScreenY + 13);
            for (short i = 0; i < GameState.petroop * 2; i++)
                Graphics2D.DrawCharacter(13, 0, '█', ProgramState.midScreenX + i - 19, ProgramState.midScreenY + 11);
            Graphics2D.DrawText(GameState.petroop + "/" + GameState.maxPetroop, ProgramState.midScreenX + GameState.maxPetroop * 2 - 18, ProgramState.midScreenY + 11);
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY + 13, ProgramState.midScreenX + 19, ProgramState.midScreenY + 13);
            // The upgrade offer is hidden once maxPetroop reaches 15.
            if (GameState.maxPetroop < 15 && ActionUtil.CanPerform(ControlId.UPGRADE_PETROOP))
            {
                // The offer also needs the UPGRADE_PETROOP action, and its hard plating cost is
                // listed on the row below.
                Graphics2D.DrawText(ProgramState.language.GetText("upgradePetroop"), ProgramState.midScreenX -19, ProgramState.midScreenY + 14, 'g');
                Graphics2D.DrawText("(" + ProgramState.language.GetTileName(Constant.TILE_HARD_PLATING) + " x" + Constant.PETROOP_UPGRADE_REQUIREMENT + ")", ProgramState.midScreenX - 18, ProgramState.midScreenY + 15);
            }
            // The traffic light shows whether conversion is on. The label has the f hotkey only
            // while CONVERT_FUEL_TO_PETROOP can be performed, and its text is the same either way.
            ImageDrawUtil.DrawTrafficLight(GameState.convertFuelToPetroop, ProgramState.midScreenX - 19, ProgramState.midScreenY + 16);
            if (ActionUtil.CanPerform(ControlId.CONVERT_FUEL_TO_PETROOP))
                Graphics2D.DrawText(ProgramState.language.GetText(GameState.convertFuelToPetroop ? "convertFuelOn" : "convertFuelOff"), ProgramState.midScreenX - 17, ProgramState.midScreenY + 16, 'f');
            else
                Graphics2D.DrawText(ProgramState.language.GetText(GameState.convertFuelToPetroop ? "convertFuelOn" : "convertFuelOff"), ProgramState.midScreenX - 17, ProgramState.midScreenY + 16);
            Graphics2D.DrawText("(" + ProgramState.language.GetTileName(Constant.TILE_FUEL) + " x" + Constant.FUEL_CONVERSION_AMOUNT + ")", ProgramState.midScreenX - 18, ProgramState.midScreenY + 17);

            // The countdown badge is centred at the top. On flash frames an extra colour 4 block
            // is drawn at the fixed point (92, 33).
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
            {
                Graphics2D.DrawRoundedBox(4, ProgramState.midScreenX - 5, 2, ProgramState.midScreenX + 5, 7);
                Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 4, 3, ProgramState.midScreenX + 4, 6);
                Graphics2D.DrawCentreText("T - " + GameState.destructionCountdown, ProgramState.midScreenX, 4);
                if (ProgramState.flash) Graphics2D.DrawCharacter(4, '█', 92, 33);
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
            // Repair (key p) uses the same damaged-component test as the cost list, plus the
            // REPAIR action; quit is shown in every case.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 5, 16, ProgramState.screenHeight);
            if (GameState.componentChoice < 4 && GameState.shipComponents[GameState.componentChoice] && ActionUtil.CanPerform(ControlId.REPAIR))
                Graphics2D.DrawText(ProgramState.language.GetText("repair"), 1, ProgramState.screenHeight - 4, 'p');
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
        }

        private void DrawGeneralControls()
        {
            // The engineering entry is left out because this is the current screen, leaving row
            // screenHeight - 2 blank. Overview hides during destruction, and transmissions gains ‼
            // when flashTransmission is false.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 9, ProgramState.screenWidth, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 8, '`');
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : "‼"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, 'r');
            Graphics2D.DrawText(ProgramState.language.GetText("bridge"), ProgramState.screenWidth- 15, ProgramState.screenHeight - 6, 'b');
            Graphics2D.DrawText(ProgramState.language.GetText("quarters"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'u');
            if (!GameState.destructionSystemOn) Graphics2D.DrawText(ProgramState.language.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
            Graphics2D.DrawText(ProgramState.language.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
        }
    }
}
