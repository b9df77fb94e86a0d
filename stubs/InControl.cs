// Stand-in for the InControl input library: the active device's left stick and action buttons,
// set by the host.
namespace InControl
{
    public class InputControl
    {
        public bool WasPressed;
    }

    public class TwoAxisInputControl
    {
        public float X, Y;
        public bool IsPressed => X != 0 || Y != 0;
    }

    public class InputDevice
    {
        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
        public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl(), Action3 = new InputControl();
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice = new InputDevice();
    }
}
