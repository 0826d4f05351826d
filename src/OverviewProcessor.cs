/*
 * Reads overview input when not typing or key-locked. B clears both bridge chat logs and moves to
 * the bridge, C and E open cargo and engineering, and R toggles transmissions. There is no map key
 * in this view.
 */
namespace Game {
  class OverviewProcessor {
    private Beeper beeper;
    private Input input;

    public OverviewProcessor(Input input, Beeper beeper) {
      this.input = input;
      this.beeper = beeper;
    }

    public void Process() {
      if (!ProgramState.keyLock && !ProgramState.typing) {
        ProcessPerspectiveControls();
        ProcessGeneralControls();
      }
    }

    private void ProcessPerspectiveControls() {
      if (input.bKey) {
        // Going to the bridge clears both bridge chat logs, six lines each.
        GameState.leftBridgeChat = new string[6];
        GameState.rightBridgeChat = new string[6];
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_BRIDGE);
      } else if (input.cKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_CARGO);
      } else if (input.eKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_ENGINEERING);
      }
    }

    private void ProcessGeneralControls() {
      // R is the only general control in this view.
      if (input.rKey) {
        GameUtil.ToggleTransmissions();
      }
    }
  }
}
