/*
 * Runs a worker that, every 16 ms while the game is available, reads player 2's state and stun
 * type through a pointer path and pushes them to the options dialog. When the stun type is 0, 12
 * or 13, it sleeps a random delay, writes the selected option's memory value to Address, and 32 ms
 * later writes the NotSet value back. Activate starts or stops this loop, and the options table is
 * built once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Tekken_7_trainer.TrainerFunctions.StandUp
{
    public class StandUpMainClass
    {
        private int player2SimpleState = 0;
        private int player2StunType = 0;
        private int standUpDelay;
        public int MinimumDelay = 0;
        public int MaximumDelay = 0;
        /// <summary>
        /// A fixed absolute address that receives the stand-up value.
        /// </summary>
        public long Address { get; private set; } = 0x1433845D0;
        public StandUpOption SelectedOption;
        /// <summary>
        /// Keyed by the enum, so enumeration follows enum values rather than insertion: StandUp
        /// (0), SideRollRight (1), SideRollLeft (2), FrontRoll (3), WakeUp (4), then 5 to 10.
        /// </summary>
        public SortedDictionary<Option, StandUpOption> Options { get; private set; }

        private Shell shell;
        private Memory.Mem memoryWriter;
        private Random random;
        private BackgroundWorker standUpWorker = new BackgroundWorker();

        public StandUpMainClass(Memory.Mem memoryWriter, Random random, Shell shell)
        {
            this.shell = shell;
            InitStandUpOptions();
            this.memoryWriter = memoryWriter;
            this.random = random;
            standUpWorker.WorkerSupportsCancellation = true;
            standUpWorker.DoWork += standUpWorker_DoWork;
        }

        public void Activate(bool activate)
        {
            if (activate)
            {
                // A second activation while the worker runs is ignored.
                if (!standUpWorker.IsBusy)
                    standUpWorker.RunWorkerAsync();
            }
            else
            {
                // Cancellation is checked only at the loop top and after a write, so stopping can
                // wait out a pending delay.
                standUpWorker.CancelAsync();
            }
        }
        
        // Wake-Up delayer
        private void standUpWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            while (true)
            {
                // About 60 polls per second.
                Thread.Sleep(16);

                if (worker.CancellationPending)
                    break;

                if (!shell.IsGameAvailable)
                {
                    // The loop keeps running without the game.
                    continue;
                }

                // Get the player 2 state
                player2SimpleState = memoryWriter.readInt("TekkenGame-Win64-Shipping.exe+0x0345D930,0x0,0x6E30");
                // Stun type sits 4 bytes after the simple state in the same structure.
                player2StunType = memoryWriter.readInt("TekkenGame-Win64-Shipping.exe+0x0345D930,0x0,0x6E34");
                // The dialog's handle exists only once it has been shown.
                if (shell.StandUpOptionsForm.IsHandleCreated)
                    shell.StandUpOptionsForm.UpdateForm(player2SimpleState, SelectedOption);

                // Stun type 0 also triggers, so the write repeats on every pass where the value is
                // 0.
                if (player2StunType == 12 ||
                    player2StunType == 13 ||
                    player2StunType == 0)
                {
                    // Wait a random delay
                    lock (random)
                        standUpDelay = random.Next(Math.Min(MinimumDelay, MaximumDelay), Math.Max(MinimumDelay, MaximumDelay));
                    // Next excludes its upper bound: 1000 and 10000 give 1000 to 9999 ms, and
                    // equal bounds give exactly that value.
                    Thread.Sleep(standUpDelay);

                    // Let the player stand up
                    memoryWriter.writeMemory("0x" + Utilities.LongToHex(Address), "int", SelectedOption.MemoryValue.ToString("D"));

                    // Set the delay back to 0
                    Thread.Sleep(32);
                    // Writes 10, the NotSet value.
                    memoryWriter.writeMemory("0x" + Utilities.LongToHex(Address), "int", ((int)Option.NotSet).ToString("D"));

                    // Cancel this worker if requested.
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                }
            }
            // Marks the run as cancelled in the completion arguments.
            e.Cancel = true;
        }

        private void InitStandUpOptions()
        {
            SortedDictionary<Option, StandUpOption> options = new SortedDictionary<Option, StandUpOption>();
            // Menu ids differ from memory values; for example, WakeUp has menu id 0 but writes 4.
            options.Add(Option.WakeUp, new StandUpOption(00, Option.WakeUp, "Wake Up (backward"));
            options.Add(Option.StandUp, new StandUpOption(01, Option.StandUp, "Stand Up"));
            options.Add(Option.FrontRoll, new StandUpOption(02, Option.FrontRoll, "Front Roll"));
            options.Add(Option.SideRollLeft, new StandUpOption(03, Option.SideRollLeft, "Side Roll (Left)"));
            options.Add(Option.SideRollRight, new StandUpOption(04, Option.SideRollRight, "Side Roll (Right)"));
            options.Add(Option.WakeUpMidKick, new StandUpOption(05, Option.WakeUpMidKick, "Wake-Up Mid Kick"));
            options.Add(Option.WakeUpLowKick, new StandUpOption(06, Option.WakeUpLowKick, "Wake-Up Low Kick"));
            options.Add(Option.RecoveryKick, new StandUpOption(07, Option.RecoveryKick, "Recovery Kick"));
            options.Add(Option.SpringAttack, new StandUpOption(08, Option.SpringAttack, "Spring Attack"));
            options.Add(Option.Random, new StandUpOption(09, Option.Random, "Random"));
            options.Add(Option.NotSet, new StandUpOption(10, Option.NotSet, "Not Set"));
            Options = options;
            // The default applies until ApplyChanges replaces it.
            SelectedOption = options[Option.StandUp];
        }
    }
}
