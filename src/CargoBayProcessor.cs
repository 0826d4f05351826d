/*
 * Reads one frame of keyboard input for the cargo bay view and applies it to the shared static
 * GameState and ProgramState. While the ship is at a body, Process works out the beam site tile
 * for that body and stores the ground, reflection and air tiles found there. On Enter, Space or F
 * it then beams the selected cargo onto that site, or floods it across a yard. Unless typing or a
 * key lock is active, it also handles room changes and the cargo grid: moving the selection,
 * holding and swapping slots, and jettisoning. The inventory is indexed by slot, with [slot, 0] as
 * tile type and [slot, 1] as count.
 */
namespace Game {
  class CargoBayProcessor {
    private Beeper beeper;
    private Input input;

    public CargoBayProcessor(Input input, Beeper beeper) {
      this.input = input;
      this.beeper = beeper;
    }

    public void Process() {
      // Beaming only applies while the ship is at a body; room changes and grid
      // keys are handled whatever the location.
      if (GameState.location == Location.Body) {
        ProcessInteractingWithBody();
      }

      // The typing and key lock checks stop room and grid keys here. Beaming keys are gated again
      // inside ProcessInteractingWithBody, where the tile readout is still refreshed.
      if (!ProgramState.typing && !ProgramState.keyLock) {
        ProcessPerspectiveControls();
        ProcessGeneralControls();
      }
    }

    /// <summary>
    /// Runs the four body types through one flow: find the beam site tile, refresh the readout,
    /// then dispatch the beam keys. Both beam actions need ACTION_TELEPOP, and a refusal is
    /// reported through ActionUtil.FlagCannotPerform.
    /// </summary>
    private void ProcessInteractingWithBody() {
      Entity entity = GameUtil.GetCurrentEntity();
      // Only these four body types have a tile grid to beam onto; any other entity, or none,
      // skips beaming entirely.
      if (GameState.location == Location.Body && entity != null && (entity.type == Constant.ENTITY_ROCKS || entity.type == Constant.ENTITY_MOON || entity.type == Constant.ENTITY_PLANET || entity.type == Constant.ENTITY_GAS_GIANT)) {
        int playerTileX, playerTileZ;
        switch (entity.type) {
          default:
            playerTileX = playerTileZ = 0;
            break;
          case Constant.ENTITY_GAS_GIANT:
            // The beam site is a fixed offset from the body's view origin, e.g. bodyPosX 10 on a
            // gas giant gives tile X 74.
            playerTileX = GameState.bodyPosX + 64;
            playerTileZ = GameState.bodyPosZ + 32;
            break;
          case Constant.ENTITY_ROCKS:
            playerTileX = GameState.bodyPosX + 32;
            playerTileZ = GameState.bodyPosZ + 16;
            break;
          case Constant.ENTITY_MOON:
            // flipSide shifts the site by a second offset, so moons and planets have two
            // beam sites, one per side.
            playerTileX = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
            playerTileZ = GameState.bodyPosZ + 16;
            break;
          case Constant.ENTITY_PLANET:
            // Example: bodyPosX 10 with flipSide set gives tile X 10 + 128 + 128 = 266; without
            // flipSide it is 138.
            playerTileX = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
            playerTileZ = GameState.bodyPosZ + 32;
            break;
        }

        // This runs before the key checks, so the readout under the beam site stays current even
        // while typing.
        UpdateGroundAndAir(entity, playerTileX, playerTileZ);

        if (!ProgramState.typing && !ProgramState.keyLock) {
          // Enter and Space take priority, so F is ignored in a frame where either of them is also
          // down.
          if (input.enterKey || input.spaceKey) {
            if (ActionUtil.CanPerform(Constant.ACTION_TELEPOP)) {
              BeamDown(entity, playerTileX, playerTileZ);
            } else {
              ActionUtil.FlagCannotPerform(beeper);
            }
          } else if (input.fKey) {
            if (ActionUtil.CanPerform(Constant.ACTION_TELEPOP)) {
              FillYard(entity, playerTileX, playerTileZ);
            } else {
              ActionUtil.FlagCannotPerform(beeper);
            }
          }
        }
      }
    }

