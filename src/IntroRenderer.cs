/*
 * Draws one intro slide per call, and only while GameState.introSlide is still an index into
 * Resource.introSlides. It wipes the shared intro buffer to the slide's colour, stamps each puppet
 * into it, and blits the buffer at the origin. It then masks a 16-cell border and types out up to
 * three text lines from one running character count. Last, it lays the fade image over everything
 * at four quadrant origins.
 */
namespace Game {
    internal class IntroRenderer {
        public void Draw() {
            if(GameState.introSlide < Resource.introSlides.Length) {
                var slide = Resource.introSlides[GameState.introSlide];

                ImageDrawUtil.WipeBuffer(GameState.bufferedIntroImage, slide.wipeColour);

                if(slide.slidePuppets != null) {
                    foreach (var slidePuppet in slide.slidePuppets) {
                        // A vibrating puppet moves one column right or left as GameState.vibrate
                        // flips, so it jitters between calls. Every puppet's y is doubled, so y 5
                        // lands on buffer row 10.
                        ImageDrawUtil.BufferImage(GameState.bufferedIntroImage, slidePuppet.image, slidePuppet.x + (slidePuppet.vibrate ? (GameState.vibrate ? 1 : -1) : 0), slidePuppet.y * 2);
                    }
                }

                ImageDrawUtil.DrawImage(GameState.bufferedIntroImage, 0, 0);

                // These boxes cover the left and right 16-column strips and then the top and
                // bottom 16-row bands between them, hiding the picture's edges behind the text.
                Graphics2D.DrawBox(Constant.SOLID_BACKGROUND, 0, 0, 16, ProgramState.screenHeight);
                Graphics2D.DrawBox(Constant.SOLID_BACKGROUND, ProgramState.screenWidth - 16, 0, ProgramState.screenWidth, ProgramState.screenHeight);
                Graphics2D.DrawBox(Constant.SOLID_BACKGROUND, 16, 0, ProgramState.screenWidth - 16, 16);
                Graphics2D.DrawBox(Constant.SOLID_BACKGROUND, 16, ProgramState.screenHeight - 16, ProgramState.screenWidth - 16, ProgramState.screenHeight);

                if (slide.topLine.Length > 0) {
                    // textLength counts across all three lines. For example, with topLineLength
                    // 10, middleLineLength 8 and textLength 13, the top line is whole, the middle
                    // line shows 3 characters and the bottom line nothing.
                    if (slide.textLength < slide.topLineLength) {
                        Graphics2D.DrawText(slide.topLine.Substring(0, slide.textLength), slide.textX, slide.textY);
                    } else {
                        Graphics2D.DrawText(slide.topLine, slide.textX, slide.textY);
                    }
                }

                // The middle line starts only once the count passes the top line, and it is drawn
                // one row lower.
                if (slide.middleLine.Length > 0 && slide.textLength > slide.topLineLength) {
                    if (slide.textLength - slide.topLineLength < slide.middleLineLength) {
                        Graphics2D.DrawText(slide.middleLine.Substring(0, slide.textLength - slide.topLineLength), slide.textX, slide.textY + 1);
                    } else {
                        Graphics2D.DrawText(slide.middleLine, slide.textX, slide.textY + 1);
                    }
                }

                if (slide.bottomLine.Length > 0 && slide.textLength > slide.topLineLength + slide.middleLineLength) {
                    if (slide.textLength - slide.topLineLength - slide.middleLineLength < slide.bottomLineLength) {
                        Graphics2D.DrawText(slide.bottomLine.Substring(0, slide.textLength - slide.topLineLength - slide.middleLineLength), slide.textX, slide.textY + 2);
                    } else {
                        Graphics2D.DrawText(slide.bottomLine, slide.textX, slide.textY + 2);
                    }
                }

                // The fade image is drawn last, so it lies over the picture, the border and the
                // text.
                ImageDrawUtil.DrawImage(GameState.fadeImage, 0, 0);
                ImageDrawUtil.DrawImage(GameState.fadeImage, ProgramState.midScreenX, 0);
                ImageDrawUtil.DrawImage(GameState.fadeImage, 0, ProgramState.midScreenY);
                ImageDrawUtil.DrawImage(GameState.fadeImage, ProgramState.midScreenX, ProgramState.midScreenY);
            }
        }
    }
}
