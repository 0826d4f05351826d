/*
 * Runs the maze game once per call of Process, dispatching on MazeBaseGameState.state to the menu,
 * the end screen or the game loop. During play, input is read only once the camera has caught up
 * with the player's tile and facing, so the camera's smooth movement acts as the lock between
 * steps. Each call then advances several timers, each comparing the current clock with its own
 * last-run field: camera slide and turn, baddy decisions, baddy movement, baddy attacks, idle
 * animation and effect countdowns. Removing an entity nulls its array slot, so every loop over
 * entities skips nulls.
 */
using System;

namespace Game.MazeBase
{
  class MazeBaseProcessor
  {
    private Input input;
    private Beeper beeper;
    private Random random;
    /// <summary>
    /// Set by AttemptToMoveInDirection and cleared by ProcessMovement each time the camera has
    /// settled, before the controls are read.
    /// </summary>
    private bool playerMoving;
    /// <summary>
    /// Holds the space key's state from the previous controls pass, so an attack fires once per
    /// press rather than on every pass while the key is held.
    /// </summary>
    private bool keyLock;
    /// <summary>
    /// Tile where pickups were last checked; CheckFeet runs again only after the player's tile
    /// differs from this. Both start at 0, so the first settled pass checks unless the player
    /// begins at tile (0, 0).
    /// </summary>
    private int lastPlayerX;
    private int lastPlayerZ;
    /// <summary>
    /// Each last...Time field records when its timer last ran; the timer runs again once the
    /// current time reaches that value plus its interval.
    /// </summary>
    private long lastFidgetTime;
    private long lastMoveTime;
    private long lastTurnTime;
    private long lastBaddyAttackTime;
    private long lastPlayerAttackTime;
    private long lastEntityThinkTime;
    private long lastEntityMoveTime;

    public MazeBaseProcessor(Input input, Beeper beeper)
    {
      this.input = input;
      this.beeper = beeper;
      this.random = new Random();
    }

    public void Process()
    {
      long currentTime = ProgramUtil.GetMillis();

      // While typing, all of the game's processing is skipped, including its timers, not just key
      // handling.
      if (!ProgramState.typing)
      {
        switch (MazeBaseGameState.state)
        {
          case MazeBaseConstant.STATE_GAME:
            this.ProcessGame(currentTime);
            break;

          case MazeBaseConstant.STATE_WIN:
          case MazeBaseConstant.STATE_LOSE:
            this.ProcessEnd();
            break;

          default:
            this.ProcessMenu();
            break;
        }
      }
    }

    private void ProcessMenu()
    {
      // Resets level, points and health to 10, builds a new map, rebuilds the geometry into
      // MazeBaseGameState.geometry and then positions the camera.
      if (this.input.nKey)
      {
        MazeBaseGameState.level = 0;
        MazeBaseGameState.points = 0;
        MazeBaseGameState.health = 10;
        MazeBaseGenerationUtil.CreateNewMap();
        GeometryUtil.CalculateGeometry(ref MazeBaseGameState.geometry);
        GameUtil.UpdateCamera();
      }
    }

    private void ProcessGame(long currentTime)
    {
      // Movement input is handled before the timers, so a step accepted in this pass can start the
      // camera sliding in the same pass.
      this.ProcessMovement();
      this.ProcessTimers(currentTime);
    }

    private void ProcessEnd()
    {
      // The B key returns from the win or lose screen to the menu.
      if (this.input.bKey)
      {
        MazeBaseGameState.state = MazeBaseConstant.STATE_MENU;
      }
    }

    private void ProcessMovement()
    {
      // The camera uses 8 units per tile, so a player at tile (3, 5) facing direction 2 counts as
      // settled once the camera is near (24, 40) at angle 90. Only then are the controls read, so
      // a new step or turn cannot start before the last one has finished animating.
      if (
        ProgramUtil.IsSimilar(GameState.camera3dX, 8 * GameState.player3dX) &&
        ProgramUtil.IsSimilar(GameState.camera3dZ, 8 * GameState.player3dZ) &&
        GameState.camera3dAngleY == ProgramUtil.WrapValue(GameState.player3dDirection * 45)
      )
      {
        this.playerMoving = false;
        this.ProcessMovementControls();
      }
    }

