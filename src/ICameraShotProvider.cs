/// <summary>
/// A scene object that can offer a camera shot on one priority layer; CameraController blends the
/// active ones by weight.
/// </summary>
public interface ICameraShotProvider
{
    string name { get; }
    CameraPriorityLayer priority { get; }

    bool GetActiveShotWeight(out CameraShot.SnapShot shot, out float weight);
}
