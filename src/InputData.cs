/*
 * Holds private fields for one input, joystick number, active flag and axis.
 */
using UnityEngine;

public class InputData  
{

    private InputManager.inputs input=InputManager.inputs.A;
    private int Joy;
    private bool active;
    private float axis;

}
