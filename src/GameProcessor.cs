/*
 * Runs one frame of the game and its timed simulation. Process first handles keys that save,
 * toggle the captain's log and switch display options, and runs the story and events processors.
 * It then runs one location processor and one perspective processor, chosen from GameState,
 * followed by transmissions, the captain's log and the timers. Each timer compares one shared
 * millisecond reading against its own last-update field, so work happens at fixed minimum spacing
 * whatever the frame rate. The tile simulation passes results between PickResource,
 * FindLocationToPlace and ProcessTile through shared GameState fields: pickedResource,
 * pickedTileResult, pickedFromX/Z and lastFilledX/Z.
 */
namespace Game {
  using global::System;

  class GameProcessor {
    /// <summary>
    /// Clock reading from when the last autosave started. It starts at zero, so the first autosave
    /// check compares the clock against the interval alone.
    /// </summary>
    private long lastAutosaveUpdate;
    /// <summary>
    /// Clock reading of the last transition step. Door movement advances at most once per 10 ms.
    /// </summary>
    private long lastTransitionUpdate;
    /// <summary>
    /// Clock reading of the last cosmos step. ProcessCosmos advances its countdown at most once per
    /// 50 ms.
    /// </summary>
    private long lastCosmosUpdate;
    private Beeper beeper;
    private Input input;
    private OverviewProcessor overviewProcessor;
    private BridgeProcessor bridgeProcessor;
    private CargoBayProcessor cargoBayProcessor;
    private EngineeringProcessor engineeringProcessor;
    private StationProcessor stationProcessor;
    private ReadyroomProcessor readyroomProcessor;
    private QuartersProcessor quartersProcessor;
    private CosmosProcessor cosmosProcessor;
    private SystemProcessor systemProcessor;
    private BodyProcessor bodyProcessor;
    private TransmissionsProcessor transmissionsProcessor;
    private CaptainsLogProcessor captainsLogProcessor;
    private StoryProcessor storyProcessor;
    private EventsProcessor eventsProcessor;
    /// <summary>
    /// One generator feeds gas drift, pollution and every resource pick, so all random tile
    /// outcomes in a frame come from one sequence.
    /// </summary>
    private Random random = new Random();
    
    // LIFECYCLE


    public GameProcessor(Input input, Beeper beeper) {
      // Every view and location processor gets the same input and beeper. Transmissions and
      // captain's log take only input, and story and events take neither.
      this.input = input;
      this.beeper = beeper;
      overviewProcessor = new OverviewProcessor(input, beeper);
      bridgeProcessor = new BridgeProcessor(input, beeper);
      cargoBayProcessor = new CargoBayProcessor(input, beeper);
      engineeringProcessor = new EngineeringProcessor(input, beeper);
      stationProcessor = new StationProcessor(input, beeper);
      readyroomProcessor = new ReadyroomProcessor(input, beeper);
      quartersProcessor = new QuartersProcessor(input, beeper);
      cosmosProcessor = new CosmosProcessor(input, beeper);
      systemProcessor = new SystemProcessor(input, beeper);
      bodyProcessor = new BodyProcessor(input, beeper);
      transmissionsProcessor = new TransmissionsProcessor(input);
      captainsLogProcessor = new CaptainsLogProcessor(input);
      storyProcessor = new StoryProcessor();
      eventsProcessor = new EventsProcessor();
    }


    // PROCESS

    
    public void Process() {
      // General input runs first. A save started here has already set ProgramState.mode to Load,
      // but the rest of this frame still runs. Timers run last, after all per-frame processing.
      ProcessGeneral();
      ProcessLocation();
      ProcessPerspective();
      transmissionsProcessor.Process();
      captainsLogProcessor.Process();
      ProcessTimers();
    }


    // INTERNAL
    
    private void ProcessLocation() {
      // The Cosmos case shares the default label, so any unlisted location value is processed as
      // cosmos.
      switch (GameState.location) {
        case Location.Cosmos:
        default:
          cosmosProcessor.Process();
          break;
        case Location.System:
          systemProcessor.Process();
          break;
        case Location.Body:
          bodyProcessor.Process();
          break;
      }
    }

