/*
 * Switches an enemy between attacking and patrolling each frame by comparing its distance to the
 * player with activateDistance. Attacking starts switched off, and player must be assigned
 * elsewhere.
 */
using UnityEngine;

public class EnemyHandle : MonoBehaviour
{
    public float activateDistance;
    public Transform enemyModel;
    public Transform player;
    public PatrolBehavior1 patrolBehavior;
    public AAttack aattack;

    private void Awake()
    {
        enemyModel = this.gameObject.transform;
        patrolBehavior = GetComponent<PatrolBehavior1>();
        aattack = GetComponent<AAttack>();

        aattack.enabled = false;

    }

    // Update is called once per frame
    private void Update()
    {
        if (Vector3.Distance(enemyModel.position, player.position) < activateDistance)
        {
            aattack.enabled = true;
            patrolBehavior.enabled = false;
        }

        // At exactly activateDistance neither branch runs, so the previous state is kept.
        if (Vector3.Distance(enemyModel.position, player.position) > activateDistance)
        {
            aattack.enabled = false;
            patrolBehavior.enabled = true;
        }
    }
}
