/*
 * Singleton that counts hits, raised by UnitEntity.TakeDamage, and keeps each toast's text in a
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIToastController : SolvaraMonoSingleton<UIToastController>
{
	public int HitCount;
	public List<string> Toasts = new List<string>();

	public void CreateTextToast(Vector3 worldPos, string text, Color color1, Color color2, float scale)
	{
		Toasts.Add(text);
	}
}
