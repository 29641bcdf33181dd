using UnityEngine;

/// <summary>
/// Sits on the main camera: whether the game goes on, and the timer of the seconds played.
/// </summary>
public class GameManager : MonoBehaviour
{
	public bool isRunning = true;
	public Timer timer = new Timer();

	void Update()
	{
		timer.Advance(Time.deltaTime);
	}
}

/// <summary>
/// Counts the seconds played while it is not stopped.
/// </summary>
public class Timer
{
	public float seconds;
	bool stopped;

	public void Stop()
	{
		stopped = true;
	}
	public void Resume()
	{
		stopped = false;
	}
	public void Advance(float deltaTime)
	{
		if(!stopped)
		{
			seconds += deltaTime;
		}
	}
}
