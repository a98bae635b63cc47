/*
 * Spawns drifting copies of the bullet prefab: four at fixed x positions on start, then one at x
 * 100 every five seconds, each destroyed after 50 seconds.
 */
using UnityEngine;

public class addFonMenu : MonoBehaviour {
	public GameObject bullet;
	public GameObject tohk;
	public GameObject canvas;
	public float bulletSpeed = 0.01f;

	private float timeLeft = 5;
	void SH (GameObject bulletClone) {
		bulletClone.SetActive(true);
	}

	void Fire(int xx) {
		GameObject bulletClone = Instantiate(bullet, transform.position, transform.rotation);

		ParticleSystem ps = bulletClone.GetComponent<ParticleSystem>();

		int scale=Random.Range(3,4);
		bulletClone.transform.position=new Vector3(100,Random.Range(17,30),Random.Range(49,51));
		// Passing 999 keeps the default x of 100.
		if (xx!=999) {
			bulletClone.transform.position=new Vector3(xx,Random.Range(17,30),Random.Range(49,51));
		}

		Rigidbody2D rb = bulletClone.GetComponent<Rigidbody2D>();
		// The integer Random.Range returns -3 to 1, so the x velocity is between -7 and -3.
		rb.velocity = new Vector2(-6-Random.Range(-3,2), 0);
		Destroy(bulletClone,50);
	}

	void Start() {
		Fire(-20);
		Fire(10);
		Fire(45);
		Fire(68);


	}

	void Update() {
		timeLeft -= Time.deltaTime;
		if (timeLeft<0) {
			Fire(999);
			timeLeft=5;
		}
	}
}
