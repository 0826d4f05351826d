/*
 * Runs the inside of a star system: the ship's flight and orbit around a selected body, the motion
 * of bodies and roaming ships, wormhole travel, and the gravity, corona and engine particle
 * effects. Each Process call takes one clock reading and caches the system's orbit size. It then
 * handles keys, and after that runs five independent timers, each with its own last-update field:
 * player movement every 30 or 10 ms, entities every 30 ms, orbit angle every 50 ms, system angles
 * every second and particles every 10 ms. Keys only change shared GameState fields such as
 * targetEntity, inEntity and wormHoleTargetSystem; the timers then act on those values.
 */
using System;
using System.Diagnostics;

namespace Game {
    /// <summary>
    /// SystemProcessor class.
    /// </summary>
    internal class SystemProcessor {
        /// <summary>
        /// Countdown of player movement passes to skip before the next step; it is only set above
        /// zero when the SYSTEM_DRIVE flag in shipComponents is set.
        /// </summary>
        private int moveTicks;
        /// <summary>
        /// Orbit size for the current system type. Process refreshes it every call, and the player
        /// movement timer uses it when no body is targeted.
        /// </summary>
        private int systemOrbitSize;
        /// <summary>
        /// Each timer compares the current time against its own last-update field, so the timers
        /// run at independent rates; all start at 0, so each fires on the first call.
        /// </summary>
        private long lastPlayerMovementUpdate;
        private long lastEntityMovementUpdate;
        private long lastSystemUpdate;
        private long lastOrbitUpdate;
        private long lastParticlesUpdate;
        private readonly Random random;
        private Beeper beeper;
        private Input input;

        /// <summary>
        /// SystemProcessor constructor.
        /// </summary>
        public SystemProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        /// <summary>
        /// Processes system actions.
        /// </summary>
        public void Process() {
            long currentTime = ProgramUtil.GetMillis();
            System inSystem = GameUtil.GetCurrentSystem();
            // The value is fetched before the timers run, so it always matches the system that was
            // current at the start of this pass.
            systemOrbitSize = GameUtil.GetSystemOrbitSize(inSystem.type);

            // Keys run before the timers, so a new target or pending wormhole chosen here affects
            // movement in the same pass.
            ProcessControls(inSystem);
            ProcessPlayerMovementTimer(inSystem, currentTime);
            ProcessEntityMovementTimer(inSystem, currentTime);
            ProcessOrbitTimer(currentTime);
            ProcessSystemTimer(inSystem, currentTime);
            ProcessParticlesTimer(inSystem, currentTime);
        }

