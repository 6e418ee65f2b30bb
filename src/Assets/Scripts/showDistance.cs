/*
 * Shows one randomly chosen decimal digit each frame as a sprite. The digit sits in a fixed-size
 * cell in a row, where magnitude selects both the digit place and the column.
 */
using UnityEngine;
using UnityEngine.UI;

public class showDistance : MonoBehaviour {

	public int magnitude;

	public Sprite Sprite0;
	public Sprite Sprite1;
	public Sprite Sprite2;
	public Sprite Sprite3;
	public Sprite Sprite4;
	public Sprite Sprite5;
	public Sprite Sprite6;
	public Sprite Sprite7;
	public Sprite Sprite8;
	public Sprite Sprite9;

	public int m_Size = 100;

	void GuiCountDistance(){
		// With m_Size 100, magnitude 0 sits at x 350 and magnitude 3 at x 50, so higher places go
		// further left; y is -50.
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (m_Size/2 + m_Size*(3-magnitude), -m_Size/2);
		GetComponent<RectTransform> ().sizeDelta = new Vector2 (m_Size, m_Size);

		// Dividing by 10^magnitude and taking % 10 extracts that digit: 4728 with magnitude 2
		// gives 47 % 10 = 7.
		switch (Random.Range(0,10000) / (int)Mathf.Pow (10, magnitude) % 10) {
	case 0:
		GetComponent<Image> ().sprite = Sprite0;
		break;
	case 1:
		GetComponent<Image> ().sprite = Sprite1;
		break;
	case 2:
		GetComponent<Image> ().sprite = Sprite2;
		break;
	case 3:
		GetComponent<Image> ().sprite = Sprite3;
		break;
	case 4:
		GetComponent<Image> ().sprite = Sprite4;
		break;
	case 5:
		GetComponent<Image> ().sprite = Sprite5;
		break;
	case 6:
		GetComponent<Image> ().sprite = Sprite6;
		break;
	case 7:
		GetComponent<Image> ().sprite = Sprite7;
		break;
	case 8:
		GetComponent<Image> ().sprite = Sprite8;
		break;
	case 9:
		GetComponent<Image> ().sprite = Sprite9;
		break;
	default:
		print ("S[tuff] happens");
		break;
		}

	}


	void Update () {
		GuiCountDistance ();
	}
}
