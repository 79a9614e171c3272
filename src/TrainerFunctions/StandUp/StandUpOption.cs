/*
 * The Option values are the numbers written to game memory, and StandUpOption pairs each with a
 * menu id and display text.
 */
using System;

namespace Tekken_7_trainer.TrainerFunctions.StandUp
{
    public enum Option
    {
        /// <summary>
        /// Declaration order differs from value order; sorting uses the values.
        /// </summary>
        WakeUp = 04,
        StandUp = 00,
        FrontRoll = 03,
        SideRollLeft = 02,
        SideRollRight = 01,
        WakeUpMidKick = 05,
        WakeUpLowKick = 06,
        RecoveryKick = 07,
        SpringAttack = 08,
        Random = 09,
        NotSet = 10,
    }

    public class StandUpOption : TrainerOption
    {
        public StandUpOption(int menuId, Option option, string text) : base(menuId, text)
        {
            // The enum value becomes the number the worker writes to memory.
            MemoryValue = (int)option;
        }
    }
}
