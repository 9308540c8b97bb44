/*
 * Holds references to one mail row's icon, overlay, quantity, title, description, expiry text and
 * receive button, plus its MailData.
 */
using TMPro;
using UnityEngine;

public class MailListScrollItem : SolvaraMonoBehaviour
{
	#region Field declarations
	public MailData AttachedMail { get; set; }
	public tk2dSprite Icon;
	public tk2dSprite IconOverlay;
	public TextMeshPro QtyTextMesh;
	public TextMeshPro MailTitle;
	public TextMeshPro MailDescription;
	public tk2dUIItem ReceiveMailBtn;
	public TextMeshPro ExpiryTextMesh;
	#endregion
}
