using UnityEngine;

public class EnemyShotFactory : MonoBehaviour
{
    public GameObject shot;
    private int shotCooldown;
    public int initShotCooldown;
    public Vector2 pDirection;
    public float pSpeed;
    public int pDespawnTimer;
    // Start is called before the first frame update
    void Start()
    {
        shotCooldown = initShotCooldown;
    }

    void FixedUpdate()
    {
        // The first shot comes after initShotCooldown steps. A value of 0 or less fires every
        // step.
        shotCooldown--;
        if(shotCooldown <= 0){
            createEnemyShot();
            shotCooldown = initShotCooldown;
        }
    }

    private void createEnemyShot(){
        // The parameters and tag are written onto the shot prefab before Instantiate, so the new
        // shot copies them.
        shot.GetComponent<EnemyShot>().setParameters(pDirection, pSpeed, pDespawnTimer);
        shot.tag = "EnemyShot";
        Instantiate(shot, transform.position, Quaternion.identity);
    }
}
