/*
 * Runs a bomb-dropping ability paid for with mana. Pressing "Power" with at least manaCost mana, a
 * living current character and enough distance from the plunger starts it. Each second it then
 * charges manaCostPerSecond and spawns a prefab from ballTypes, until mana runs short. Start and
 * cost upgrades report manaCost and the icon to PartyManager. The IAbilityStats getters return -1
 * for stats this ability does not track.
 */
using UnityEngine;


public class AlchemicalBombs : MonoBehaviour, IAbilityStats
{
	private bool activated = false;
	
	/// <summary>
	/// Seconds left until the next drop and charge while activated.
	/// </summary>
	private float delay;
	
	public int manaCost = 1000;
	
	public int manaCostPerSecond = 200;
	
	public Object[] ballTypes;
	
	public string bombLitSoundEffect;

	public string voiceOver;
	
	public Sprite abilitySpriteIcon;
	
	public int bombType
	{
		get
		{
			return _bombType;
		}
	}
	
	private int _bombType;
	
	void Start()
	{
		PartyManager.Instance.SetCurrentPowerCost(0, manaCost, abilitySpriteIcon, null, null, true);
	}
		
	public void SetBombType(int value)
	{
		this._bombType = value;	
	}

	public void OnUpgradeAbilityCostDecrease(float amount)
	{
		manaCost -= Mathf.RoundToInt(amount);
		// Floors the cost at zero: 1000 minus 1200.4 rounds to 1200, giving -200, which becomes 0.
		manaCost = Mathf.Max(0, manaCost);
		PartyManager.Instance.SetCurrentPowerCost(0, manaCost, abilitySpriteIcon, null, null, true);
	}
	
	public void OnUpgradeAbilityCostPerSecondDecrease(float amount)
	{
		manaCostPerSecond -= Mathf.RoundToInt(amount);
		manaCostPerSecond = Mathf.Max(0, manaCostPerSecond);
	}
	
	public void OnUpgradeDropType(int amount)
	{
		this._bombType += amount;	
		// An out-of-range type is only logged; SpawnObject clamps the index when it drops a bomb.
		if(_bombType < 0 || _bombType >= ballTypes.Length)
		{
			Debug.LogError("Alchemist Bomb has an invalid bomb upgrade");
		}
	}
	
	void SpawnObject()
	{
		// With three ballTypes and _bombType 5, the clamp gives index 2.
		int type = Mathf.Clamp(_bombType, 0, ballTypes.Length-1);
		// Spawns one unit behind the ball, opposite its direction of motion.
		Instantiate(ballTypes[type], gameObject.transform.position - gameObject.rigidbody.velocity.normalized, Quaternion.identity);
		AudioController.Play(bombLitSoundEffect);
	}
	
	void Update()
	{
		if(activated)
		{
			if(delay > 0f)
			{
				delay -= Time.deltaTime;	
			}
			else if(StatManager.Instance.Mana >= manaCostPerSecond)
			{
				// Restarts the one-second interval after each paid drop.
				delay = 1f;
				StatManager.Instance.Mana -= this.manaCostPerSecond;
				SpawnObject();
			}
			else
			{
				// Ends the ability once mana cannot cover a drop; it then needs another "Power"
				// press to restart.
				activated = false;	
			}			
		}
		else
		{
			if(InputWrapper.Instance.GetButtonDown("Power") &&  StatManager.Instance.Mana >= manaCost && PartyManager.Instance.IsCurrentCharacterAlive())
			{
				Vector3 launchPosition = LevelManager.Instance.multiBallLaunchPlunger.GetComponent<Plunger>().LaunchPosition;
				
				// Activation is refused within 3 units of the multi-ball plunger's launch
				// position.
				bool tooClose = (launchPosition - gameObject.transform.position).magnitude <= 3.0f;
				
				if (tooClose == false)
				{
					activated = true;		
					delay = 1f;
					StatManager.Instance.Mana -= this.manaCostPerSecond;
					SpawnObject();
					AudioController.Play(voiceOver);
				}
			}
		}
	}
	

	public int GetAbilityManaCost()
	{
		return manaCost;
	}

	public int GetAbilityDuration()
	{
		return -1;
	}

	public int GetAbilityCostPerHit()
	{
		return -1;
	}

	public int GetAbilityDamageDuration()
	{
		return -1;
	}

	public int GetAbilityDamagePerSecond()
	{
		return -1;
	}

	public int GetAbilityCostPerSecond()
	{
		return manaCostPerSecond;
	}

	public int GetAbilityDamagePerHit()
	{
		return -1;
	}
}
