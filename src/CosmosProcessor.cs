/*
 * Moves the ship between systems on the cosmos map and handles the keys used there. Each Process
 * call reads the clock once and handles direction keys, which pick a neighbouring system and spend
 * one petroop. It then handles zoom-in, marking and wormhole jumps, and finally steps the map
 * position toward the current system on a timer. Choosing a neighbour only changes
 * GameState.inSystem and clears systemAvailable. The timer then moves cosmosPosX/Z one unit per
 * step and sets systemAvailable again once the position matches the system's coordinates. All
 * shared state is in the static GameState; the instance keeps only timer bookkeeping, the random
 * source and its input and beeper.
 */
using System;

namespace Game {
    /// <summary>
    /// CosmosProcessor class.
    /// </summary>
    internal class CosmosProcessor {
        /// <summary>
        /// Countdown of timer ticks to skip before the next map step; it is only set above zero
        /// when the COSMOS_DRIVE flag in shipComponents is set.
        /// </summary>
        private int moveTicks;
        /// <summary>
        /// Time in milliseconds of the last movement step, compared against ProgramUtil.GetMillis()
        /// to pace the timer; it starts at 0, so the first call always takes a step.
        /// </summary>
        private long lastMovementUpdate;
        private readonly Random random;
        private Beeper beeper;
        private Input input;

        /// <summary>
        /// CosmosProcessor constructor.
        /// </summary>
        public CosmosProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            // Used only by ZoomIn to pick one of eight arrival points around the system centre.
            random = new Random();
        }

        /// <summary>
        /// Processes cosmos actions.
        /// </summary>
        public void Process() {
            // The clock is read once so the timer check at the end uses the same timestamp as the
            // rest of this pass.
            long currentTime = ProgramUtil.GetMillis();
            System inSystem = GameUtil.GetCurrentSystem();

            // Movement runs first because a successful key press changes GameState.inSystem.
            ProcessMovementControls(inSystem);
            // The system is fetched again so zoom, mark and wormhole act on the newly chosen
            // system, not on the one the ship just left.
            inSystem = GameUtil.GetCurrentSystem();
            ProcessSystemControls(inSystem);

            // This receives the system fetched after movement, so a new destination starts pulling
            // the ship on the same pass in which it was chosen.
            ProcessMovementTimer(inSystem, currentTime);
        }

        /// <summary>
        /// Process movement controls for a cosmos.
        /// </summary>
        private void ProcessMovementControls(System inSystem) {
            // Direction keys are ignored outside the overview and while text is being typed, so
            // typed letters such as w, a, s and d do not move the ship.
            if (GameState.perspective == Perspective.Overview && !ProgramState.typing) {
                // systemAvailable is false while the ship is still travelling, so a new
                // destination can only be chosen after arriving at the last one.
                if (GameState.systemAvailable) {
                    // Only one direction is taken per pass, in the order up, down, left, right;
                    // holding up and left together moves up.
                    if (ActionUtil.CanPerform(1)) {
                        // Move up.
                        if (input.upKey || input.wKey) {
                            // A neighbour index of -1 means there is no link that way. The slot in
                            // GameState.systems must also be filled, otherwise the move is refused
                            // with an error beep.
                            if (inSystem.n > -1 && GameState.systems[inSystem.n] != null) {
                                // Each jump costs one petroop; with none left the move is refused
                                // and a warning is shown instead.
                                if (GameState.petroop > 0) {
                                    beeper.BeepMessage();
                                    // This only retargets the ship. Clearing systemAvailable stops
                                    // further moves, zooming and marking until
                                    // ProcessMovementTimer has walked the map position to the new
                                    // system.
                                    GameState.inSystem = inSystem.n;
                                    GameState.systemAvailable = false;
                                    UsePetroop();
                                }
                                else {
                                    ProgramUtil.SetWarning(ProgramState.language.GetText("petroopEmpty"));
                                    beeper.BeepError();
                                }
                            }
                            else {
                                beeper.BeepError();
                            }
                        }
                        // Move down.
                        else if (input.downKey || input.sKey) {
                            if (inSystem.s > -1 && GameState.systems[inSystem.s] != null) {
                                if (GameState.petroop > 0) {
                                    beeper.BeepMessage();
                                    GameState.inSystem = inSystem.s;
                                    GameState.systemAvailable = false;
                                    UsePetroop();
                                }
                                else {
                                    ProgramUtil.SetWarning(ProgramState.language.GetText("petroopEmpty"));
                                    beeper.BeepError();
                                }
                            }
                            else {
                                beeper.BeepError();
                            }
                        }
                        // Move left.
                        else if (input.leftKey || input.aKey) {
                            if (inSystem.w > -1 && GameState.systems[inSystem.w] != null) {
                                if (GameState.petroop > 0) {
                                    beeper.BeepMessage();
                                    GameState.inSystem = inSystem.w;
                                    GameState.systemAvailable = false;
                                    UsePetroop();
                                }
                                else {
                                    ProgramUtil.SetWarning(ProgramState.language.GetText("petroopEmpty"));
                                    beeper.BeepError();
                                }
                            }
                            else {
                                beeper.BeepError();
                            }
                        }
                        // Move right.
                        else if (input.rightKey || input.dKey) {
                            if (inSystem.e > -1 && GameState.systems[inSystem.e] != null) {
                                if (GameState.petroop > 0) {
                                    beeper.BeepMessage();
                                    GameState.inSystem = inSystem.e;
                                    GameState.systemAvailable = false;
                                    UsePetroop();
                                }
                                else {
                                    ProgramUtil.SetWarning(ProgramState.language.GetText("petroopEmpty"));
                                    beeper.BeepError();
                                }
                            }
                            else {
                                beeper.BeepError();
                            }
                        }
                    }
                    else if (
                        input.upKey || input.wKey ||
                        input.downKey || input.sKey ||
                        input.leftKey || input.aKey ||
                        input.rightKey || input.dKey
                    ) {
                        // When the action check fails, a direction key still gives feedback
                        // through FlagCannotPerform instead of being silently dropped.
                        ActionUtil.FlagCannotPerform(beeper);
                    }
                }
            }
        }