    private void ProcessPerspectiveControls() {
      if (input.bKey) {
        // Every room change drops a held slot, so a pending swap never carries over to another
        // view.
        GameState.pickedUpCargo = -1;
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_BRIDGE);
      } else if (input.eKey) {
        GameState.pickedUpCargo = -1;
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_ENGINEERING);
      } else if (input.uKey) {
        GameState.pickedUpCargo = -1;
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_QUARTERS);
      } else if (input.vKey || input.cKey) {
        GameState.pickedUpCargo = -1;
        if (!GameState.destructionSystemOn) {
          GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_MAP);
        }
      }
    }

    private void ProcessGeneralControls() {
      if (input.rKey) {
        GameUtil.ToggleTransmissions();
      } else if (input.upKey || input.wKey) {
        beeper.BeepAcknowledge();
        if (GameState.cargoChoice < 5) {
          GameState.cargoChoice += 25;
        } else {
          GameState.cargoChoice -= 5;
        }
      } else if (input.downKey || input.sKey) {
        beeper.BeepAcknowledge();
        if (GameState.cargoChoice >= 25) {
          GameState.cargoChoice -= 25;
        } else {
          GameState.cargoChoice += 5;
        }
      } else if (input.leftKey || input.aKey) {
        beeper.BeepAcknowledge();
        if (GameState.cargoChoice % 5 == 0) {
          GameState.cargoChoice += 4;
        } else {
          GameState.cargoChoice -= 1;
        }
      } else if (input.rightKey || input.dKey) {
        beeper.BeepAcknowledge();
        if (GameState.cargoChoice % 5 == 4) {
          GameState.cargoChoice -= 4;
        } else {
          GameState.cargoChoice += 1;
        }
      } else if (input.mKey || input.pKey) {
        if (GameState.pickedUpCargo == -1) {
          beeper.BeepMessage();
          GameState.pickedUpCargo = GameState.cargoChoice;
        } else {
          beeper.BeepAcknowledge();
          InventoryUtil.Swap(GameState.inventory, GameState.pickedUpCargo, GameState.cargoChoice);
          GameState.pickedUpCargo = -1;
        }
      } else if (input.jKey) {
        // Jettisoning also drops any held slot, whether or not the action is allowed.
        GameState.pickedUpCargo = -1;
        if (ActionUtil.CanPerform(Constant.ACTION_JETTISON)) {
          Jettison(GameUtil.GetCurrentEntity());
        } else {
          ActionUtil.FlagCannotPerform(beeper);
        }
      }
    }

    /// <summary>
    /// Checks run in a set order: a damaged telepopper, then being in a system or entity, then a
    /// non-empty selected slot, then what the site holds. If inSystem and inEntity are both 0,
    /// nothing happens and no sound plays.
    /// </summary>
    private void BeamDown(Entity entity, int x, int z) {
      // A true entry in shipComponents marks that component as damaged;
      // EngineeringProcessor.Repair sets it back to false.
      if (GameState.shipComponents[ComponentType.TELEPOPPER]) {
        beeper.BeepError();
        ProgramUtil.SetWarning(ProgramState.language.GetText("damagedTelepopper"));
      } else if (GameState.inSystem != 0 || GameState.inEntity != 0) {
        if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0) {
          // Life forms can only go into a dwelling. It becomes an occupied dwelling and raises
          // the entity rating.
          if (GameState.inventory[GameState.cargoChoice, 0] == Constant.TILE_LIFE_FORMS && entity.GetAirRaw(x, z) == Constant.TILE_DWELLING) {
            beeper.BeepAcknowledge();

            byte tile = (byte)GameState.inventory[GameState.cargoChoice, 0];
            // Repeated beams of the same tile build a running count, so three ore beams in a row
            // report 1, 2 and 3. A different tile starts again at 1.
            if (ProgramState.lastMessageResource == tile) {
              ProgramState.messageQuantity++;
            } else {
              ProgramState.lastMessageResource = 0;
              ProgramState.messageQuantity = 1;
            }
            ProgramState.lastMessageResource = tile;

            ProgramUtil.SetMessage(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(tile), ProgramState.messageQuantity));
            GameUtil.ModifyEntityRating(entity, 1, 25);
            entity.SetAirRaw(x, z, Constant.TILE_OCCUPIED_DWELLING);
            InventoryUtil.Take(GameState.inventory, tile);

            // The colony headline is set only when science, tourism and production are all 0 at
            // this point, after the rating change above. Its wording depends on doggos and ends
            // with the entity name.
            if (entity.ratingScience == 0 && entity.ratingTourism == 0 && entity.ratingProduction == 0) {
              GameState.headline = ProgramState.language.GetText(GameState.doggos ? "eventColonyDoggo" : "eventColonyCatto") + entity.name;
            }
          } else if (entity.GetAirRaw(x, z) == Constant.TILE_PICKER || entity.GetAirRaw(x, z) == Constant.TILE_PICKER_OFF) {
            beeper.BeepAcknowledge();

            byte tile = (byte)GameState.inventory[GameState.cargoChoice, 0];
            if (ProgramState.lastMessageResource == tile) {
              ProgramState.messageQuantity++;
            } else {
              ProgramState.lastMessageResource = 0;
              ProgramState.messageQuantity = 1;
            }
            ProgramState.lastMessageResource = tile;

            ProgramUtil.SetMessage(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(tile), ProgramState.messageQuantity));
            entity.SetGroundRaw(x, z, tile);
            InventoryUtil.Take(GameState.inventory, tile);
          } else {
            // The acknowledge beep plays before the passability check, so a blocked site gives an
            // acknowledge beep and then an error beep.
            beeper.BeepAcknowledge();

            if (TileUtil.TileIsPassable(entity.GetAirRaw(x, z))) {
              byte tile = (byte)GameState.inventory[GameState.cargoChoice, 0];
              if (ProgramState.lastMessageResource == tile) {
                ProgramState.messageQuantity++;
              } else {
                ProgramState.lastMessageResource = 0;
                ProgramState.messageQuantity = 1;
              }
              ProgramState.lastMessageResource = tile;

              ProgramUtil.SetMessage(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(tile), ProgramState.messageQuantity));
              entity.SetAirRaw(x, z, tile);
              InventoryUtil.Take(GameState.inventory, tile);
            } else {
              beeper.BeepError();
              ProgramUtil.SetWarning(ProgramState.language.GetText("noBeamSite"));
            }
          }
        } else { 
          beeper.BeepError();
          ProgramUtil.SetWarning(ProgramState.language.GetText("nothingToBeam"));
        }
      }
    }

    /// <summary>
    /// Spreads the whole selected stack over the yard under the beam site, one tile at a time. It
    /// uses the same telepopper, location and empty-slot checks as BeamDown. If the site's ground
    /// is not yard, nothing happens and no sound plays.
    /// </summary>
    private void FillYard(Entity entity, int x, int z) {
      if (GameState.shipComponents[ComponentType.TELEPOPPER]) {
        beeper.BeepError();
        ProgramUtil.SetWarning(ProgramState.language.GetText("damagedTelepopper"));
      } else if (GameState.inSystem != 0 || GameState.inEntity != 0) {
        if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0) {
          if (entity.GetGroundRaw(x, z) == Constant.TILE_YARD) {
            beeper.BeepAcknowledge();

            if (TileUtil.TileIsPassable(entity.GetAirRaw(x, z))) {
              byte tile = (byte)GameState.inventory[GameState.cargoChoice, 0];

              // The target is the stack size when filling starts. The loop stops either at that
              // count or at the first time no free yard spot is found.
              short target = GameState.inventory[GameState.cargoChoice, 1];
              short done = 0;
              for (; done < target; done++) {
                // The flood fill state and the -1 sentinels are reset on each pass.
                // FindLocationToPlace reports the spot it chose by writing lastFilledX and
                // lastFilledZ.
                GameUtil.ResetFloodFill();
                GameState.lastFilledX = -1;
                GameState.lastFilledZ = -1;
                GameUtil.FindLocationToPlace(entity, x, z, Constant.TILE_YARD);

                if (GameState.lastFilledX == -1 || GameState.lastFilledZ == -1) {
                  break;
                }

                entity.SetAir(GameState.lastFilledX, GameState.lastFilledZ, tile);
                InventoryUtil.Take(GameState.inventory, tile);
              }

              // The message shows how many tiles were placed, not the stack size: with 12 in the
              // slot and 7 free yard tiles it reports 7, and with no free spot it reports 0.
              // Setting lastMessageResource lets a following single beam of the same tile carry on
              // from this count.
              ProgramState.messageQuantity = done;
              ProgramState.lastMessageResource = tile;
              ProgramUtil.SetMessage(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(tile), ProgramState.messageQuantity));
            } else {
              beeper.BeepError();
              ProgramUtil.SetWarning(ProgramState.language.GetText("noBeamSite"));
            }
          }
        } else {
          beeper.BeepError();
          ProgramUtil.SetWarning(ProgramState.language.GetText("nothingToBeam"));
        }
      }
    }

    /// <summary>
    /// Drops one unit of the selected cargo into space. Life forms may only be dropped while
    /// the current entity is a planet.
    /// </summary>
    private void Jettison(Entity entity) {
      if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0) {
        // entity may be null here; the null check keeps life form jettison from failing when there
        // is no current entity.
        if ((GameState.inventory[GameState.cargoChoice, 0] == Constant.TILE_LIFE_FORMS && entity != null && entity.type == Constant.ENTITY_PLANET) || GameState.inventory[GameState.cargoChoice, 0] != Constant.TILE_LIFE_FORMS) {
          beeper.BeepAcknowledge();

          byte tile = (byte)GameState.inventory[GameState.cargoChoice, 0];
          if (ProgramState.lastMessageResource == tile) {
            ProgramState.messageQuantity++;
          } else {
            ProgramState.lastMessageResource = 0;
            ProgramState.messageQuantity = 1;
          }
          ProgramState.lastMessageResource = tile;

          // This uses the same lastMessageResource and messageQuantity as beaming, so beaming and
          // then jettisoning the same tile continue one running count.
          ProgramUtil.SetMessage(ProgramState.language.GetText("jettisoned", ProgramState.language.GetTileName(tile), ProgramState.messageQuantity));
          ParticleUtil.EmitGravityParticle(GameState.systemPosX, GameState.systemPosZ, 0f, 0f, 500, tile);
          InventoryUtil.Take(GameState.inventory, tile);
        } else {
          beeper.BeepError();
          ProgramUtil.SetWarning(ProgramState.language.GetText("jettisonLifeForms"));
        }
      } else {
        beeper.BeepError();
        ProgramUtil.SetWarning(ProgramState.language.GetText("nothingToJettison"));
      }
    }

    /// <summary>
    /// The site is read only when it lies within the entity's width and editable depth. Outside
    /// that area all three readout tiles become TILE_BLACK.
    /// </summary>
    private void UpdateGroundAndAir(Entity entity, int playerTileX, int playerTileZ) {
      if (playerTileX >= 0 && playerTileX < entity.GetWidth() && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth()) {
        GameState.transientGroundTile = entity.GetGroundRaw(playerTileX, playerTileZ);
        // The reflection is sampled at an offset from the site that is kept in GameState, and it
        // is read with GetGround rather than GetGroundRaw.
        GameState.transientReflectionTile = entity.GetGround(playerTileX + GameState.transientReflectionOffsetX, playerTileZ + GameState.transientReflectionOffsetZ);
        GameState.transientAirTile = entity.GetAirRaw(playerTileX, playerTileZ);
      } else {
        GameState.transientGroundTile = Constant.TILE_BLACK;
        GameState.transientReflectionTile = Constant.TILE_BLACK;
        GameState.transientAirTile = Constant.TILE_BLACK;
      }
    }
  }
}
