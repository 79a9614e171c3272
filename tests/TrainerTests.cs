using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tekken_7_trainer;
using Xunit;

namespace Trainer.Tests
{
    [Collection("Trainer")]
    public class TrainerTests
    {
        /// <summary>
        /// ReadLag lies 0x4E0 past the 0x20000000 that the fixture waits to find at the base
        /// pointer, and WriteLag lies 0x14 beyond ReadLag.
        /// </summary>
        private const long ReadLag = 0x200004E0;
        private const string WriteLag = "0x200004F4";
        private const string Player2State = "0x20008E30";
        private const string Player2StunType = "0x20008E34";
        private readonly TrainerFixture fixture;

        public TrainerTests(TrainerFixture fixture)
        {
            this.fixture = fixture;
            TrainerFixture.WaitFor(() => Addresses.ReadLagAddr == ReadLag);
        }

        private static string Hex(long address)
        {
            return "0x" + Utilities.LongToHex(address);
        }

        private string Status()
        {
            return fixture.Ui(() => fixture.Form.Controls.Find("statusLabel", true)[0].Text);
        }

        [Fact]
        public void GameIsDetectedLostAndDetectedAfterARestart()
        {
            // Written where Shell reads the lag, so the timer's next tick shows it.
            fixture.Game.writeMemory(Hex(ReadLag), "int", "5");
            TrainerFixture.WaitFor(() => Status() == "Game found, lag: 5");

            fixture.KillGame();
            // The write address is asserted rather than awaited, so it must be cleared no later
            // than the read address.
            TrainerFixture.WaitFor(() => Addresses.ReadLagAddr == 0);
            Assert.Equal(0, Addresses.WriteLagAddr);
            TrainerFixture.WaitFor(() => Status() == "Game not found");

            fixture.StartGame();
            TrainerFixture.WaitFor(() => Addresses.ReadLagAddr == ReadLag);
            Assert.Equal(0x200004F4, Addresses.WriteLagAddr);
        }

        [Fact]
        public void LockedLagIsWrittenAndAnEmptyBoxCountsAsZero()
        {
            fixture.Ui<TextBox>("lagTextBox", box => box.Text = "7");
            fixture.Ui<CheckBox>("lockLagCheckBox", box => box.Checked = true);
            try
            {
                // Only the low byte is compared, so the check holds whatever the three bytes after
                // WriteLag contain.
                TrainerFixture.WaitFor(() => (fixture.Game.readInt(WriteLag) & 0xFF) == 7);
                fixture.Ui<TextBox>("lagTextBox", box => box.Text = "");
                TrainerFixture.WaitFor(() => (fixture.Game.readInt(WriteLag) & 0xFF) == 0);
            }
            finally
            {
                fixture.Ui<CheckBox>("lockLagCheckBox", box => box.Checked = false);
            }
        }

        [Fact]
        public void RandomSideWritesZeroOrOneUntilUnticked()
        {
            string address = Hex(Addresses.SwitchPositionsAddress);
            // 0xFF is a marker that no write of 0 or 1 can leave, so the first wait ends only
            // after the worker has written.
            fixture.Game.writeMemory(address, "byte", "FF");
            fixture.Ui<CheckBox>("randomSideCheckBox", box => box.Checked = true);
            TrainerFixture.WaitFor(() => fixture.Game.readInt(address) <= 1);

            fixture.Ui<CheckBox>("randomSideCheckBox", box => box.Checked = false);
            // The worker stops only after it next sees the box cleared, so the marker is rewritten
            // after that.
            TrainerFixture.WaitFor(() => fixture.Ui(() => !fixture.Shell.RandomSideWorker.IsBusy));
            fixture.Game.writeMemory(address, "byte", "FF");
            // 1.5 s without a write shows the worker stays stopped; comparing the whole int with
            // 0xFF also needs the next three bytes to be 0.
            Thread.Sleep(1500);
            Assert.Equal(0xFF, fixture.Game.readInt(address));
        }

        [Fact]
        public void RepeatActionWritesTheOnlyWeightedActionToBothSides()
        {
            int[] weights = { 0, 0, 1, 0, 0 };
            // Ui runs each lambda synchronously through Invoke, so weights[i] is read before the
            // loop moves the one captured i on.
            for (int i = 0; i < 5; i++)
                fixture.Ui<NumericUpDown>("action" + (i + 1) + "NumericUpDown", box => box.Value = weights[i]);
            fixture.Ui<CheckBox>("repeatActionCheckBox", box => box.Checked = true);
            try
            {
                // With a single non-zero weight the cumulative total is 1, so action 3 is the only
                // one that can be drawn; 2 is the value expected on both sides for it.
                TrainerFixture.WaitFor(() =>
                    fixture.Game.readInt(Hex(Addresses.RepeatAction1LeftAddress)) == 2 &&
                    fixture.Game.readInt(Hex(Addresses.RepeatAction1RightAddress)) == 2);
            }
            finally
            {
                fixture.Ui<CheckBox>("repeatActionCheckBox", box => box.Checked = false);
                for (int i = 0; i < 5; i++)
                    fixture.Ui<NumericUpDown>("action" + (i + 1) + "NumericUpDown", box => box.Value = 1);
            }
        }

