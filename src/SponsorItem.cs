using UnityEngine;

/// <summary>
/// One sponsor row in the sponsor menu; clicking the row selects it in the SponsorMenu above it.
/// </summary>
[System.Serializable]
public class SponsorItem : MonoBehaviour
{
	public GameObject background;
	public UITexture sponsorTex;
	public UILabel sponsorName;
	public UISlider interest;
	public UILabel pay;
	public UILabel contractLength;
	public UILabel difficulity;
	public int pointsPos;
	public int wins;
	public float avgFinish;
	public int body;
	public int paint;
	public Color rimColor;

	public virtual void OnClick()
	{
		var menu = (SponsorMenu)GameObject.Find("MenuController").GetComponent(typeof(SponsorMenu));
		menu.SelectedSponsor = this;
	}
}
