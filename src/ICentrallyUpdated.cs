/// <summary>
/// Updated by CentralUpdateManager instead of its own Update message.
/// </summary>
public interface ICentrallyUpdated
{
    void DoCentralUpdate();
}
