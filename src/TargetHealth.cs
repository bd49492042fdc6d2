/*
 * Tracks one target's health, lowered by its own speed on hard collisions, and a count shared by
 * all targets that completes the level when it reaches totalTarget.
 */
using UnityEngine;
using UnityEngine.UI;
public class TargetHealth : MonoBehaviour
{

    GameObject GMP_GO;
    public int totalTarget;
    /// <summary>
    /// Starts at 1 and rises once per destroyed target, so with totalTarget 3 the level completes
    /// after two deaths.
    /// </summary>
    public static int currentCounter=1;
    public float enemyHealth = 100;
    public Image healthBar;
    Rigidbody rb;
    bool isDead;
    // Start is called before the first frame update
    void Start()
    {
        GMP_GO = FindObjectOfType<GameplayManager>().gameObject;
        rb = gameObject.GetComponent<Rigidbody>();
        enemyHealth = 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentCounter == totalTarget)
        {
            Debug.Log("Velocity" + rb.velocity.magnitude);
            GMP_GO.GetComponent<GameplayManager>().OtherClassCalling();
        }
        healthBar.fillAmount = enemyHealth / 100;
    }
    private void OnCollisionEnter(Collision other)
    {
        
        if(rb.velocity.magnitude > 5)
        {
            // Hits above speed 5 cost the speed as damage: at speed 8, health drops from 100 to 92
            // and the bar fills to 0.92.
            enemyHealth -= rb.velocity.magnitude;
            if(enemyHealth<= 0 && !isDead)
            {
                currentCounter++;
                isDead = true;
            }
        }
        
    }
}
