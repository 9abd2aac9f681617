/*
 * Uses the base Joystick unchanged; Movment destroys it outside mobile mode.
 */
using UnityEngine;

public class FixedJoystick : Joystick {
    
}
