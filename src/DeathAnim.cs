/*
 * Leaving the attached animator state sets isDead, which EnemyController polls before destroying
 * the enemy.
 */
using UnityEngine;

public class DeathAnim : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("isDead", true);
    }
}
