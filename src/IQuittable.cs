/// <summary>
/// A component that quits when the user presses the quit button.
/// </summary>
public interface IQuittable
{
    void OnQuit();
}
