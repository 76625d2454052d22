// The news board of the menu scene (Wars_NewsBoard): a scene object, shown when the menu opens
// after a login (dialogue.showNews, which the menu then clears). Buttons: 0 closes it, 1 opens the store page, 2 and
// 3 turn its three pages. Text 0 is the heading; texts 1-2, 3-4 and 5-7 are on pages 0, 1 and 2.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WarsHost
{
	public static partial class Scenes
	{
		static GameObject News()
		{
			GameObject go = Inactive("News");
			Wars_NewsBoard news = go.AddComponent<Wars_NewsBoard>();
			news.pageObject = Enumerable.Range(0, 3).Select(i => Obj("Page" + i, go.transform)).ToArray();
			int[] page = { -1, 0, 0, 1, 1, 2, 2, 2 };
			news.textUse = page.Select((p, i) => Obj("News" + i, p < 0 ? go.transform : news.pageObject[p].transform, typeof(GUIText)).guiText).ToArray();
			news.pageObject[1].SetActive(false);
			news.pageObject[2].SetActive(false);
			Fill(news, go.transform, new Dictionary<string, int> { ["clickButton"] = 4, ["nonLanguageBG"] = 1 });
			go.SetActive(true);
			return go;
		}
	}
}
