/*
 * Static wrapper over Unity's Input that builds input names of the form Joy{n}_{input}, so
 * joystick 2's A button becomes "Joy2_A"; those names must exist in the project's input settings.
 * GetButtons scans joysticks 1 through MAXINPUT and returns the ids that pressed a button this
 * frame. PollButtons logs every such press and any nonzero left-stick reading.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager
{
    public enum inputs
    {
        LA_X,LA_Y, A, B, X, Y,Start,Select
    }

    public const int MAXINPUT = 5;
    public const string JoyName = "Joy";
    /// <summary>
    /// Lists only the six buttons; the stick axes LA_X and LA_Y are read through GetAxis instead.
    /// </summary>
    public static inputs[] Buttons = new inputs[] { inputs.A, inputs.B, inputs.X, inputs.Y, inputs.Select, inputs.Start };

    //if the player joystick input is being pressed
    public static bool GetButtonDown(int joy,inputs val)
    {
        return Input.GetButtonDown(GetInputString(joy, val));

    }


    public static bool GetButtonUp(int joy, inputs val)
    {
        return Input.GetButtonUp(GetInputString(joy, val));
    }

    public static List<int> GetButtons(inputs val)
    {
        // Ids run from 1 to MAXINPUT inclusive, so with MAXINPUT at 5 exactly five joysticks are
        // checked; the list is empty when none pressed.
        List<int> joyDown = new List<int>();
        //start at 1 because we are dealing with ID's
        for (int i = 1; i <= MAXINPUT; i++)
        {
            if(Input.GetButtonDown(GetInputString(i,val)))
            {
                joyDown.Add(i);
            }
        }

        return joyDown;
    }

    public static float GetAxis(int joy,inputs val)
    {
        return Input.GetAxis(GetInputString(joy, val));
    }

    public static void PollButtons()
    {

        foreach (inputs input in Buttons)
        {
            
            foreach(int joyId in GetButtons(input))
            {
                Debug.Log(string.Format("Player {0} {1} Button", joyId.ToString(), input.ToString()));
            }
        }
        
        for(int i = 1; i <= MAXINPUT;i++)
        {
            
            
            float _x = GetAxis(i, inputs.LA_X);
            float _y = GetAxis(i, inputs.LA_Y);
            if(_x != 0 || _y != 0)
            {
                Debug.Log(string.Format("PLayer {0} x:{1} y:{2}",i,_x,_y));
            }
        }


    }



    //Construct the string to poll from the InputManager
    private static string GetInputString(int joy,inputs val)
    {
        return string.Format("{0}{1}_{2}",JoyName, joy.ToString(), val.ToString());
    }






}
