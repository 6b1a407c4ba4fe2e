/*
 * Defines one player's input actions as an InControl PlayerActionSet. The constructor creates ten
 * named actions (punch, kick, jump, fury, pick-up, enter and the four directions), so each field
 * refers to a live action once an instance exists.
 */
using UnityEngine;
using InControl;

public class BeatemUpActionSet : PlayerActionSet
{
    public PlayerAction PA_Punch;
    public PlayerAction PA_Kick;
    public PlayerAction PA_Jump;
    public PlayerAction PA_Fury;
    public PlayerAction PA_PickUp;
    public PlayerAction PA_Enter;
    public PlayerAction PA_Left;
    public PlayerAction PA_Right;
    public PlayerAction PA_Up;
    public PlayerAction PA_Down;

    public string Name;

    public BeatemUpActionSet()
    {
        PA_Punch = CreatePlayerAction("Punch");
        PA_Kick = CreatePlayerAction("Kick");
        PA_Jump = CreatePlayerAction("Jump");
        PA_Fury = CreatePlayerAction("Fury");
        PA_PickUp = CreatePlayerAction("PickUp");
        PA_Enter = CreatePlayerAction("Enter");
        PA_Left = CreatePlayerAction("Left");
        PA_Right = CreatePlayerAction("Right");
        PA_Up = CreatePlayerAction("Up");
        PA_Down = CreatePlayerAction("Down");
        
        // Name starts as an empty string rather than null.
        Name = string.Empty;
    }
}
