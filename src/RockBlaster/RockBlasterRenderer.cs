/*
 * Draws Rock Blaster each frame in three layers. First comes a wrapping star field that scrolls
 * with the camera angles. Next come the ship, bullets and rocks, or the game-over text. Last come
 * the arcade frame, title, score and high score. The 80 by 40 play area is placed so it is centred
 * on the screen midpoint.
 */
namespace Game.RockBlaster
{
  class RockBlasterRenderer
  {
    /// <summary>
    /// Built once when the class is first used, at twice the screen width so that it can scroll
    /// horizontally.
    /// </summary>
    private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth * 2, ProgramState.screenHeight);

    public void Draw()
    {
      this.DrawBackground();
      this.DrawGame();
      this.DrawUi();
    }

    private void DrawBackground()
    {
      for (int i = 0; i < ProgramState.screenWidth * 2; i++)
      {
        for (int j = 0; j < ProgramState.screenHeight; j++)
        {
          if (stars[i, j] > 0)
          {
            // Each degree of camera Y angle shifts the stars 3 columns, and each degree of X angle
            // shifts them one row. The while loops wrap the result into the double-width field and
            // the screen height; for example, column 5 at angle 10 becomes -25 and then 2 *
            // screenWidth - 25.
            int x = i - (int) GameState.camera3dAngleY * 3;
            int y = j - (int) GameState.camera3dAngleX;

            while (x < 0)
            {
              x += ProgramState.screenWidth * 2;
            }

            while (x >= ProgramState.screenWidth * 2)
            {
              x -= ProgramState.screenWidth * 2;
            }

            while (y < 0)
            {
              y += ProgramState.screenHeight;
            }

            while (y >= ProgramState.screenHeight)
            {
              y -= ProgramState.screenHeight;
            }

            // Star value 1 is drawn bright white, 2 bright grey, and any other value above 0 grey.
            Graphics2D.DrawCharacter(
              stars[i, j] == 1 ? Colour.brightWhite : stars[i, j] == 2 ? Colour.brightGrey : Colour.grey,
              ProgramState.wipeColour,
              '.',
              x,
              y
            );
          }
        }
      }
    }

    private void DrawGame()
    {
      int x = ProgramState.midScreenX - 40;
      int y = ProgramState.midScreenY - 20;

      if (RockBlasterGameState.alive)
      {
        Graphics2D.DrawCharacter(Colour.brightWhite, Graphics2D.GetArrow4(RockBlasterGameState.shipDirection), x + RockBlasterGameState.shipX, y + RockBlasterGameState.shipY);

        foreach (Bullet bullet in RockBlasterGameState.bullets)
        {
          if (bullet != null && bullet.ticks > 0)
          {
            Graphics2D.DrawCharacter(Colour.brightWhite, '∙', x + bullet.x, y + bullet.y);
          }
        }

        foreach (Rock rock in RockBlasterGameState.rocks)
        {
          if (rock != null && rock.health > 0)
          {
            // Rocks are drawn at the full radius of 6 or 3, which is larger than the hit boxes the
            // processor uses.
            int rockRadius = rock.health > RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD ? RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_RADIUS : RockBlasterConstant.ROCK_BLASTER_SMALL_ROCK_RADIUS;
            SpaceDrawUtil.DrawSphere(7, Colour.grey, x + (int) rock.x, y + (int) rock.y, rockRadius, 135, 20);
          }
        }
      }
      else
      {
        Graphics2D.DrawCentreText(ProgramState.language.GetText("gameOver"), ProgramState.midScreenX, ProgramState.midScreenY - 4);

        if (RockBlasterGameState.points > 0)
        {
          Graphics2D.DrawCentreText(ProgramState.language.GetText("score", RockBlasterGameState.points), ProgramState.midScreenX, ProgramState.midScreenY - 2);
        }

        Graphics2D.DrawCentreText(ProgramState.language.GetText("pressSpace"), ProgramState.midScreenX, ProgramState.midScreenY + 6);
      }
    }

    private void DrawUi()
    {
      int x = ProgramState.midScreenX - 40;
      // The title and score sit two rows above the play area. The high score and leave hint sit at
      // y + 43, two rows below the play area's last row.
      int y = ProgramState.midScreenY - 22;

      ImageDrawUtil.DrawScene(Resource.arcadeScene);
      Graphics2D.DrawText(ProgramState.language.GetText("rockBlaster"), x, y);
      // Right-aligned to x + 79, the play area's last column.
      Graphics2D.DrawRightText(ProgramState.language.GetText("score", RockBlasterGameState.points), x + RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH, y);
      Graphics2D.DrawRightText(ProgramState.language.GetText("highScore", GameState.rockBlasterHighScore), x + RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH, y + 43);
      Graphics2D.DrawText(ProgramState.language.GetText("leave"), x, y + 43, 'l');
    }
  }
}
