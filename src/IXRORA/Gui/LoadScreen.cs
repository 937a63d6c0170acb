using UnityEngine;
using UnityEngine.UI;

using IXRORA.Utilities;

namespace IXRORA.Gui
{
	/// <summary>
	/// Load screen.
	/// </summary>
	public class LoadScreen : MonoBehaviour {
		
		/// <summary>
		/// The renderers.
		/// </summary>
		private Renderer[] renderers;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			// Survives scene loads so the overlay can cover the change.
			DontDestroyOnLoad(gameObject);
			
			// Collected once. Renderers added to children later are not toggled.
			renderers = gameObject.GetComponentsInChildren<Renderer>();
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start() {
			showOrHide(false);
		}
		
		/// <summary>
		/// Ons the enable.
		/// </summary>
		private void OnEnable() {			
			// Paired with the removal in OnDisable, so a disabled overlay never receives events.
			Events.instance.AddListener<ShowLoadScreen> (OnShowLoadScreen);
			Events.instance.AddListener<HideLoadScreen> (OnHideLoadScreen);
		}
		
		/// <summary>
		/// Ons the disable.
		/// </summary>
		private void OnDisable() {
			Events.instance.RemoveListener<ShowLoadScreen> (OnShowLoadScreen);
			Events.instance.RemoveListener<HideLoadScreen> (OnHideLoadScreen);
		}

		/// <summary>
		/// Raises the level was loaded event.
		/// </summary>
		/// <param name="sceneIndex">Scene index.</param>
		private void OnLevelWasLoaded(int sceneIndex) {
			// Always hides the overlay after a new scene loads, even if no hide event was raised.
			showOrHide(false);
		}

		/// <summary>
		/// Shows the or hide.
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		private void showOrHide(bool enable) {
			// Only the renderers are switched. The object stays active, so its listeners keep
			// working.
			for (int i = 0; i<renderers.Length; i++) {
				renderers[i].enabled = enable;
			}
			
			if (enable) {
				Events.instance.Raise (new LoadScreenActivated());
			} else {
				Events.instance.Raise (new LoadScreenDeactivated());
			}
		}
		
		/// <summary>
		/// Raises the show load screen event.
		/// </summary>
		/// <param name="e">E.</param>
		private void OnShowLoadScreen(ShowLoadScreen e) {
			showOrHide (true);
		}
		
		/// <summary>
		/// Raises the hide load screen event.
		/// </summary>
		/// <param name="e">E.</param>
		private void OnHideLoadScreen(HideLoadScreen e) {
			showOrHide (false);
		}
	}
}
