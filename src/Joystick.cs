/// <summary>
/// Which stick axes are read, and how the stick is placed.
/// </summary>
public enum AxisOptions { Both, Horizontal, Vertical }
public enum JoystickType { Fixed, Floating, Dynamic }
