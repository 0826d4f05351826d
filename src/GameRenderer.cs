/*
 * Builds one frame of the in-game screen by calling renderers in a fixed order. The perspective
 * selects one room renderer; the overview perspective and any unlisted value instead draw a map
 * renderer chosen by location, then the overview layer. Next come the transmissions and captain's
 * log panels when their flags are set, then the transition doors, then an autosave notice while
 * the save task runs. A debug readout is drawn last when enabled.
 */
using System.Threading.Tasks;

namespace Game
{
    class GameRenderer
    {
        /// <summary>
        /// Each renderer is created once in the constructor and reused on every Draw call.
        /// </summary>
        private OverviewRenderer overviewRenderer;
        private BridgeRenderer bridgeRenderer;
        private CargoBayRenderer cargoBayRenderer;
        private EngineeringRenderer engineeringRenderer;
        private StationRenderer stationRenderer;
        private ReadyroomRenderer readyroomRenderer;
        private QuartersRenderer quartersRenderer;
        private CosmosRenderer cosmosRenderer;
        private SystemRenderer systemRenderer;
        private BodyRenderer bodyRenderer;
        private TransmissionsRenderer transmissionsRenderer;
        private CaptainsLogRenderer captainsLogRenderer;

        public GameRenderer()
        {
            this.overviewRenderer = new OverviewRenderer();
            this.bridgeRenderer = new BridgeRenderer();
            this.cargoBayRenderer = new CargoBayRenderer();
            this.engineeringRenderer = new EngineeringRenderer();
            this.stationRenderer = new StationRenderer();
            this.readyroomRenderer = new ReadyroomRenderer();
            this.quartersRenderer = new QuartersRenderer();
            this.cosmosRenderer = new CosmosRenderer();
            this.systemRenderer = new SystemRenderer();
            this.bodyRenderer = new BodyRenderer();
            this.transmissionsRenderer = new TransmissionsRenderer();
            this.captainsLogRenderer = new CaptainsLogRenderer();
        }

        public void Draw()
        {
            switch (GameState.perspective)
            {
                // System
                case Perspective.Bridge:
                    {
                        this.bridgeRenderer.Draw();
                        break;
                    }
                case Perspective.CargoBay:
                    {
                        this.cargoBayRenderer.Draw();
                        break;
                    }
                case Perspective.Engineering:
                    {
                        this.engineeringRenderer.Draw();
                        break;
                    }
                case Perspective.Station:
                    {
                        this.stationRenderer.Draw();
                        break;
                    }
                case Perspective.Readyroom:
                    {
                        this.readyroomRenderer.Draw();
                        break;
                    }
                case Perspective.Quarters:
                    {
                        this.quartersRenderer.Draw();
                        break;
                    }

                // Overview
                case Perspective.Overview:
                // Overview, and any perspective value not listed above, draws the map for the
                // current location and then the overview layer.
                default:
                    {
                        switch (GameState.location)
                        {
                            case Location.System:
                                {
                                    this.systemRenderer.Draw();
                                    break;
                                }
                            case Location.Body:
                                {
                                    this.bodyRenderer.Draw();
                                    break;
                                }
                            case Location.Cosmos:
                            // Cosmos and any unrecognised location both use the cosmos map.
                            default:
                                {
                                    this.cosmosRenderer.Draw();
                                    break;
                                }
                        }
                        // Called after the location map, so it is drawn after the map on every
                        // overview frame.
                        this.overviewRenderer.Draw();                        
                        break;
                    }
            }

            // The two panels have separate flags, so both can be open; the captain's log is always
            // drawn after transmissions.
            if (GameState.transmissionsOpen == true)
            {
                this.transmissionsRenderer.Draw();
            }

            if (GameState.captainsLogOpen == true)
            {
                this.captainsLogRenderer.Draw();
            }
            
            // Any nonzero stage draws both door halves. A larger transitionDoor moves the top half
            // down and the bottom half up by the same amount; e.g. with midScreenY 20 and
            // transitionDoor 5, the top image starts at row -15 and the bottom one at screenHeight
            // - 5.
            if (ProgramState.transitionStage != 0)
            {
                ImageDrawUtil.DrawImage(Resource.transitionDoorTop, 0, ProgramState.transitionDoor - ProgramState.midScreenY);
                ImageDrawUtil.DrawImage(Resource.transitionDoorBottom, 0, ProgramState.screenHeight - ProgramState.transitionDoor);
            }

            // The null check covers the time before any save task exists; the notice appears only
            // while the task's status is Running, not while it waits to start.
            if (WriteUtil.saveThread != null && WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                Graphics2D.DrawButton(ProgramState.language.GetText("autosaving"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 5, 1, 2);
            }
            
            if (ProgramState.showDebug == true)
            {
                DrawDebug();
            }
        }

        /// <summary>
        /// Writes diagnostic values on rows 0 to 17 inside a box at the top-left; Draw calls it
        /// last.
        /// </summary>
        private void DrawDebug()
        {
            Graphics2D.DrawBox(0, 0, 0, 30, 18);
            Graphics2D.DrawText("v0.96", 0, 0);
            Graphics2D.DrawText("Cosmos position: " + GameState.cosmosPosX + "," + GameState.cosmosPosZ, 0, 1);
            Graphics2D.DrawText("System: " + GameState.inSystem, 0, 2);
            Graphics2D.DrawText("System position: " + GameState.systemPosX + "," + GameState.systemPosZ, 0, 3);
            Graphics2D.DrawText("Entity: " + GameState.inEntity, 0, 4);
            Graphics2D.DrawText("Entity position: " + GameState.bodyPosX + "," + GameState.bodyPosZ, 0, 5);
            Graphics2D.DrawText("Camera position: " + GameState.camPosX + "," + GameState.camPosZ, 0, 6);
            Graphics2D.DrawText("Tile: " + GameState.transientGroundTile + "," + GameState.transientAirTile, 0, 7);
            Graphics2D.DrawText("Transient position: " + GameState.transientPlayerTileX + "," + GameState.transientPlayerTileZ, 0, 8);
            Graphics2D.DrawText("Player3D: " + GameState.player3dX + "," + GameState.player3dZ, 0, 9);
            // Direction and detail level are first mapped to text keys and then looked up in the
            // language table, so they appear translated.
            Graphics2D.DrawText("Direction3D: " + ProgramState.language.GetText(ProgramUtil.GetDirectionName(GameState.player3dDirection)), 0, 10);
            Graphics2D.DrawText("Camera3D: " + GameState.camera3dX + "," + GameState.camera3dY + "," + GameState.camera3dZ, 0, 11);
            Graphics2D.DrawText("Angle3D: " + GameState.camera3dAngleX + "," + GameState.camera3dAngleY, 0, 12);
            Graphics2D.DrawText("Detail3D: " + ProgramState.language.GetText(ProgramUtil.GetDetail3dName(GameState.detail3dLevel)), 0, 13);
            // 8192 is the number of active-tile slots.
            Graphics2D.DrawText("ActiveTileIndex: " + GameState.lastActiveTile + "/" + 8192, 0, 14);
            Graphics2D.DrawText("FloodFillResets: " + GameState.floodFillResets, 0, 15);
            Graphics2D.DrawText("FuelConversionTicks: " + GameState.fuelConversionTicks, 0, 16);
            Graphics2D.DrawText("StoryPoint: " + GameState.storyPoint, 0, 17);
        }
    }
}
