using System;

namespace Game
{
    /// <summary>
    /// Processor for updating moving aspects of the game with each cycle of the main program.
    /// </summary>
    class BodyProcessor
    {
        #region Fields
        // State. Note these fields won't be saved to file for future resumption, we don't need to
        // persist their values across multiple sessions and this reduces file size.
        /// <summary>
        /// How many uses of a resource are left for that resource when gathering.
        /// </summary>
        private short resourceCount;
        #endregion

        // Timing
        /// <summary>
        /// The last recorded time in which the cosmos entities were updated for the current frame.
        /// </summary>
        private long lastSystemEntityUpdateTime;

        /// <summary>
        /// The last recorded time in which the cosmos entities angles were updated for the current frame.
        /// </summary>
        private long lastSystemEntityAngleTime;

        /// <summary>
        /// The last recorded time in which the mining tick was updated.
        /// </summary>
        private long lastMineUpdate;

        /// <summary>
        /// The last recorded time in which the active tiles for the current entity were updated.
        /// </summary>
        private long lastCosmosUpdate;

        /// <summary>
        /// The last recorded time in which the ship particles states were updated.
        /// </summary>
        private long lastParticlesUpdate;

        /// <summary>
        /// The last recorded time in which moving cloud positions were updated in the current
        /// entities were updated.
        /// </summary>
        private long lastCloudsUpdate;
        private readonly Random random;

        // Audio.
        private Beeper beeper;

