using UnityEngine;

/// <summary>
/// Holds no behaviour; its fields are never assigned here.
/// </summary>
public class MapOverViewScript : MonoBehaviour
{
	Transform boardHolder;
	Vector2 viewSize;
	int currentLevel;


	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


}
