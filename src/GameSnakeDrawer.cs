using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a list of snakes and a changed flag; drawSnakes has an empty body.
/// </summary>
public class GameSnakeDrawer : MonoBehaviour
{
	private List<GameSnake> snakes;
	private bool isSnakeDataChanged;

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	private void drawSnakes()
	{
		
	}
}
