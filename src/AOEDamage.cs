/*
 * Spends mana on a timed damage aura. When the Power button is pressed with enough mana and a
 * living current character, Update turns on the trigger collider and effect and hands both to the
 * party manager with the duration. While the trigger is on, each enemy entering it draws a
 * randomly chosen projectile fired from the aura's centre toward it.
 */
using UnityEngine;

public class AOEDamage : MonoBehaviour
{
	public string initialSoundEffect;
	public string damageSoundEffect;
	public GameObject AOEDamageEffect;
    public float duration = 10;
    public int manaCost = 50;
	public GameObject[] projectiles;
	public float projectileSpeed = 5.0f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		if(InputWrapper.Instance.GetButtonDown("Power") && StatManager.Instance.Mana >= manaCost && PartyManager.Instance.IsCurrentCharacterAlive()) //check if someone is alive
        {
			Vector3 plungerPosition = LevelManager.Instance.multiBallLaunchPlunger.GetComponent<Plunger>().LaunchPosition;
			// The aura only starts more than 3 units from the plunger's launch position; a press
			// closer than that does nothing and costs no mana.
			if((plungerPosition - gameObject.transform.position).magnitude > 3.0f)
			{
				StatManager.Instance.Mana -= manaCost;
	            collider.enabled = true;
	            PartyManager.Instance.ReadyRemoveDamageAura(gameObject, AOEDamageEffect, duration);
				AudioController.Play(initialSoundEffect);
				AOEDamageEffect.SetActive(true);
			}
        }
    }

	void OnTriggerEnter (Collider collision) 
	{		
        if (collision.gameObject.tag == "Enemy")
		{
			GameObject projectile = SpawnProjectile();
			Vector3 projectileDirection = collision.gameObject.transform.position - gameObject.transform.position;
			projectileDirection = projectileDirection.normalized;
			// y is zeroed after normalising, so a target above or below flies slower than
			// projectileSpeed; e.g. direction (0.6, 0.8, 0) becomes (0.6, 0, 0).
			projectileDirection.y = 0;
			projectile.gameObject.rigidbody.velocity = projectileSpeed * projectileDirection;
			AudioController.Play(damageSoundEffect);
		}
	}

	private GameObject SpawnProjectile()
	{
		int projectileIndex = Random.Range(0, projectiles.Length);
		GameObject projectile = SpawnManager.Spawn(projectiles[projectileIndex], transform.position, Quaternion.identity);
		return projectile;
	}
}