        [Fact]
        public void RepeatActionIdIsTheRunOfTheCumulativeWeightsThatHoldsTheNumber()
        {
            int[] saved = RepeatAction.Weights;
            try
            {
                // Runs are [0,2) for id 1, none for id 2, [2,5) for id 3, [5,6) for id 4 and none
                // for id 5; the total is their sum, 6.
                RepeatAction.Weights = new[] { 2, 0, 3, 1, 0 };
                Assert.Equal(6, RepeatAction.GetCumulativeTotal());
                Assert.Equal(1, RepeatAction.getRepeatActionID(0));
                Assert.Equal(1, RepeatAction.getRepeatActionID(1));
                // Past the zero weight of action 2.
                Assert.Equal(3, RepeatAction.getRepeatActionID(2));
                Assert.Equal(3, RepeatAction.getRepeatActionID(4));
                Assert.Equal(4, RepeatAction.getRepeatActionID(5));
                // 6 lies past the last run end and -1 fails number >= 0, so both give 0.
                Assert.Equal(0, RepeatAction.getRepeatActionID(6));
                Assert.Equal(0, RepeatAction.getRepeatActionID(-1));

                // All-zero weights leave every run empty, so even 0 finds no id.
                RepeatAction.Weights = new int[5];
                Assert.Equal(0, RepeatAction.GetCumulativeTotal());
                Assert.Equal(0, RepeatAction.getRepeatActionID(0));
            }
            finally
            {
                // Weights is static and shared with the window's boxes, so the original array is
                // put back.
                RepeatAction.Weights = saved;
            }
        }

        private StandUpOptionsForm ShowDialog()
        {
            fixture.Ui<Button>("standUpOptionsButton", button => button.PerformClick());
            // Single throws unless exactly one StandUpOptionsForm is visible, so a dialog left
            // showing by an earlier step fails here.
            return fixture.Ui(() => Application.OpenForms.OfType<StandUpOptionsForm>().Single(form => form.Visible));
        }

        private void Choose(StandUpOptionsForm dialog, string option, int minimumDelay, int maximumDelay, string button)
        {
            // Selects by item text; IndexOf gives -1 for an unknown text, which leaves nothing
            // selected.
            fixture.Ui<ComboBox>("standUpComboBox", box => box.SelectedIndex = box.Items.IndexOf(option), dialog);
            fixture.Ui<NumericUpDown>("minDelayNumericUpDown", box => box.Value = minimumDelay, dialog);
            fixture.Ui<NumericUpDown>("maxDelayNumericUpDown", box => box.Value = maximumDelay, dialog);
            fixture.Ui<Button>(button, box => box.PerformClick(), dialog);
        }

        [Fact]
        public void WakeUpWritesTheChosenOptionThenNotSetOnlyForMatchingStunTypes()
        {
            string address = Hex(fixture.Shell.StandUpMainClass.Address);
            StandUpOptionsForm dialog = ShowDialog();
            Choose(dialog, "Front Roll", 0, 0, "applyButton");
            // Stun type 5 does not match; a fresh game's 0 would.
            fixture.Game.writeMemory(Player2StunType, "int", "5");
            fixture.Game.writeMemory(address, "int", "77");
            fixture.Ui<CheckBox>("standUpCheckBox", box => box.Checked = true);
            try
            {
                Thread.Sleep(300);
                // 300 ms unchanged shows that a non-matching stun type leaves the address alone.
                Assert.Equal(77, fixture.Game.readInt(address));

                fixture.Game.writeMemory(Player2StunType, "int", "12");
                // 3 is what the Front Roll choice writes, and 10 follows it.
                TrainerFixture.WaitFor(() => fixture.Game.readInt(address) == 3);
                TrainerFixture.WaitFor(() => fixture.Game.readInt(address) == 10);
            }
            finally
            {
                fixture.Ui<CheckBox>("standUpCheckBox", box => box.Checked = false);
                fixture.Ui(() => { dialog.Hide(); return 0; });
            }
        }

        [Fact]
        public void OptionsDialogAppliesOnOkKeepsSettingsOnCancelAndHidesOnClose()
        {
            var standUp = fixture.Shell.StandUpMainClass;
            StandUpOptionsForm dialog = ShowDialog();
            Choose(dialog, "Side Roll (Left)", 5, 6, "okButton");
            Assert.False(fixture.Ui(() => dialog.Visible));
            Assert.Equal("Side Roll (Left)", standUp.SelectedOption.Text);
            Assert.Equal(5, standUp.MinimumDelay);
            Assert.Equal(6, standUp.MaximumDelay);

            Assert.Same(dialog, ShowDialog());
            Choose(dialog, "Stand Up", 7, 8, "cancelButton");
            Assert.False(fixture.Ui(() => dialog.Visible));
            Assert.Equal("Side Roll (Left)", standUp.SelectedOption.Text);
            Assert.Equal(5, standUp.MinimumDelay);
            Assert.Equal(6, standUp.MaximumDelay);

            ShowDialog();
            // Closing hides the dialog instead of disposing it, so the next click shows the same
            // instance.
            fixture.Ui(() => { dialog.Close(); return 0; });
            Assert.False(fixture.Ui(() => dialog.Visible || dialog.IsDisposed));
            Assert.Same(dialog, ShowDialog());
            // Ok with no new choice after a close keeps the option in force.
            fixture.Ui<Button>("okButton", button => button.PerformClick(), dialog);
            Assert.Equal("Side Roll (Left)", standUp.SelectedOption.Text);

            fixture.Game.writeMemory(Player2StunType, "int", "5");
            // Stun type 5 again keeps the stand-up address untouched while the dialog's label
            // reports player 2's state read from the game.
            fixture.Game.writeMemory(Player2State, "int", "42");
            fixture.Ui<CheckBox>("standUpCheckBox", box => box.Checked = true);
            try
            {
                TrainerFixture.WaitFor(() => fixture.Ui(() => dialog.Controls.Find("p2StateLabel", true)[0].Text) == "Player 2 state: 42");
            }
            finally
            {
                fixture.Ui<CheckBox>("standUpCheckBox", box => box.Checked = false);
                fixture.Ui(() => { dialog.Hide(); return 0; });
            }
        }
    }
}
