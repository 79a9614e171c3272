namespace Tekken_7_trainer
{
    /// <summary>
    /// Weighted choice of the action to repeat. Ids start at 1; Weights[i] belongs to id i + 1.
    /// </summary>
    public static class RepeatAction
    {
        // An even chance for each action to start.
        public static int[] Weights = { 1, 1, 1, 1, 1 };

        public static int GetCumulativeTotal()
        {
            int total = 0;
            foreach (int weight in Weights)
                total += weight;
            return total;
        }

        /// <summary>
        /// The id of the action whose run of the cumulative weights holds number, or 0 where none
        /// does.
        /// </summary>
        public static int getRepeatActionID(int number)
        {
            int runEnd = 0;
            for (int i = 0; i < Weights.Length; i++)
            {
                runEnd += Weights[i];
                if (number >= 0 && number < runEnd)
                    return i + 1;
            }
            return 0;
        }
    }
}
