using System;
using System.Runtime.InteropServices;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void AKeyOnTheSplashBringsTheHostedProcessorToTheMenu()
        {
            byte mode = ProgramState.mode;
            try
            {
                ProgramState.mode = GameMode.Splash;
                // Where the start puts the splash box: just off the right edge.
                ProgramState.creditsSplashEntryPosition = ProgramState.screenWidth + 7;
                Input input = new Input();
                Processor processor = new Processor(input, new Beeper());

                input.Press(new ConsoleKeyInfo(' ', ConsoleKey.Spacebar, false, false, false));
                input.Reset();
                processor.ProcessFromUnity();

                Assert.Equal(GameMode.Menu, ProgramState.mode);
            }
            finally
            {
                ProgramState.mode = mode;
                ProgramState.keyLock = false;
            }
        }

        [Fact]
        public void TheStartsLocaleCallLeavesTheNameItGetsToTheCLibrary()
        {
            // The C locale's name is the library's own static text, which it must never free.
            string locale = Marshal.PtrToStringAnsi(Libc.setlocale(Libc.LC_ALL, null));
            Assert.Equal("C", Marshal.PtrToStringAnsi(Libc.setlocale(Libc.LC_ALL, "C")));
            Libc.setlocale(Libc.LC_ALL, locale);
        }
    }
}