    /// <summary>
    /// Collects any points or key entity standing on the player's tile. Baddies on the tile are
    /// ignored here; the attack timer deals with them. Removal nulls the slot instead of shifting
    /// the array, so the loop index stays valid after a removal.
    /// </summary>
    private void CheckFeet()
    {
      for (int i = 0; i < GameState.entityCount3d; i++)
      {
        Entity3D entity = GameState.entities3d[i];

        if (entity != null && entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ)
        {
          switch (entity.type)
          {
            case MazeBaseConstant.ENT_POINTS:
              this.beeper.BeepAcknowledge();
              MazeBaseGameState.points++;
              this.Vignette(10);
              RemoveEntity(i);
              break;

            case MazeBaseConstant.ENT_KEY:
              this.beeper.BeepAcknowledge();
              MazeBaseGameState.keys++;
              this.Vignette(10);
              RemoveEntity(i);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Directions run 0 to 7 in 45-degree steps. From AttemptToMoveInDirection, 0 is +Z, 2 is +X, 4
    /// is -Z and 6 is -X, and the odd values are the diagonals between them.
    /// </summary>
    private void ProcessMovementControls()
    {
      if (!this.playerMoving)
      {
        // Pickups are checked once per arrival on a new tile, after the camera has finished the
        // move, and not again while the player stands still.
        if (this.lastPlayerX != GameState.player3dX || this.lastPlayerZ != GameState.player3dZ)
        {
          this.CheckFeet();
          this.lastPlayerX = GameState.player3dX;
          this.lastPlayerZ = GameState.player3dZ;
        }

        if (this.input.upKey || this.input.wKey)
        {
          AttemptToMoveInDirection(GameState.player3dDirection);
        }

        // Adding 4 gives the opposite facing, and adding 6 or 2 gives the facings a quarter turn
        // to either side, so these keys step backwards or sideways without turning.
        if (this.input.downKey || this.input.sKey)
        {
          AttemptToMoveInDirection(ProgramUtil.WrapDirection(GameState.player3dDirection + 4));
        }

        if (this.input.aKey)
        {
          AttemptToMoveInDirection(ProgramUtil.WrapDirection(GameState.player3dDirection + 6));
          // Each frame choice has two numbers; the first is used when GameState.doggos is set.
          MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 28 : 1);
        }

        if (this.input.dKey)
        {
          AttemptToMoveInDirection(ProgramUtil.WrapDirection(GameState.player3dDirection + 2));
          MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 27 : 0);
        }
      }

      // Turns wrap by hand: left from 0 gives 7, and right from 7 gives 0. Pressing both keys in
      // one pass cancels out.
      if (this.input.leftKey)
      {
        if (GameState.player3dDirection > 0)
        {
          GameState.player3dDirection--;
        }
        else
        {
          GameState.player3dDirection = 7;
        }

        MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 28 : 1);
      }

      if (this.input.rightKey)
      {
        if (GameState.player3dDirection < 7)
        {
          GameState.player3dDirection++;
        }
        else
        {
          GameState.player3dDirection = 0;
        }

        MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 27 : 0);
      }

      // Attacks reach only the orthogonal neighbour in front. Facing a diagonal still plays the
      // beep and the swing, but no tile or entity is checked.
      if (!this.keyLock && this.input.spaceKey)
      {
        this.beeper.BeepMessage();
        MazeBaseGameState.attacking = true;
        MazeBaseGameState.swordPosition = 20;

        switch (GameState.player3dDirection)
        {
          case 0:
            this.CheckTileAtCoordinate(GameState.player3dX, GameState.player3dZ + 1);
            this.CheckEntityAtCoordinate(GameState.player3dX, GameState.player3dZ + 1);
            break;

          case 2:
            this.CheckTileAtCoordinate(GameState.player3dX + 1, GameState.player3dZ);
            this.CheckEntityAtCoordinate(GameState.player3dX + 1, GameState.player3dZ);
            break;

          case 4:
            this.CheckTileAtCoordinate(GameState.player3dX, GameState.player3dZ - 1);
            this.CheckEntityAtCoordinate(GameState.player3dX, GameState.player3dZ - 1);
            break;

          case 6:
            this.CheckTileAtCoordinate(GameState.player3dX - 1, GameState.player3dZ);
            this.CheckEntityAtCoordinate(GameState.player3dX - 1, GameState.player3dZ);
            break;
        }
      }

      // Recorded whether or not an attack happened, so holding space blocks repeat attacks until
      // the key is released and pressed again.
      this.keyLock = this.input.spaceKey;
    }

