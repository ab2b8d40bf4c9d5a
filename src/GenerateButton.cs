/*
 * Builds the level-select grid. It copies the template button xNum by yNum times under this
 * object, shifts each copy by the spacing, and converts its layout to parent-relative anchors so
 * it scales with the panel. Copies are numbered row by row, and levels beyond the manager's
 * lastLevel get a blank, non-interactable button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GenerateButton : MonoBehaviour
{
	public GameObject butPref;
	public List<GameObject> butList = new List<GameObject>();
	public float xSpacing;
	public float ySpacing;
	public LevelManager lvlMgr;
	public int xNum;
	public int yNum;

	// Use this for initialization
	void Start ()
	{
		makeButtons ();
	}

	private void makeButtons()
	{
		RectTransform prefRect = butPref.GetComponent<RectTransform> ();
		Vector3 prefAnchor = prefRect.anchoredPosition3D;

		for (int i = 0; i < yNum; i++)
		{
			for (int j = 0; j < xNum; j++)
			{
				GameObject but = (GameObject)Instantiate (butPref);
				but.transform.parent = this.transform;

				RectTransform butRect = but.GetComponent<RectTransform> ();

				butRect.anchoredPosition3D = prefAnchor;
				butRect.sizeDelta = prefRect.sizeDelta;
				butRect.localScale = prefRect.localScale;


				// Folding the copied offsets into anchors zeroes them, so the anchoredPosition3D
				// read next is zero in x and y and the spacing alone sets the shift.
				setAnchor (butRect, this.GetComponent<RectTransform> ());

				Vector3 newAnchor = butRect.anchoredPosition3D;

				newAnchor.x += xSpacing*j;
				newAnchor.y -= ySpacing*i;

				butRect.anchoredPosition = newAnchor;

				but.SetActive (true);

				// This second pass turns the spacing shift into anchor fractions; with xSpacing
				// 100, j of 2 and an 800-wide parent, the anchors move right by 0.25.
				setAnchor (butRect, this.GetComponent<RectTransform> ());

				foreach (Transform t in but.transform)
				{
					Text txt = t.GetComponent<Text> ();
					if (txt != null)
					{
						// Numbering is row-major from 1: with xNum of 5, row 1 and column 2 give
						// level 8.
						int levelNum = 1 + i * xNum + j;

						but.GetComponent<LevelButton> ().levelNum = levelNum;
						if (levelNum <= lvlMgr.lastLevel)
						{
							txt.text = levelNum + "";
						}
						else
						{
							txt.text = "";
							Button tempBut = but.GetComponent<Button> ();
							tempBut.interactable = false;
						}
					}
				}


			}
		}
	}

	/// <summary>
	/// Moves each edge's pixel offset into its anchor as a fraction of the parent's size, then
	/// zeroes the offsets, which leaves the rectangle where it was.
	/// </summary>
	private void setAnchor(RectTransform t, RectTransform pt)
	{
		Vector2 anchorMin = new Vector2 (t.anchorMin.x + t.offsetMin.x / pt.rect.width,
			                    t.anchorMin.y + t.offsetMin.y / pt.rect.height);

		Vector2 anchorMax = new Vector2 (t.anchorMax.x + t.offsetMax.x / pt.rect.width,
			                    t.anchorMax.y + t.offsetMax.y / pt.rect.height);

		t.anchorMin = anchorMin;
		t.anchorMax = anchorMax;

		t.offsetMax = t.offsetMin = Vector2.zero;
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
