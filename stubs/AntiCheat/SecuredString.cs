// Stand-in for the anti-cheat SecuredString: a struct holding a string (memory obscuring is not rebuilt).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct SecuredString
    {
        public string Value { get; set; }
    }
}
