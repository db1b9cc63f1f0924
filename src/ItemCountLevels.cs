/*
 * Each frame, writes a "current/total" label for every item and calls
 * GamePlayManager.instance.LevelComplete once, the first frame that every current count reaches
 * its total. If totalItemsTexts is empty, that first frame already counts as complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCountLevels : MonoBehaviour
{
	public static ItemCountLevels instance;

	public string[] totalItemsNames;

	public int[] totalItemsCount;

	public int[] currentItemsCount;

	public Text[] totalItemsTexts;

	private bool playOnce = true;

	private bool countReach = true;

	private void Start()
	{
		instance = this;
	}

	private void Update()
	{
		countReach = true;
		for (int i = 0; i < totalItemsTexts.Length; i++)
		{
			totalItemsTexts[i].text = currentItemsCount[i] + "/" + totalItemsCount[i];
			// Once one item falls short, countReach stays false for the rest of the loop, so later
			// items only get their labels updated.
			if (countReach)
			{
				if (currentItemsCount[i] >= totalItemsCount[i])
				{
					countReach = true;
				}
				else
				{
					countReach = false;
				}
			}
		}
		if (countReach && playOnce)
		{
			playOnce = false;
			GamePlayManager.instance.LevelComplete();
		}
	}
}
