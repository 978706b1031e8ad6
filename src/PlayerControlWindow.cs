/// <summary>
/// The on-screen controls during a stage; the game only opens and closes it.
/// </summary>
public class PlayerControlWindow : UIWindowBase
{
}
