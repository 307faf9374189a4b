using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SerializePrivateVariables lets Unity serialize the private counts and lists below as well.
/// </summary>
[SerializePrivateVariables]
public class BoardScript : MonoBehaviour {
	public int currentLevel;
	int keysNo;
	int snakesNo;
	int widthNo;
	int heightNo;
	List<Snake> snakeList = new List<Snake>();
	List<Tile> tileList = new List<Tile>();


	// Use this for initialization
	void Start () {


	}//end of start
	
	// Update is called once per frame
	void Update () {
	
	}//end of update

	public bool hasAllKeys()
	{
		return false;
	}//end of hasALlKeys
}//end of class