    private void ProcessPerspective() {
      // Overview shares the default label, so an unlisted perspective falls back to the overview
      // processor.
      switch (GameState.perspective) {
        case Perspective.Overview:
        default:
          overviewProcessor.Process();
          break;
        case Perspective.Bridge:
          bridgeProcessor.Process();
          break;
        case Perspective.CargoBay:
          cargoBayProcessor.Process();
          break;
        case Perspective.Engineering:
          engineeringProcessor.Process();
          break;
        case Perspective.Station:
          stationProcessor.Process();
          break;
        case Perspective.Readyroom:
          readyroomProcessor.Process();
          break;
        case Perspective.Quarters:
          quartersProcessor.Process();
          break;
      }
    }

    private void ProcessGeneral() {
      // keyLock blocks only the save keys and the log toggle. Story, events and function keys
      // below run even while it is set.
      if (!ProgramState.keyLock) {
        // Escape or Q saves and then leaves for the menu. Save returns straight away and the
        // thread does the writing.
        if (input.escapeKey || input.qKey) {
          Save(GameMode.Menu);
        }
        // The grave key toggles the captain's log. When the log is open, typed text that starts
        // with "/" goes to the command parser and the log line keeps its old text. Any other text
        // replaces the current log line. When the log is closed, opening it closes transmissions
        // and copies the current line into the typing buffer for editing.
        if (input.gravKey) {
          if (GameState.captainsLogOpen) {
            if (ProgramState.typedString.StartsWith("/")) {
              ProgramUtil.ParseCommand(ProgramState.typedString);
            } else {
              GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
            }
          } else {
            GameState.transmissionsOpen = false;
            ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
          }
          // The flip comes after the branch, so the branch above tests the state from before the
          // key press. Typing mode always ends up matching whether the log is open.
          GameState.captainsLogOpen = !GameState.captainsLogOpen;
          ProgramState.typing = GameState.captainsLogOpen;
        }
      }
      storyProcessor.Process();
      eventsProcessor.Process();
      ProcessFunctionKeys();
    }

    private void ProcessFunctionKeys() {
      // Each function key flag toggles or steps once for each frame it is reported true.
      if (input.f1Key) {
        ProgramState.showDebug = !ProgramState.showDebug;
      }
      if (input.f3Key) {
        ProgramState.showUi = !ProgramState.showUi;
      }
      // detail3dLevel cycles through 0, 1 and 2. For example, from 2 it becomes 3, which is
      // greater than 2, so it wraps to 0.
      if (input.f4Key) {
        GameState.detail3dLevel += 1;
        if (GameState.detail3dLevel > 2) {
          GameState.detail3dLevel = 0;
        }
      }
      // F5 saves and returns to the game instead of the menu.
      if (input.f5Key) {
        Save(GameMode.Game);
      }
    }
    
    /// <summary>
    /// The argument is only stored as transitionToMode once the save thread has started. Escape and
    /// Q pass the menu, F5 passes the game.
    /// </summary>
    private void Save(byte transitionToMode) {
      // Loading mode, the title menu and a cleared cosmos highlight are set before the thread
      // starts.
      ProgramState.mode = GameMode.Load;
      ProgramState.menuMode = Constant.MENU_TITLE;
      GameState.highlightedCosmos = 0;
      // savingTick gets 15 on Windows and 40 elsewhere. ProcessAutosave sets the same values.
      ProgramState.savingTick = (short)(ProgramState.isWindows ? 15 : 40);
      ProgramUtil.SetMessage(null);
      WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
      WriteUtil.saveThread.Start();
      ProgramState.transitionToMode = transitionToMode;
    }

    private void ProcessTimers() {
      // One clock reading is shared by all timers, so each of them measures against the same
      // instant in this frame.
      long currentTime = ProgramUtil.GetMillis();
      ProcessAutosave(currentTime);
      // Transmissions have no timer of their own. They run on every frame from here.
      ProcessTransmissions();
      ProcessTransitions(currentTime);
      ProcessCosmos(currentTime);
      // The beeper field is passed in because ProcessDestructionTimer is public and takes its
      // beeper as an argument.
      ProcessDestructionTimer(beeper, currentTime);
    }
        
    private void ProcessCosmos(long currentTime) {
      // The heavy work runs only when cosmosTick is 0. It then resets to 20 and is decremented to
      // 19 at once. Nineteen more 50 ms steps bring it back to 0, so active tiles and the cosmos
      // update once per 20 steps, that is, at least 1000 ms apart.
      if (currentTime >= lastCosmosUpdate + 50) {
        if (GameState.cosmosTick == 0) {
          ProcessActiveTiles();
          GameUtil.ProcessCosmos();
          GameState.cosmosTick = 20;
        }
        GameState.cosmosTick--;
        lastCosmosUpdate = currentTime;
      }
    }
    
