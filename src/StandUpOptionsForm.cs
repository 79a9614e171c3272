/*
 * Edits the stand-up delay range and the selected option held by StandUpMainClass. OK and Apply
 * copy the controls into it, while Cancel and the close box only hide the dialog so it can be
 * shown again. Combo box items follow the enumeration order of Options, so index i maps to
 * Options.ElementAt(i). UpdateForm is called from the stand-up worker thread and posts its label
 * changes to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekken_7_trainer.TrainerFunctions.StandUp;

namespace Tekken_7_trainer
{
    public class StandUpOptionsForm : Form
    {
        private StandUpMainClass standUpMainClass;
        private ComboBox standUpComboBox;
        private Label standUpOptionTextLabel;
        private Label minDelayLabel;
        private Label maxDelayTextLabel;
        private NumericUpDown minDelayNumericUpDown;
        private NumericUpDown maxDelayNumericUpDown;
        private Button cancelButton;
        private Button okButton;
        private Button applyButton;
        private Label p2StateLabel;
        private Label selectedOptionLabel;
        /// <summary>
        /// Stays null here, so the disposal check below skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public StandUpOptionsForm(StandUpMainClass standUpMainClass)
        {
            InitializeComponent();
            this.standUpMainClass = standUpMainClass;
            FillStandUpOptionsComboBox();
            // Options sorts by enum value, and StandUp is 0, so index 0 is "Stand Up", which
            // matches the default SelectedOption.
            this.standUpComboBox.SelectedIndex = 0;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            this.Hide();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        public void UpdateForm(int p2State, StandUpOption selectedOption)
        {
            // BeginInvoke needs the window handle; the caller checks IsHandleCreated before
            // calling.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                this.p2StateLabel.Text = "Player 2 state: " + p2State;
                this.selectedOptionLabel.Text =
                "Selected option is " + selectedOption.Text + "\n" +
                "and its memory value is " + selectedOption.MemoryValue + "\n" +
                "and its menuId is" + selectedOption.MenuId;
            }));
        }

        private void ApplyChanges()
        {
            // Minimum may exceed maximum; the stand-up worker uses the smaller of the two as its
            // lower bound.
            standUpMainClass.MinimumDelay = (int)minDelayNumericUpDown.Value;
            standUpMainClass.MaximumDelay = (int)maxDelayNumericUpDown.Value;
            // This relies on the combo items being in the same order as Options, which
            // FillStandUpOptionsComboBox guarantees.
            standUpMainClass.SelectedOption = standUpMainClass.Options.ElementAt(standUpComboBox.SelectedIndex).Value;
        }

        private void StandUpOptionsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide; other close reasons dispose the form
            // normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
                // Reloading discards any selection the user made without applying it.
                FillStandUpOptionsComboBox();
                // Refilling clears the selection; show the option in force again.
                this.standUpComboBox.SelectedIndex = standUpComboBox.Items.IndexOf(standUpMainClass.SelectedOption.Text);
            }
        }

        private void FillStandUpOptionsComboBox()
        {
            // Clearing first stops repeated fills from duplicating entries.
            standUpComboBox.Items.Clear();
            foreach (KeyValuePair<Option, StandUpOption> option in standUpMainClass.Options)
            {
                standUpComboBox.Items.Add(option.Value.Text);
            }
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
            standUpComboBox = new ComboBox();
            standUpOptionTextLabel = new Label();
            minDelayLabel = new Label();
            maxDelayTextLabel = new Label();
            minDelayNumericUpDown = new NumericUpDown();
            maxDelayNumericUpDown = new NumericUpDown();
            cancelButton = new Button();
            okButton = new Button();
            applyButton = new Button();
            p2StateLabel = new Label();
            selectedOptionLabel = new Label();
            ((ISupportInitialize)minDelayNumericUpDown).BeginInit();
            ((ISupportInitialize)maxDelayNumericUpDown).BeginInit();
            SuspendLayout();
            // 
            // standUpComboBox
            // 
            standUpComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            standUpComboBox.FormattingEnabled = true;
            standUpComboBox.Location = new System.Drawing.Point(114, 13);
            standUpComboBox.Name = "standUpComboBox";
            standUpComboBox.Size = new System.Drawing.Size(121, 21);
            standUpComboBox.TabIndex = 0;
            // 
            // standUpOptionTextLabel
            // 
            standUpOptionTextLabel.AutoSize = true;
            standUpOptionTextLabel.Location = new System.Drawing.Point(22, 16);
            standUpOptionTextLabel.Name = "standUpOptionTextLabel";
            standUpOptionTextLabel.Size = new System.Drawing.Size(86, 13);
            standUpOptionTextLabel.TabIndex = 1;
            standUpOptionTextLabel.Text = "Stand Up Option";
            // 
            // minDelayLabel
            // 
            minDelayLabel.AutoSize = true;
            minDelayLabel.Location = new System.Drawing.Point(12, 53);
            minDelayLabel.Name = "minDelayLabel";
            minDelayLabel.Size = new System.Drawing.Size(97, 13);
            minDelayLabel.TabIndex = 2;
            minDelayLabel.Text = "Minimum Delay(ms)";
            // 
            // maxDelayTextLabel
            // 
            maxDelayTextLabel.AutoSize = true;
            maxDelayTextLabel.Location = new System.Drawing.Point(9, 79);
            maxDelayTextLabel.Name = "maxDelayTextLabel";
            maxDelayTextLabel.Size = new System.Drawing.Size(100, 13);
            maxDelayTextLabel.TabIndex = 3;
            maxDelayTextLabel.Text = "Maximum Delay(ms)";
            // 
            // minDelayNumericUpDown
            // 
            minDelayNumericUpDown.Location = new System.Drawing.Point(115, 51);
            minDelayNumericUpDown.Maximum = new decimal(new int[] {
                                                                    100000,
                                                                    0,
                                                                    0,
                                                                    0});
            minDelayNumericUpDown.Name = "minDelayNumericUpDown";
            minDelayNumericUpDown.Size = new System.Drawing.Size(120, 20);
            minDelayNumericUpDown.TabIndex = 4;
            minDelayNumericUpDown.Value = new decimal(new int[] {
                                                                    1000,
                                                                    0,
                                                                    0,
                                                                    0});
            // 
            // maxDelayNumericUpDown
            // 
            maxDelayNumericUpDown.Location = new System.Drawing.Point(115, 77);
            maxDelayNumericUpDown.Maximum = new decimal(new int[] {
                                                                    100000,
                                                                    0,
                                                                    0,
                                                                    0});
            maxDelayNumericUpDown.Name = "maxDelayNumericUpDown";
            maxDelayNumericUpDown.Size = new System.Drawing.Size(120, 20);
            maxDelayNumericUpDown.TabIndex = 5;
            maxDelayNumericUpDown.Value = new decimal(new int[] {
                                                                    10000,
                                                                    0,
                                                                    0,
                                                                    0});
            // 
            // cancelButton
            // 
            cancelButton.Location = new System.Drawing.Point(93, 170);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(cancelButton_Click);
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(12, 170);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 7;
            okButton.Text = "Ok";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // applyButton
            // 
            applyButton.Location = new System.Drawing.Point(174, 170);
            applyButton.Name = "applyButton";
            applyButton.Size = new System.Drawing.Size(75, 23);
            applyButton.TabIndex = 8;
            applyButton.Text = "Apply";
            applyButton.UseVisualStyleBackColor = true;
            applyButton.Click += new EventHandler(applyButton_Click);
            // 
            // p2StateLabel
            // 
            p2StateLabel.AutoSize = true;
            p2StateLabel.Location = new System.Drawing.Point(12, 111);
            p2StateLabel.Name = "p2StateLabel";
            p2StateLabel.Size = new System.Drawing.Size(76, 13);
            p2StateLabel.TabIndex = 9;
            p2StateLabel.Text = "P2 State label:";
            // 
            // selectedOptionLabel
            // 
            selectedOptionLabel.AutoSize = true;
            selectedOptionLabel.Location = new System.Drawing.Point(12, 128);
            selectedOptionLabel.Name = "selectedOptionLabel";
            selectedOptionLabel.Size = new System.Drawing.Size(81, 13);
            selectedOptionLabel.TabIndex = 10;
            selectedOptionLabel.Text = "Selected option";
            // 
            // StandUpOptionsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(255, 205);
            Controls.Add(selectedOptionLabel);
            Controls.Add(p2StateLabel);
            Controls.Add(applyButton);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(maxDelayNumericUpDown);
            Controls.Add(minDelayNumericUpDown);
            Controls.Add(maxDelayTextLabel);
            Controls.Add(minDelayLabel);
            Controls.Add(standUpOptionTextLabel);
            Controls.Add(standUpComboBox);
            Name = "StandUpOptionsForm";
            Text = "StandUpOptionsForm";
            FormClosing += new FormClosingEventHandler(StandUpOptionsForm_FormClosing);
            ((ISupportInitialize)minDelayNumericUpDown).EndInit();
            ((ISupportInitialize)maxDelayNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
    
}
