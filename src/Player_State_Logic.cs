/*
 * Holds static state shared across scripts: login flag, AI level, local player id, positions and
 * per-player control values. CharactorBehaviourB reads move as 1 right, -1 left, 0 stop, and jump
 * 1 as a jump.
 */
using UnityEngine;

public class Player_State_Logic : MonoBehaviour {
    public static bool islogin = false;
    public static int Ai_level = 1;
    public static int self_player_id = 1;
    public static int room_continue = 0;

    public static Vector3 player1_postion;
    public static Vector3 player2_postion;
    public static Vector3 player1_fire_start_postion;
    public static Vector3 player2_fire_start_postion;

    public static int control_player1_jump = 0;
    public static int control_player2_jump = 0;



    public static int control_player1_fire = 0;
    public static int control_player2_fire = 0;
    public static int control_player1_fire_power = 0;
    public static int control_player1_fire_angle = 0;
    public static int control_player2_fire_power = 0;
    public static int control_player2_fire_angle = 0;

    public static int control_player1_move = 0;
    public static int control_player2_move = 0;



    /// <summary>
    /// Resets only jump, move and fire to 0; fire power, fire angle and positions keep their
    /// values.
    /// </summary>
    public static void init()
    {
        control_player1_jump = 0;
        control_player2_jump = 0;

        control_player1_move  = 0;
        control_player2_move = 0;

        control_player1_fire = 0;
        control_player2_fire = 0;


    }
}
