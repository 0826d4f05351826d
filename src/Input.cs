using System;
using System.Collections.Generic;
using System.Threading;

namespace Game
{
    /// <summary>
    /// The keys seen by the current processor tick. Presses arrive on the reading thread and wait
    /// in a queue; Reset, run at the end of every tick, clears the keys that tick saw and takes in
    /// the waiting ones, so each press is seen by exactly one tick, the first after it arrives that
    /// has not taken the same key, and never changes while a tick runs.
    /// </summary>
    class Input
    {
        private readonly Queue<ConsoleKeyInfo> pressed = new Queue<ConsoleKeyInfo>();
        private readonly HashSet<ConsoleKey> keys = new HashSet<ConsoleKey>();

        /// <summary>
        /// The character typed this tick while ProgramState.typing is on, or '\0'. The captain's
        /// log adds it to typedString.
        /// </summary>
        public char typedCharacter;

        public bool ctrlUpKey;
        public bool ctrlDownKey;

        /// <summary>
        /// The ` key, which opens and closes the captain's log, so it is never typed.
        /// </summary>
        public bool gravKey;

        public bool aKey => keys.Contains(ConsoleKey.A);
        public bool bKey => keys.Contains(ConsoleKey.B);
        public bool cKey => keys.Contains(ConsoleKey.C);
        public bool dKey => keys.Contains(ConsoleKey.D);
        public bool eKey => keys.Contains(ConsoleKey.E);
        public bool fKey => keys.Contains(ConsoleKey.F);
        public bool gKey => keys.Contains(ConsoleKey.G);
        public bool hKey => keys.Contains(ConsoleKey.H);
        public bool iKey => keys.Contains(ConsoleKey.I);
        public bool jKey => keys.Contains(ConsoleKey.J);
        public bool kKey => keys.Contains(ConsoleKey.K);
        public bool lKey => keys.Contains(ConsoleKey.L);
        public bool mKey => keys.Contains(ConsoleKey.M);
        public bool nKey => keys.Contains(ConsoleKey.N);
        public bool oKey => keys.Contains(ConsoleKey.O);
        public bool pKey => keys.Contains(ConsoleKey.P);
        public bool qKey => keys.Contains(ConsoleKey.Q);
        public bool rKey => keys.Contains(ConsoleKey.R);
        public bool sKey => keys.Contains(ConsoleKey.S);
        public bool tKey => keys.Contains(ConsoleKey.T);
        public bool uKey => keys.Contains(ConsoleKey.U);
        public bool vKey => keys.Contains(ConsoleKey.V);
        public bool wKey => keys.Contains(ConsoleKey.W);
        public bool xKey => keys.Contains(ConsoleKey.X);
        public bool zKey => keys.Contains(ConsoleKey.Z);
        public bool upKey => keys.Contains(ConsoleKey.UpArrow);
        public bool downKey => keys.Contains(ConsoleKey.DownArrow);
        public bool leftKey => keys.Contains(ConsoleKey.LeftArrow);
        public bool rightKey => keys.Contains(ConsoleKey.RightArrow);
        public bool enterKey => keys.Contains(ConsoleKey.Enter);
        public bool escapeKey => keys.Contains(ConsoleKey.Escape);
        public bool spaceKey => keys.Contains(ConsoleKey.Spacebar);
        public bool backSpaceKey => keys.Contains(ConsoleKey.Backspace);
        public bool f1Key => keys.Contains(ConsoleKey.F1);
        public bool f3Key => keys.Contains(ConsoleKey.F3);
        public bool f4Key => keys.Contains(ConsoleKey.F4);
        public bool f5Key => keys.Contains(ConsoleKey.F5);

        /// <summary>
        /// Starts reading the terminal on a background thread, so a read that is waiting for a key
        /// does not keep the program open once the loops end.
        /// </summary>
        public void Start()
        {
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    Press(Console.ReadKey(true));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Queues a key press for the next tick. The reading thread calls this for every key.
        /// </summary>
        public void Press(ConsoleKeyInfo key)
        {
            lock (pressed)
            {
                pressed.Enqueue(key);
            }
        }

        /// <summary>
        /// Includes keys that have no flag of their own, as "press any key" means any.
        /// </summary>
        public bool GetAnyKey()
        {
            return keys.Count > 0 || gravKey || ctrlUpKey || ctrlDownKey;
        }

        public void Reset()
        {
            keys.Clear();
            typedCharacter = '\0';
            gravKey = false;
            ctrlUpKey = false;
            ctrlDownKey = false;

            // Taking stops after a typed character or before a key already taken, so presses that
            // come faster than the ticks run each get a tick of their own instead of merging.
            var taken = new HashSet<ConsoleKey>();
            lock (pressed)
            {
                while (pressed.Count > 0 && typedCharacter == '\0' && taken.Add(pressed.Peek().Key))
                {
                    Take(pressed.Dequeue());
                }
            }
        }

        /// <summary>
        /// While typing, a printable character becomes typedCharacter and sets no flag, so words
        /// typed into the log do not also act as commands (q would quit the game). Keys that type
        /// nothing, such as arrows, backspace, enter and escape, keep their flags.
        /// </summary>
        private void Take(ConsoleKeyInfo key)
        {
            if (key.KeyChar == '`')
            {
                gravKey = true;
                return;
            }

            if (ProgramState.typing && !char.IsControl(key.KeyChar))
            {
                typedCharacter = key.KeyChar;
                return;
            }

            bool control = (key.Modifiers & ConsoleModifiers.Control) != 0;
            if (control && key.Key == ConsoleKey.UpArrow)
            {
                ctrlUpKey = true;
            }
            else if (control && key.Key == ConsoleKey.DownArrow)
            {
                ctrlDownKey = true;
            }
            else
            {
                keys.Add(key.Key);
            }
        }
    }
}
