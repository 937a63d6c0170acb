/*
 * Holds Backstab settings and registers manaCost and its icon with PartyManager at Start; Update
 * does nothing.
 */
using UnityEngine;

public class Backstab : MonoBehaviour {
	
	public float damage;
	
	public float duration = 10f;
	
	public string soundEffect;
	
	public int manaCost = 50;
	
	public Sprite abilitySpriteIcon;
	
	void Start () 
	{
		PartyManager.Instance.SetCurrentPowerCost(0, manaCost, abilitySpriteIcon, null, null, true);		
	}
	
	void Update () 
	{
		
	}
}
