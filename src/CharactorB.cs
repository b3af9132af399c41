/// <summary>
/// Player two: the arrow keys or the control_player2 values in Player_State_Logic.
/// </summary>
public class CharactorB : CharactorBehaviourB
{
    void Update()
    {
        getInput();
        move();
    }
}
