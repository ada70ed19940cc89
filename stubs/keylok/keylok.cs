// Stand-in for the KEYLOK hardware licence key library (a licence device).
// There is no dongle here: IsPresent() always answers false, so the licence check refuses.
namespace keylokCSharpDemo
{
    public static class keylok
    {
        public static bool IsPresent() { return false; }
        public static void AuthorizeRead() { }
        public static ushort ReadSerialNo() { return 0; }
        public static ushort ReadRegister(int register) { return 0; }
        public static string GetExpDate() { return ""; }
    }
}
