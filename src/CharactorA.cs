using UnityEngine;

/// <summary>
/// Player one: the A, D and W keys or the control_player1 values in Player_State_Logic.
/// </summary>
public class CharactorA : CharactorBehaviourB
{
    void Update()
    {
        getInput(KeyCode.W, KeyCode.A, KeyCode.D, Player_State_Logic.control_player1_jump, Player_State_Logic.control_player1_move);
        move();
    }
}