    /// <summary>
    /// Walks the active tile slots from 0 up to lastActiveTile. Slots whose SystemIndex is -1 are
    /// skipped. An entry whose entity is gone, or whose air tile is no longer active, is cleared
    /// through TileUtil.ClearActiveTile.
    /// </summary>
    private void ProcessActiveTiles() {
      int lastSystemIndex = -1;
      int lastEntityIndex = -1;
      // The flood fill reset counter is zeroed once per pass, not once per tile.
      GameState.floodFillResets = 0;
      for (int i = 0; i < GameState.lastActiveTile; i++) {
        // The cancel flag is cleared for each tile. The cancel coordinates are seeded with
        // whatever pickedFromX/Z the previous tile's PickResource left. Case 113 overwrites them
        // before its own search.
        GameState.cancelFlood = false;
        GameState.cancelFloodOnX = GameState.pickedFromX;
        GameState.cancelFloodOnZ = GameState.pickedFromZ;

        ActiveTile activeTile = GameState.activeTiles[i];
        
        if (activeTile.SystemIndex != -1) {
          System system = GameState.systems[activeTile.SystemIndex];
          Entity entity = system.entities[activeTile.EntityIndex];

          if (entity == null) {
            TileUtil.ClearActiveTile(i);
          } else {
            // ResetFloodFill is called only when the system and entity pair differs from the
            // previous slot's. Consecutive tiles on the same entity skip it.
            if (activeTile.SystemIndex != lastSystemIndex ||
                activeTile.EntityIndex != lastEntityIndex) {
              GameUtil.ResetFloodFill();
            }
            
            byte groundTile = entity.GetGroundRaw(activeTile.X, activeTile.Z);
            byte airTile = entity.GetAirRaw(activeTile.X, activeTile.Z);
            
            // Only air tiles that TileUtil reports as active are simulated. Any other tile is
            // dropped from the list.
            if (TileUtil.AirTileTypeIsActive(airTile)) {
              // The empty value is 15 on planets and 0 on other entities. systemLit is false for
              // Binary, Brown and BlackDwarf systems, and only case 110 reads it.
              ProcessTile(entity,
                          groundTile,
                          airTile,
                          activeTile.X,
                          activeTile.Z,
                          (byte) (entity.type == EntityType.Planet ? 15 : 0),
                          system.type != SystemType.Binary &&
                          system.type != SystemType.Brown &&
                          !(system.type == SystemType.BlackDwarf));
            } else {
              TileUtil.ClearActiveTile(i);
            }
          }
          
          // These are recorded after a null entity as well, so the next slot compares against this
          // pair.
          lastSystemIndex = activeTile.SystemIndex;
          lastEntityIndex = activeTile.EntityIndex;
        }
      }
      // activeTileTick steps once per pass, not once per tile, and cycles from 0 to 9. The "% 3 ==
      // 0" tests in ProcessTile therefore hold on ticks 0, 3, 6 and 9, which is four passes out of
      // every ten.
      GameState.activeTileTick++;
      if (GameState.activeTileTick > 9) {
        GameState.activeTileTick = 0;
      }
    }
    
