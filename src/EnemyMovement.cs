/*
 * Moves the enemy straight toward the object named "Player" at moveSpeed. It recomputes the unit
 * direction every frame and applies it in the physics step.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float moveSpeed = 1f;
    public Rigidbody2D enemy;
    public GameObject deathAnimation;

    private Vector2 moveDirection;

    // Update is called once per frame
    void Update()
    {
        moveDirection = (GameObject.Find("Player").transform.position - enemy.transform.position);
        moveDirection.Normalize();
    }

    void FixedUpdate()
    {
        enemy.MovePosition(enemy.position + moveDirection * moveSpeed * Time.fixedDeltaTime);
    }
}
