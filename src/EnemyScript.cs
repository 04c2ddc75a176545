/*
 * Enemy ship that loses health to laser hits and reports the remaining fraction to the boss health
 * bar. When health reaches zero it plays its dying animation and ends the level. LevelOneScene
 * reads its X range to place spawned particles.
 */
using UnityEngine;

public enum Enemy {
    SmallShip, BigBoss
}
public class EnemyScript : MonoBehaviour
{
    /// <summary>
    /// Starts at maxHealth in Start and drops by 2 for each laser particle that enters the trigger.
    /// </summary>
    private int health;
    public int minY;
    public int minX;
    public int maxX;
    public Enemy enemyType;
    public int maxHealth = 20;
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        health = maxHealth;
        animator = GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject.CompareTag("Laser Beam Particle")){
            TakeDamage();
            Destroy(collision.gameObject);
        }
    }

    private void TakeDamage(){
        health -= 2;
        // With maxHealth 20, the first hit leaves 18, so the bar receives 0.9.
        UIManager.instance.OnDamageGivenChange((float) health/maxHealth);
        if (health == 0){
            animator.SetTrigger("Dying");
            UIManager.instance.OnBossFinished();
            GameManagerScript.instance.EndLevel();
        }
    }

    /// <summary>
    /// Tells the game manager that this ship is going, which brings in the big boss, and then
    /// removes the ship.
    /// </summary>
    private void Explode(){
        GameManagerScript.instance.ShipDying();
        Destroy(this.gameObject);
    }
}
