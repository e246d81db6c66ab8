/// <summary>
/// The world-war chat.
/// </summary>
public class Wow3ChatPanel : BaseMonoBehaviour
{
}
