/*
 * Animation-event target that finds the parent Player and forces its state machine back to Normal.
 */
using UnityEngine;

public class AnimatorEvents : MonoBehaviour
{
    public void PlayerBackToNormalState()
    {
        Player player = GetComponentInParent<Player>();
        
        if (player != null)
        {
            player.fsm.ChangeState(Player.States.Normal, MonsterLove.StateMachine.StateTransition.Overwrite);
        }
    }
}