    private void ProcessTile(
      Entity entity,
      byte groundTile,
      byte airTile,
      int x,
      int z,
      byte empty,
      bool systemLit
    ) {
      // Both are set to -1 so that the "> -1" tests after each FindLocationToPlace call mean
      // nothing was placed unless that call sets them.
      GameState.lastFilledX = -1;
      GameState.lastFilledZ = -1;
      // Raw reads and writes that run off the entity arrays become a warning naming the air tile,
      // not a crash. Writes made before the exception stay in place.
      try {
        switch(airTile) {
          // && binds tighter than ||, so each bounds test guards only its own neighbour read. If
          // any orthogonal neighbour's air is 17, the tile turns into 103, rating 1 drops by 25
          // and a headline is set. Otherwise the tile places 97 at a spot found for 192 when it is
          // next to ground 100 or 101 or air 94 or 122, or on every third tick.
          case 121: {
            if (x > 0 && entity.GetAirRaw(x - 1, z) == 17 ||
                x < entity.GetWidth() - 1 && entity.GetAirRaw(x + 1, z) == 17 ||
                z > 0 && entity.GetAirRaw(x, z - 1) == 17 ||
                z < entity.GetEditableDepth() - 1 && entity.GetAirRaw(x, z + 1) == 17
            ) {
              entity.SetAirRaw(x, z, 103);
              GameUtil.ModifyEntityRating(entity, 1, -25);
              GameState.headline = ProgramState.language.GetText("eventPollution") + entity.name;
            } else {
              bool growing = false;
              if (TileUtil.TileIsAdjacentToGround(entity, x, z, 101) ||
                  TileUtil.TileIsAdjacentToGround(entity, x, z, 100) ||
                  TileUtil.TileIsAdjacentToAir(entity, x, z, 94) ||
                  TileUtil.TileIsAdjacentToAir(entity, x, z, 122) ||
                  GameState.activeTileTick % 3 == 0
              ) {
                growing = true;
              }
              if (growing) {
                GameUtil.FindLocationToPlace(entity, x, z, 192);
                if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                  entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, 97);
                }
              }
            }
            break;
          }
          // Growth happens by default. Being next to ground 101 or air 17 limits it to ticks
          // divisible by 3. Nothing grows in an unlit system.
          case 110: {
            bool growing = true;
            if (TileUtil.TileIsAdjacentToGround(entity, x, z, 101) ||
                TileUtil.TileIsAdjacentToAir(entity, x, z, 17)
            ) {
              if (GameState.activeTileTick % 3 != 0) {
                growing = false;
              }
            }
            if (systemLit && growing) {
              GameUtil.FindLocationToPlace(entity, x, z, 196);
              if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, 127);
              }
            }
            break;
          }
          // PickResource looks for value 1 beside the tile. The air at the picked position is then
          // emptied, even when the 1 was found in the ground layer, and 127 is placed nearby.
          case 111: {
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedResource > -1 &&
                !TileUtil.TileIsPassable( (byte) GameState.pickedResource)
            ) {
              entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, empty);
              GameUtil.FindLocationToPlace(entity, x, z, 196);
              if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, 127);
              }
            }
            break;
          }
          // Short-circuit order matters. UseResource for 127 is attempted only after the 97 call
          // returns true, and nothing is placed unless both return true. The output goes where
          // FindLocationToPlace finds room for 109.
          case 105:
          case 106: {
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedResource > -1 &&
                !TileUtil.TileIsPassable( (byte) GameState.pickedResource) &&
                TileUtil.UseResource(entity, x, z, 97, empty) &&
                TileUtil.UseResource(entity, x, z, 127, empty)
            ) {
              GameState.suppliedMineFlag = true;
              GameUtil.FindLocationToPlace(entity, x, z, 109);
              if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                GameUtil.ModifyEntityRating(entity, 2, 1);
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
                // On these two cases only the gas path of case 106 sets pickedTileResult, to the
                // empty value, so the sampled 204 tile is cleared.
                if (GameState.pickedTileResult > -1) {
                  entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, (byte) GameState.pickedTileResult);
                }
              }
            }
            break;
          }
          case 107: {
            // These are reset first because TileIsNearby writes them only on a match. A second
            // input tile is cleared only when PickResource found one.
            GameState.pickedFromX2 = GameState.pickedFromZ2 = -1;
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedResource > -1 &&
                !TileUtil.TileIsPassable( (byte) GameState.pickedResource) &&
                TileUtil.UseResource(entity, x, z, 97, empty) &&
                TileUtil.UseResource(entity, x, z, 127, empty)
            ) {
              GameState.suppliedRefineryFlag = true;
              GameUtil.FindLocationToPlace(entity, x, z, 109);
              if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                GameUtil.ModifyEntityRating(entity, 2, 2);
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
                if (GameState.pickedTileResult > -1) {
                  entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, empty);
                  if (GameState.pickedFromX2 > -1 && GameState.pickedFromZ2 > -1) {
                    entity.SetAirRaw(GameState.pickedFromX2, GameState.pickedFromZ2, empty);
                  }
                }
                // Pollution is rolled only after output was placed, so each refined unit can
                // change one nearby air tile.
                GeneratePollution(entity, x, z);
              }
            }
            break;
          }
          // This case works like 107, but it sets no supply flag and causes no pollution. Only the
          // sampled input tile is emptied.
          case 108: {
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedResource > -1 &&
                !TileUtil.TileIsPassable( (byte) GameState.pickedResource) &&
                TileUtil.UseResource(entity, x, z, 97, empty) &&
                TileUtil.UseResource(entity, x, z, 127, empty)
            ) {
              GameUtil.FindLocationToPlace(entity, x, z, 109);
              if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                GameUtil.ModifyEntityRating(entity, 2, 2);
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
                if (GameState.pickedTileResult > -1) {
                  entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, empty);
                }
              }
            }
            break;
          }
          case 205: {
            // Roughly once in a hundred updates, the tile tries to put 204 into the air of one
            // random orthogonal neighbour. The neighbour must be passable.
            if (random.Next(100) == 0) {
              int offsetX;
              int offsetZ;
              int mode = random.Next(4);
              switch (mode) {
                case 0:
                  offsetX = 0;
                  offsetZ = -1;
                  break;
                case 1:
                  offsetX = -1;
                  offsetZ = 0;
                  break;
                case 2:
                  offsetX = 0;
                  offsetZ = 1;
                  break;
                default:
                  offsetX = 1;
                  offsetZ = 0;
                  break;
              }
              if (TileUtil.TileIsPassable(entity.GetAir(x + offsetX, z + offsetZ))) {
                entity.SetAir(x + offsetX, z + offsetZ, 204);
              }
            }
            break;
          }
          case 204: {
            bool dissipate = false;
            // Gas over ground 100, 101, 192 or 196 replaces it with 98 on moons, 99 on planets
            // and the empty value elsewhere. Over ground 205 the gas disappears.
            switch(groundTile) {
              case 100:
              case 101:
              case 192:
              case 196:
                switch(entity.type) {
                  case EntityType.Moon:
                    entity.SetGroundRaw(x, z, 98);
                    break;
                  case EntityType.Planet:
                    entity.SetGroundRaw(x, z, 99);
                    break;
                  default:
                    entity.SetGroundRaw(x, z, empty);
                    break;
                }
                break;
              case 205:
                dissipate = true;
                break;
            }
            
            if (dissipate) {
              entity.SetAirRaw(x, z, empty);
            } else {
              // A random value from 0 to 3 picks the direction: 0 is up, 1 is right, 2 is down and
              // 3 is left. The gas moves only when the target is inside the editable area, has
              // non-zero ground and passable air. Otherwise it stays this round.
              switch(random.Next(4)) {
                case 0:
                  // UP
                  if (z > 0) {
                    if (entity.GetGroundRaw(x, z - 1) != 0 &&
                        TileUtil.TileIsPassable(entity.GetAirRaw(x, z - 1))) {
                      entity.SetAirRaw(x, z, empty);
                      entity.SetAirRaw(x, z - 1, airTile);
                    }
                  }
                  break;
                case 2:
                  // DOWN
                  if (z < entity.GetEditableDepth() - 1) {
                    if (entity.GetGroundRaw(x, z + 1) != 0 &&
                        TileUtil.TileIsPassable(entity.GetAirRaw(x, z + 1))) {
                      entity.SetAirRaw(x, z, empty);
                      entity.SetAirRaw(x, z + 1, airTile);
                    }
                  }
                  break;
                case 1:
                  // RIGHT
                  if (x < entity.GetWidth() - 1) {
                    if (entity.GetGroundRaw(x + 1, z) != 0 &&
                        TileUtil.TileIsPassable(entity.GetAirRaw(x + 1, z))) {
                      entity.SetAirRaw(x, z, empty);
                      entity.SetAirRaw(x + 1, z, airTile);
                    }
                  }
                  break;
                default:
                  // LEFT
                  if (x > 0) {
                    if (entity.GetGroundRaw(x - 1, z) != 0 &&
                        TileUtil.TileIsPassable(entity.GetAirRaw(x - 1, z))) {
                      entity.SetAirRaw(x, z, empty);
                      entity.SetAirRaw(x - 1, z, airTile);
                    }
                  }
                  break;
              }
            }
            break;
          }
          case 112: {
            // The centre of the 3x3 sample is 112 itself, which is outside both accepted ranges,
            // so this tile never clears itself.
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedTileResult > -1 &&
                TileUtil.UseResource(entity, x, z, 127, empty)
            ) {
              entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, empty);
            }
            break;
          }
          case 124: {
            // Only air 40 in the 3x3 around the tile qualifies. Clearing it costs a 127 and raises
            // rating 0 by 5.
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedTileResult > -1 &&
                TileUtil.UseResource(entity, x, z, 127, empty)
            ) {
              GameUtil.ModifyEntityRating(entity, 0, 5);
              entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, empty);
            }
            break;
          }
          case 213: {
            // No input is consumed. About one update in twenty yields 142, placed near the spot
            // two rows above (z - 2).
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedResource > -1) {
              GameUtil.FindLocationToPlace(entity, x, z - 2, 109);
              if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
              }
            }
            break;
          }
          case 113: {
            // The cancel coordinates point at the source tile before the search. The move happens
            // only if cancelFlood is still false afterwards and a spot was found.
            PickResource(entity, groundTile, airTile, x, z);
            if (GameState.pickedResource > -1 &&
                TileUtil.UseResource(entity, x, z, 127, empty)
            ) {
              GameState.cancelFloodOnX = GameState.pickedFromX;
              GameState.cancelFloodOnZ = GameState.pickedFromZ;
              GameUtil.FindLocationToPlace(entity, x, z, 109);
              if (!GameState.cancelFlood &&
                  GameState.lastFilledX > -1 &&
                  GameState.lastFilledZ > -1) {
                entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
                entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, empty);
              }
            }
            break;
          }
          case 217: {
            // The flag is only set here. The tile stays in the active list and sets it again on
            // every pass.
            entity.hasChargedEnergyFunnel = true;
            break;
          }
        }
      } catch (IndexOutOfRangeException exception) {
        ProgramUtil.SetWarning(
          "Something's going wrong processing " + ProgramState.language.GetTileName(airTile)
        );
      }
    }
    
    /// <summary>
    /// Next(-2, 3) gives offsets from -2 to 2, so one tile in the 5x5 around (x, z) is tested. Air
    /// 15 turns to 17 and rating 1 drops by 2. Air 17 turns back to 15, and rating 1 rises by 2
    /// only while ratingTourism is positive. Any other value is left alone.
    /// </summary>
    private void GeneratePollution(Entity entity, int x, int z) {
      int mx = x + random.Next(-2, 3);
      int mz = z + random.Next(-2, 3);
      if (entity.GetAir(mx, mz) == 15) {
        entity.SetAir(mx, mz, 17);
        GameUtil.ModifyEntityRating(entity, 1, -2);
      } else if (entity.GetAir(mx, mz) == 17) {
        entity.SetAir(mx, mz, 15);
        if (entity.ratingTourism > 0) {
          GameUtil.ModifyEntityRating(entity, 1, 2);
        }
      }
    }
    
    /// <summary>
    /// Writes its results into GameState. pickedResource and pickedTileResult are -1 when nothing
    /// was picked. pickedFromX/Z are not reset, so they keep old values on the paths that do not
    /// set them. The 105 path, the 213 path and the successful 106 extraction are among these.
    /// Callers there do not read them, because pickedTileResult stays -1.
    /// </summary>
    private void PickResource(Entity entity, byte groundTile, byte airTile, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;

      switch (airTile) {
        case 111: {
          // The neighbours are checked left, right, z - 1, then z + 1, and the first match wins.
          if (entity.GetGround(x - 1, z) == 1 ||
              entity.GetAir(x - 1, z) == 1
          ) {
            GameState.pickedFromX = x - 1;
            GameState.pickedFromZ = z;
            GameState.pickedResource = 1;
          } else if (entity.GetGround(x + 1, z) == 1 ||
                     entity.GetAir(x + 1, z) == 1
          ) {
            GameState.pickedFromX = x + 1;
            GameState.pickedFromZ = z;
            GameState.pickedResource = 1;
          } else if (entity.GetGround(x, z - 1) == 1 ||
                     entity.GetAir(x, z - 1) == 1
          ) {
            GameState.pickedFromX = x;
            GameState.pickedFromZ = z - 1;
            GameState.pickedResource = 1;
          } else if (entity.GetGround(x, z + 1) == 1 ||
                     entity.GetAir(x, z + 1) == 1
          ) {
            GameState.pickedFromX = x;
            GameState.pickedFromZ = z + 1;
            GameState.pickedResource = 1;
          }
          break;
        }
        case 105: {
          // One roll in ten succeeds on minable ground, and one in a hundred of those gives 144.
          // The chance of 144 is therefore 1 in 1000 per update, and the rest yield the ground
          // value itself.
          if (TileUtil.TileIsMinable(groundTile) && random.Next(10) == 0) {
            if (random.Next(100) == 0) {
              GameState.pickedResource = 144;
            } else {
              GameState.pickedResource = groundTile;
            }
          }
          break;
        }
        case 106: {
          // A successful roll yields 129 one time in a hundred. Otherwise the ground value is
          // returned, with 1, 11, 15 and 16 mapped to 32, 42, 46 and 142. A failed roll, or
          // non-extractable ground, instead samples a random tile within ±2. If that tile's air is
          // 204, the gas is taken as 128 and its tile is set to be emptied.
          if (TileUtil.TileIsExtractable(groundTile) && random.Next(10) == 0) {
            if (random.Next(100) == 0) {
              GameState.pickedResource = 129;
            } else {
              GameState.pickedResource = groundTile;
              switch (groundTile) {
                case 1:
                  GameState.pickedResource = 32;
                  break;
                case 11:
                  GameState.pickedResource = 42;
                  break;
                case 15:
                  GameState.pickedResource = 46;
                  break;
                case 16:
                  GameState.pickedResource = 142;
                  break;
              }
            }
          } else {
            // Next(5) - 2 spans -2 to 2. For example, a roll of 4 gives x + 2.
            GameState.pickedFromX = x + random.Next(5) - 2;
            GameState.pickedFromZ = z + random.Next(5) - 2;
            if (entity.GetAir(GameState.pickedFromX,
                              GameState.pickedFromZ) == 204
            ) {
              GameState.pickedTileResult = (short) (entity.type == EntityType.Planet ? 15 : 0);
              GameState.pickedResource = 128;
            }
          }
          break;
        }
        case 107: {
          // Each mapped air value gets pickedTileResult 255, which ProcessTile only tests against
          // -1. Unmapped values give pickedResource 0, which passes the "> -1" test, so whether
          // anything happens then depends on TileIsPassable(0).
          GameState.pickedFromX = x + random.Next(5) - 2;
          GameState.pickedFromZ = z + random.Next(5) - 2;
          switch(entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ)) {
            case 2:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 33;
              break;
            case 3:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 34;
              break;
            case 4:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 35;
              break;
            case 5:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 36;
              break;
            case 6:
              GameState.pickedTileResult = 255;
              // The search is centred on the processing tile (x, z), not on the sampled one. A hit
              // is stored in pickedFromX2/Z2 and is emptied along with the sampled tile.
              if (TileIsNearby(entity, x, z, 2)) {
                GameState.pickedResource = 65;
              } else {
                GameState.pickedResource = 37;
              }
              break;
            case 7:
              GameState.pickedTileResult = 255;
              if (TileIsNearby(entity, x, z, 12)) {
                GameState.pickedResource = 64;
              } else {
                GameState.pickedResource = 38;
              }
              break;
            case 8:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 39;
              break;
            case 9:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 40;
              break;
            case 10:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 41;
              break;
            case 12:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 43;
              break;
            case 13:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 44;
              break;
            case 14:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 45;
              break;
            default:
              GameState.pickedResource = 0;
              break;
          }
          break;
        }
        case 108: {
          // The sample covers ±2, as in 107. Values 34 and 65 both map to 130, and unmapped values
          // give 0, as in case 107.
          GameState.pickedFromX = x + random.Next(5) - 2;
          GameState.pickedFromZ = z + random.Next(5) - 2;
          switch(entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ)) {
            case 33:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 129;
              break;
            case 34:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 130;
              break;
            case 35:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 131;
              break;
            case 36:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 132;
              break;
            case 37:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 133;
              break;
            case 38:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 134;
              break;
            case 39:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 135;
              break;
            case 40:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 136;
              break;
            case 41:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 137;
              break;
            case 43:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 139;
              break;
            case 44:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 140;
              break;
            case 45:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 141;
              break;
            case 64:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 143;
              break;
            case 65:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 130;
              break;
            case 32:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 128;
              break;
            case 42:
              GameState.pickedTileResult = 255;
              GameState.pickedResource = 138;
              break;
            default:
              GameState.pickedResource = 0;
              break;
          }
          break;
        }
        case 112: {
          // The offset from Next(3) - 1 spans -1 to 1, a 3x3 window that includes the tile itself.
          GameState.pickedFromX = x + random.Next(3) - 1;
          GameState.pickedFromZ = z + random.Next(3) - 1;
          byte tile = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
          if (tile < 32 || (tile > 127 && tile < 192)) {
            GameState.pickedTileResult = tile;
          }
          break;
        }
        case 124: {
          GameState.pickedFromX = x + random.Next(3) - 1;
          GameState.pickedFromZ = z + random.Next(3) - 1;
          byte tile = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
          if (tile == 40) {
            GameState.pickedTileResult = tile;
          }
          break;
        }
        case 213: {
          if (random.Next(20) == 0) {
            GameState.pickedResource = 142;
          }
          break;
        }
        case 113: {
          // Next(5) - 3 spans -3 to 1, so the window is not centred on the tile. A roll of 0 gives
          // x - 3 and a roll of 4 gives x + 1. The sampled air must equal the ground value under
          // the processor and lie in one of the two ranges.
          GameState.pickedFromX = x + random.Next(5) - 3;
          GameState.pickedFromZ = z + random.Next(5) - 3;
          byte tile = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
          if (tile == groundTile) {
            if (tile < 32 || (tile > 127 && tile < 192)) {
              GameState.pickedResource = tile;
            }
          }
          break;
        }
      }
    }
    
    /// <summary>
    /// Scans the 5x5 square, centre included, with x in the outer loop. It stops at the first match
    /// and records its position in pickedFromX2/Z2 as a side effect.
    /// </summary>
    private bool TileIsNearby(Entity entity, int x, int z, byte tile) {
      for (int nearX = x - 2; nearX <= x + 2; nearX++) {
        for (int nearZ = z - 2; nearZ <= z + 2; nearZ++) {
          if (entity.GetAir(nearX, nearZ) == tile) {
            GameState.pickedFromX2 = nearX;
            GameState.pickedFromZ2 = nearZ;
            return true;
          }
        }
      }
      return false;
    }
    
    private void ProcessAutosave(long currentTime) {
      // Intervals of 10000 ms or less turn autosave off. Unlike Save, this leaves the mode, the
      // menu and transitionToMode untouched.
      if (ProgramState.autosaveInterval > 10000 &&
          currentTime >= lastAutosaveUpdate + ProgramState.autosaveInterval
      ) {
        ProgramState.savingTick = (short)(ProgramState.isWindows ? 15 : 40);
        WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
        WriteUtil.saveThread.Start();
        // The timestamp records when the save started, so the next interval is measured from that
        // start.
        lastAutosaveUpdate = currentTime;
      }
    }

    private void ProcessTransmissions() {
      Transmission transmission = GameUtil.GetCurrentTransmission();
      if (transmission != null &&
          !transmission.seen
      ) {
        // An unseen current transmission makes the flag follow ProgramState.flash. In every other
        // case it stays true.
        GameState.flashTransmission = ProgramState.flash;
      } else {
        GameState.flashTransmission = true;
      }
    }

    private void ProcessTransitions(long currentTime) {
      // Stage 1 moves transitionDoor up by 1 per step of at least 10 ms. When it reaches
      // midScreenY, the sought location and perspective take effect and stage 2 moves it back to
      // 0. If midScreenY is 300, each half takes 300 steps, at least 3 s. Other stages do nothing
      // except update the timestamp.
      if (currentTime >= lastTransitionUpdate + 10) {
        switch (ProgramState.transitionStage) {
          case 1: {
            ProgramState.transitionDoor += 1;
            if (ProgramState.transitionDoor >= ProgramState.midScreenY) {
              ProgramState.transitionStage = 2;
              // The switch happens at the midpoint, between the two halves of the transition.
              GameUtil.SetLocation(GameState.seekingLocation);
              GameState.perspective = GameState.seekingPerspective;
            }
            break;
          }
          case 2: {
            ProgramState.transitionDoor -= 1;
            if (ProgramState.transitionDoor <= 0) {
              ProgramState.transitionStage = 0;
              ProgramState.transitionDoor = 0;
            }
            break;
          }
        }
        lastTransitionUpdate = currentTime;
      }
    }
    
    public void ProcessDestructionTimer(Beeper beeper, long currentTime) {
      // Once per second while the countdown is positive, the beeper sounds. Counts above 5 use
      // 262. Counts 5 and 4 use 294, 3 uses 330, 2 uses 349 and 1 uses 392. The count then drops,
      // and reaching 0 calls SelfDestruct.
      if (currentTime >= GameState.lastCountdownTime + 1000) {
        if (GameState.destructionCountdown > 0) {
          if (GameState.destructionCountdown <= 5) {
            switch (GameState.destructionCountdown) {
            case 1:
              beeper.Beep(392, 50);
              break;
            case 2:
              beeper.Beep(349, 50);
              break;
            case 3:
              beeper.Beep(330, 50);
              break;
            case 4:
            default:
              beeper.Beep(294, 50);
              break;
            }
          } else {
            beeper.Beep(262, 50);
          }
          GameState.destructionCountdown--;
          if (GameState.destructionCountdown <= 0) {
            GameUtil.SelfDestruct();
          }
        }
        // The timestamp advances even when no countdown runs, so a countdown that has just been
        // set gives its first beep within a second.
        GameState.lastCountdownTime = currentTime;
      }
    }
  }
}
