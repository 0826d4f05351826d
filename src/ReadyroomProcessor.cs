/*
 * Reads ready room input when not typing or key-locked. Letter keys change rooms, with A also
 * going to the bridge, and R toggles transmissions. The left and right arrows browse
 * lookingAtCollectible between 0 and 15, without wrapping and without sound.
 */
namespace Game {
  class ReadyroomProcessor {
    private Beeper beeper;
    private Input input;

    public ReadyroomProcessor(Input input, Beeper beeper) {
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
      if (input.cKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_CARGO);
      } else if (input.eKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_ENGINEERING);
      } else if (input.uKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_QUARTERS);
      } else if (input.vKey) {
        if (!GameState.destructionSystemOn) {
          GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_MAP);
        }
      } else if (input.bKey || input.aKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_BRIDGE);
      }
    }

    private void ProcessGeneralControls() {
      if (input.rKey) {
        GameUtil.ToggleTransmissions();
      } else if (input.leftKey) {
        // The index stops at 0 and at 15, so extra presses at either end do nothing.
        if (GameState.lookingAtCollectible > 0) {
          GameState.lookingAtCollectible--;
        }
      } else if (input.rightKey) {
        if (GameState.lookingAtCollectible < 15) {
          GameState.lookingAtCollectible++;
        }
      } 
    }
  }
}
