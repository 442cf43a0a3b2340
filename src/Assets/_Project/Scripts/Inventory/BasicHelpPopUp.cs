using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds icon and text references for a help pop-up and has no logic.
/// </summary>
public class BasicHelpPopUp : MonoBehaviour
{
    public SpriteRenderer IconRenderer;
    public Text Description;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
