/*
 * Holds references to a truck's UI: two-state buttons, a button, a CnControls direction pad, three
 * needle transforms and two texts, with no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckUi : MonoBehaviour {
	public TwoStateButton twoFlashButton;
	public TwoStateButton leftFlashButton;
	public TwoStateButton rightFlashButton;
	public TwoStateButton wiperButton;
	public TwoStateButton carLightButton;
	public Button trumpetButton;
	public TwoStateButton engineButton;


	public CnControls.DpadAxis carRunDir;


	public Transform speedArrow;
	public Transform rpmArrow;
	public Transform waterArrow;

	public Text     speedText;
    public Text     dirText;
}