        // Input.
        private Input input;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="input">
        /// Input instance that this <see cref="BodyProcessor"/> will use to check for player input.
        /// </param>
        /// <param name="beeper">
        /// Beeper instance that this <see cref="BodyProcessor"/> will use to play sounds.
        /// </param>
        public BodyProcessor( Input input, Beeper beeper )
        {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        /// <summary>
        /// Processes the processor.
        /// </summary>
        public void Process()
        {
            // Process reads the current system and entity once per frame and passes them down, so
            // every step in this frame works on the same pair even if one step changes which
            // entity is active.
            long currentTime = ProgramUtil.GetMillis();

            System inSystem = GameUtil.GetCurrentSystem();
            Entity entity = GameUtil.GetCurrentEntity( inSystem );

            // Initialise body state flags.
            GameState.bodyHasTerraformer = false;
            GameState.bodyHasEnergyFunnel = false;

            // Map player's position to the tile they are 'standing' on.
            switch( entity.type )
            {
                // The constant added to bodyPos shifts the body coordinate into tile coordinates.
                // The offsets differ per entity type. For example, on type 1 a bodyPosX of -32
                // maps to tile column 0.
                case 1:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 32;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;

                case 2:
                    // Types 2 and 3 have a second side. With flipSide set, another 64 (or 128 for
                    // type 3) is added, so the tile column lands in the part past the editable
                    // width.
                    GameState.transientPlayerTileX = GameState.bodyPosX + 64 + ( GameState.flipSide ? 64 : 0 );
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;

                case 3:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 128 + ( GameState.flipSide ? 128 : 0 );
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 32;
                    break;
                case 4:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 64;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 32;
                    break;

                default:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 16;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 8;
                    break;
            }

            // The ground and air state must be read before interface processing, because
            // ProcessInterface and the helpers it calls (build, beam up, dock, refuel) read the
            // transient tiles this call writes.
            GrabGroundAndAir( inSystem, entity, GameState.transientPlayerTileX,
                              GameState.transientPlayerTileZ );

            // Process interaction with the game world.
            ProcessInterface( inSystem, entity, GameState.transientPlayerTileX,
                              GameState.transientPlayerTileZ );

            // Angles advance once a second and positions are recomputed every 30 ms. Because angle
            // runs first, a tick where both fire uses the new angle.
            ProcessMovingSystemEntitiesTimer( inSystem, currentTime );
            ProcessUpdatingSystemEntitiesTimer( inSystem, currentTime );

            // Each timer has its own last-update field, so a slow frame runs each due timer at
            // most once and never catches up on missed intervals.
            ProcessMiningTimer( currentTime );
            ProcessCurrentTiles( entity, currentTime );
            ProcessParticlesTimer( currentTime );
            ProcessCloudsTimer( entity, currentTime );

            // Process outcome of super structure growth.
            if( GameState.checkForSuperStructureX > -1 && GameState.checkForSuperStructureZ > -1 )
            {
                // A target of -1 means there is no pending check. CheckAreaForSuperStructure
                // always resets both coordinates to -1, so each request is handled only once.
                CheckAreaForSuperStructure( inSystem, entity,
                                            GameState.checkForSuperStructureX,
                                            GameState.checkForSuperStructureZ );
            }
        }

        /// <summary>
        /// Grabs the ground and air from the given position if the ship is inside the world
        /// environment.
        /// </summary>
        /// <param name="system">
        /// System to grab data from.
        /// </param>
        /// <param name="entity">
        /// Entity to grab data from.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player.
        /// </param>
        private void GrabGroundAndAir( System system, Entity entity, int playerTileX,
                                       int playerTileZ )
        {
            // System types 1, 7 and 3 count as non-buildable. This only changes how air tile 110
            // is classified below.
            bool isBuildableType = system.type != 1 && system.type != 7 && system.type != 3;

            int x1 = 0;
            int x2 = entity.GetEditableWidth();

            if( entity.type == 3 || entity.type == 2 )
            {
                // On a flipped type 2 or 3 entity, the valid column range is the second half,
                // [editable width, full width), instead of [0, editable width).
                x1 = GameState.flipSide ? entity.GetEditableWidth() : 0;
                x2 = GameState.flipSide ? entity.GetWidth() : entity.GetEditableWidth();
            }

            // The air status resets to 0 every call. It keeps a non-zero value only when the
            // player is inside the area and the air tile matches one of the cases below.
            GameState.transientAirStatus = 0;

            // Player must be in the environment.
            if( playerTileX >= x1 && playerTileX < x2 && playerTileZ >= 0
                && playerTileZ < entity.GetEditableDepth() )
            {
                // Ground tile.
                GameState.transientGroundTile = entity.GetGroundRaw( playerTileX, playerTileZ );

                // Reflection tile.
                GameState.transientReflectionOffsetX = (int) ( ( entity.GetEditableWidth() / 2
                                                                 + GameState.bodyPosX )
                                                               * 0.2f );
                // The reflection offset is 20% of (half-width + bodyPos) in x and of (depth/8 +
                // bodyPos) in z. For example, a width of 128 with bodyPosX 10 gives (64+10)*0.2 =
                // 14.8, which truncates to 14.
                GameState.transientReflectionOffsetZ = (int) ( ( entity.GetEditableDepth() / 8
                                                                 + GameState.bodyPosZ )
                                                               * 0.2f );
                // GetGround is used here instead of GetGroundRaw because the offset tile can lie
                // outside the player's area.
                GameState.transientReflectionTile =
                    entity.GetGround( playerTileX + GameState.transientReflectionOffsetX,
                                      playerTileZ + GameState.transientReflectionOffsetZ );

                // Air tile.
                GameState.transientAirTile = entity.type == 7
                                             ? (byte) 0
                                             : entity.GetAirRaw( playerTileX, playerTileZ );

                // Air tiles not listed here leave the status at 0.
                switch( GameState.transientAirTile )
                {
                    // For 121, status 4 means a listed ground or air tile is next to it; otherwise
                    // the status is 3.
                    case 121:

                        // We are facing something that can be destroyed.
                        if( TileUtil.TileIsAdjacentToGround( entity, playerTileX, playerTileZ, 101 )
                            || TileUtil.TileIsAdjacentToGround( entity, playerTileX, playerTileZ, 100 )
                            || TileUtil.TileIsAdjacentToAir( entity, playerTileX, playerTileZ, 94 ) ||
                            TileUtil.TileIsAdjacentToAir( entity, playerTileX, playerTileZ, 122 ) )
                        {
                            GameState.transientAirStatus = 4;
                        }

                        // Immovable.
                        else
                        {
                            GameState.transientAirStatus = 3;
                        }

                        break;

                    // For 110, status 6 or 7 applies only in buildable systems; in other systems
                    // it is always 5.
                    case 110:

                        // Buildable terrain.
                        if( isBuildableType )
                        {
                            // We are facing something that can be destroyed.
                            if( TileUtil.TileIsAdjacentToGround( entity, playerTileX, playerTileZ, 101 ) )
                            {
                                GameState.transientAirStatus = 6;
                            }

                            // We are facing something that can be pulled from the ground.
                            else
                            {
                                GameState.transientAirStatus = 7;
                            }
                        }

                        // Other terrain.
                        else
                        {
                             GameState.transientAirStatus = 5;
                        }

                        break;

                    case 111:

                        // We are facing something that can be destroyed.
                        if( TileUtil.TileIsAdjacentToGround( entity, playerTileX, playerTileZ, 1 ) ||
                            TileUtil.TileIsAdjacentToAir( entity, playerTileX, playerTileZ, 1 ) )
                        {
                            GameState.transientAirStatus = 8;
                        }

                        // Immovable.
                        else
                        {
                            GameState.transientAirStatus = 9;
                        }

                        break;

                    // These six air tiles get status 2. Toggle turns each of them into one of the
                    // tiles that get status 1 (87–92), and back again.
                    case 105:
                    case 106:
                    case 107:
                    case 108:
                    case 112:
                    case 113:
                        GameState.transientAirStatus = 2;
                        break;

                    case 87:
                    case 88:
                    case 89:
                    case 90:
                    case 91:
                    case 92:
                        GameState.transientAirStatus = 1;
                        break;
                }
            }

            // Reset if player is not present.
            else
            {
                // Outside the area, all three transient tiles are zeroed, so later checks (build,
                // dock, refuel) fail instead of reading a tile left over from the previous frame.
                // The two reflection offsets are not reset.
                GameState.transientGroundTile = 0;
                GameState.transientReflectionTile = 0;
                GameState.transientAirTile = 0;
            }
        }

        /// <summary>
        /// Processes the program relating to input reading and output writing.
        /// </summary>
        /// <param name="inSystem">
        /// System that player is currently in.
        /// </param>
        /// <param name="entity">
        /// Entity that player is currently inhabiting.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player body.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player body.
        /// </param>
        private void ProcessInterface( System inSystem, Entity entity, int playerTileX,
                                       int playerTileZ )
        {
            switch( GameState.userInterface )
            {
                // Any unknown userInterface value falls back to the main interface, so a bad value
                // cannot lock the player out of the main controls.
                case Constant.UI_NONE:
                default:
                    ProcessMainInterface( inSystem, entity, playerTileX, playerTileZ );
                    break;

                case Constant.UI_TERRAFORMER:
                    ProcessTerraformerInterface( entity );
                    break;

                case Constant.UI_ENERGY_FUNNEL:
                    ProcessEnergyFunnelInterface( inSystem, entity, playerTileX, playerTileZ );
                    break;
            }
        }

        /// <summary>
        /// Processes the program that relates to the main interface.
        /// </summary>
        /// <param name="inSystem">
        /// System that player is currently in.
        /// </param>
        /// <param name="entity">
        /// Entity that player is currently inhabiting.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player body.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player body.
        /// </param>
        private void ProcessMainInterface( System inSystem, Entity entity, int playerTileX,
                                           int playerTileZ )
        {
            // All main controls are blocked while a mining tick is counting down or perspective is
            // non-zero. This includes movement, so the player stays on the tile being mined until
            // mineTick reaches 0.
            if( GameState.mineTick == 0 && GameState.perspective == Perspective.Overview )
            {
                switch( entity.type )
                {
                    case 1:
                        // Each case gives the min and max bodyPos bounds for x and z. Type 1, for
                        // example, allows x in [-64, 64] and z in [-32, 32].
                        ProcessMovement( entity, -64, 64, -32, 32 );
                        break;

                    case 2:
                        ProcessMovement( entity, -96, 32, -24, 24 );
                        break;

                    case 3:
                        ProcessMovement( entity, -192, 64, -48, 48 );
                        break;

                    case 4:
                        ProcessMovement( entity, -128, 128, -64, 64 );
                        break;

                    default:
                        ProcessMovement( entity, -64, 64, -32, 32 );
                        break;
                }

                // Any arrow key cancels message zoom info
                if( input.GetAnyKey() )
                {
                    GameState.showInfoForTile = -1;
                }

                // Locked when typing has happened.
                if( !ProgramState.keyLock && !ProgramState.typing )
                {
                    // Use tile at current position if interaction key is pressed.
                    if( input.iKey )
                    {
                        beeper.BeepMessage();
                        // On type 7 entities the info shown comes from the ground. Elsewhere the
                        // air tile is used unless it is 0 or 15, in which case the ground is used.
                        if( entity.type == 7 )
                        {
                            byte tile = entity.GetGround( playerTileX, playerTileZ );
                            if( tile != 0 )
                            {
                                GameState.showInfoForTile = tile;
                            }
                        }

                        else
                        {
                            byte tile = entity.GetAir( playerTileX, playerTileZ );
                            if( tile != 0 && tile != 15 )
                            {
                                GameState.showInfoForTile = tile;
                            }
                            else
                            {
                                GameState.showInfoForTile =
                                    entity.GetGround( playerTileX, playerTileZ );
                            }
                        }
                    }

                    // Note that iKey is handled twice: once above for tile info, and again below
                    // for InterfaceWith. A single press therefore does both.
                    if( entity.type == 2 || entity.type == 3 || entity.type == 1 ||
                        entity.type == 4 || entity.type == 7 )
                    {
                        // Position (system 0, entity 0) is excluded from all of these actions, as
                        // are the three named systems.
                        if( GameState.inSystem != 0 || GameState.inEntity != 0 )
                        {
                            // Builds are allowed on this planet.
                            if( GameState.inSystem != GameState.lintorianSystem &&
                                GameState.inSystem != GameState.beeboopSystem &&
                                GameState.inSystem != GameState.grogSystem )
                            {
                                // Destroy an existing construct with the body telepopper.
                                if( input.tKey || input.backSpaceKey )
                                {
                                    // Collecting checks the same action as BeamUp.
                                    if( ActionUtil.CanPerform( Constant.ACTION_REMOVE ) )
                                    {
                                        Deconstruct( inSystem, entity, playerTileX, playerTileZ );
                                    }

                                    else
                                    {
                                        ActionUtil.FlagCannotPerform( beeper );
                                    }
                                }

                                // Grab the existing resource with the body harvester progressor.
                                else if( input.nKey )
                                {
                                    if( ActionUtil.CanPerform( Constant.ACTION_MINE_EXTRACT ) )
                                    {
                                        Mine( entity );
                                    }

                                    else
                                    {
                                        ActionUtil.FlagCannotPerform( beeper );
                                    }
                                }

                                // Collect resource with body mining collector.
                                else if( input.lKey )
                                {
                                    if( ActionUtil.CanPerform( Constant.ACTION_BEAM_UP ) )
                                    {
                                        Collect( entity, playerTileX, playerTileZ );
                                    }

                                    else
                                    {
                                        ActionUtil.FlagCannotPerform( beeper );
                                    }
                                }

                                // Interface on the existing construct.
                                else if( input.iKey )
                                {
                                    beeper.BeepAcknowledge();
                                    InterfaceWith();
                                }

                                // Toggle state of an existing construct.
                                else if( input.gKey )
                                {
                                    beeper.BeepAcknowledge();
                                    Toggle( entity, playerTileX, playerTileZ );
                                }
                            }
                        }
                    }

                    // This runs on every frame that is not locked, whatever the entity type; the
                    // method checks the entity type itself.
                    ProcessBuildableEntity( entity, playerTileX, playerTileZ );

                    // Flip side of ship to gun silo and/or structures on planets.
                    if( input.fKey )
                    {
                        if( entity.type == 2 || entity.type == 3 )
                        {
                            beeper.BeepMessage();
                            GameState.flipSide = !GameState.flipSide;
                        }
                    }

                    // Dock with docking bay or refuel with fuel pump if we are adjacent.
                    else if( input.gKey || input.spaceKey || input.iKey || input.kKey )
                    {
                        // Docking is checked before refuelling, so a tile that somehow matched
                        // both would dock.
                        if( GameState.transientGroundTile == 104 || GameState.transientAirTile == 104 )
                        {
                            Dock( inSystem, entity );
                        }

                        else if( GameState.transientGroundTile == 126 ||
                                 GameState.transientAirTile == 126 )
                        {
                            Refuel( entity );
                        }
                    }

                    // Zoom out of system/planet/space station.
                    else if( input.oKey )
                    {
                        beeper.BeepMessage();
                        ZoomOut( entity );
                    }
                }
            }
        }

        /// <summary>
        /// Processes body movement.
        /// </summary>
        /// <param name="entity">
        /// Entity player is currently inhabiting.
        /// </param>
        /// <param name="minBodyPosX">
        /// The minimum x position for the player body.
        /// </param>
        /// <param name="maxBodyPosX">
        /// The maximum x position for the player body.
        /// </param>
        /// <param name="minBodyPosY">
        /// The minimum z position for the player body.
        /// </param>
        /// <param name="maxBodyPosY">
        /// The maximum z position for the player body
        /// .</param>
        private void ProcessMovement( Entity entity, int minBodyPosX, int maxBodyPosX,
                                      int minBodyPosY, int maxBodyPosY )
        {
            if( !ProgramState.typing )
            {
                if( ActionUtil.CanPerform( 3 ) )
                {
                    // Player pressed arrow keys to move ship.
                    if( input.upKey || input.wKey )
                    {
                        // Movement is clamped one unit at a time. A key held at the bound still
                        // sets the direction and runs the flipper check.
                        if( GameState.bodyPosZ > minBodyPosY )
                        {
                            GameState.bodyPosZ--;
                        }

                        GameState.shipDirection = 0;
                        // CheckFlippers runs after each axis step, so pressing two keys in one
                        // frame can check the position twice.
                        CheckFlippers( entity, beeper );
                    }

                    if( input.downKey || input.sKey )
                    {
                        if( GameState.bodyPosZ < maxBodyPosY )
                        {
                            GameState.bodyPosZ++;
                        }

                        GameState.shipDirection = 2;
                        CheckFlippers( entity, beeper );
                    }

                    if( input.leftKey || input.aKey )
                    {
                        if( GameState.bodyPosX > minBodyPosX )
                        {
                            GameState.bodyPosX--;
                        }

                        GameState.shipDirection = 3;
                        CheckFlippers( entity, beeper );
                    }

                    if( input.rightKey || input.dKey )
                    {
                        if( GameState.bodyPosX < maxBodyPosX )
                        {
                            GameState.bodyPosX++;
                        }

                        GameState.shipDirection = 1;
                        CheckFlippers( entity, beeper );
                    }

                    // Remember the last player position on this entity.
                    entity.lastPlayerX = GameState.bodyPosX;
                    // The last position is saved even when nothing moved, so re-entering the
                    // entity resumes from here.
                    entity.lastPlayerZ = GameState.bodyPosZ;
                }

                // Cannot move.
                else
                {
                    if( input.upKey || input.wKey || input.downKey || input.sKey ||
                        input.leftKey || input.aKey || input.rightKey || input.dKey )
                    {
                        ActionUtil.FlagCannotPerform( beeper );
                    }
                }
            }
        }

        /// <summary>
        /// Deconstructs the tile in front of the player with the 'T'elepopper.
        /// </summary>
        /// <param name="inSystem">
        /// The system the player is in.
        /// </param>
        /// <param name="entity">
        /// The entity the player is inhabiting.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player.
        /// </param>
        private void Deconstruct( System inSystem, Entity entity, int playerTileX,
                                  int playerTileZ )
        {
            // The 'T'elepopper on the body has been damaged - inform the player of this.
            if( GameState.shipComponents[ComponentType.TELEPOPPER] )
            {
                beeper.BeepError();
                ProgramUtil.SetWarning(
                    ProgramState.language.GetText( "damagedTelepopper" ) );
            }

            else
            {
                beeper.BeepAcknowledge();

                int x1 = 0;
                int x2 = entity.GetEditableWidth();

                if( entity.type == 3 || entity.type == 2 )
                {
                    if( GameState.flipSide )
                    {
                        x1 = entity.GetEditableWidth();
                        x2 = entity.GetWidth();
                    }
                }

                if( playerTileX >= x1 && playerTileX < x2 && playerTileZ >= 0 &&
                    playerTileZ < entity.GetEditableDepth() )
                {
                    // Ground 205 is destroyed with a penalty: a transmission, a headline, a fine
                    // of 1000, and -150 to rating 0. Here that penalty is applied before the tile
                    // is removed.
                    if( entity.GetGroundRaw( playerTileX, playerTileZ ) == 205 )
                    {
                        GameUtil.SendTransmission( GameState.doggos
                                                       ? (byte) 27
                                                       : (byte) 0, GameState.inSystem,
                                                   GameState.inEntity,
                                                   ProgramState.language.GetText(
                                                       "primeDirective" ) );
                        GameState.headline =
                            ProgramState.language.GetText( GameState.doggos
                                                               ? "eventHiveDestroyDoggo"
                                                               : "eventHiveDestroyCatto" ) +
                            entity.name;
                        GameState.fine += 1000;
                        GameUtil.ModifyEntityRating( entity, 0, -150 );
                    }

                    // && binds tighter than ||. Particles appear if the ground is non-zero, or if
                    // the entity is not type 7 and the air is non-zero.
                    if( entity.GetGroundRaw( playerTileX, playerTileZ ) != 0 ||
                        entity.type != 7 &&
                        entity.GetAirRaw( playerTileX, playerTileZ ) != 0 )
                    {
                        for( int i = 0; i < 8; i++ )
                        {
                            EmitParticle( GameState.bodyPosX, GameState.bodyPosZ );
                        }

                        CheckForSpaceStationDamage( inSystem, entity );
                    }

                    if( entity.type != 7 )
                    {
                        // Ratings are read from the air tile before DeconstructTile clears it.
                        // Moving this call below DeconstructTile would pass the cleared tile instead.
                        CheckTileDestroyedRatings( entity,
                                                   entity.GetAirRaw( playerTileX,
                                                                     playerTileZ ) );
                    }

                    TileUtil.DeconstructTile( entity, playerTileX, playerTileZ, true );
                }
            }
        }

        /// <summary>
        /// Starts mining the ground tile the player is on, if it can be mined or extracted.
        /// Mining takes longer while the 'T'elepopper is damaged.
        /// </summary>
        /// <param name="entity">
        /// The current entity.
        /// </param>
        private void Mine( Entity entity )
        {
            if( entity.type != 7 )
            {
                beeper.BeepAcknowledge();
                if( TileUtil.TileIsMinableOrExtractable( GameState.transientGroundTile ) )
                {
                    if( GameState.shipComponents[ComponentType.TELEPOPPER] )
                    {
                        ProgramUtil.SetWarning(
                            ProgramState.language.GetText( "telepopperMiningDoubled" ) );
                        // Mining takes 20 ticks of 100 ms (about 2 s), doubled to 40 (about 4 s)
                        // when the telepopper is damaged.
                        GameState.mineTick = 40;
                    }
                    else
                    {
                        GameState.mineTick = 20;
                    }
                }
            }
        }

        /// <summary>
        /// Beams a specific resource into the ship's inventory.
        /// </summary>
        /// <param name="entity">
        /// The entity being inhabited by the player.
        /// </param>
        /// <param name="x">
        /// The x position of the player body.
        /// </param>
        /// <param name="z">
        /// The z position of the player body.
        /// </param>
        private void Collect( Entity entity, int x, int z )
        {
            if( entity.type == 1 ||
                entity.type == 4 || entity.type == 2 ||
                entity.type == 3 )
            {
                if( GameState.shipComponents[ComponentType.TELEPOPPER] )
                {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(
                        ProgramState.language.GetText( "damagedTelepopper" ) );
                }

                else
                {
                    byte airTile = entity.GetAirRaw( x, z );

                    // Collection needs a non-passable air tile standing on yard ground 109.
                    if( TileUtil.TileIsPassable( airTile ) ||
                        entity.GetGroundRaw( x, z ) != 109 )
                    {
                        beeper.BeepError();
                        ProgramUtil.SetWarning( ProgramState.language.GetText( "warnHarvest" ) );
                    }
                    else
                    {
                        // The visited map is cleared over 256×128 before each fill. The search
                        // below indexes this map directly, so yard positions must fall inside that
                        // range.
                        for( int x1 = 0; x1 < 256; x1++ )
                        {
                            for( int z1 = 0; z1 < 128; z1++ )
                            {
                                GameState.floodFillMap[x1, z1] = false;
                            }
                        }

                        resourceCount = 0;
                        // Type 3 entities use 15 as their empty air tile; all others use 0. The
                        // same rule appears in BeamUp and BuildGreyOrb.
                        byte empty = entity.type == 3
                                     ? (byte) 15
                                     : (byte) 0;

                        // resourceCount is a short that holds the running total across the
                        // recursive search. It must be reset first, as above.
                        SearchYardForResource( entity, x, z, airTile, empty );

                        beeper.BeepAcknowledge();
                        ProgramUtil.SetMessage(
                            ProgramState.language.GetText( "pickedUp",
                                                           ProgramState.language.GetTileName( airTile ),
                                                           resourceCount ) );
                        InventoryUtil.Give( GameState.inventory, airTile, resourceCount );
                        ProgramState.lastMessageResource = airTile;
                        ProgramState.messageQuantity = resourceCount;
                    }
                }
            }
        }

        /// <summary>
        /// A function to search a yard for harvested resource. Recursive. If the ground at the
        /// (x, z) position in the land area being searched is not a yard tile (and therefore not
        /// resource), or we have visited the map location already, we don't need to continue and
        /// we return. Otherwise, set the map position to the visit state, and if the resource is
        /// found, change that resource to fill tile and track the existence of it with a class
        /// level <see cref="resourceCount"/> counter..
        /// Continue searching around the current position with a call to ourself for each
        ///     direction.
        /// </summary>
        /// <param name="entity">
        /// Entity to be searched.
        /// </param>
        /// <param name="x">
        /// The x position to search from.
        /// </param>
        /// <param name="z">
        /// The z position to search from.
        /// </param>
        /// <param name="resource">
        /// The resource to search for.
        /// </param>
        /// <param name="empty">
        /// The tile to replace the resource with if found.
        /// </param>
        private void SearchYardForResource( Entity entity, int x, int z, short resource, byte empty )
        {
            // Recursion stops at any non-yard ground, outside the map included (it reads as 0), or
            // any cell already visited. The ground check runs before the map lookup, so the map is
            // only read on yard tiles.
            if( entity.GetGround( x, z ) != 109 ||
                GameState.floodFillMap[x, z] )
            {
                return;
            }

            GameState.floodFillMap[x, z] = true;

            // The tile's air is compared with resource in the short range; air is a byte, so only
            // values 0–255 can match.
            if( entity.GetAirRaw( x, z ) == resource )
            {
                entity.SetAirRaw( x, z, empty );
                resourceCount++;
            }

            // The fill recurses depth-first into four neighbours. A yard of n cells can nest calls
            // n deep.
            SearchYardForResource( entity, x, z + 1, resource, empty );
            SearchYardForResource( entity, x, z - 1, resource, empty );
            SearchYardForResource( entity, x - 1, z, resource, empty );
            SearchYardForResource( entity, x + 1, z, resource, empty );
        }

        /// <summary>
        /// Starts interaction with the construct the player is facing.
        /// </summary>
        private void InterfaceWith()
        {
            // Air 215 opens the terraformer interface. Air 216 or 217 opens the funnel
            // interface, with the aim starting at the player's own system and entity.
            if( GameState.transientAirTile == 215 )
            {
                GameState.userInterface = Constant.UI_TERRAFORMER;
            }

            else if( GameState.transientAirTile == 216 ||
                     GameState.transientAirTile == 217 )
            {
                GameState.energyFunnelAimSystem = GameState.inSystem;
                GameState.energyFunnelAimEntity = GameState.inEntity;
                GameState.userInterface = Constant.UI_ENERGY_FUNNEL;
            }
        }

        /// <summary>
        /// Toggles a switch or door to their opposite orientation.
        /// </summary>
        /// <param name="entity">
        /// Entity to be editted.
        /// </param>
        /// <param name="x">
        /// X position to act upon.
        /// </param>
        /// <param name="z">
        /// Z position to act upon.
        /// </param>
        private void Toggle( Entity entity, int x, int z )
        {
            // Toggle swaps the 105–108 and 112–113 air tiles with their 87–92 partners. Each pair
            // maps both ways, so two toggles restore the tile.
            switch( entity.GetAir( x, z ) )
            {
                case 105:
                    entity.SetAir( x, z, 89 );
                    break;

                case 106:
                    entity.SetAir( x, z, 90 );
                    break;

                case 107:
                    entity.SetAir( x, z, 91 );
                    break;

                case 108:
                    entity.SetAir( x, z, 92 );
                    break;

                case 112:
                    entity.SetAir( x, z, 88 );
                    break;

                case 113:
                    entity.SetAir( x, z, 87 );
                    break;

                case 89:
                    entity.SetAir( x, z, 105 );
                    break;

                case 90:
                    entity.SetAir( x, z, 106 );
                    break;

                case 91:
                    entity.SetAir( x, z, 107 );
                    break;

                case 92:
                    entity.SetAir( x, z, 108 );
                    break;

                case 88:
                    entity.SetAir( x, z, 112 );
                    break;

                case 87:
                    entity.SetAir( x, z, 113 );
                    break;
            }
        }

        /// <summary>
        /// Processes programming that relates to building and beaming.
        /// </summary>
        /// <param name="entity">
        /// The inhabited entity.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player body.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player body.
        /// </param>
        private void ProcessBuildableEntity( Entity entity, int playerTileX, int playerTileZ )
        {
            if( entity.type == 2 || entity.type == 3 || entity.type == 1 || entity.type == 4 )
            {
                if( GameState.inSystem != 0 || GameState.inEntity != 0 )
                {
                    // Builds are allowed on this planet.
                    if( GameState.inSystem != GameState.lintorianSystem &&
                        GameState.inSystem != GameState.beeboopSystem &&
                        GameState.inSystem != GameState.grogSystem )
                    {
                        // 'B'uild or 'B'eam up.
                        if( input.uKey )
                        {
                            ToggleBuildMenu();
                        }

                        // Build menu opened.
                        if( GameState.buildMenuOpen )
                        {
                            ProcessBuildMenu();

                            if( input.enterKey || input.spaceKey )
                            {
                                ProcessBuilding( entity, playerTileX, playerTileZ );
                            }
                        }

                        else if( input.enterKey || input.spaceKey )
                        {
                            // With the build menu closed, Enter or Space beams up. With it open,
                            // the same keys build, so the two never run in one frame.
                            if( ActionUtil.CanPerform( Constant.ACTION_BEAM_UP ) )
                            {
                                BeamUp( entity, playerTileX, playerTileZ );
                            }

                            else
                            {
                                ActionUtil.FlagCannotPerform( beeper );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the build menu.
        /// </summary>
        private void ToggleBuildMenu()
        {
            GameState.buildMenuOpen = !GameState.buildMenuOpen;
            if( GameState.buildMenuOpen )
            {
                beeper.BeepAcknowledge();
            }

            else
            {
                beeper.BeepMessage();
            }
        }

        /// <summary>
        /// Processes the build menu.
        /// </summary>
        private void ProcessBuildMenu()
        {
            if( input.ctrlUpKey )
            {
                beeper.BeepMessage();

                // Go to previous building.
                if( GameState.buildChoice > 0 )
                {
                    GameState.buildChoice--;
                }

                // Go to last building, wrap.
                else
                {
                    // Choice wraps at both ends, so buildChoice always stays in [0,
                    // BUILD_MENU.Length-1].
                    GameState.buildChoice = (byte) ( Constant.BUILD_MENU.Length - 1 );
                }
            }

            else if( input.ctrlDownKey )
            {
                beeper.BeepMessage();

                // Go to next building.
                if( GameState.buildChoice < Constant.BUILD_MENU.Length - 1 )
                {
                    GameState.buildChoice++;
                }

                // Go to first building, wrap.
                else
                {
                    GameState.buildChoice = 0;
                }
            }

            else if( input.iKey )
            {
                beeper.BeepMessage();
                GameState.showInfoForTile = Constant.BUILD_MENU[GameState.buildChoice].tile;
            }
        }

        /// <summary>
        /// Builds the building template.
        /// </summary>
        /// <param name="entity">
        /// Entity to insert building into.
        /// </param>
        /// <param name="playerTileX">
        /// Player body x position.
        /// </param>
        /// <param name="playerTileZ">
        /// Player body z position.
        /// </param>
        private void ProcessBuilding( Entity entity, int playerTileX, int playerTileZ )
        {
            int x1 = 0;
            int x2 = entity.GetEditableWidth();

            if( entity.type == 3 || entity.type == 2 )
            {
                if( GameState.flipSide )
                {
                    x1 = entity.GetEditableWidth();
                    x2 = entity.GetWidth();
                }
            }

            // Player must be in the environment.
            if( playerTileX >= x1 && playerTileX < x2 && playerTileZ >= 0 &&
                playerTileZ < entity.GetEditableDepth() )
            {
                // Do resources exist for the template?
                BuildTemplate buildTemplate = Constant.BUILD_MENU[GameState.buildChoice];
                bool haveResources = true;

                // Every resource row is checked without stopping early. Any single row that is
                // short blocks the build unless buildUnlimited is set.
                for( int i = 0; i < buildTemplate.resources.GetLength( 0 ); i++ )
                {
                    if( InventoryUtil.GetAmount( GameState.inventory, buildTemplate.resources[i, 0] ) <
                        buildTemplate.resources[i, 1] )
                    {
                        haveResources = false;
                    }
                }

                if( haveResources || GameState.buildUnlimited )
                {
                    bool canBuildHere;

                    // Template tile 105 may only go on minable ground, and 106 may go anywhere.
                    // Other tiles need ground 98 or 99; air-only tiles on types 1 and 4 may also
                    // use ground 0.
                    if( Constant.BUILD_MENU[GameState.buildChoice].tile == 105 )
                    {
                        canBuildHere = TileUtil.TileIsMinable( GameState.transientGroundTile );
                    }

                    else if( Constant.BUILD_MENU[GameState.buildChoice].tile == 106 )
                    {
                        canBuildHere = true;
                    }

                    else
                    {
                        // Player is in a building system.
                        if( entity.type == 1 || entity.type == 4 )
                        {
                            if( TileUtil.RequiresGround( Constant.BUILD_MENU[GameState.buildChoice].tile ) )
                            {
                                canBuildHere = GameState.transientGroundTile == 98 ||
                                               GameState.transientGroundTile == 99;
                            }

                            else
                            {
                                canBuildHere = GameState.transientGroundTile == 0 ||
                                               GameState.transientGroundTile == 98 ||
                                               GameState.transientGroundTile == 99;
                            }
                        }

                        // Player is not in a building system.
                        else
                        {
                            canBuildHere = GameState.transientGroundTile == 98 ||
                                           GameState.transientGroundTile == 99;
                        }
                    }

                    // Must be empty air.
                    canBuildHere &= TileUtil.TileIsPassable( GameState.transientAirTile );

                    // Air 218 is the fill that ClearArea leaves around a super structure. Refusing
                    // it keeps builds out of that footprint even if 218 counts as passable.
                    canBuildHere &= GameState.transientAirTile != 218;

                    if( canBuildHere )
                    {
                        // Able to build.
                        if( ActionUtil.CanPerform( Constant.ACTION_BUILD ) )
                        {
                            beeper.BeepAcknowledge();
                            BuildTemplate( entity, playerTileX, playerTileZ, buildTemplate );
                        }

                        // Cannot build.
                        else
                        {
                            ActionUtil.FlagCannotPerform( beeper );
                        }
                    }

                    // The area is not clear for building.
                    else
                    {
                        beeper.BeepError();
                        ProgramUtil.SetWarning(
                            ProgramState.language.GetText( "buildWarningNotClear" ) );
                    }
                }

                // Resources not existent for the template.
                else
                {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(
                        ProgramState.language.GetText( "buildWarningInsufficient" ) );
                }
            }

            // Player is not in a construction area.
            else
            {
                beeper.BeepError();
                ProgramUtil.SetWarning(
                    ProgramState.language.GetText( "buildWarningInvalid" ) );
            }
        }

        /// <summary>
        /// Adds the tile of the chosen build template to the entity and takes its resources.
        /// </summary>
        /// <param name="entity">
        /// Entity to add into.
        /// </param>
        /// <param name="x">
        /// X position to add at.
        /// </param>
        /// <param name="z">
        /// Z position to add at.
        /// </param>
        /// <param name="buildTemplate">
        /// Build template to be added.
        /// </param>
        private void BuildTemplate( Entity entity, int x, int z, BuildTemplate buildTemplate )
        {
            // The tile comes from the current buildChoice rather than the buildTemplate argument;
            // both refer to the same menu entry here.
            byte tile = Constant.BUILD_MENU[GameState.buildChoice].tile;

            TileUtil.AddTile( entity, x, z, tile );
            // The rating changes for built tiles mirror CheckTileDestroyedRatings exactly.
            // Building and then removing a tile leaves the ratings unchanged.
            CheckTileBuiltRatings( entity, tile );

            if( !GameState.buildUnlimited )
            {
                for( int i = 0; i < buildTemplate.resources.GetLength( 0 ); i++ )
                {
                    InventoryUtil.Take( GameState.inventory, buildTemplate.resources[i, 0],
                                        buildTemplate.resources[i, 1] );
                }
            }
            
            ProgramUtil.SetMessage(
                ProgramState.language.GetText( "built",
                                               ProgramState.language.GetTileName( tile ) ) );

            // Active tiles need updating if the built tile is an active one.
            if( TileUtil.AirTileTypeIsActive( tile ) )
            {
                // Setting the flag makes ProcessCurrentTiles re-sort the active tiles on its next
                // run.
                GameState.activeTilesDirty = true;
            }
        }

        /// <summary>
        /// Checks backend rating modificationn when building a tile.
        /// </summary>
        /// <param name="entity">
        /// Entity in which ratings state will be modified.
        /// </param>
        /// <param name="tile">
        /// Tile that is being built.
        /// </param>
        private void CheckTileBuiltRatings( Entity entity, byte tile )
        {
            switch( tile )
            {
                case 122:
                    GameUtil.ModifyEntityRating( entity, 0, 15 );
                    GameUtil.ModifyEntityRating( entity, 1, 10 );
                    break;

                case 123:
                    GameUtil.ModifyEntityRating( entity, 1, 25 );
                    break;

                case 94:
                    GameUtil.ModifyEntityRating( entity, 1, 5 );
                    break;
            }
        }

        /// <summary>
        /// Checks backend rating modificationn when deconstructing a tile.
        /// </summary>
        /// <param name="entity">
        /// Entity in which rating states will be modified.
        /// </param>
        /// <param name="tile">
        /// Tile that is being destroyed.
        /// </param>
        private void CheckTileDestroyedRatings( Entity entity, byte tile )
        {
            switch( tile )
            {
                case 122:
                    GameUtil.ModifyEntityRating( entity, 0, -15 );
                    GameUtil.ModifyEntityRating( entity, 1, -10 );
                    break;

                case 123:
                    GameUtil.ModifyEntityRating( entity, 1, -25 );
                    break;

                case 94:
                    GameUtil.ModifyEntityRating( entity, 1, -5 );
                    break;
            }
        }

        /// <summary>
        /// Beams up a resource into inventory or removes a concealed structure.
        /// </summary>
        /// <param name="entity">
        /// Entity in which state will be affected.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player.
        /// </param>
        private void BeamUp( Entity entity, int playerTileX, int playerTileZ )
        {
            // The 'T'elepopper on the body has been damaged.
            if( GameState.shipComponents[ComponentType.TELEPOPPER] )
            {
                beeper.BeepError();
                ProgramUtil.SetWarning(
                    ProgramState.language.GetText( "damagedTelepopper" ) );
            }

            // Beam up an item / collectible from air.
            else if( GameState.transientAirTile >= 240 )
            {
                beeper.BeepAcknowledge();
                AttributeUtil.Add( GameState.collectibles, GameState.transientAirTile );
                ProgramUtil.SetMessage(
                    ProgramState.language.GetText( "collectedCollectible",
                                                   ProgramState.language.GetTileName(
                                                       GameState.transientAirTile ) ) );
                GameState.headline = ProgramState.language.GetText( "eventCollectible" ) +
                                     entity.name;

                if( entity.type != 3 )
                {
                    entity.SetAirRaw( playerTileX, playerTileZ, 0 );
                }
                else
                {
                    entity.SetAirRaw( playerTileX, playerTileZ, 15 );
                }
            }

            // Beam up an item from air.
            else if( ( GameState.transientAirTile >= 1 &&
                       GameState.transientAirTile <= 14 ) ||
                     ( GameState.transientAirTile >= 16 &&
                       GameState.transientAirTile <= 65 ) ||
                     ( GameState.transientAirTile >= 96 &&
                       GameState.transientAirTile <= 97 ) ||
                     ( GameState.transientAirTile >= 128 &&
                       GameState.transientAirTile <= 144 ) ||
                     ( GameState.transientAirTile == 206 ||
                       GameState.transientAirTile == 207 ) )
            {
                beeper.BeepAcknowledge();
                byte tile = GameState.transientAirTile;
                InventoryUtil.Give( GameState.inventory, tile );

                // When the same resource comes in again, the count shown keeps rising (for example
                // "(x3)"). Any other resource resets the count to 1.
                if( ProgramState.lastMessageResource == tile )
                {
                    ProgramState.messageQuantity++;
                }

                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }

                ProgramState.lastMessageResource = tile;
                ProgramUtil.SetMessage(
                    ProgramState.language.GetText( "received",
                                                   ProgramState.language.GetTileName( tile ) + " (x" +
                                                   ProgramState.messageQuantity + ")" ) );

                if( entity.type != 3 )
                {
                    entity.SetAirRaw( playerTileX, playerTileZ, 0 );
                }
                else
                {
                    entity.SetAirRaw( playerTileX, playerTileZ, 15 );
                }
            }

            // Beam up a concealed structure from ground.
            else if( GameState.transientGroundTile == 100 ||
                     GameState.transientGroundTile == 101 )
            {
                // Concealed ground 100 or 101 always gives tile 96. The ground becomes 98, or 99
                // on type 3 entities.
                beeper.BeepAcknowledge();
                byte tile = 96;
                InventoryUtil.Give( GameState.inventory, tile );

                if( ProgramState.lastMessageResource == tile )
                {
                    ProgramState.messageQuantity++;
                }

                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }

                ProgramState.lastMessageResource = tile;
                ProgramUtil.SetMessage(
                    ProgramState.language.GetText( "received",
                                                   ProgramState.language.GetTileName( tile ) + " (x" +
                                                   ProgramState.messageQuantity + ")" ) );

                if( entity.type != 3 )
                {
                    entity.SetGroundRaw( playerTileX, playerTileZ, 98 );
                }
                else
                {
                    entity.SetGroundRaw( playerTileX, playerTileZ, 99 );
                }
            }
            else
            {
                beeper.BeepError();
            }
        }

        /// <summary>
        /// Docks the player ship.
        /// </summary>
        /// <param name="inSystem">
        /// System that ship is using to dock with.
        /// </param>
        /// <param name="entity">
        /// Entit that ship is using to dock with.
        /// </param>
        private void Dock( System inSystem, Entity entity )
        {
            // Docking at the space station ground tile docking bay.
            if( GameState.transientGroundTile == 104 )
            {
                beeper.BeepAcknowledge();
                // The station is set up before the transition to the station view, so the station
                // scene exists when it opens.
                GameUtil.SetUp3DSpaceStation( GameUtil.IsEntityPiratePort( inSystem, entity ) );
                GameUtil.Transition( GameState.location, Perspective.Station );
            }
        }
        
        // Refuels the player ship.
        private void Refuel( Entity entity )
        {
            if( GameState.petroop < GameState.maxPetroop )
            {
                // The check needs more than 250 chits, but the charge is 250 - ratingScience/2. A
                // ratingScience of 100, for example, costs 200. The message always shows 250.
                if( GameState.chits > 250 || GameState.buildUnlimited )
                {
                    beeper.BeepAcknowledge();
                    GameState.chits -= 250 - entity.ratingScience / 2;
                    GameState.petroop++;
                    ProgramUtil.SetMessage(
                        ProgramState.language.GetText( "fuelPumpSuccess", (short) 250 ) );
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(
                        ProgramState.language.GetText( "fuelPumpWarning", (short) 250 ) );
                }
            }
            else
            {
                beeper.BeepMessage();
                ProgramUtil.SetMessage(
                    ProgramState.language.GetText( "fuelPumpFull" ) );
            }
        }

        /// <summary>
        /// Zooms the player out of the level.
        /// </summary>
        /// <param name="entity">
        /// Entity being zoomed out of.
        /// </param>
        private void ZoomOut( Entity entity )
        {
            GameState.lastSystem = GameState.inSystem;
            GameState.lastEntity = GameState.inEntity;

            // When leaving a system, remember when we left.
            entity.absentTime = GameState.cosmosClock;

            // When leaving a system, record the rough position from the system we are leaving.
            GameState.systemPosX = entity.x;
            GameState.systemPosZ = entity.z;
            GameState.transientAirTile = 0;
            GameState.transientReflectionTile = 0;
            GameState.transientGroundTile = 0;
            GameUtil.Transition( Location.System, GameState.perspective );
            GameState.energyFunnelFired = 0;
            GameState.buildMenuOpen = false;

            // If the player is leaving Grog.
            if( GameState.storyPoint == StoryConstant.DISCOVERED_GROG_ENERGY_FUNNELS )
            {
                if( entity.name.Equals( "Grog α" ) ||
                    entity.name.Equals( "Grog ß" ) )
                {
                    GameUtil.SendTransmission( GameState.doggos ? (byte) 27 : (byte) 0,
                                               ProgramState.language.GetText(
                                                   "grogEnergyFunnels2" ) );
                    GameState.storyPoint = StoryConstant.DEALING_WITH_GROG;
                }
            }
        }

        /// <summary>
        /// Processes the program for the terraformer interface.
        /// </summary>
        /// <param name="entity">
        /// The inhabited entity.
        /// </param>
        private void ProcessTerraformerInterface( Entity entity )
        {
            if( !ProgramState.typing )
            {
                if( entity.type == 3 )
                {
                    if( input.leftKey )
                    {
                        beeper.BeepMessage();
                        // The left and right keys cycle subType through the ring 0–3 or the ring
                        // 5–8. Any other subType, 4 for example, is left alone.
                        switch( entity.subType )
                        {
                            case 0:
                                entity.subType = 3;
                                break;

                            case 1:
                                entity.subType = 0;
                                break;

                            case 2:
                                entity.subType = 1;
                                break;

                            case 3:
                                entity.subType = 2;
                                break;

                            case 5:
                                entity.subType = 8;
                                break;

                            case 6:
                                entity.subType = 5;
                                break;

                            case 7:
                                entity.subType = 6;
                                break;

                            case 8:
                                entity.subType = 7;
                                break;
                        }
                    }

                    if( input.rightKey )
                    {
                        beeper.BeepMessage();
                        switch( entity.subType )
                        {
                            case 0:
                                entity.subType = 1;
                                break;

                            case 1:
                                entity.subType = 2;
                                break;

                            case 2:
                                entity.subType = 3;
                                break;

                            case 3:
                                entity.subType = 0;
                                break;

                            case 5:
                                entity.subType = 6;
                                break;

                            case 6:
                                entity.subType = 7;
                                break;

                            case 7:
                                entity.subType = 8;
                                break;

                            case 8:
                                entity.subType = 5;
                                break;
                        }
                    }
                }

                if( input.tKey )
                {
                    beeper.BeepAcknowledge();
                    TileUtil.AddTreeToEntity( entity );
                }

                if( input.gKey )
                {
                    beeper.BeepAcknowledge();
                    TileUtil.AddGrassToEntity( entity );
                }

                if( input.lKey || input.oKey )
                {
                    beeper.BeepMessage();
                    GameState.userInterface = Constant.UI_NONE;
                }
            }
        }

        /// <summary>
        /// Processes the program relating to the Energy Funnel interface.
        /// </summary>
        /// <param name="inSystem">
        /// System the player is in.
        /// </param>
        /// <param name="entity">
        /// The inhabited entity.
        /// </param>
        /// <param name="playerTileX">
        /// The x position of the player.
        /// </param>
        /// <param name="playerTileZ">
        /// The z position of the player.
        /// </param>
        private void ProcessEnergyFunnelInterface( System inSystem, Entity entity, int playerTileX,
                                                   int playerTileZ )
        {
            // The funnel can be charged and aimed only when ratingScience is at least 100 or
            // buildUnlimited is set. The L key always exits.
            if( entity.ratingScience >= 100 || GameState.buildUnlimited )
            {
                ProcessGeneralEnergyFunnel( inSystem, entity, playerTileX, playerTileZ );
                ProcessAimingEnergyFunnel( entity, playerTileX, playerTileZ );
            }

            if( !ProgramState.typing )
            {
                if( input.lKey )
                {
                    beeper.BeepMessage();
                    GameState.userInterface = Constant.UI_NONE;
                }
            }
        }
        
        // Process Energy funnel-related programming that is generic to aim state.
        private void ProcessGeneralEnergyFunnel( System inSystem, Entity entity, int playerTileX,
                                                 int playerTileZ )
        {
            // Charge the Energy Funnel.
            if( GameState.transientAirTile == 216 &&
                GameUtil.SystemHasSun( inSystem ) && input.fKey )
            {
                // Charging needs a sun and air tile 216. It downgrades the system and turns the
                // tile into 217, the charged state.
                inSystem.Downgrade();
                entity.SetAirRaw( playerTileX, playerTileZ, 217 );
                entity.hasChargedEnergyFunnel = true;
            }
        }

        // Process Energy funnel-related programming that is charged and at player level.
        private void ProcessAimingEnergyFunnel( Entity entity, int playerTileX, int playerTileZ )
        {
            if( GameState.transientAirTile == 217 )
            {
                // What entity will the player be aiming the ignition sequence at?
                System aimedSystem = GameState.systems[GameState.energyFunnelAimSystem];

                // At system level.
                if( GameState.energyFunnelZoomedIn )
                {

                    // Aim at the system, selecting an entity or the sun with W or S keys.
                    ProcessAimingEnergyFunnelAtSystemLevel( entity, playerTileX, playerTileZ,
                                                                aimedSystem );
                }

                // At cosmos level.
                else
                {
                    // Aim at the cosmos, selecting a system with the direction keys.
                    ProcessAimingEnergyFunnelAtCosmosLevel( aimedSystem );
                }
            }
        }

        // Process Energy funnel-related programming that is charged, at player level, and at
        // system level.
        private void ProcessAimingEnergyFunnelAtSystemLevel( Entity entity, int playerTileX, int playerTileZ,
                                                     System aimedSystem )
        {
            if( input.upKey || input.wKey )
            {
                beeper.BeepMessage();
                if( GameState.energyFunnelAimEntity > 0 )
                {
                    GameState.energyFunnelAimEntity--;
                }
                else
                {
                    // The aim wraps through entities. An empty entity array gives -1 here, and
                    // firing below checks Length first.
                    GameState.energyFunnelAimEntity = aimedSystem.entities.Length - 1;
                }
            }

            else if( input.downKey || input.sKey )
            {
                beeper.BeepMessage();
                if( GameState.energyFunnelAimEntity < aimedSystem.entities.Length - 1 )
                {
                    GameState.energyFunnelAimEntity++;
                }
                else
                {
                    GameState.energyFunnelAimEntity = 0;
                }
            }

            if( input.oKey )
            {
                GameState.energyFunnelZoomedIn = false;
            }

            // Fire the energy funnel.
            if( aimedSystem.entities.Length != 0 &&
                aimedSystem.entities[GameState.energyFunnelAimEntity] != null && input.pKey )
            {
                // Cannot destroy self.
                if( GameState.energyFunnelAimSystem == GameState.inSystem &&
                    GameState.energyFunnelAimEntity == GameState.inEntity )
                {
                    ProgramUtil.SetWarning(
                        ProgramState.language.GetText( "energyFunnelSelf" ) );
                    return;
                }

                // Destroying certain entities will cause transmissions to be sent to the player
                // and / or other events to occur as part of the story line.
                switch( aimedSystem.entities[GameState.energyFunnelAimEntity].name )
                {
                    case "Cattus Prime":
                    case "Doggus Prime":
                        if( !GameState.doggos )
                        {
                            GameUtil.SendTransmission( 26,
                                                       ProgramState.language.GetText(
                                                           "cattusPrimeDestroyed" ) );
                        }

                        else
                        {
                            GameUtil.SendTransmission( 31,
                                                       ProgramState.language.GetText(
                                                           "cattusPrimeDestroyed" ) );
                        }

                        break;

                    case "Beep bop":
                        if( GameState.doggos )
                        {
                            GameUtil.SendTransmission( 31,
                                                       ProgramState.language.GetText(
                                                           "beeboopsDestroyed" ) );
                        }

                        else
                        {
                            GameUtil.SendTransmission( 26,
                                                       ProgramState.language.GetText(
                                                           "beeboopsDestroyed" ) );
                        }

                        break;

                    case "Lintor Prime":
                        if( !GameState.doggos )
                        {
                            GameUtil.SendTransmission( 26,
                                                       ProgramState.language.GetText(
                                                           "lintoriansDestroyed" ) );
                        }

                        else
                        {
                            GameUtil.SendTransmission( 31,
                                                       ProgramState.language.GetText(
                                                           "lintoriansDestroyed" ) );
                        }

                        break;

                    case "Grog α":
                        GameUtil.SendTransmission( 0,
                                                   ProgramState.language.GetText(
                                                       "grogADestroyed" ) );
                        GameState.storyPoint = StoryConstant.GROG_A_DESTROYED;
                        break;

                    case "Grog ß":
                        GameUtil.SendTransmission( 0,
                                                   ProgramState.language.GetText(
                                                       "grogBDestroyed" ) );
                        GameState.storyPoint = StoryConstant.GROG_B_DESTROYED;
                        break;
                }

                // The target is destroyed by setting its slot to null. Array length and indices
                // stay the same, so other stored entity indices remain valid.
                aimedSystem.entities[GameState.energyFunnelAimEntity] = null;
                entity.SetAirRaw( playerTileX, playerTileZ, 216 );
                // energyFunnelFired counts down one step per second in
                // ProcessMovingSystemEntitiesTimer. Resetting DrawToX to 0 restarts the beam draw,
                // which moves one step every 10 ms.
                GameState.energyFunnelFired = 16;
                GameState.energyFunnelFiredPosX = GameState.bodyPosX;
                GameState.energyFunnelFiredPosY = GameState.bodyPosZ;
                GameState.energyFunnelDrawToX = 0;
                GameState.userInterface = Constant.UI_NONE;
                entity.hasChargedEnergyFunnel = false;
            }
        }

        // Process Energy funnel-related programming that is charged, at player level, and at
        // cosmos level.
        private void ProcessAimingEnergyFunnelAtCosmosLevel( System aimedSystem )
        {
            if( input.upKey || input.wKey )
            {
                // Moving to a neighbour needs an index of 0 or more and a non-null system.
                // Otherwise the aim stays put and an error beeps.
                if( aimedSystem.n > -1 && GameState.systems[aimedSystem.n] != null )
                {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.n;
                    GameState.energyFunnelAimEntity = 0;
                }

                else
                {
                    beeper.BeepError();
                }
            }

            else if( input.downKey || input.sKey )
            {
                if( aimedSystem.s > -1 && GameState.systems[aimedSystem.s] != null )
                {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.s;
                    GameState.energyFunnelAimEntity = 0;
                }

                else
                {
                    beeper.BeepError();
                }
            }

            else if( input.leftKey || input.aKey )
            {
                if( aimedSystem.w > -1 && GameState.systems[aimedSystem.w] != null )
                {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.w;
                    GameState.energyFunnelAimEntity = 0;
                }

                else
                {
                    beeper.BeepError();
                }
            }

            else if( input.rightKey || input.dKey )
            {
                if( aimedSystem.e > -1 && GameState.systems[aimedSystem.e] != null )
                {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.e;
                    GameState.energyFunnelAimEntity = 0;
                }

                else
                {
                    beeper.BeepError();
                }
            }

            // Zoom in to the aimed system.
            if( input.iKey )
            {
                GameState.energyFunnelZoomedIn = true;
            }
        }

        /// <summary>
        /// Processes the program for the cosmos entities' movement. Angles moving is done every
        /// second if the interval has been exceeded at the current time.
        ///
        /// <para>
        /// Also responsible for de-locking the state of an energy funnel being blast off.
        /// </para>
        /// </summary>
        private void ProcessMovingSystemEntitiesTimer( System inSystem, long currentTime )
        {
            if( currentTime >= lastSystemEntityAngleTime + 1000 )
            {
                if( GameState.energyFunnelFired > 0 )
                {
                    GameState.energyFunnelFired--;
                }

                foreach( Entity entity in inSystem.entities )
                {
                    if( entity != null )
                    {
                        entity.angle++;

                        if( entity.angle >= 360 )
                        {
                            // The angle is kept in [0, 360) by subtracting 360 once, which is
                            // enough because it only ever grows by 1.
                            entity.angle -= 360;
                        }
                    }
                }

                lastSystemEntityAngleTime = currentTime;
            }
        }

        /// <summary>
        /// Processes the program for the cosmos entities' update. Entity points are re-calculated
        /// every 30 milliseconds if the interval has been exceeded at the current time.
        /// </summary>
        private void ProcessUpdatingSystemEntitiesTimer( System inSystem, long currentTime )
        {
            if( currentTime >= lastSystemEntityUpdateTime + 30 )
            {
                // Update point positions of entities and plot them to canvas.
                if( inSystem.entities.Length != 0 )
                {
                    foreach( Entity entity in inSystem.entities )
                    {
                        if( entity != null )
                        {
                            // Angles are in degrees. z
                            // is halved to flatten the orbit into an ellipse. For example, angle
                            // 90 at distance 100 gives x = 100, z = 0.
                            entity.x = (int) ( Math.Sin( ( entity.angle ) *
                                                         Constant.DEGREES_TO_RADIANS ) *
                                               entity.distance );
                            entity.z = (int) ( -Math.Cos( ( entity.angle ) *
                                                          Constant.DEGREES_TO_RADIANS ) *
                                               0.5 * entity.distance );
                        }
                    }
                }

                lastSystemEntityUpdateTime = currentTime;
            }
        }

        /// <summary>
        /// Decrements a mine tick.
        /// </summary>
        /// <param name="currentTime">
        /// The time at which this tick is at. If we have created a new harvested resource on the
        /// final tick, we emit some particles.
        /// </param>
        private void ProcessMiningTimer( long currentTime )
        {
            if( currentTime >= lastMineUpdate + 100 )
            {
                if( GameState.mineTick > 0 )
                {
                    // The resource is given on the last tick, when mineTick is 1, and only if the
                    // ground is still minable at that moment.
                    if( GameState.mineTick == 1 &&
                        TileUtil.TileIsMinableOrExtractable( GameState.transientGroundTile ) )
                    {
                        beeper.BeepAcknowledge();
                        byte resource = GameState.transientGroundTile;
                        InventoryUtil.Give( GameState.inventory, resource );
                        if( ProgramState.lastMessageResource == resource )
                        {
                            ProgramState.messageQuantity++;
                        }

                        else
                        {
                            ProgramState.lastMessageResource = 0;
                            ProgramState.messageQuantity = 1;
                        }

                        ProgramState.lastMessageResource = resource;
                        ProgramUtil.SetMessage(
                            ProgramState.language.GetText( "received",
                                                           ProgramState.language.GetTileName(
                                                               GameState.transientGroundTile ) + " (x" +
                                                           ProgramState.messageQuantity + ")" ) );

                        for( int i = 0; i < 8; i++ )
                        {
                            EmitParticle( GameState.bodyPosX, GameState.bodyPosZ );
                        }
                    }

                    GameState.mineTick--;
                }

                lastMineUpdate = currentTime;
            }
        }

        /// <summary>
        /// Processes the current tile at a scheduled time.
        /// </summary>
        /// <param name="entity">
        /// Entity being explored.
        /// </param>
        /// <param name="currentTime">
        /// The time of the tick.
        /// </param>
        private void ProcessCurrentTiles( Entity entity, long currentTime )
        {
            if( currentTime >= lastCosmosUpdate + 50 )
            {
                // Active tiles and hives are only processed when cosmosTick is 0.
                if( GameState.cosmosTick == 0 )
                {
                    // Update current state of active tiles.
                    if( entity.type == 2 || entity.type == 3 || entity.type == 1 ||
                        entity.type == 4 )
                    {
                        GameUtil.UpdateFirstFreeActiveTile();
                        GameUtil.CheckEntityForActiveTiles( entity, GameState.inSystem,
                                                            GameState.inEntity );

                        if( GameState.activeTilesDirty )
                        {
                            GameUtil.SortActiveTiles();
                        }
                    }

                    CheckForHives( entity );
                }

                lastCosmosUpdate = currentTime;
            }
        }

        /// <summary>
        /// Checks an area from a certain x and z position in the given entity to see whether a
        /// super structure is present there. If so, procure it. This action clears away pertinent
        /// tiles, adds the structure to the tile map, and sometimes adds new entities to the given
        /// system.
        /// </summary>
        /// <param name="system">
        /// System to act upon.
        /// </param>
        /// <param name="entity">
        /// Entity to act upon.
        /// </param>
        /// <param name="x">
        /// An x position to check around - a 5x5 grid area.
        /// </param>
        /// <param name="z">
        /// A z position to check around - a 5x5 grid area.
        /// </param>
        private void CheckAreaForSuperStructure( System system, Entity entity, int x, int z )
        {
            bool found = false;
            // Both loops scan the 5×5 corners from (X-4, Z-4) to (X, Z) and stop at the first
            // match, so at most one structure is built per request.
            for( int x1 = GameState.checkForSuperStructureX - 4;
                 x1 <= GameState.checkForSuperStructureX && !found; x1++ )
            {
                for( int z1 = GameState.checkForSuperStructureZ - 4;
                     z1 <= GameState.checkForSuperStructureZ && !found; z1++ )
                {
                    // What type of super structure was grown?
                    switch( TileUtil.FindSuperStructure( entity, x1, z1 ) )
                    {
                        case 212:
                            BuildVersePortal( system, entity, x1, z1 );
                            found = true;
                            break;

                        case 213:
                            BuildParticleAccelerator( entity, x1, z1 );
                            found = true;
                            break;

                        case 214:
                            BuildShipFactory( system, entity, x1, z1 );
                            found = true;
                            break;

                        case 215:
                            BuildTerraformer( entity, x1, z1 );
                            found = true;
                            break;

                        case 216:
                            BuildEnergyFunnel( entity, x1, z1 );
                            found = true;
                            break;

                        case 206:
                            BuildGreyOrb( entity, x1, z1 );
                            found = true;
                            break;
                    }
                }
            }

            GameState.checkForSuperStructureX = GameState.checkForSuperStructureZ = -1;
        }
        
        // Build a Verse Portal.
        private void BuildVersePortal( System system, Entity entity, int x, int z )
        {
            ClearArea( entity, x, z, 5 );
            entity.SetAirRaw( x + 2, z + 2, 212 );
            // random.Next(3) yields 0–2, so the space colour becomes 1–3.
            system.spaceColour = (byte) ( 1 + random.Next( 3 ) );

            // Randomly add a space worm or whale to the solar system.
            Entity[] biggerEntities = new Entity[system.entities.Length + 1];
            int index = 0;
            foreach( Entity entity1 in system.entities )
            {
                biggerEntities[index] = entity1;
                index++;
            }

            if( random.Next( 2 ) == 0 )
            {
                biggerEntities[biggerEntities.Length - 1] =
                    new Entity( LanguageUtil.GenerateUnknownName(), Constant.BLIP_WORM,
                                0, random.Next( 40, 180 ),
                                random.Next( 36 ) * 10, true,
                                30, 4,
                                100 );
            }
            else
            {
                biggerEntities[biggerEntities.Length - 1] =
                    new Entity( LanguageUtil.GenerateUnknownName(),
                                Constant.BLIP_WHALE, 0,
                                random.Next( 40, 180 ), random.Next( 36 ) * 10, false,
                                20,
                                100, 25 );
            }

            // The list is copied a second time into a fresh array of the same length, which leaves
            // the same contents as biggerEntities.
            system.entities = new Entity[biggerEntities.Length];
            index = 0;
            foreach( Entity entity1 in biggerEntities )
            {
                system.entities[index] = entity1;
                index++;
            }
        }

        // Build a Grog Particle Accelerator.
        private void BuildParticleAccelerator( Entity entity, int x, int z )
        {
            ClearArea( entity, x, z, 5 );
            entity.SetAirRaw( x + 2, z + 2, 213 );
        }

        // Build a Ship Factory.
        private void BuildShipFactory( System system, Entity entity, int x, int z )
        {
            ClearArea( entity, x, z, 3 );
            entity.SetAirRaw( x + 1, z + 1, 214 );

            // Randomly add three spaceships to the solar system.
            Entity[] biggerEntities = new Entity[system.entities.Length + 3];
            int index = 0;
            foreach( Entity entity1 in system.entities )
            {
                biggerEntities[index] = entity1;
                index++;
            }

            biggerEntities[biggerEntities.Length - 3] =
                new Entity( LanguageUtil.GenerateVesselName(), Constant.BLIP_SHIP,
                            0, random.Next( 40, 200 ), random.Next( 36 ) * 10,
                            true, 0, 100,
                            100 );
            biggerEntities[biggerEntities.Length - 2] =
                new Entity( LanguageUtil.GenerateVesselName(), Constant.BLIP_SHIP,
                            0, random.Next( 40, 200 ), random.Next( 36 ) * 10,
                            true, 0, 100,
                            100 );
            biggerEntities[biggerEntities.Length - 1] =
                new Entity( LanguageUtil.GenerateVesselName(), Constant.BLIP_SHIP,
                            0, random.Next( 40, 200 ), random.Next( 36 ) * 10,
                            true, 0, 100,
                            100 );

            system.entities = new Entity[biggerEntities.Length];
            index = 0;
            foreach( Entity entity1 in biggerEntities )
            {
                system.entities[index] = entity1;
                index++;
            }
        }

        // Build a Terraformer.
        private void BuildTerraformer( Entity entity, int x, int z )
        {
            ClearArea( entity, x, z, 5 );
            entity.SetAirRaw( x + 2, z + 2, 215 );
        }

        // Build an Energy Funnel.
        private void BuildEnergyFunnel( Entity entity, int x, int z )
        {
            ClearArea( entity, x, z, 5 );
            entity.SetAirRaw( x + 2, z + 2, 216 );
        }

        // Build a Grey Orb.
        private void BuildGreyOrb( Entity entity, int x, int z )
        {
            byte airTile = entity.type == 3
                           ? (byte) 15
                           : (byte) 0;
            // The Grey Orb clears only the air over its 5×5 area and leaves the ground alone.
            for( int x1 = x; x1 < x + 5; x1++ )
            {
                for( int z1 = z; z1 < z + 5; z1++ )
                {
                    entity.SetAirRaw( x1, z1, airTile );
                }
            }

            entity.SetAirRaw( x + 2, z + 2, 206 );
        }

        // Clear a certain square area by position and size on an entity.
        private void ClearArea( Entity entity, int x, int z, int size )
        {
            // ClearArea sets the ground to 98 (99 on type 3) and the air to 218 across the square.
            // The caller then places the structure tile at the centre.
            byte groundTile = entity.type == 3
                              ? (byte) 99
                              : (byte) 98;
            for( int x1 = x; x1 < x + size; x1++ )
            {
                for( int z1 = z; z1 < z + size; z1++ )
                {
                    entity.SetGroundRaw( x1, z1, groundTile );
                    entity.SetAirRaw( x1, z1, 218 );
                }
            }
        }

        private void CheckForHives( Entity entity )
        {
            // Hives fire only on cosmos clock ticks that are positive multiples of 700, and only
            // on entities whose index is a multiple of 3.
            if( GameState.cosmosClock > 0 && GameState.cosmosClock % 700 == 0 &&
                GameState.inEntity % 3 == 0 )
            {
                if( GameState.inSystem != 0 || GameState.inEntity != 0 )
                {
                    // Builds are allowed on this planet.
                    if( GameState.inSystem != GameState.lintorianSystem &&
                        GameState.inSystem != GameState.beeboopSystem &&
                        GameState.inSystem != GameState.grogSystem )
                    {
                        // Random building on a semi-consistent turn basis.
                        if( entity.type == 2 || entity.type == 3 )
                        {
                            // x is picked from the full width, including the second side, while z
                            // is picked only from the editable depth.
                            int randomX = random.Next( entity.GetWidth() );
                            int randomZ = random.Next( entity.GetEditableDepth() );

                            // Random hive.
                            if( entity.GetGroundRaw( randomX, randomZ ) >= 98 &&
                                entity.GetGroundRaw( randomX, randomZ ) <= 101 )
                            {
                                if( TileUtil.TileIsPassable(
                                    entity.GetAirRaw( randomX, randomZ ) ) )
                                {
                                    entity.SetAirRaw( randomX, randomZ, 205 );
                                }
                            }

                            // Remove an existing hive.
                            else if( entity.GetGroundRaw( randomX, randomZ ) == 205 )
                            {
                                TileUtil.DeconstructTile( entity, randomX, randomZ, false );
                            }
                        }
                    }
                }
            }
        }

        // Updates the life of particles created by the harvesting progressor or shields.
        private void ProcessParticlesTimer( long currentTime )
        {
            if( currentTime >= lastParticlesUpdate + 10 )
            {
                // Energy Funnel's draw to position.
                if( GameState.energyFunnelDrawToX < 255 )
                {
                    GameState.energyFunnelDrawToX++;
                }

                // Emit an engine particle if the ship has moved.
                if( GameState.bodyPosX != GameState.lastBodyPosX ||
                    GameState.bodyPosZ != GameState.lastBodyPosZ )
                {
                    EmitParticle( 8, GameState.bodyPosX,
                                  GameState.bodyPosZ, random.Next( 50 ),
                                  GameState.engineColour );
                }

                GameState.lastBodyPosX = GameState.bodyPosX;
                GameState.lastBodyPosZ = GameState.bodyPosZ;

                // Update ship particles.
                foreach( ShipParticle shipParticle in GameState.shipParticles )
                {
                    ParticleUtil.ProcessShipParticle( shipParticle );
                }

                lastParticlesUpdate = currentTime;
            }
        }

        /// <summary>
        /// Updates the cloud position on the given Entity using a state array.
        /// </summary>
        /// <param name="entity">
        /// Entity to be evaluated.
        /// </param>
        /// <param name="currentTime">
        /// Current time in milliseconds in which this call is being made for a timed check.
        /// </param>
        private void ProcessCloudsTimer( Entity entity, long currentTime )
        {
            if( currentTime >= lastCloudsUpdate + 200 )
            {
                switch( entity.type )
                {
                    case 2:
                        GameUtil.ProcessClouds( ref GameState.moonCloudMap, 160, 40 );
                        break;

                    case 3:
                        GameUtil.ProcessClouds( ref GameState.planetCloudMap, Constant.PLANET_CLOUD_MAP_WIDTH,
                                             Constant.DEFAULT_CLOUD_MAP_HEIGHT );
                        break;

                    case 4:
                        GameUtil.ProcessClouds( ref GameState.gasGiantCloudMap, 320, 80 );
                        break;
                }

                lastCloudsUpdate = currentTime;
            }
        }

        /// <summary>
        /// Emits a ship particle in a random one of 8 directions.
        /// </summary>
        /// <param name="x">
        /// X position to emit particles from.
        /// </param>
        /// <param name="z">
        /// Z position to emit particles from.
        /// </param>
        private void
            EmitParticle( int x,
                          int z ) // Emit a harvesting / resource-related particle in all 8 directions.
        {
            // The particle pool is a 256-slot ring. Empty slots are filled once, after which the
            // oldest slot is reused in place.
            if( GameState.shipParticles[GameState.lastShipParticle] == null )
            {
                GameState.shipParticles[GameState.lastShipParticle] =
                    new ShipParticle( (byte) random.Next( 0, 8 ), x, z,
                                      random.Next( 20 ), 7 );
            }
            else
            {
                GameState.shipParticles[GameState.lastShipParticle].Initialise(
                    (byte) random.Next( 0, 8 ), x, z, random.Next( 20 ),
                    7 );
            }

            GameState.lastShipParticle++;
            if( GameState.lastShipParticle >= 256 )
            {
                GameState.lastShipParticle = 0;
            }
        }

        /// <summary>
        /// Emits a ship particle in a specific direction.
        /// </summary>
        /// <param name="dir">
        /// Emittance direction.
        /// </param>
        /// <param name="x">
        /// X position to emit particles from.
        /// </param>
        /// <param name="y">
        /// Z position to emit particles from.
        /// </param>
        /// <param name="ticks">
        /// Number of ticks until particle decay.
        /// </param>
        /// <param name="colour">
        /// Colour of particle to display.
        /// </param>
        private void
            EmitParticle( byte dir, int x, int y, int ticks,
                          short colour ) // Emit a resource-related particle in a specific direction.
        {
            if( GameState.shipParticles[GameState.lastShipParticle] == null )
            {
                GameState.shipParticles[GameState.lastShipParticle] =
                    new ShipParticle( dir, x, y, ticks, colour );
            }
            else
            {
                GameState.shipParticles[GameState.lastShipParticle].Initialise( dir, x, y, ticks,
                                                                                colour );
            }

            GameState.lastShipParticle++;
            if( GameState.lastShipParticle >= 256 )
            {
                GameState.lastShipParticle = 0;
            }
        }

        /// <summary>
        /// Checks to see if, upon manoeuvring within a yard, the yard gates may have been triggered
        /// to be flipped to the other side.
        /// </summary>
        /// <param name="entity">
        /// Entity within which the yard gate is located.
        /// </param>
        /// <param name="beeper">
        /// Beeper with which to provide audio feedback if the state is triggered.
        /// </param>
        private void CheckFlippers( Entity entity, Beeper beeper )
        {
            if( entity.type == 3 || entity.type == 2 )
            {
                int editableWidth = entity.GetEditableWidth();
                int bodyScreenX = GameState.bodyPosX - GameState.camPosX + ProgramState.midScreenX;
                int bodyScreenZ = GameState.bodyPosZ - GameState.camPosZ + ProgramState.midScreenY;

                int areaScreenX = ProgramState.midScreenX - editableWidth - GameState.camPosX;
                int areaScreenZ = ProgramState.midScreenY - entity.GetEditableDepth() / 2 -
                          GameState.camPosZ;

                // Reaching two columns past either edge of the editable area, at half its depth,
                // moves the body by width+2 to the other side. The camera follows it and flipSide
                // is toggled.
                if( bodyScreenX == areaScreenX - 2 &&
                    bodyScreenZ == areaScreenZ + ( entity.GetEditableDepth() / 2 ) )
                {
                    beeper.BeepAcknowledge();
                    GameState.bodyPosX += editableWidth + 2;
                    GameState.camPosX = GameState.bodyPosX;
                    GameState.flipSide = !GameState.flipSide;
                }

                if( bodyScreenX == areaScreenX + editableWidth + 2 &&
                    bodyScreenZ == areaScreenZ + ( entity.GetEditableDepth() / 2 ) )
                {
                    beeper.BeepAcknowledge();
                    GameState.bodyPosX -= editableWidth + 2;
                    GameState.camPosX = GameState.bodyPosX;
                    GameState.flipSide = !GameState.flipSide;
                }
            }
        }

        /// <summary>
        /// Checks pertinent details when deconstructing a player is in a space station.
        /// </summary>
        /// <param name="system">
        /// System to be checked.
        /// </param>
        /// <param name="entity">
        /// Entity to be checked.
        /// </param>
        private void CheckForSpaceStationDamage( System system, Entity entity )
        {
            if( entity.type == 7 )
            {
                GameState.headline =
                    ProgramState.language.GetText( "eventSpaceStationAttack" ) +
                    entity.name + ProgramState.language.GetText( "eventIn" ) +
                    system.name +
                    ProgramState.language.GetText( "eventSystem" );
                GameState.fine += 250;

                Transmission transmission = GameUtil.GetCurrentTransmission();

                // No warning is sent when the current transmission is already this warning. This
                // avoids repeating it while deconstructing again and again.
                if( transmission == null || !transmission.text.Equals(
                    ProgramState.language.GetText( "spaceStationDamage" ) ) )
                {
                    GameUtil.SendTransmission( 5,
                                               GameState.inSystem, GameState.inEntity,
                                               ProgramState.language.GetText(
                                                   "spaceStationDamage" ) );
                }
            }
        }
    }
}
