using System;

namespace Game;

/**
 * Handles the different math required for the intro screens.
 */
class IntroProcessor {

    /**
     * Random numbers for the fade effect.
     */
    Random random = new();

    /**
     * Make the words unfurl from the bottom up in intervals.
     */
    byte textUnfurlCount = 0;

    /**
     * Counts the ticks the current fade has been displayed for.
     */
    short fadeDisplayCounter = 0;

    /**
     * Counts the ticks the current slide has been displayed for.
     */
    short slideDisplayCounter = 0;

    /**
     * For tick-based logic, check against a universal 100 FPS timer.
     */
    long lastTick = 0, lastVibrateUpdate = 0;

    /**
     * Handles beep sounds.
     */
    Beeper beeper;

    /**
     * Handles keyboard input.
     */
    Input input;

    /**
     * Constructor to create a new IntroProcessor.
     * 
     * @input   Handles keyboard input.
     * @beeper  Handles beep sounds.
     */
    public IntroProcessor(Input input, Beeper beeper) {
        this.beeper = beeper;
        this.input = input;
    }

    /**
     * Execute some code. The frames per second equivalent of this update.
     */
    public void Process() {
        ProcessInput();
        ProcessTimers();
    }

    /**
     * Beeps and continues when an acknowledge key is hit.
     */
    private void ProcessInput() {
        // Any key skips the rest of the intro and goes straight to the menu with music track 1.
        if (input.GetAnyKey()) {
            beeper.BeepAcknowledge();
            ProgramState.musicTrack = 1;
            ProgramState.mode = GameMode.Menu;
        }
    }

    /**
     * All timers (slides, puppets, fades) perform a step 100 times a 
     * second, or 10 ms.
     */
    private void ProcessTimers() {
        long currentTime = ProgramUtil.GetMillis();

        // Animate an update to physics
        if (currentTime >= lastTick + 10) { // Simulate 100 FPS
            fadeDisplayCounter++;
            slideDisplayCounter++;
            GameState.introFrame++;
            // If no more slides, we can move onto the next mode
            if (GameState.introSlide >= Resource.introSlides.Length) {
                ProgramState.musicTrack = 1;
                ProgramState.mode = GameMode.Menu;
            } else {
                Slide currentSlide = Resource.introSlides[GameState.introSlide];
                // Process text unfurl
                textUnfurlCount++;
                // One more character of text is shown every 3 ticks, about 33 characters a second.
                if (textUnfurlCount >= 3) {
                    currentSlide.textLength++;
                    textUnfurlCount = 0;
                }
                // Process slide puppets
                if (currentSlide.slidePuppets != null) {
                    foreach (SlidePuppet slidePuppet in currentSlide.slidePuppets) {
                        // Move Puppet
                        if (slidePuppet.vx < -0.01f || slidePuppet.vx > 0.01f) {
                            slidePuppet.x += slidePuppet.vx;
                        }
                        if (slidePuppet.vy < -0.01f || slidePuppet.vy > 0.01f) {
                            slidePuppet.y += slidePuppet.vy;
                        }
                    }
                }
                // Process slide timer
                if (slideDisplayCounter > currentSlide.displayFor) {
                    slideDisplayCounter = 0;
                    GameState.introSlide++;
                }
                // Process fades (silent when end, as it is finishing the slide)
                if (GameState.introFade < Resource.introFades.GetLength(0)) {
                    Fade currentFade = Resource.introFades[GameState.introFade];
                    // false = 16-0, true = 0-16
                    if (currentFade.fadeDirection) {
                        for (short i = 0; i < 300; i++) {
                            GameState.fadeImage[random.Next(ProgramState.midScreenX), 
                                random.Next(ProgramState.screenHeight)] = 0;
                        }
                    } else {
                        for (short i = 0; i < 300; i++) {
                            GameState.fadeImage[random.Next(ProgramState.midScreenX), 
                                random.Next(ProgramState.screenHeight)] = 16;
                        }
                    }
                    // Process fade timer
                    if (fadeDisplayCounter > currentFade.displayFor) {
                        fadeDisplayCounter = 0;
                        GameState.introFade++;
                    }
                }
            }
            lastTick = currentTime;
        }

        // The vibrate flag switches every 50 ms, giving 10 full on and off cycles a second.
        if (currentTime >= lastVibrateUpdate + 50) { // Simulate 20 FPS
            GameState.vibrate = !GameState.vibrate;
            lastVibrateUpdate = currentTime;
        }
    }
    
}
