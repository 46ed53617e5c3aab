using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OutComeScreen : MonoBehaviour {

	bool bShowAnim = false;

	public Animator animDescription;

	// Use this for initialization
	void Awake () {
		// The Animator runs only while this screen is enabled, and is switched by OnEnable and
		// OnDisable.
		animDescription.enabled = false;
	}
	
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

	void OnEnable()
	{
		bShowAnim = true;
		animDescription.enabled = bShowAnim;

	}

	private void OnDisable()
	{
		bShowAnim = false;
		animDescription.enabled = bShowAnim;

	}
}
