/*
 * A base for options carrying display text, a menu id and a memory value, where derived
 * constructors set MemoryValue.
 */
namespace Tekken_7_trainer

{
    public abstract class TrainerOption
    {
        public int MenuId { get; protected set; }
        /// <summary>
        /// Stays 0 unless a derived constructor sets it.
        /// </summary>
        public int MemoryValue { get; protected set; }
        public string Text { get; protected set; }

        public TrainerOption(int menuId, string text)
        {
            MenuId = menuId;
            Text = text;
        }
    }
}
