/*
 * Draws the cutscene slide selected by GameState.cutsceneSlide from Resource.cutsceneSlides. Each
 * slide's mode sets how its images are placed: one centred image, two alternating, three cycling,
 * or two side by side. The alternation follows GameState.cutsceneFrame, which this code only
 * reads. Every mode then draws the slide's three text lines centred on consecutive rows below the
 * image area.
 */
namespace Game
{
    class CutsceneRenderer
    {
        public void Draw()
        {
            // Once the slide counter reaches the array length, nothing is drawn for the frame
            // instead of indexing past the end.
            if (GameState.cutsceneSlide < Resource.cutsceneSlides.Length)
            {
                CutsceneSlide slide = Resource.cutsceneSlides[GameState.cutsceneSlide];
                switch (slide.mode)
                {
                    case 1: // image 1 during first half; image2 during second half
                        {
                            // Mode 1 needs both images; if either is missing it shows text only
                            // and does not fall back to the image it has.
                            if (slide.hasImage1 == true && slide.hasImage2 == true)
                            {
                                // The choice is by frame parity: even frames show image1 and odd
                                // frames image2, e.g. frame 5 gives 5 % 2 = 1, so image2.
                                if (GameState.cutsceneFrame % 2 == 0)
                                {
                                    // The offset (-16, -6) from the screen midpoint is shared by
                                    // every centred image, so all modes except 3 put their image
                                    // at the same spot.
                                    ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
                                }
                                else
                                {
                                    ImageDrawUtil.DrawImage(slide.image2, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
                                }
                            }
                            // Text rows start 8 below the midpoint, below image placements that
                            // start 6 above it.
                            Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                            Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                            Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                            break;
                        }
                    case 2: // alternate between all three images
                        {
                            // Mode 2 needs all three images; if any one is missing, no image is
                            // drawn.
                            if (slide.hasImage1 == true && slide.hasImage2 == true && slide.hasImage3 == true)
                            {
                                // Frame modulo 3 cycles image1, image2, image3; e.g. frame 7 gives
                                // 1, so image2.
                                switch (GameState.cutsceneFrame % 3)
                                {
                                    case 0:
                                        {
                                            ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
                                            break;
                                        }
                                    case 1:
                                        {
                                            ImageDrawUtil.DrawImage(slide.image2, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
                                            break;
                                        }
                                    case 2:
                                        {
                                            ImageDrawUtil.DrawImage(slide.image3, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
                                            break;
                                        }
                                }
                            }
                            Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                            Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                            Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                            break;
                        }
                    case 3: // image 1 and image 2 are side-by-side
                        {
                            // In mode 3 each image is drawn only if present, so a missing one
                            // leaves a gap and the other still shows.
                            if (slide.hasImage2 == true)
                            {
                                // image2 is placed 20 columns right of image1 (x offsets -6 and
                                // -26) and is drawn first.
                                ImageDrawUtil.DrawImage(slide.image2, ProgramState.midScreenX - 6, ProgramState.midScreenY - 6);
                            }
                            if (slide.hasImage1 == true)
                            {
                                ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 26, ProgramState.midScreenY - 6);
                            }
                            Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                            Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                            Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                            break;
                        }
                    // Mode 0 and any unrecognised mode value both use the single-image layout.
                    case 0: // image 1 only
                    default:
                        {
                            if (slide.hasImage1 == true)
                            {
                                ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
                            }
                            Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                            Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                            Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                            break;
                        }
                }
            }
        }
    }
}