        /// <summary>
        /// Process controls for a system.
        /// </summary>
        private void ProcessControls(System inSystem) {
            if (GameState.perspective == Perspective.Overview) {
                if (!ProgramState.typing) {
                    // Select Entity.
                    if (input.upKey || input.wKey) {
                        // Up and down are blocked only while typing; the action keys below are
                        // blocked by keyLock instead.
                        beeper.BeepMessage();

                        // Selection wraps: up from the first entity, or from -1 when nothing is
                        // selected, goes to the last; down from the last goes back to 0, or to -1
                        // in a system with no bodies.
                        if (GameState.targetEntity > 0) {
                            GameState.targetEntity--;
                        }
                        else {
                            // In an empty system this sets the selection to -1, meaning nothing is
                            // selected.
                            GameState.targetEntity = inSystem.entities.Length - 1;
                        }
                    }
                    else if (input.downKey || input.sKey) {
                        beeper.BeepMessage();

                        // Example with 3 bodies: from -1 or 0 the selection goes up to 2; from 2,
                        // down goes to 0.
                        if (GameState.targetEntity < inSystem.entities.Length - 1) {
                            GameState.targetEntity++;
                        }
                        else {
                            GameState.targetEntity = inSystem.entities.Length > 0 ? 0 : -1;
                        }
                    }
                }

                if (!ProgramState.keyLock) {
                    // Flag.
                    if (input.fKey) {
                        // Marking needs a selected body; with -1 the key is ignored without a
                        // beep.
                        if (GameState.targetEntity > -1) {
                            beeper.BeepAcknowledge();
                            GameUtil.FlagEntity(inSystem.entities[GameState.targetEntity]);
                        }
                    }
                    // Land.
                    else if (input.gKey || input.spaceKey) {
                        // Landing does not move the ship directly; it records the selection in
                        // inEntity, and the player movement timer then flies toward that body.
                        if (ActionUtil.CanPerform(2)) {
                            beeper.BeepAcknowledge();
                            GameState.inEntity = GameState.targetEntity;

                            // With nothing selected, inEntity becomes -1; the movement timer then
                            // treats the ship as having no target and follows the system orbit
                            // instead.
                            if (GameState.inEntity > -1) {
                                Entity inEntity = inSystem.entities[GameState.inEntity];

                                // The orbit angle is set from the ship's current bearing to the
                                // body, so the orbit starts near where the ship already is instead
                                // of jumping round to angle 0.
                                if (inEntity != null) {
                                    // Calculate inclination.
                                    GameState.orbitAngle = ProgramUtil.WrapValue(360 - (int) ProgramUtil.ATanFull(
                                        GameState.systemPosX - inEntity.x,
                                        inEntity.z - GameState.systemPosZ
                                    ));
                                }
                            }
                        }
                        else {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                    }
                    // Visit transmission.
                    else if (input.oKey && GameState.transmissions.Count > 0) {
                        // Leaving for a transmission is only allowed when no screen transition is
                        // in progress.
                        if (ProgramState.transitionStage == 0) {
                            beeper.BeepMessage();
                            ZoomOut(inSystem);
                        }
                    }
                    // Zoom in.
                    else if (input.iKey && GameState.bodyAvailable) {
                        beeper.BeepAcknowledge();
                        ZoomIn(inSystem);
                    }
                    // Teleporter.
                    if (input.hKey && inSystem.type == 3) {
                        // Here a successful target only beeps; the jump itself happens over later
                        // passes, in the player movement timer, while wormHoleTargetSystem is
                        // above -1.
                        if (AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.WormHole)) {
                            int currentSystem = GameState.inSystem;
                            bool targetFound = GameUtil.TargetNextWormhole();

                            // Failure, or a target equal to the current system, clears the target
                            // so the movement timer does not start a jump.
                            if (GameState.wormHoleTargetSystem == currentSystem || !targetFound) {
                                beeper.BeepError();
                                ProgramUtil.SetMessage(ProgramState.language.GetText("wormHoledFail"));
                                GameState.wormHoleTargetSystem = -1;
                            }
                            else {
                                beeper.BeepAcknowledge();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zoom out of the current system.
        /// </summary>
        private void ZoomOut(System inSystem) {
            // Particles are cleared and the selection is reset, and the cosmos map position is set
            // to this system's coordinates so the ship appears on it with no travel.
            ParticleUtil.ClearParticles();
            GameUtil.Transition(Location.Cosmos, GameState.perspective);
            SpaceDrawUtil.ClearCircleBuffer();
            GameState.targetEntity = -1;
            GameState.inEntity = -1;
            GameState.cosmosPosX = inSystem.x;
            GameState.cosmosPosZ = inSystem.z;

            // Setting ticks to 0 makes ProcessGravityParticles skip these particles, because it
            // only updates ones with ticks above zero.
            foreach (GravityParticle gravityParticle in GameState.gravityParticles) {
                if (gravityParticle != null) {
                    gravityParticle.ticks = 0;
                }
            }

            // The petroop tip is sent only while no system has been entered yet, because ZoomIn in
            // the cosmos processor increments visitedSystems on each entry.
            if (GameState.visitedSystems == 0) {
                // Petroop usage tips
                GameUtil.SendTransmission(GameState.doggos ? (byte) 27 : (byte) 0, ProgramState.language.GetText("petroopUsage", ProgramState.language.GetTileName(Constant.TILE_FUEL)));
            }
        }

        /// <summary>
        /// Zoom into the current entity.
        /// </summary>
        private void ZoomIn(System inSystem) {
            // The current transmission is read before the transition so it can be compared with
            // the body being entered.
            Transmission currentTransmission = GameUtil.GetCurrentTransmission();
            Entity inEntity = GameUtil.GetCurrentEntity(inSystem);

            // A missing body, or any type not listed in the switch, leaves the game where it is.
            if (inEntity != null) {
                switch (inEntity.type) {
                    // Entering these entity types affect the ship location
                    // and not the system.
                    case Constant.BLIP_MATERIAL:
                    case Constant.BLIP_WORM:
                    case Constant.BLIP_WHALE:
                    case Constant.BLIP_HEART:
                        // These types keep the current location and only switch to the bridge
                        // view. A static transmission is sent only when a transmission exists and
                        // did not come from this system and body; with no transmission, none is
                        // sent.
                        GameUtil.Transition(GameState.location, Perspective.Bridge);

                        if (currentTransmission != null) {
                            if (currentTransmission.systemIndex != GameState.inSystem || currentTransmission.entityIndex != GameState.inEntity) {
                                GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("static"));
                            }
                        }
                        break;
                    // Ships switch to the bridge view and never send the static message.
                    case Constant.BLIP_SHIP:
                        GameUtil.Transition(GameState.location, Perspective.Bridge);
                        break;
                    // Bodies with a map: asteroid field, moon, planet, gas giant and station.
                    case Constant.BLIP_ROCKS:
                    case Constant.BLIP_MOON:
                    case Constant.BLIP_PLANET:
                    case Constant.BLIP_GAS_GIANT:
                    case Constant.BLIP_STATION:
                        ParticleUtil.ClearParticles();
                        GameUtil.Transition(Location.Body, GameState.perspective);
                        // Entering resumes at the spot where the player last stood on this body,
                        // and the camera is centred there.
                        GameState.bodyPosX = inEntity.lastPlayerX;
                        GameState.bodyPosZ = inEntity.lastPlayerZ;
                        GameState.camPosX = GameState.bodyPosX;
                        GameState.camPosZ = GameState.bodyPosZ;
                        // The system and body are remembered in lastSystem and lastEntity after
                        // leaving this processor's location.
                        GameState.lastSystem = GameState.inSystem;
                        GameState.lastEntity = GameState.inEntity;

                        // Grog system reveal
                        if (GameState.storyPoint == StoryConstant.LOOKING_FOR_GROG && (inEntity.name.Equals("Grog α") || inEntity.name.Equals("Grog ß"))) {
                            GameUtil.SendTransmission(GameState.doggos ? (byte) 27 : (byte) 0, ProgramState.language.GetText("grogEnergyFunnels"));
                            GameState.storyPoint = StoryConstant.DISCOVERED_GROG_ENERGY_FUNNELS;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Process the player movement timer for a system.
        /// </summary>
        private void ProcessPlayerMovementTimer(System inSystem, long currentTime) {
            // Player movement steps every 30 ms, or every 10 ms with the zipp engine add-on.
            if (currentTime >= lastPlayerMovementUpdate + (AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.ZippEngine) ? 10 : 30)) {
                // Normal flight runs only while no wormhole jump is pending; otherwise the block
                // further down takes over the ship's position.
                if (GameState.wormHoleTargetSystem == -1) {
                    bool hasTarget;

                    if (inSystem.entities.Length > 0) {
                        Entity target = GameUtil.GetCurrentEntity(inSystem);

                        if (target != null) {
                            hasTarget = true;
                            int orbitSize = GameUtil.GetOrbitSize(target.type);

                            // The approach stops at a box around the body that is twice as wide as
                            // it is tall: within orbitSize*2 on X and orbitSize on Z. For
                            // orbitSize 10 the ship stops anywhere within 20 units sideways and 10
                            // units vertically.
                            if (moveTicks <= 0) {
                                // Adjust X position to direct to target.
                                if (GameState.systemPosX < target.x - (orbitSize * 2)) {
                                    GameState.systemPosX++;
                                }
                                else if (GameState.systemPosX > target.x + (orbitSize * 2)) {
                                    GameState.systemPosX--;
                                }

                                // Adjust Z position to direct to target.
                                if (GameState.systemPosZ < target.z - orbitSize) {
                                    GameState.systemPosZ++;
                                }
                                else if (GameState.systemPosZ > target.z + orbitSize) {
                                    GameState.systemPosZ--;
                                }

                                // As on the cosmos map, setting 3 makes the next three passes only
                                // count down, so the ship steps once every four passes.
                                if (GameState.shipComponents[ComponentType.SYSTEM_DRIVE]) {
                                    moveTicks = 3;
                                }
                            }
                            else {
                                moveTicks--;
                            }

                            // Determine ship orientation.
                            GameState.shipDirection = (byte) (((int) ProgramUtil.ATanFull(
                                GameState.systemPosX - target.x,
                                target.z - GameState.systemPosZ
                            ) + 15) / 30);

                            // Rapid reorbit check.
                            if (GameState.systemPosX >= target.x - 18 &&
                                GameState.systemPosX <= target.x + 18 &&
                                GameState.systemPosZ >= target.z - 9 &&
                                GameState.systemPosZ <= target.z + 9)
                            {
                                GameState.bodyAvailable = true;
                                target.visited = true;

                                // Parking orbit holds the ship where it is; otherwise it walks one
                                // unit per axis toward a point on the body's orbit ellipse.
                                if (!GameState.parkingOrbit) {
                                    // Calculate orbit position based on the orbit angle.
                                    int inclineX = (int) ((Math.Cos(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * orbitSize) * 2);
                                    int inclineZ = (int) (Math.Sin(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * orbitSize);

                                    if (moveTicks <= 0) {
                                        // Adjust X position to direct to target.
                                        if (GameState.systemPosX < target.x + inclineX) {
                                            GameState.systemPosX++;
                                        }
                                        else if (GameState.systemPosX > target.x + inclineX) {
                                            GameState.systemPosX--;
                                        }

                                        // Adjust Z position to direct to target.
                                        if (GameState.systemPosZ < target.z + inclineZ) {
                                            GameState.systemPosZ++;
                                        }
                                        else if (GameState.systemPosZ > target.z + inclineZ) {
                                            GameState.systemPosZ--;
                                        }
                                    }

                                    // Determine ship orientation.
                                    GameState.shipDirection = (byte) (((int) ProgramUtil.ATanFull(
                                        GameState.systemPosX - target.x,
                                        target.z - GameState.systemPosZ
                                    ) - 180 + 15) / 30);
                                }
                            }
                            else {
                                GameState.bodyAvailable = false;
                            }
                        }
                        else {
                            // A selection that points at an empty slot is treated as no target,
                            // but moveTicks still counts down so the pacing matches the targeted
                            // case.
                            hasTarget = false;
                            GameState.bodyAvailable = false;

                            if (moveTicks <= 0) {
                                if (GameState.shipComponents[ComponentType.SYSTEM_DRIVE]) {
                                    moveTicks = 3;
                                }
                            }
                            else {
                                moveTicks--;
                            }
                        }
                    }
                    else {
                        hasTarget = false;
                        GameState.bodyAvailable = false;
                    }

                    // If no target to orbit, player orbits with system orbits.
                    if (!hasTarget) {
                        int x = (int) ((Math.Cos(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * systemOrbitSize) * 2);
                        int z = (int) (Math.Sin(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * systemOrbitSize);
                        GameState.bodyAvailable = true;

                        // Here the moveTicks value from this pass is checked but never reset, so
                        // after it reaches 0 the ship steps on every pass.
                        if (!GameState.parkingOrbit && moveTicks <= 0) {
                            // Adjust X position to direct to orbit centre.
                            if (GameState.systemPosX < x) {
                                GameState.systemPosX++;
                            }
                            else if (GameState.systemPosX > x) {
                                GameState.systemPosX--;
                            }

                            // Adjust Z position to direct to orbit centre.
                            if (GameState.systemPosZ < z) {
                                GameState.systemPosZ++;
                            }
                            else if (GameState.systemPosZ > z) {
                                GameState.systemPosZ--;
                            }
                        }
                    }
                }

                // A pending jump first pulls the ship one unit per axis toward the system centre
                // while centreScale grows by 0.1 per pass. From 1, it passes 3 after about 20
                // passes, roughly 0.6 s at the 30 ms rate.
                if (GameState.wormHoleTargetSystem > -1) {
                    if (GameState.centreScale < 3) {
                        if (GameState.systemPosX < 0) {
                            GameState.systemPosX++;
                        }

                        if (GameState.systemPosX > 0) {
                            GameState.systemPosX--;
                        }

                        if (GameState.systemPosZ < 0) {
                            GameState.systemPosZ++;
                        }

                        if (GameState.systemPosZ > 0) {
                            GameState.systemPosZ--;
                        }

                        GameState.centreScale += 0.1F;
                    }
                    else {
                        // When the scale reaches 3 the jump completes: the current system changes,
                        // scale and selection reset and the target is cleared, so the normal
                        // flight block resumes on the next pass.
                        GameState.inSystem = GameState.wormHoleTargetSystem;
                        inSystem = GameUtil.GetCurrentSystem();
                        ProgramUtil.SetMessage(ProgramState.language.GetText("wormHoled", inSystem.name));
                        GameState.centreScale = 1;
                        GameState.targetEntity = -1;
                        GameState.inEntity = -1;
                        GameState.wormHoleTargetSystem = -1;
                    }
                }

                // As on the cosmos map, the next step is timed from this pass.
                lastPlayerMovementUpdate = currentTime;
            }
        }

        /// <summary>
        /// Process the entity movement timer for a system.
        /// </summary>
        private void ProcessEntityMovementTimer(System inSystem, long currentTime) {
            if (currentTime >= lastEntityMovementUpdate + 30) {
                // Bodies and ships stand still while a wormhole jump is pending, but the particle
                // emission below still runs.
                if (GameState.wormHoleTargetSystem == -1) {
                    if (inSystem.entities.Length > 0) {
                        // currentIndex tracks the loop position, including null slots, so a ship
                        // can avoid choosing itself as its target.
                        int currentIndex = 0;

                        foreach (Entity entity in inSystem.entities) {
                            if (entity != null) {
                                switch (entity.type) {
                                    case Constant.BLIP_SHIP:
                                        if (entity.target == null) {
                                            // A ship with no target picks one with a 1 in 1000
                                            // chance per 30 ms pass, about once every 30 seconds
                                            // on average. A picked index that is the ship itself,
                                            // an empty slot or the last slot is discarded.
                                            if (random.Next(1000) == 0) {
                                                int newTargetIndex = random.Next(inSystem.entities.Length);

                                                if (newTargetIndex < inSystem.entities.Length - 1 && newTargetIndex != currentIndex && inSystem.entities[newTargetIndex] != null) {
                                                    entity.target = inSystem.entities[newTargetIndex];
                                                }
                                            }
                                        }
                                        else {
                                            // The ship moves one unit per axis until it is inside
                                            // a square of ±orbitSize around its target. Unlike the
                                            // player's approach box, this one is not stretched on
                                            // X.
                                            if (entity.x < entity.target.x - GameUtil.GetOrbitSize(entity.target.type)) {
                                                entity.x++;
                                            }
                                            else if (entity.x > entity.target.x + GameUtil.GetOrbitSize(entity.target.type)) {
                                                entity.x--;
                                            }

                                            if (entity.z < entity.target.z - GameUtil.GetOrbitSize(entity.target.type)) {
                                                entity.z++;
                                            }
                                            else if (entity.z > entity.target.z + GameUtil.GetOrbitSize(entity.target.type)) {
                                                entity.z--;
                                            }

                                            // Rapid retarget check.
                                            if (entity.x >= entity.target.x - 9 &&
                                                entity.x <= entity.target.x + 9 &&
                                                entity.z >= entity.target.z - 9 &&
                                                entity.z <= entity.target.z + 9 &&
                                                random.Next(1000) == 0)
                                            {
                                                int newTargetIndex = random.Next(inSystem.entities.Length);

                                                if (newTargetIndex < inSystem.entities.Length - 1 && newTargetIndex != currentIndex) {
                                                    entity.target = inSystem.entities[newTargetIndex];
                                                }
                                            }
                                        }
                                        break;
                                    default:
                                        // Bodies sit on an ellipse with half height, driven by the
                                        // angle that ProcessSystemTimer advances. With angle 90
                                        // and distance 40 the body is at about (40, 0); with angle
                                        // 0 it is at (0, -20).
                                        entity.x = (int) (Math.Sin(entity.angle * Constant.DEGREES_TO_RADIANS) * entity.distance);
                                        entity.z = (int) (-Math.Cos(entity.angle * Constant.DEGREES_TO_RADIANS) * 0.5D * entity.distance);
                                        break;
                                }
                            }

                            currentIndex++;
                        }
                    }
                    else {
                        GameState.bodyAvailable = false;
                    }
                }

                // Emit randomly orbiting particles around the entity depending on its type.
                if (inSystem.type == 1) { // Blackhole
                    int startAngle = random.Next(360);
                    ParticleUtil.EmitGravityParticle(
                        (int) (Math.Sin(startAngle * Constant.DEGREES_TO_RADIANS) * 30),
                        (int) (Math.Cos(startAngle * Constant.DEGREES_TO_RADIANS) * 15),
                        (float) (Math.Sin((startAngle + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 1.5D),
                        (float) (Math.Cos((startAngle + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 1.5D),
                        500,
                        random.Next(2) == 0 ? (short) 256 : (short) 257
                    );
                }
                else if (inSystem.type == 3) { // Wormhole
                    // Wormholes emit on average once every 20 passes, at a slower speed of 0.2.
                    if (random.Next(20) == 0) {
                        int startAngle = random.Next(360);
                        ParticleUtil.EmitGravityParticle(
                            (int) (Math.Sin(startAngle * Constant.DEGREES_TO_RADIANS) * 30),
                            (int) (Math.Cos(startAngle * Constant.DEGREES_TO_RADIANS) * 15),
                            (float) (Math.Sin((startAngle + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2F),
                            (float) (Math.Cos((startAngle + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2F),
                            500,
                            random.Next(2) == 0 ? (short) 256 : (short) 257
                        );
                    }
                }
                else {
                    // For other system types, on average once every 20 passes, a random non-ship
                    // body sheds a particle from its own position, aimed 110 to 130 degrees behind
                    // its orbit angle.
                    if (random.Next(20) == 0) {
                        if (inSystem.entities.Length > 0) {
                            int randomEntity = random.Next(inSystem.entities.Length);
                            Entity entity = inSystem.entities[randomEntity];

                            // Ships are skipped.
                            if (entity != null && entity.type != Constant.BLIP_SHIP) {
                                ParticleUtil.EmitGravityParticle(
                                    entity.x,
                                    entity.z,
                                    (float) (Math.Sin((entity.angle - 130 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2F),
                                    (float) (-Math.Cos((entity.angle - 130 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2F),
                                    500,
                                    random.Next(2) == 0 ? (short) 256 : (short) 257
                                );
                            }
                        }
                    }

                    // Corona particles appear on average once every 50 passes, only for the listed
                    // system types; other types emit none.
                    if (random.Next(50) == 0) {
                        switch (inSystem.type) {
                            case 4:
                                ParticleUtil.EmitCoronaParticle(3, 500, 259);
                                break;
                            case 9:
                                ParticleUtil.EmitCoronaParticle(7, 500, 258);
                                break;
                            case 10:
                                ParticleUtil.EmitCoronaParticle(7, 500, 258);
                                break;
                            case 11:
                                ParticleUtil.EmitCoronaParticle(7, 500, 259);
                                break;
                            case 12:
                                ParticleUtil.EmitCoronaParticle(11, 500, 260);
                                break;
                            case 13:
                                ParticleUtil.EmitCoronaParticle(13, 500, 258);
                                break;
                            case 14:
                                ParticleUtil.EmitCoronaParticle(15, 500, 261);
                                break;
                            case 15:
                                ParticleUtil.EmitCoronaParticle(21, 500, 258);
                                break;
                            case 16:
                                ParticleUtil.EmitCoronaParticle(19, 500, 261);
                                break;
                        }
                    }

                    switch (inSystem.type) {
                        case 5:
                            // Types 5 and 6 emit two particles each pass, placed on opposite sides
                            // of the centre on a 3 by 1.5 ellipse and moving outward along
                            // pulsarAngle. Type 5 particles move at half that offset per step,
                            // type 6 particles at a tenth.
                            double starRadialPosition = Math.Cos(GameState.pulsarAngle * Constant.DEGREES_TO_RADIANS) * 3;
                            double starDelta = Math.Sin(GameState.pulsarAngle * Constant.DEGREES_TO_RADIANS) * 3 / 2;
                            float starVelocityI = (float) starRadialPosition / 2F;
                            float starVelocityJ = (float) starDelta / 2F;
                            ParticleUtil.EmitGravityParticle((int) (starRadialPosition), (int) (starDelta), starVelocityI, starVelocityJ, 500, 259);
                            ParticleUtil.EmitGravityParticle((int) (-starRadialPosition), (int) (-starDelta), -starVelocityI, -starVelocityJ, 500, 259);
                            break;

                        case 6:
                            double galaxyRadialPosition = Math.Cos(GameState.pulsarAngle * Constant.DEGREES_TO_RADIANS) * 3;
                            double galaxyDelta = Math.Sin(GameState.pulsarAngle * Constant.DEGREES_TO_RADIANS) * 3 / 2;
                            float galaxyVelocityI = (float) galaxyRadialPosition / 10F;
                            float galaxyVelocityJ = (float) galaxyDelta / 10F;
                            ParticleUtil.EmitGravityParticle((int) (galaxyRadialPosition), (int) (galaxyDelta), galaxyVelocityI, galaxyVelocityJ, 500, 259);
                            ParticleUtil.EmitGravityParticle((int) (-galaxyRadialPosition), (int) (-galaxyDelta), -galaxyVelocityI, -galaxyVelocityJ, 500, 259);
                            break;
                    }
                }

                lastEntityMovementUpdate = currentTime;
            }
        }

        /// <summary>
        /// Process the orbit timer for a system.
        /// </summary>
        private void ProcessOrbitTimer(long currentTime) {
            // The orbit angle rises by 1 every 50 ms and returns to 0 after passing 360, so a full
            // orbit takes about 18 seconds.
            if (currentTime >= lastOrbitUpdate + 50) {
                GameState.orbitAngle++;

                if (GameState.orbitAngle > 360) {
                    GameState.orbitAngle = 0;
                }

                lastOrbitUpdate = currentTime;
            }
        }

        /// <summary>
        /// Process the system timer.
        /// </summary>
        private void ProcessSystemTimer(System inSystem, long currentTime) {
            // Once a second, non-ship bodies advance their orbit angle by one degree and wrap
            // below 360, giving a full circle in six minutes.
            if (currentTime >= lastSystemUpdate + 1000) {
                foreach (Entity entity in inSystem.entities) {
                    if (entity != null) {
                        switch (entity.type) {
                            case Constant.BLIP_SHIP:
                                // Ships have no orbit of their own, so their current x and z are
                                // copied into the distance and angle fields.
                                entity.distance = entity.x;
                                entity.angle = entity.z;
                                break;
                            default:
                                entity.angle++;

                                if (entity.angle >= 360) {
                                    entity.angle -= 360;
                                }
                                break;
                        }
                    }
                }

                lastSystemUpdate = currentTime;
            }
        }

        /// <summary>
        /// Process the particles timer.
        /// </summary>
        private void ProcessParticlesTimer(System inSystem, long currentTime) {
            if (currentTime >= lastParticlesUpdate + 10) {
                // These angles advance every 10 ms for effects elsewhere. The whale and pulsar
                // angles are kept in range here, while the worm angle is only increased.
                GameState.wormAngle += 4;
                // whaleAngle falls by 0.1 per pass, one degree every 100 ms; the wraps below bring
                // it back into 0 to 360 from either side.
                GameState.whaleAngle += -0.1F;
                GameState.pulsarAngle += -1;

                if (GameState.whaleAngle > 360) {
                    GameState.whaleAngle -= 360;
                }

                if (GameState.whaleAngle < 0) {
                    GameState.whaleAngle += 360;
                }

                if (GameState.pulsarAngle < 0) {
                    GameState.pulsarAngle += 360;
                }

                // Emit engine particles when drifting.
                if (GameState.systemPosX != GameState.lastSystemPosX || GameState.systemPosZ != GameState.lastSystemPosZ) {
                    ParticleUtil.EmitShipParticle(8, GameState.systemPosX, GameState.systemPosZ, random.Next(50), GameState.engineColour);
                }

                // The position is saved after the comparison so the next pass measures movement
                // over just one interval.
                GameState.lastSystemPosX = GameState.systemPosX;
                GameState.lastSystemPosZ = GameState.systemPosZ;

                // Process ship particles.
                foreach (ShipParticle shipParticle in GameState.shipParticles) {
                    ParticleUtil.ProcessShipParticle(shipParticle);
                }

                // Process gravity particles.
                foreach (GravityParticle gravityParticle in GameState.gravityParticles) {
                    ProcessGravityParticles(inSystem, gravityParticle);
                }

                lastParticlesUpdate = currentTime;
            }
        }

        /// <summary>
        /// Processes gravity particles.
        /// </summary>
        private void ProcessGravityParticles(System inSystem, GravityParticle gravityparticle) {
            // Particles that are missing or have ticks at 0 are inactive and skipped; each active
            // particle loses one tick per 10 ms pass, so a life of 500 lasts about 5 seconds.
            if (gravityparticle != null && gravityparticle.ticks > 0) {
                gravityparticle.x += gravityparticle.vx;
                gravityparticle.y += gravityparticle.vy;

                // Distance is taken from the system centre at (0, 0) after applying this pass's
                // velocity.
                int distance = (int) MathF.Sqrt((gravityparticle.x * gravityparticle.x) + (gravityparticle.y * gravityparticle.y));

                if (inSystem.type != 7) { // Asteroid Field
                    // The pull reaches 100 units in a black hole (type 1) and 200 elsewhere, and
                    // grows with the square of the remaining margin. A black hole particle 50
                    // units out gets 50 * 50 * 0.00001 = 0.025 added per pass. Elsewhere the
                    // factor is 100 times smaller except for wormholes, so at 100 units out the
                    // change is 100 * 100 * 0.0000001 = 0.001.
                    int mass = (inSystem.type == 1 ? 100 : 200) - distance;

                    if (mass > 0) {
                        // The velocity change follows the direction that ATanFull returns for the
                        // particle's offset from the centre.
                        int angle = (int) ProgramUtil.ATanFull(gravityparticle.x, gravityparticle.y);

                        if (inSystem.type == 1 || inSystem.type == 3) {
                            gravityparticle.vx += (float) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * mass * mass * 0.00001F);
                            gravityparticle.vy += (float) (Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * mass * mass * 0.00001F);
                        }
                        else {
                            gravityparticle.vx += (float) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * mass * mass * 0.0000001F);
                            gravityparticle.vy += (float) (Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * mass * mass * 0.0000001F);
                        }
                    }
                }

                gravityparticle.ticks -= 1;
            }
        }
    }
}
