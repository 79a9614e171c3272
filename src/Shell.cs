/*
 * Polls once a second for the game process by name, opens it, and then starts a memory loop that
 * resolves the lag addresses and, while LockLag is set, rewrites the lag value from the main form
 * every 100 ms. Two more workers each draw a random value once a second: one writes a weighted
 * repeat action, the other writes a side swap. Each stops when its checkbox is cleared or the game
 * goes away. IsGameAvailable is the shared flag that every worker, StandUpMainClass included,
 * reads to decide whether to touch memory. The Random instance is also shared, so each draw from
 * it is made under a lock on it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Tekken_7_trainer.TrainerFunctions.StandUp;

namespace Tekken_7_trainer
{
    // The Shell class
    public class Shell
    {
        // the GUI objects itself
        private Form1 form1;

        // The trainer functions
        public Memory.Mem MemoryWriter;
        /// <summary>
        /// Process id from the last poll; zero or below means no process with that name was found.
        /// </summary>
        private int pId = 0;
        /// <summary>
        /// Seeded from clock ticks and handed to StandUpMainClass, so the same instance is drawn
        /// from on several threads.
        /// </summary>
        private Random random;

        // Background threads
        public BackgroundWorker GameAvailabilityWorker;
        /// <summary>
        /// Started only by GameAvailabilityWorker once the process is open; it returns by itself
        /// when IsGameAvailable turns false.
        /// </summary>
        public BackgroundWorker MemoryWorker;
        /// <summary>
        /// Not started in this class; it loops each second until its checkbox is cleared or the
        /// game is unavailable.
        /// </summary>
        public BackgroundWorker RepeatActionWorker;
        public BackgroundWorker RandomSideWorker;

        // Trainer variables
        public bool IsGameAvailable = false;
        /// <summary>
        /// Holds the last draw for the repeat action, in the range from 0 up to but not including
        /// RepeatAction.GetCumulativeTotal().
        /// </summary>
        public int RandomNumber = 0;

        // LagSpike
        private int lag = 0;
        /// <summary>
        /// While true, MemoryWorker keeps overwriting the game's lag with the main form's value.
        /// </summary>
        public bool LockLag = false;
        public StandUpMainClass StandUpMainClass;
        public StandUpOptionsForm StandUpOptionsForm;

        public Shell(Form1 form1)
        {
            // Components are built before form1 is stored, so InitializeComponents must not use
            // form1.
            InitializeComponents();
            this.form1 = form1;
        }

        private void InitializeComponents()
        {
            MemoryWriter = new Memory.Mem();
            // Casting Ticks to int keeps only its low 32 bits.
            random = new Random((int)DateTime.Now.Ticks);

            GameAvailabilityWorker = new BackgroundWorker();
            MemoryWorker = new BackgroundWorker();
            RepeatActionWorker = new BackgroundWorker();
            RandomSideWorker = new BackgroundWorker();

            // The stand-up class gets the same Mem and Random objects, so it shares the opened
            // process and the lock on random.
            StandUpMainClass = new StandUpMainClass(MemoryWriter, random, this);
            StandUpOptionsForm = new StandUpOptionsForm(StandUpMainClass);

            GameAvailabilityWorker.WorkerSupportsCancellation = true;
            GameAvailabilityWorker.DoWork += GameAvailabilityWorker_DoWork;

            MemoryWorker.WorkerSupportsCancellation = true;
            MemoryWorker.DoWork += MemoryWorker_DoWork;

            RepeatActionWorker.WorkerSupportsCancellation = true;
            RepeatActionWorker.DoWork += RepeatActionWorker_DoWork;

            RandomSideWorker.WorkerSupportsCancellation = true;
            RandomSideWorker.DoWork += RandomSideWorker_DoWork;

        }

        public void ShowStandUpOptionsForm()
        {
            StandUpOptionsForm.Show();
            // Setting Normal after Show restores the dialog if it was minimized, and BringToFront
            // raises it above the main window.
            StandUpOptionsForm.WindowState = FormWindowState.Normal;
            StandUpOptionsForm.BringToFront();
        }

        public int Lag
        {
            get
            {
                // The getter reads the live game value rather than the backing field, and yields 0
                // while the addresses are unresolved.
                if (IsAddressesValid())
                    return MemoryWriter.readInt("0x" + Utilities.LongToHex(Addresses.ReadLagAddr));
                else
                    return 0;
            }
            set
            {
                // The value is kept even when nothing can be written yet.
                lag = value;

                if (IsAddressesValid())
                    MemoryWriter.writeMemory("0x" + Utilities.LongToHex(Addresses.WriteLagAddr), "byte", Utilities.IntToHex(lag));
            }
        }

        // The BackGrounds
        private void GameAvailabilityWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This loop has no exit, so the worker runs for the life of the program.
            while (true)
            {
                // Try to open process, store output in variable
                Thread.Sleep(1000);
                pId = MemoryWriter.getProcIDFromName("TekkenGame-Win64-Shipping");
                if (pId <= 0)
                {
                    IsGameAvailable = false;
                }
                else
                {
                    // While MemoryWorker runs, the process is not reopened, and IsGameAvailable
                    // keeps its previous value until the process id drops to zero.
                    if (!MemoryWorker.IsBusy)
                        IsGameAvailable = MemoryWriter.OpenProcess(pId);
                }

                // Switch to MemoryWorker
                if (IsGameAvailable)
                {
                    if (!MemoryWorker.IsBusy)
                    {
                        // After MemoryWorker returns, it is started again on the next poll that
                        // finds the game available.
                        MemoryWorker.RunWorkerAsync();
                    }
                }
            }
        }

        private void MemoryWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Updating addresses immediately
            UpdateAddresses();
            // UpdateAddresses has already blocked until the lag addresses resolve or the game goes
            // away.
            while (true)
            {
                Thread.Sleep(100);
                // Cancel if game is unavailable
                if (!IsGameAvailable)
                {
                    // Zeroing the addresses makes IsAddressesValid false and makes UpdateAddresses
                    // resolve them again on the next start.
                    ResetAddresses();
                    // CancelAsync only raises the flag; the return is what ends the worker.
                    worker.CancelAsync();
                    return;
                }

                // Write memories 
                if (IsGameAvailable)
                {
                    if (LockLag)
                    {
                        string lagToSet = form1.GetLagToSet();
                        // Empty text counts as 0; any other text is parsed as a decimal int.
                        Lag = Int32.Parse(lagToSet == "" ? "0" : lagToSet);
                    }
                }
            }
        }

        // RepeatActionWorker will constantly call the new action to do
        private void RepeatActionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            while (true)
            {
                Thread.Sleep(1000);

                // Return if game is not available
                if (!IsGameAvailable)
                    return;

                // Say what action should be done, then do it.
                // The workers share random, which is not thread-safe.
                lock (random)
                    RandomNumber = random.Next(0, RepeatAction.GetCumulativeTotal());
                // The draw is mapped to an id and shifted down by one; for example, id 1 writes
                // action 0, and id 0 gives -1, which skips the write.
                int action = RepeatAction.getRepeatActionID(RandomNumber) - 1;

                if (action >= 0)
                {
                    // The same action value goes to both the left and right addresses.
                    MemoryWriter.writeMemory("0x" + Utilities.LongToHex(Addresses.RepeatAction1LeftAddress), "byte", Utilities.IntToHex(action));
                    MemoryWriter.writeMemory("0x" + Utilities.LongToHex(Addresses.RepeatAction1RightAddress), "byte", Utilities.IntToHex(action));
                }

                // Stop if checkbox is turned off.
                if (!form1.GetRepeatActionCheckboxState())
                {
                    // The checkbox is read after the write, so one more action is written after it
                    // is cleared.
                    worker.CancelAsync();
                    return;
                }
            }
        }

        private void RandomSideWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            while (true)
            {
                Thread.Sleep(1000);

                // Return if game is not available
                if (!IsGameAvailable)
                    return;

                // Randomly swaps sides
                double rndNumber;
                lock (random)
                    rndNumber = random.NextDouble();
                // NextDouble lies in [0, 1), so 0 and 1 are equally likely; a draw of 0.73 writes
                // 1.
                int swapSideConstant = rndNumber < 0.5 ? 0 : 1;
                MemoryWriter.writeMemory("0x" + Utilities.LongToHex(Addresses.SwitchPositionsAddress), "byte", Utilities.IntToHex(swapSideConstant));

                // Stop if checkbox is turned off.
                if (!form1.GetRandomSideCheckBoxState())
                {
                    worker.CancelAsync();
                    return;
                }
            }
        }

        private bool IsAddressesValid()
        {
            // Addresses count as unresolved only while both are at or below their offsets; after
            // ResetAddresses both are 0, so this returns false.
            if (Addresses.WriteLagAddr <= 0x4F4 &&
                Addresses.ReadLagAddr <= 0x4E0)
                return false;
            else
                return true;
        }

        private void UpdateAddresses()
        {
            // Reads a base from a fixed address and adds the offsets; a base of 0x1000 gives read
            // 0x14E0 and write 0x14F4. A base of 0 leaves both at their offsets, so the loop
            // retries every second.
            while (Addresses.WriteLagAddr <= 0x4F4 &&
                   Addresses.ReadLagAddr <= 0x4E0)
            {
                // Detect if game is available
                if (!IsGameAvailable)
                    return;

                Addresses.ReadLagAddr = MemoryWriter.readInt(Utilities.LongToHex(0x1434936A0)) + 0x4E0;
                // The base is read a second time rather than reused from the line above.
                Addresses.WriteLagAddr = MemoryWriter.readInt(Utilities.LongToHex(0x1434936A0)) + 0x4F4;

                Thread.Sleep(1000);
            }
        }

        private void ResetAddresses()
        {
            Addresses.WriteLagAddr = Addresses.ReadLagAddr = 0;
        }
    }
}
