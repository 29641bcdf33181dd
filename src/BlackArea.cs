/*
 * Stores the Animator of the first instance to wake in a static field, so static Show and Hide can
 * toggle its Running flag; both do nothing before then.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class BlackArea : MonoBehaviour
{
	private static Animator blackAreaAnimator;

	void Awake()
	{
		#region Singleton
        if (blackAreaAnimator == null)
        {
            blackAreaAnimator = GetComponent<Animator>();
        }
		#endregion
	}

	void OnEnable()
	{
		// Each enable starts the overlay hidden.
		Hide();
	}

	public static void Show()
	{
		if (blackAreaAnimator == null)
			return;

		blackAreaAnimator.SetBool ("Running", true);
	}

	public static void Hide()
	{
		if(blackAreaAnimator != null)
        {
			blackAreaAnimator.SetBool("Running", false);
        }
	}
}
