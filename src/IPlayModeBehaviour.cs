/// <summary>
/// A component that ModalBehaviourManager drives in play mode: every listed behaviour is
/// initialised, then every one is linked, and each frame they update in list order.
/// </summary>
public interface IPlayModeBehaviour
{
    void PlayMode_Initialise();
    void PlayMode_Link();
    void PlayMode_Update();
}