    /// <summary>
    /// Acts on the tile in front. Value 25 advances the level. Value 26 uses up a key to open the
    /// tile through MiniGameUtil.OpenDoor, or, with no key and devMode off, beeps an error and
    /// shows the localised mazeBaseKey message. Other tile values do nothing.
    /// </summary>
    private void CheckTileAtCoordinate(int x, int z)
    {
      switch (GameState.wall3dTiles[x, z])
      {
        case 25:
          this.NextLevel();
          break;

        case 26:
          if (MazeBaseGameState.keys > 0 || ProgramState.devMode)
          {
            MazeBaseGameState.keys--;
            MiniGameUtil.OpenDoor(x, z);
          }
          else
          {
            this.beeper.BeepError();
            ProgramUtil.SetMessage(ProgramState.language.GetText("mazeBaseKey"));
          }

          break;
      }
    }

    /// <summary>
    /// Striking an adjacent entity collects points and keys as if they were stepped on, and removes
    /// a baddy outright with no reward.
    /// </summary>
    private void CheckEntityAtCoordinate(int x, int z)
    {
      for (int i = 0; i < GameState.entityCount3d; i++)
      {
        Entity3D entity = GameState.entities3d[i];

        if (entity != null && entity.tileX == x && entity.tileZ == z)
        {
          switch (entity.type)
          {
            case MazeBaseConstant.ENT_POINTS:
              this.beeper.BeepAcknowledge();
              MazeBaseGameState.points++;
              this.Vignette(10);
              RemoveEntity(i);
              break;

            case MazeBaseConstant.ENT_KEY:
              this.beeper.BeepAcknowledge();
              MazeBaseGameState.keys++;
              this.Vignette(10);
              RemoveEntity(i);
              break;

            case MazeBaseConstant.ENT_BADDY:
              RemoveEntity(i);
              break;
          }
        }
      }
    }

