/// <summary>
/// A component that PauseManager tells when the game pauses and resumes.
/// </summary>
public interface IPausable
{
    void OnPause();
    void OnUnPause();
}
