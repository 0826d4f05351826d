/*
 * Reads crew quarters input when not typing or key-locked: room changes, moving the crew
 * selection, toggling transmissions and dismissing crew. The selection moves on a grid two members
 * wide, and the movement keys always beep, even when the selection cannot move.
 */
namespace Game {
  class QuartersProcessor {
    private Beeper beeper;
    private Input input;

    public QuartersProcessor(Input input, Beeper beeper) {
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
      } else if (input.eKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_ENGINEERING);
      } else if (input.cKey) {
        GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_CARGO);
      } else if (input.vKey || input.uKey) {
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
        // Up adds 2 only below 4, so selections stay within 0 to 5 without wrapping: 3 becomes 5,
        // and 5 stays 5.
        if (GameState.selectedCrewMember < 4) {
          GameState.selectedCrewMember += 2;
        }
      } else if (input.downKey || input.sKey) {
        beeper.BeepAcknowledge();
        if (GameState.selectedCrewMember >= 2) {
          GameState.selectedCrewMember -= 2;
        }
      } else if (input.leftKey || input.aKey) {
        beeper.BeepAcknowledge();
        // Odd selections form the right column and even ones the left, so left from 3 gives 2, and
        // left from 2 does nothing.
        if (GameState.selectedCrewMember % 2 == 1) {
          GameState.selectedCrewMember--;
        }
      } else if (input.rightKey || input.dKey) {
        beeper.BeepAcknowledge();
        if (GameState.selectedCrewMember % 2 == 0) {
          GameState.selectedCrewMember++;
        }
      } else if (input.iKey && GameState.selectedCrewMember > 0) {
        if (GameState.crew[GameState.selectedCrewMember, 0] > 0) {
          ProgramUtil.SetMessage(ProgramState.language.GetText("dismissed", LanguageUtil.GetCrewName(GameState.crew[GameState.selectedCrewMember, 0], GameState.crew[GameState.selectedCrewMember, 1])));
          GameUtil.RemoveCrew(GameState.selectedCrewMember);
        }
      }
    }
  }
}
