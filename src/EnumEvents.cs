/// <summary>
/// Global event ids dispatched through GlobalEvent.
/// </summary>
public class EnumEvents
{
    public enum Shop
    {
        RefShop
    }
    public enum AD
    {
        ADComplete
    }
    public enum Login
    {
        Logining
    }
}