    private void AttemptToMoveInDirection(byte direction)
    {
      // The player's cell on texture 16 is written before the move and again after it. The tile
      // being left keeps brightWhite and the current tile holds value 6. The column is mirrored as
      // 25 minus X and the row is offset by 6. If the move is blocked, the same cell ends with 6.
      this.playerMoving = true;

      Resource.textures[16].bitmap[25 - GameState.player3dX, GameState.player3dZ + 6] = Colour.brightWhite;

      switch (direction)
      {
        case 0:
          if (MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ + 1))
          {
            GameState.player3dZ++;
          }
          break;

        // A diagonal step needs both orthogonal neighbours and the diagonal tile to be passable,
        // so the player cannot squeeze past a wall corner. For example, direction 1 from (3, 5)
        // checks (3, 6), (4, 5) and (4, 6).
        case 1:
          if (
              MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ + 1) &&
              MiniGameUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ) &&
              MiniGameUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ + 1)
          )
          {
            GameState.player3dX++;
            GameState.player3dZ++;
          }
          break;

        case 2:
          if (MiniGameUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ))
          {
            GameState.player3dX++;
          }
          break;

        case 3:
          if (
            MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ - 1) &&
            MiniGameUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ) &&
            MiniGameUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ - 1)
          )
          {
            GameState.player3dX++;
            GameState.player3dZ--;
          }
          break;

        case 4:
          if (MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ - 1))
          {
            GameState.player3dZ--;
          }
          break;

        case 5:
          if (
            MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ - 1) &&
            MiniGameUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ) &&
            MiniGameUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ - 1)
          )
          {
            GameState.player3dX--;
            GameState.player3dZ--;
          }
          break;

        case 6:
          if (MiniGameUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ))
          {
            GameState.player3dX--;
          }
          break;

        case 7:
          if (
            MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ + 1) &&
            MiniGameUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ) &&
            MiniGameUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ + 1)
          )
          {
            GameState.player3dX--;
            GameState.player3dZ++;
          }
          break;
      }

      Resource.textures[16].bitmap[25 - GameState.player3dX, GameState.player3dZ + 6] = 6;
    }

    private void ProcessTimers(long currentTime)
    {
      // The timers run in this fixed order on every game pass, and each one decides from its own
      // last-run field whether enough time has passed.
      this.ProcessMovementTimer(currentTime);
      this.ProcessTurnTimer(currentTime);
      this.ProcessEntityThinkingTimer(currentTime);
      this.ProcessEntityMovementTimer(currentTime);
      this.ProcessEntityAttackingTimer(currentTime);
      this.ProcessAvatarTimer(currentTime);
      this.ProcessUiTimer(currentTime);
    }

    private void ProcessMovementTimer(long currentTime)
    {
      // Slides the camera one unit per 50 ms on each axis toward 8 times the player's tile. A
      // straight one-tile step of 8 units takes about 400 ms, and a diagonal step moves both axes
      // at once in the same time.
      if (currentTime >= this.lastMoveTime + 50)
      {
        if (GameState.camera3dX < 8 * GameState.player3dX)
        {
          GameState.camera3dX += 1;
        }

        if (GameState.camera3dX > 8 * GameState.player3dX)
        {
          GameState.camera3dX -= 1;
        }

        if (GameState.camera3dZ < 8 * GameState.player3dZ)
        {
          GameState.camera3dZ += 1;
        }

        if (GameState.camera3dZ > 8 * GameState.player3dZ)
        {
          GameState.camera3dZ -= 1;
        }

        this.lastMoveTime = currentTime;
      }
    }

    private void ProcessTurnTimer(long currentTime)
    {
      // Rotates the camera 5 degrees per 2 ms toward player3dDirection times 45. The targets are
      // multiples of 45, so 5-degree steps from a settled angle land on them exactly, which
      // ProcessMovement's equality test needs.
      if (currentTime >= this.lastTurnTime + 2)
      {
        double angle = ProgramUtil.WrapValue(GameState.camera3dAngleY);

        switch (GameState.player3dDirection)
        {
          case 1:
          case 2:
          case 3:
          case 4:
          case 5:
          case 6:
            if (angle < GameState.player3dDirection * 45)
            {
              angle += 5;
            }
            else if (angle > GameState.player3dDirection * 45)
            {
              angle -= 5;
            }
            break;

          // Facing 7 (315 degrees) is approached downward from above 315 or from 0, so turning
          // left from facing 0 first moves 0 to -5 instead of sweeping up through the other
          // facings.
          case 7:
            if (angle > 315 || angle <= 0)
            {
              angle -= 5;
            }
            else if (angle < 315)
            {
              angle += 5;
            }
            break;

          default:
            // Facing 0 is approached upward from 315 toward 360, or downward from 45 to 0. These
            // ranges cover facings 7 and 1, the only ones a single turn starts from. An angle of
            // exactly 0 is left unchanged.
            if (angle >= 315 && angle < 360 + 2)
            {
              angle += 5;
            }
            else if (angle <= 45 && angle > 0)
            {
              angle -= 5;
            }
            break;
        }

        GameState.camera3dAngleY = angle;
        this.lastTurnTime = currentTime;
      }
    }

    private void ProcessEntityThinkingTimer(long currentTime)
    {
      // Every ENTITY_THINK_TICK, each baddy that has finished sliding onto its tile steps one tile
      // toward the player. It does so only when the player is exactly two tiles away in the same
      // row or column; at one tile, on a diagonal or further away, it stays put.
      if (currentTime >= this.lastEntityThinkTime + MazeBaseConstant.ENTITY_THINK_TICK)
      {
        for (int e = 0; e < GameState.entityCount3d; e++)
        {
          Entity3D entity = GameState.entities3d[e];

          if (entity != null && entity.type == MazeBaseConstant.ENT_BADDY && ProgramUtil.IsSimilar(entity.realX, 8 * entity.tileX) && ProgramUtil.IsSimilar(entity.realZ, 8 * entity.tileZ))
          {
            if (entity.tileX - 2 == GameState.player3dX && entity.tileZ == GameState.player3dZ)
            {
              MiniGameUtil.AttemptToMoveEntityInDirection(entity, 6);
            }

            if (entity.tileX + 2 == GameState.player3dX && entity.tileZ == GameState.player3dZ)
            {
              MiniGameUtil.AttemptToMoveEntityInDirection(entity, 2);
            }

            if (entity.tileX == GameState.player3dX && entity.tileZ - 2 == GameState.player3dZ)
            {
              MiniGameUtil.AttemptToMoveEntityInDirection(entity, 4);
            }

            if (entity.tileX == GameState.player3dX && entity.tileZ + 2 == GameState.player3dZ)
            {
              MiniGameUtil.AttemptToMoveEntityInDirection(entity, 0);
            }
          }
        }

        this.lastEntityThinkTime = currentTime;
      }
    }

    private void ProcessEntityMovementTimer(long currentTime)
    {
      // Every ENTITY_MOVE_TICK, each baddy's real position moves one unit per axis toward 8 times
      // its tile, so a one-tile move takes 8 ticks, about 800 ms. UpdateEntity is called on every
      // tick, whether the baddy moved or not.
      if (currentTime >= this.lastEntityMoveTime + MazeBaseConstant.ENTITY_MOVE_TICK)
      {
        for (int e = 0; e < GameState.entityCount3d; e++)
        {
          Entity3D entity = GameState.entities3d[e];

          if (entity != null && entity.type == MazeBaseConstant.ENT_BADDY)
          {
            if (entity.realX < 8 * entity.tileX)
            {
              entity.realX++;
            }

            if (entity.realX > 8 * entity.tileX)
            {
              entity.realX--;
            }

            if (entity.realZ < 8 * entity.tileZ)
            {
              entity.realZ++;
            }

            if (entity.realZ > 8 * entity.tileZ)
            {
              entity.realZ--;
            }

            MiniGameUtil.UpdateEntity(entity);
          }
        }

        this.lastEntityMoveTime = currentTime;
      }
    }

    private void ProcessEntityAttackingTimer(long currentTime)
    {
      // Once per BADDY_ATTACK_TICK, the player loses one health if any baddy is on the player's
      // tile or one of its four orthogonal neighbours. The break limits the loss to one per tick,
      // however many baddies are near.
      if (currentTime >= this.lastBaddyAttackTime + MazeBaseConstant.BADDY_ATTACK_TICK)
      {
        // This loop walks the whole array, including slots past entityCount3d, unlike the other
        // entity loops.
        foreach (Entity3D entity in GameState.entities3d)
        {
          if (entity != null && entity.type == MazeBaseConstant.ENT_BADDY && ((entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ) || (entity.tileX == GameState.player3dX - 1 && entity.tileZ == GameState.player3dZ) || (entity.tileX == GameState.player3dX + 1 && entity.tileZ == GameState.player3dZ) || (entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ - 1) || (entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ + 1)))
          {
            this.TakeHealth();
            break;
          }
        }

        this.lastBaddyAttackTime = currentTime;
      }
    }

    private void ProcessAvatarTimer(long currentTime)
    {
      // Every 500 ms there is a one-in-ten chance of toggling the idle pose: 1 with 2 and 0 with 3
      // (28 with 29 and 27 with 30 for doggos). Any other frame, such as the hurt frame set in
      // TakeHealth, returns to 1 or 28.
      if (currentTime >= this.lastFidgetTime + 500)
      {
        if (this.random.Next(10) == 0)
        {
          if (MazeBaseGameState.playerFrame == (GameState.doggos ? 28 : 1))
          {
            MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 29 : 2);
          }
          else if (MazeBaseGameState.playerFrame == (GameState.doggos ? 27 : 0))
          {
            MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 30 : 3);
          }
          else if (MazeBaseGameState.playerFrame == (GameState.doggos ? 29 : 2))
          {
            MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 28 : 1);
          }
          else if (MazeBaseGameState.playerFrame == (GameState.doggos ? 30 : 3))
          {
            MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 27 : 0);
          }
          else
          {
            MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 28 : 1);
          }
        }

        this.lastFidgetTime = currentTime;
      }
    }

    private void ProcessUiTimer(long currentTime)
    {
      // Every PLAYER_ATTACK_TICK (5 ms), the sword position counts down from 20 and the vignette
      // from VIGNETTE_TIME, reaching zero after about 100 ms and 125 ms. attacking is cleared at
      // the first such tick, which can fall in the same pass that set it.
      if (currentTime >= this.lastPlayerAttackTime + MazeBaseConstant.PLAYER_ATTACK_TICK)
      {
        if (MazeBaseGameState.swordPosition > 0)
        {
          MazeBaseGameState.swordPosition--;
        }

        if (MazeBaseGameState.vignetteTicks > 0)
        {
          MazeBaseGameState.vignetteTicks--;
        }

        MazeBaseGameState.attacking = false;
        this.lastPlayerAttackTime = currentTime;
      }
    }

    /// <summary>
    /// Unlinks an entity from the scene: first its node slot is nulled, then the first face whose
    /// nodeIndexA is that node, then the entity slot. Slots are not compacted and entityCount3d is
    /// unchanged, so every entity loop must skip null entries.
    /// </summary>
    private static void RemoveEntity(int index)
    {
      Entity3D entity = GameState.entities3d[index];
      MazeBaseGameState.geometry.nodes[entity.node] = null;

      for (int f = 0; f < MazeBaseGameState.geometry.lastFace; f++)
      {
        Face3D face = MazeBaseGameState.geometry.faces[f];

        if (face != null && face.nodeIndexA == entity.node)
        {
          MazeBaseGameState.geometry.faces[f] = null;
          break;
        }
      }

      GameState.entities3d[index] = null;
    }

    /// <summary>
    /// Health never goes below 0. While health remains, the player shows the hurt frame, hears an
    /// error beep and gets vignette colour 4. The hit that reaches 0 switches to STATE_LOSE
    /// instead.
    /// </summary>
    private void TakeHealth()
    {
      if (MazeBaseGameState.health > 0)
      {
        MazeBaseGameState.health--;
      }

      if (MazeBaseGameState.health > 0)
      {
        MazeBaseGameState.playerFrame = (byte) (GameState.doggos ? 31 : 26);
        this.beeper.BeepError();
        this.Vignette(4);
      }
      else
      {
        this.beeper.Beep(220, 50);
        MazeBaseGameState.state = MazeBaseConstant.STATE_LOSE;
      }
    }

    /// <summary>
    /// Levels run 0 to 4. Reaching the tile on levels 0 to 3 builds the next map; on level 4 the
    /// game is won.
    /// </summary>
    private void NextLevel()
    {
      if (MazeBaseGameState.level < 4)
      {
        MazeBaseGameState.level++;
        MazeBaseGenerationUtil.CreateNewMap();
      }
      else
      {
        MazeBaseGameState.state = MazeBaseConstant.STATE_WIN;
      }
    }

    /// <summary>
    /// Starts the screen tint countdown that ProcessUiTimer decrements. A new call restarts it at
    /// VIGNETTE_TIME with the new colour.
    /// </summary>
    private void Vignette(short vignetteColour)
    {
      MazeBaseGameState.vignetteColour = vignetteColour;
      MazeBaseGameState.vignetteTicks = MazeBaseConstant.VIGNETTE_TIME;
    }
  }
}
