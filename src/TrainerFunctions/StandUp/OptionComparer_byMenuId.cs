/*
 * Orders trainer options by MenuId ascending, treating equal ids as equal.
 */
using System.Collections.Generic;

namespace Tekken_7_trainer.TrainerFunctions.StandUp
{
    public class OptionComparer_byMenuId : IComparer<TrainerOption>
    {
        public int Compare(TrainerOption left, TrainerOption right)
        {
            // Comparing instead of subtracting the ids cannot overflow for extreme values.
            if (left.MenuId < right.MenuId)
                return -1;
            else if (left.MenuId > right.MenuId)
                return 1;
            else
                return 0;
        }
    }
}
