using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows text toasts over the field and keeps the combo counter of the current turn.
/// </summary>
public class UIToastController : SolvaraMonoSingleton<UIToastController>
{
	public int HitCount;
	public List<string> Toasts = new List<string>();

	public void CreateTextToast(Vector3 worldPos, string text, Color color1, Color color2, float scale)
	{
		Toasts.Add(text);
	}
}
