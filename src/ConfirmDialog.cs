using UnityEngine;

/// <summary>
/// The exit dialog: Show opens its panel over the darkened overlay; Confirm leaves the
/// application, Cancel closes the dialog.
/// </summary>
public class ConfirmDialog : MonoBehaviour
{
	public GameObject panel;

	public void Show()
	{
		BlackArea.Show();
		panel.SetActive(true);
	}
	public void Confirm()
	{
		Application.Quit();
	}
	public void Cancel()
	{
		BlackArea.Hide();
		panel.SetActive(false);
	}
}
