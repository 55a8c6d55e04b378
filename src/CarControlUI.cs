/*
 * Switches among a set of control panels so that one is active; the three context-menu entries
 * pick the first, second or third panel.
 */
using UnityEngine;

public class CarControlUI : MonoBehaviour {
	public GameObject[] contrls;
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// id indexes contrls; an out-of-range id throws only after every panel is already hidden.
	/// </summary>
	public void ChangeCtrl(int id)
	{
		for(int i = 0;i < contrls.Length;i++)
		{
			contrls[i].SetActive(false);
		}
		contrls[id].SetActive(true);   
	}

	[ContextMenu("ChangeTo1")]
	public void ChangeTo1()
	{
		ChangeCtrl(0);
	}

	[ContextMenu("ChangeTo2")]
	public void ChangeTo2()
	{
		ChangeCtrl(1);
	}

	[ContextMenu("ChangeTo3")]
	public void ChangeTo3()
	{
		ChangeCtrl(2);
	}
}
