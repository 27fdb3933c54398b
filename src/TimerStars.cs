using UnityEngine;

/// <summary>
/// Elapsed time of the level in seconds, counted while Playing.
/// </summary>
public class TimerStars : MonoBehaviour
{
	public float time;

	private void Update()
	{
		if (GameplayManager.Instance.gameState == GameState.Playing)
			time += Time.deltaTime;
	}

	public void AddTime(float seconds)
	{
		time += seconds;
	}
}
