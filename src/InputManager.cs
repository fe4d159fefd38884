using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape of the class that the Input System generates from the
/// actions asset: one Player map with Move, Look, Jump and Pause.
/// </summary>
public class InputManager
{
    private readonly InputActionMap m_Player = new InputActionMap("Player");

    public InputManager()
    {
        m_Player.AddAction("Move", InputActionType.Value).AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        m_Player.AddAction("Look", InputActionType.Value, "<Mouse>/delta");
        m_Player.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
        m_Player.AddAction("Pause", InputActionType.Button, "<Keyboard>/escape");
        Player = new PlayerActions(this);
    }

    public void Enable()
    {
        m_Player.Enable();
    }

    public void Disable()
    {
        m_Player.Disable();
    }

    public PlayerActions Player { get; }

    public struct PlayerActions
    {
        private readonly InputManager m_Wrapper;
        public PlayerActions(InputManager wrapper) { m_Wrapper = wrapper; }
        public InputAction Move => m_Wrapper.m_Player.FindAction("Move");
        public InputAction Look => m_Wrapper.m_Player.FindAction("Look");
        public InputAction Jump => m_Wrapper.m_Player.FindAction("Jump");
        public InputAction Pause => m_Wrapper.m_Player.FindAction("Pause");
    }
}
