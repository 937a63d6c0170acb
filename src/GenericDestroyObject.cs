/*
 * On enable, destroys the referenced object and, if flagged, this GameObject, then disables
 * itself.
 */
using UnityEngine;

public class GenericDestroyObject : MonoBehaviour
{
	[Multiline]
	public string memo = "This can be a game object or a component on a game object. ";
	public Object objectToDestroy;
	public bool destroyThisGameObject = true;

	void OnEnable()
	{
		if (objectToDestroy != null) {
			// A GameObject reference removes the whole object; any other Object, such as a
			// component, is destroyed alone.
			GameObject obj = objectToDestroy as GameObject;
			if(obj != null) {
				Destroy(obj);
			} else {
				Destroy(objectToDestroy);
			}
		}	
		
		if (destroyThisGameObject == true)
			Destroy(gameObject);
		
		enabled = false;
	}
}
