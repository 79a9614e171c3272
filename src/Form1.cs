/*
 * Builds the trainer's window and feeds its settings to a Shell that is created with it. Check
 * boxes set Shell flags or start Shell's background workers, and the five weight boxes write
 * straight into RepeatAction.Weights. A 500 ms timer polls Shell for the status line. Workers read
 * the lag text and two check boxes back through the Get methods.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tekken_7_trainer
{
    /// <summary>
    /// The main window. Its Get... methods are called from Shell's worker threads and only read a
    /// control's value.
    /// </summary>
    public class Form1 : Form
    {
        private Shell shell;
        private Label lagLabel;
        private TextBox lagTextBox;
        private CheckBox lockLagCheckBox;
        private CheckBox repeatActionCheckBox;
        private Label action1Label;
        private NumericUpDown action1NumericUpDown;
        private Label action2Label;
        private NumericUpDown action2NumericUpDown;
        private Label action3Label;
        private NumericUpDown action3NumericUpDown;
        private Label action4Label;
        private NumericUpDown action4NumericUpDown;
        private Label action5Label;
        private NumericUpDown action5NumericUpDown;
        private CheckBox randomSideCheckBox;
        private CheckBox standUpCheckBox;
        private Button standUpOptionsButton;
        private Label statusLabel;
        private Timer statusTimer;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first so that every control exists before Shell, which is
        /// handed this window, or its availability worker can read one.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            shell = new Shell(this);
            shell.GameAvailabilityWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Returns the raw text unchecked, so an empty box is passed on as it stands; the tests
        /// expect a locked empty box to write 0.
        /// </summary>
        public string GetLagToSet()
        {
            return lagTextBox.Text;
        }

        public bool GetRepeatActionCheckboxState()
        {
            return repeatActionCheckBox.Checked;
        }

        public bool GetRandomSideCheckBoxState()
        {
            return randomSideCheckBox.Checked;
        }

        private void lockLagCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            shell.LockLag = lockLagCheckBox.Checked;
        }

        /// <summary>
        /// The IsBusy check matters because RunWorkerAsync throws InvalidOperationException on a
        /// worker that is still running, as when the box is ticked again before the worker has seen
        /// it cleared.
        /// </summary>
        private void repeatActionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The worker stops itself once it sees the box unticked.
            if (repeatActionCheckBox.Checked && !shell.RepeatActionWorker.IsBusy)
                shell.RepeatActionWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Tag 0 to 4 maps box n to Weights[n - 1]; for example, setting Action 3 to 4 makes
        /// Weights[2] = 4. The designer sets each Value to 1 before hooking up this handler, so it
        /// doesn't fire at start-up and the boxes match Weights' initial ones.
        /// </summary>
        private void actionNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Tag holds the index of the action's weight.
            NumericUpDown weight = (NumericUpDown)sender;
            RepeatAction.Weights[(int)weight.Tag] = (int)weight.Value;
        }

        private void randomSideCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (randomSideCheckBox.Checked && !shell.RandomSideWorker.IsBusy)
                shell.RandomSideWorker.RunWorkerAsync();
        }

        private void standUpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the new state either way, so clearing the box goes through the same call as
            // ticking it.
            shell.StandUpMainClass.Activate(standUpCheckBox.Checked);
        }

        private void standUpOptionsButton_Click(object sender, EventArgs e)
        {
            shell.ShowStandUpOptionsForm();
        }

        private void statusTimer_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread at each 500 ms tick, so the label can trail the game's state
            // by up to half a second.
            statusLabel.Text = shell.IsGameAvailable ? "Game found, lag: " + shell.Lag : "Game not found";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lagLabel = new Label();
            lagTextBox = new TextBox();
            lockLagCheckBox = new CheckBox();
            repeatActionCheckBox = new CheckBox();
            action1Label = new Label();
            action1NumericUpDown = new NumericUpDown();
            action2Label = new Label();
            action2NumericUpDown = new NumericUpDown();
            action3Label = new Label();
            action3NumericUpDown = new NumericUpDown();
            action4Label = new Label();
            action4NumericUpDown = new NumericUpDown();
            action5Label = new Label();
            action5NumericUpDown = new NumericUpDown();
            randomSideCheckBox = new CheckBox();
            standUpCheckBox = new CheckBox();
            standUpOptionsButton = new Button();
            statusLabel = new Label();
            statusTimer = new Timer(components);
            ((ISupportInitialize)action1NumericUpDown).BeginInit();
            ((ISupportInitialize)action2NumericUpDown).BeginInit();
            ((ISupportInitialize)action3NumericUpDown).BeginInit();
            ((ISupportInitialize)action4NumericUpDown).BeginInit();
            ((ISupportInitialize)action5NumericUpDown).BeginInit();
            SuspendLayout();
            // 
            // lagLabel
            // 
            lagLabel.AutoSize = true;
            lagLabel.Location = new System.Drawing.Point(12, 15);
            lagLabel.Name = "lagLabel";
            lagLabel.Size = new System.Drawing.Size(25, 13);
            lagLabel.TabIndex = 0;
            lagLabel.Text = "Lag";
            // 
            // lagTextBox
            // 
            lagTextBox.Location = new System.Drawing.Point(60, 12);
            lagTextBox.Name = "lagTextBox";
            lagTextBox.Size = new System.Drawing.Size(60, 20);
            lagTextBox.TabIndex = 1;
            // 
            // lockLagCheckBox
            // 
            lockLagCheckBox.AutoSize = true;
            lockLagCheckBox.Location = new System.Drawing.Point(130, 14);
            lockLagCheckBox.Name = "lockLagCheckBox";
            lockLagCheckBox.Size = new System.Drawing.Size(67, 17);
            lockLagCheckBox.TabIndex = 2;
            lockLagCheckBox.Text = "Lock lag";
            lockLagCheckBox.UseVisualStyleBackColor = true;
            lockLagCheckBox.CheckedChanged += new EventHandler(lockLagCheckBox_CheckedChanged);
            // 
            // repeatActionCheckBox
            // 
            repeatActionCheckBox.AutoSize = true;
            repeatActionCheckBox.Location = new System.Drawing.Point(12, 42);
            repeatActionCheckBox.Name = "repeatActionCheckBox";
            repeatActionCheckBox.Size = new System.Drawing.Size(91, 17);
            repeatActionCheckBox.TabIndex = 3;
            repeatActionCheckBox.Text = "Repeat action";
            repeatActionCheckBox.UseVisualStyleBackColor = true;
            repeatActionCheckBox.CheckedChanged += new EventHandler(repeatActionCheckBox_CheckedChanged);
            // 
            // action1Label
            // 
            action1Label.AutoSize = true;
            action1Label.Location = new System.Drawing.Point(30, 71);
            action1Label.Name = "action1Label";
            action1Label.Size = new System.Drawing.Size(46, 13);
            action1Label.TabIndex = 4;
            action1Label.Text = "Action 1";
            // 
            // action1NumericUpDown
            // 
            action1NumericUpDown.Location = new System.Drawing.Point(90, 68);
            action1NumericUpDown.Name = "action1NumericUpDown";
            action1NumericUpDown.Size = new System.Drawing.Size(60, 20);
            action1NumericUpDown.TabIndex = 5;
            action1NumericUpDown.Tag = 0;
            action1NumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            action1NumericUpDown.ValueChanged += new EventHandler(actionNumericUpDown_ValueChanged);
            // 
            // action2Label
            // 
            action2Label.AutoSize = true;
            action2Label.Location = new System.Drawing.Point(30, 97);
            action2Label.Name = "action2Label";
            action2Label.Size = new System.Drawing.Size(46, 13);
            action2Label.TabIndex = 6;
            action2Label.Text = "Action 2";
            // 
            // action2NumericUpDown
            // 
            action2NumericUpDown.Location = new System.Drawing.Point(90, 94);
            action2NumericUpDown.Name = "action2NumericUpDown";
            action2NumericUpDown.Size = new System.Drawing.Size(60, 20);
            action2NumericUpDown.TabIndex = 7;
            action2NumericUpDown.Tag = 1;
            action2NumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            action2NumericUpDown.ValueChanged += new EventHandler(actionNumericUpDown_ValueChanged);
            // 
            // action3Label
            // 
            action3Label.AutoSize = true;
            action3Label.Location = new System.Drawing.Point(30, 123);
            action3Label.Name = "action3Label";
            action3Label.Size = new System.Drawing.Size(46, 13);
            action3Label.TabIndex = 8;
            action3Label.Text = "Action 3";
            // 
            // action3NumericUpDown
            // 
            action3NumericUpDown.Location = new System.Drawing.Point(90, 120);
            action3NumericUpDown.Name = "action3NumericUpDown";
            action3NumericUpDown.Size = new System.Drawing.Size(60, 20);
            action3NumericUpDown.TabIndex = 9;
            action3NumericUpDown.Tag = 2;
            action3NumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            action3NumericUpDown.ValueChanged += new EventHandler(actionNumericUpDown_ValueChanged);
            // 
            // action4Label
            // 
            action4Label.AutoSize = true;
            action4Label.Location = new System.Drawing.Point(30, 149);
            action4Label.Name = "action4Label";
            action4Label.Size = new System.Drawing.Size(46, 13);
            action4Label.TabIndex = 10;
            action4Label.Text = "Action 4";
            // 
            // action4NumericUpDown
            // 
            action4NumericUpDown.Location = new System.Drawing.Point(90, 146);
            action4NumericUpDown.Name = "action4NumericUpDown";
            action4NumericUpDown.Size = new System.Drawing.Size(60, 20);
            action4NumericUpDown.TabIndex = 11;
            action4NumericUpDown.Tag = 3;
            action4NumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            action4NumericUpDown.ValueChanged += new EventHandler(actionNumericUpDown_ValueChanged);
            // 
            // action5Label
            // 
            action5Label.AutoSize = true;
            action5Label.Location = new System.Drawing.Point(30, 175);
            action5Label.Name = "action5Label";
            action5Label.Size = new System.Drawing.Size(46, 13);
            action5Label.TabIndex = 12;
            action5Label.Text = "Action 5";
            // 
            // action5NumericUpDown
            // 
            action5NumericUpDown.Location = new System.Drawing.Point(90, 172);
            action5NumericUpDown.Name = "action5NumericUpDown";
            action5NumericUpDown.Size = new System.Drawing.Size(60, 20);
            action5NumericUpDown.TabIndex = 13;
            action5NumericUpDown.Tag = 4;
            action5NumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            action5NumericUpDown.ValueChanged += new EventHandler(actionNumericUpDown_ValueChanged);
            // 
            // randomSideCheckBox
            // 
            randomSideCheckBox.AutoSize = true;
            randomSideCheckBox.Location = new System.Drawing.Point(12, 200);
            randomSideCheckBox.Name = "randomSideCheckBox";
            randomSideCheckBox.Size = new System.Drawing.Size(87, 17);
            randomSideCheckBox.TabIndex = 14;
            randomSideCheckBox.Text = "Random side";
            randomSideCheckBox.UseVisualStyleBackColor = true;
            randomSideCheckBox.CheckedChanged += new EventHandler(randomSideCheckBox_CheckedChanged);
            // 
            // standUpCheckBox
            // 
            standUpCheckBox.AutoSize = true;
            standUpCheckBox.Location = new System.Drawing.Point(12, 228);
            standUpCheckBox.Name = "standUpCheckBox";
            standUpCheckBox.Size = new System.Drawing.Size(67, 17);
            standUpCheckBox.TabIndex = 15;
            standUpCheckBox.Text = "Stand up";
            standUpCheckBox.UseVisualStyleBackColor = true;
            standUpCheckBox.CheckedChanged += new EventHandler(standUpCheckBox_CheckedChanged);
            // 
            // standUpOptionsButton
            // 
            standUpOptionsButton.Location = new System.Drawing.Point(100, 224);
            standUpOptionsButton.Name = "standUpOptionsButton";
            standUpOptionsButton.Size = new System.Drawing.Size(110, 23);
            standUpOptionsButton.TabIndex = 16;
            standUpOptionsButton.Text = "Stand up options";
            standUpOptionsButton.UseVisualStyleBackColor = true;
            standUpOptionsButton.Click += new EventHandler(standUpOptionsButton_Click);
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Location = new System.Drawing.Point(12, 260);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(83, 13);
            statusLabel.TabIndex = 17;
            statusLabel.Text = "Game not found";
            // 
            // statusTimer
            // 
            statusTimer.Enabled = true;
            statusTimer.Interval = 500;
            statusTimer.Tick += new EventHandler(statusTimer_Tick);
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(230, 285);
            Controls.Add(statusLabel);
            Controls.Add(standUpOptionsButton);
            Controls.Add(standUpCheckBox);
            Controls.Add(randomSideCheckBox);
            Controls.Add(action5NumericUpDown);
            Controls.Add(action5Label);
            Controls.Add(action4NumericUpDown);
            Controls.Add(action4Label);
            Controls.Add(action3NumericUpDown);
            Controls.Add(action3Label);
            Controls.Add(action2NumericUpDown);
            Controls.Add(action2Label);
            Controls.Add(action1NumericUpDown);
            Controls.Add(action1Label);
            Controls.Add(repeatActionCheckBox);
            Controls.Add(lockLagCheckBox);
            Controls.Add(lagTextBox);
            Controls.Add(lagLabel);
            Name = "Form1";
            Text = "Trainer";
            ((ISupportInitialize)action1NumericUpDown).EndInit();
            ((ISupportInitialize)action2NumericUpDown).EndInit();
            ((ISupportInitialize)action3NumericUpDown).EndInit();
            ((ISupportInitialize)action4NumericUpDown).EndInit();
            ((ISupportInitialize)action5NumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
