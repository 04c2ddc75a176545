/*
 * Projectile that turns to face the object tagged "Target Point" and flies in a straight line to
 * that point's spawn-time position. It destroys itself when it touches an enemy; EnemyScript
 * counts the hit and also destroys it.
 */
using UnityEngine;

public class LaserBeamParticle : MonoBehaviour
{
    public int maxSpeed;
    private Vector3 targetPosition;
    // Start is called before the first frame update
    void Start()
    {
        GameObject targetPoint = GameObject.FindGameObjectWithTag("Target Point");
        targetPosition= targetPoint.transform.position;
        // Gives -1 when the target lies to the right and +1 when it lies to the left. This sets
        // the sign of the Z rotation.
        float direction = - (targetPosition.x - transform.position.x) / Mathf.Abs(targetPosition.x - transform.position.x);
        float distance = (targetPosition - transform.position).magnitude;
        // Measures the angle between straight up and the line to the target as acos(|dy| /
        // distance). For example, with the target 4 units right and 3 up, acos(3 / 5) ≈ 53.13°,
        // and with direction -1 the projectile turns about 53° clockwise.
        float rotation = Mathf.Acos(new Vector2(0, targetPosition.y - transform.position.y).magnitude / distance) * Mathf.Rad2Deg * direction;
        transform.Rotate(0, 0, rotation, Space.Self);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves maxSpeed units per second toward the point stored in Start, so it ignores any
        // later movement of the target.
        transform.position = Vector2.MoveTowards(transform.position, targetPosition, Time.deltaTime * maxSpeed);
    }

    void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject.CompareTag("Enemy")){
            Destroy(this.gameObject);
        }
    }
}
