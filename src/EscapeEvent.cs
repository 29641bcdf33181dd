/*
 * Reacts to the Escape key or a button click by showing the ExitConfirmDialog or loading sceneName
 * asynchronously, and does nothing when neither is set.
 */
using UnityEngine;
using System.Collections;

[DisallowMultipleComponent]
public class EscapeEvent : MonoBehaviour {

	public string sceneName;
	public bool leaveTheApplication;

	AsyncOperation async;// async operation

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
			OnClick ();
		}
	}

	public void OnClick()
	{
		// Checked first, so when this flag is set, any scene name is ignored.
		if(leaveTheApplication)
		{
			GameObject.Find ("ExitConfirmDialog").GetComponent<ConfirmDialog> ().Show ();
		}
		else if (!string.IsNullOrEmpty (sceneName))
		{
			StartCoroutine ("LoadSceneAsync");
		}
	}

	IEnumerator LoadSceneAsync()
	{
		if (!string.IsNullOrEmpty (sceneName))
		{ 
			async = Application.LoadLevelAsync(sceneName);// start loading level

			// Yields one frame per check until loading finishes.
			while(!async.isDone)
			{
				//wait until asyn done
				yield return 0;
			}
		}
	}
}
