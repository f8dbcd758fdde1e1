/// <summary>
/// Five states for a machine button; None, listed first, is the enum's default value.
/// </summary>
public enum MachineButtonState
{
    None,
    Off,
    On,
    Blink,
    Strobo
}
