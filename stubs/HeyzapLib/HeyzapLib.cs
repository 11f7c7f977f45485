// A plain stand-in for the Heyzap social check-in service, which is not rebuilt: a check-in prints
// its message.
public static class HeyzapLib
{
    public static void checkin(string message)
    {
        UnityEngine.Engine.Output.WriteLine("checkin " + message);
    }
}