        /// <summary>
        /// Process system controls for a cosmos.
        /// </summary>
        private void ProcessSystemControls(System inSystem) {
            // Unlike movement, these keys are not blocked by typing but by ProgramState.keyLock.
            if (GameState.perspective == Perspective.Overview) {
                if (!ProgramState.keyLock) {
                    // Zoom in.
                    if (GameState.systemAvailable && input.iKey) {
                        beeper.BeepAcknowledge();
                        ZoomIn(inSystem);
                    }
                    // Mark.
                    else if (GameState.systemAvailable && input.fKey) {
                        beeper.BeepAcknowledge();
                        GameUtil.FlagSystem(inSystem);
                    }
                    // Teleporter.
                    else if (input.hKey && inSystem.type == 3) {
                        // The jump needs the WormHole add-on as well as a current system of type
                        // 3. Without the add-on, the h key does nothing.
                        if (AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.WormHole)) {
                            int currentSystem = GameState.inSystem;
                            bool targetFound = GameUtil.TargetNextWormhole();

                            // TargetNextWormhole chooses the destination. If it finds none, or it
                            // picks the system the ship is already in, the jump fails and the
                            // pending target is cleared.
                            if (GameState.wormHoleTargetSystem == currentSystem || !targetFound) {
                                beeper.BeepError();
                                ProgramUtil.SetMessage(ProgramState.language.GetText("wormHoledFail"));
                                GameState.wormHoleTargetSystem = -1;
                            }
                            else {
                                beeper.BeepAcknowledge();
                                // The jump is instant: the current system changes, zoom scale and
                                // entity selection reset, and the map position is copied from the
                                // new system so no travel is needed.
                                GameState.inSystem = GameState.wormHoleTargetSystem;
                                inSystem = GameUtil.GetCurrentSystem();
                                ProgramUtil.SetMessage(ProgramState.language.GetText("wormHoled", inSystem.name));
                                GameState.centreScale = 1;
                                GameState.targetEntity = -1;
                                GameState.inEntity = -1;
                                GameState.wormHoleTargetSystem = -1;
                                GameState.cosmosPosX = inSystem.x;
                                GameState.cosmosPosZ = inSystem.z;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zoom into the current system.
        /// </summary>
        private void ZoomIn(System inSystem) {
            // Resets selection, wormhole state and scale when entering a system, places the ship
            // at a random point on its edge, and sends first-visit welcomes for special systems.
            SpaceDrawUtil.ClearCircleBuffer();
            GameState.targetEntity = -1;
            GameState.inEntity = -1;
            GameUtil.Transition(Location.System, GameState.perspective);
            GameState.centreScale = 1;
            GameState.wormHoleTargetSystem = -1;

            // random.Next(8) returns 0 to 7, so the angle is one of 0, 45, ..., 315 degrees. For
            // 90, sin gives 1 and cos gives nearly 0, so the ship starts at (128, 0), on a circle
            // of radius 128 around the centre.
            int radialPosition = random.Next(8) * 45;

            GameState.systemPosX = (int) (128 * Math.Sin(radialPosition * Constant.DEGREES_TO_RADIANS));
            GameState.systemPosZ = (int) (128 * Math.Cos(radialPosition * Constant.DEGREES_TO_RADIANS));

            // The welcome transmissions are sent only on the first entry; visited is set right
            // after, so they do not repeat.
            if (!inSystem.visited) {
                if (GameState.inSystem == GameState.lintorianSystem) {
                    GameUtil.SendTransmission(12, GameState.inSystem, ProgramState.language.GetText("lintorianWelcome"));
                }

                if (GameState.inSystem == GameState.beeboopSystem) {
                    GameUtil.SendTransmission(5, GameState.inSystem, ProgramState.language.GetText(GameState.doggos ? "beeboopWelcomeDoggo" : "beeboopWelcomeCatto"));
                }

                if (GameState.inSystem == GameState.grogSystem) {
                    GameUtil.SendTransmission(24, GameState.inSystem, ProgramState.language.GetText("grogWelcome"));
                }
            }

            inSystem.visited = true;
            // The counter grows on every zoom-in, including repeat visits, because it is
            // incremented outside the visited check.
            GameState.visitedSystems++;

            // The equality test fires the headline only at the exact moment the count reaches 64,
            // not on later entries.
            if (GameState.visitedSystems == 64) {
                GameState.headline = ProgramState.language.GetText("eventGrogReveal");
            }
        }

        /// <summary>
        /// Process the movement timer for the cosmos.
        /// </summary>
        private void ProcessMovementTimer(System inSystem, long currentTime) {
            // Map movement steps every 100 ms, or every 10 ms when the zoom add-on is installed.
            if (currentTime >= lastMovementUpdate + (AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.Zoom) ? 10 : 100)) {
                // With no systems in the game there is nothing to move toward, so the ship is
                // marked as not arrived.
                if (GameState.systems.Length > 0) {
                    // With the cosmos drive damaged, each step is followed by three skipped
                    // ticks, so movement is four times slower; without it moveTicks stays at zero
                    // and the ship steps every tick.
                    if (moveTicks <= 0) {
                        // The ship moves along the axis with the larger remaining gap, and ties go
                        // to the vertical axis. From (10, 5) toward (13, 9): moveX = 3 and moveZ =
                        // 4, so Z steps to 6 and the direction becomes 2; the path alternates axes
                        // as the gaps even out.
                        int moveX = Math.Abs(GameState.cosmosPosX - inSystem.x);
                        int moveZ = Math.Abs(GameState.cosmosPosZ - inSystem.z);

                        // Horizontal travel is larger than vertical travel.
                        if (moveX > moveZ) {
                            // Move right.
                            if (GameState.cosmosPosX < inSystem.x) {
                                GameState.cosmosPosX++;
                                GameState.shipDirection = 1;
                            }
                            // Move left.
                            else if (GameState.cosmosPosX > inSystem.x) {
                                GameState.cosmosPosX--;
                                GameState.shipDirection = 3;
                            }
                        }
                        // Vertical travel is larger than horizontal travel.
                        else {
                            // Move down.
                            if (GameState.cosmosPosZ < inSystem.z) {
                                GameState.cosmosPosZ++;
                                GameState.shipDirection = 2;
                            }
                            // Move up.
                            else if (GameState.cosmosPosZ > inSystem.z) {
                                GameState.cosmosPosZ--;
                                GameState.shipDirection = 0;
                            }
                        }

                        // Setting 3 here makes the next three timer passes only count down, so
                        // only one pass in four takes a step.
                        if (GameState.shipComponents[ComponentType.COSMOS_DRIVE]) {
                            moveTicks = 3;
                        }
                    }
                    else {
                        moveTicks--;
                    }

                    // Arrival is an exact match on both axes, and it is recomputed on every timer
                    // pass.
                    GameState.systemAvailable = (GameState.cosmosPosX == inSystem.x) && (GameState.cosmosPosZ == inSystem.z);
                }
                else {
                    GameState.systemAvailable = false;
                }

                // The next step is measured from this pass, not from a fixed schedule, so a late
                // frame delays later steps as well.
                lastMovementUpdate = currentTime;
            }
        }

        /// <summary>
        /// Uses petroop from the ship.
        /// </summary>
        private void UsePetroop() {
            // This is called only after the caller has checked that petroop is above zero, so the
            // count does not go below zero here.
            GameState.petroop--;

            // The warning appears only when the count drops to exactly 1. For example, 2 becomes 1
            // and the warning shows; the next jump takes it to 0 silently, and the jump after that
            // is refused with the petroopEmpty warning.
            if (GameState.petroop == 1) {
                // Warning: Low petroop!
                ProgramUtil.SetWarning(ProgramState.language.GetText("lowPetroop"));
            }
        }
    }
}
