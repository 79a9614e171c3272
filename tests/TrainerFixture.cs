using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Memory;
using Tekken_7_trainer;
using Xunit;

namespace Trainer.Tests
{
    /// <summary>
    /// One stand-in game and one main window for all tests: the workers never end and Addresses is
    /// static. The game's memory is read and written through a second Mem.
    /// </summary>
    public class TrainerFixture : IDisposable
    {
        private static readonly string gameFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/game"));
        private Process game;
        public Mem Game = new Mem();
        public Form1 Form;
        public Shell Shell;

        public TrainerFixture()
        {
            StartGame();
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                Form = new Form1();
                Form.Shown += (sender, e) => shown.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            shown.WaitOne();
            Shell = (Shell)typeof(Form1).GetField("shell", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void StartGame()
        {
            game = Process.Start(new ProcessStartInfo(Path.Combine(gameFolder, "TekkenGame-Win64-Shipping")) { WorkingDirectory = gameFolder, UseShellExecute = false });
            // Opened before the exec, /proc/PID/mem would show the test host's memory: retry until
            // the game has set its base pointer.
            WaitFor(() => Game.OpenProcess(game.Id) && Game.readInt("1434936A0") == 0x20000000);
        }

        public void KillGame()
        {
            game.Kill();
            game.WaitForExit();
        }

        public T Ui<T>(Func<T> read)
        {
            return (T)Form.Invoke(read);
        }

        /// <summary>
        /// Runs act on the UI thread with the control of that name in form (the main window if null).
        /// </summary>
        public void Ui<T>(string name, Action<T> act, Form form = null) where T : Control
        {
            Ui(() => { act((T)(form ?? Form).Controls.Find(name, true)[0]); return 0; });
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "Timed out");
                Thread.Sleep(2);
            }
        }

        public void Dispose()
        {
            Ui(() => { Form.Close(); return 0; });
            KillGame();
        }
    }

    [CollectionDefinition("Trainer")]
    public class TrainerCollection : ICollectionFixture<TrainerFixture>
    {
    }
}
