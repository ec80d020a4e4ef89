/*
 * Once its action starts, the block shakes the main camera and shows its explosion particle. It
 * hides its own renderer and collider at once, then deactivates its whole object two seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class SideWallExplodingElement : DefaultAction {

	public GameObject m_explosionParticle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	override public void InitAction() {
		CreateExplosion();
	}

	private void CreateExplosion() {
		Camera.main.GetComponent<ObjectShake>().Shake(0.1f);
		m_explosionParticle.SetActive(true);
		DisableBlock();
		StartCoroutine(DestroyBlockAfterDelay());
	}

	private void DisableBlock() {
		if(gameObject.renderer) {
			gameObject.renderer.enabled = false;
		}
		if(gameObject.collider) {
			gameObject.collider.enabled = false;
		}
    }

	private void DestroyBlock() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// This coroutine runs on this component, so the object must stay active until the wait ends.
	/// </summary>
	private IEnumerator DestroyBlockAfterDelay() {
        yield return new WaitForSeconds(2.0f);

        DestroyBlock();
    }
}
