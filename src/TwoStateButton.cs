/*
 * Swaps a button's Image sprite between icons[0] for normal and icons[1] for selected; when isHide
 * is false, it also hides the object when normal and shows it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TwoStateButton : MonoBehaviour {
	public string buttonName;
	public Sprite[] icons;
	public bool isHide = true;
	[ContextMenu("ChangeToNormal")]
	public void ChangeToNormal () {
		if(!isHide)
			gameObject.SetActive(false);
		GetComponent<Image>().sprite = icons[0];
	}
	
	[ContextMenu("ChangeToSelect")]
	public void ChangeToSelect () {
		if(!isHide)
			gameObject.SetActive(true);
		GetComponent<Image>().sprite = icons[1];
	}

	public void ChangeTo(int id)
	{
		GetComponent<Image>().sprite = icons[id];
		if(!isHide)
		{
			if(id == 0)
				gameObject.SetActive(false);
			else
				gameObject.SetActive(true);
		}
	}
}
