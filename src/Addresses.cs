namespace Tekken_7_trainer
{
    public static class Addresses
    {
        // Resolved by Shell from the game's base pointer; 0 while unresolved.
        public static long ReadLagAddr = 0;
        public static long WriteLagAddr = 0;

        // The source does not give these three: they are free addresses inside the game's module,
        // to be set to the game's own addresses.
        public static long RepeatAction1LeftAddress = 0x143400000;
        public static long RepeatAction1RightAddress = 0x143400010;
        public static long SwitchPositionsAddress = 0x143400020;
    }
}
