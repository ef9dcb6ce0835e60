/*
 * Spawns bullets toward the cursor's world position, once per click and again at a fixed rate
 * while the button is held. Start reads the rate and the audio manager. Update converts the cursor
 * through the MovementPlayer camera and counts down the held timer. Shoot launches a bullet and
 * resets that timer. Nothing fires while the object's renderer is off screen.
 */
using UnityEngine;

public class Shooting : MonoBehaviour
{
    public Transform firePoint;
    public GameObject bulletPrefab;
    private bool isVisible = true;
    public float bulletForce = 20f;
    public float heldRPM;
    private float heldShotTime ;
    public Vector2 mousePos;
    public AudioManager sound;
    void Start()
    {
        
        heldRPM = GlobalValues.Instance.heldRPM;
        
        sound = AudioManager.instance;
        // This is the number of seconds between held shots, e.g. 600 RPM gives 0.1 s; an RPM of
        // zero gives infinity, so only clicks fire.
        heldShotTime = 60f / heldRPM;
        
    }
    void Update()
    {
        if (isVisible && Input.GetButtonDown("Fire1"))
        {
            mousePos = gameObject.GetComponent<MovementPlayer>().cam.ScreenToWorldPoint(Input.mousePosition);
            
            Shoot();
        }
        if (isVisible && Input.GetButton("Fire1"))
        {
           

            mousePos = gameObject.GetComponent<MovementPlayer>().cam.ScreenToWorldPoint(Input.mousePosition);
            heldShotTime -= Time.deltaTime;
            if (heldShotTime <= 0)
            {
                Shoot();
                
            }
                

        }
    }
    void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        Rigidbody2D rb2d = bullet.GetComponent<Rigidbody2D>();
        Vector2 direction = mousePos - rb2d.position ;
        direction.Normalize();
        rb2d.AddForce(direction * bulletForce, ForceMode2D.Impulse);
        if (sound != null)
        {
            sound.PlaySound("Shot");
        }
        heldShotTime = 60f / heldRPM;

    }
    private void OnBecameVisible()
    {
        isVisible = true;
    }
    private void OnBecameInvisible()
    {
        isVisible = false;
    }
  
}
