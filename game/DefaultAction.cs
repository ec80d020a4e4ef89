using UnityEngine;

//default action
public class DefaultAction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Hooks subclasses override to start and stop their effect; the base versions do nothing.
	/// </summary>
	public virtual void InitAction()
	{
	}

	public virtual void FinishAction()
	{
	}
}
