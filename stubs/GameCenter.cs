// Stands in for the platform sign-in service: a local player is signed in only when userId is set (tests do that).
using System;

public static class GameCenter
{
    public static string userId;

    // Answers on the next frame, as the real sign-in does not answer at once.
    public static void Login(Action ok, Action fail)
    {
        Timer.DelayCallBack(0, _ =>
        {
            if (!string.IsNullOrEmpty(userId))
                ok();
            else
                fail();
        });
    }
}
