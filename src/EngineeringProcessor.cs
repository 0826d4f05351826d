/*
 * Reads engineering view input each frame when not typing or key-locked. It handles room changes,
 * repairing the selected damaged component, moving the component selector, raising petroop storage
 * and switching fuel-to-petroop conversion. Repair and the storage upgrade both need
 * ACTION_REPAIR, while conversion needs ACTION_CONTROLS. With buildUnlimited set, repair and
 * upgrade skip both their resource checks and their costs.
 */
namespace Game {
  class EngineeringProcessor {
    private Beeper beeper;
    private Input input;

    public EngineeringProcessor(Input input, Beeper beeper) {
      this.input = input;
      this.beeper = beeper;
    }

    public void Process() {
      if (!ProgramState.typing && !ProgramState.keyLock) {
        ProcessPerspectiveControls();
        ProcessGeneralControls();
      }
    }

    private void ProcessPerspectiveControls() {
      if (input.bKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_BRIDGE);
      } else if (input.cKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_CARGO);
      } else if (input.uKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_QUARTERS);
      } else if (input.vKey || input.eKey) {
        if (!GameState.destructionSystemOn) {
          GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_MAP);
        }
      }
    }

    private void ProcessGeneralControls() {
      if (input.rKey) {
        GameUtil.ToggleTransmissions();
      } else if (input.pKey) {
        if (ActionUtil.CanPerform(Constant.ACTION_REPAIR)) {
          Repair();
        } else {
          ActionUtil.FlagCannotPerform(beeper);
        }
      } else if (input.upKey || input.wKey) {
        MoveDamageSelectorUp();
      } else if (input.downKey || input.sKey) {
        MoveDamageSelectorDown();
      } else if (input.gKey) {
        if (ActionUtil.CanPerform(Constant.ACTION_REPAIR)) {
          UpgradePetroopStorage();
        } else {
          ActionUtil.FlagCannotPerform(beeper);
        }
      } else if (input.fKey) {
        if (ActionUtil.CanPerform(Constant.ACTION_CONTROLS)) {
          // The conversion switch only flips a flag here, and it gives no sound or message.
          GameState.convertFuelToPetroop = !GameState.convertFuelToPetroop;
        } else {
          ActionUtil.FlagCannotPerform(beeper);
        }
      }
    }

    private void Repair() {
      // Only component indexes 0 to 3 whose damage flag is true can be repaired; any other case
      // returns with no sound.
      if (GameState.componentChoice < 4 && GameState.shipComponents[GameState.componentChoice]) {
        BuildTemplate damage = Constant.REPAIR_MENU[GameState.componentChoice];
        bool repair = true;
        // Every resource row is checked before anything is taken, so a shortfall in any one row
        // leaves the inventory untouched. That shortfall also gives no feedback.
        for (int i = 0; i < damage.resources.GetLength(0); i++) {
          if (InventoryUtil.GetAmount(GameState.inventory, damage.resources[i, 0]) < damage.resources[i, 1]) {
            repair = false;
          }
        }
        if (repair || GameState.buildUnlimited) {
          beeper.BeepAcknowledge();
          // Clearing the flag marks the component as repaired, which for the telepopper lets cargo
          // bay beaming work again.
          GameState.shipComponents[GameState.componentChoice] = false;
          if (!GameState.buildUnlimited) {
            for (int i = 0; i < damage.resources.GetLength(0); i++) {
              InventoryUtil.Take(GameState.inventory, damage.resources[i, 0], damage.resources[i, 1]);
            }
          }
        }
      }
    }

    /// <summary>
    /// The selector wraps through 0 to 3: up from 0 goes to 3, and down from 3 goes to 0.
    /// </summary>
    private void MoveDamageSelectorUp() {
      if (GameState.componentChoice <= 0) {
        GameState.componentChoice = 3;
      } else {
        GameState.componentChoice--;
      }
    }

    private void MoveDamageSelectorDown() {
      if (GameState.componentChoice >= 3) {
        GameState.componentChoice = 0;
      } else {
        GameState.componentChoice++;
      }
    }

    private void UpgradePetroopStorage() {
      // Storage is capped at 15. At 14 one upgrade reaches 15, and after that further presses do
      // nothing and give no sound.
      if (GameState.maxPetroop < 15) {
        if (InventoryUtil.GetAmount(GameState.inventory, Constant.TILE_HARD_PLATING) >= Constant.PETROOP_UPGRADE_REQUIREMENT || GameState.buildUnlimited) {
          beeper.BeepAcknowledge();
          if (!GameState.buildUnlimited) {
            InventoryUtil.Take(GameState.inventory, Constant.TILE_HARD_PLATING, Constant.PETROOP_UPGRADE_REQUIREMENT);
          }
          GameState.maxPetroop++;
          ProgramUtil.SetMessage(ProgramState.language.GetText("petroopUpgradeSuccess", Constant.PETROOP_UPGRADE_REQUIREMENT, ProgramState.language.GetTileName(Constant.TILE_HARD_PLATING)));
        } else {
          beeper.BeepError();
          ProgramUtil.SetWarning(ProgramState.language.GetText("petroopUpgradeWarning", Constant.PETROOP_UPGRADE_REQUIREMENT, ProgramState.language.GetTileName(Constant.TILE_HARD_PLATING)));
        }
      }
    }
  }
}
