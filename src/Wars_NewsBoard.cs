/*
 * Shows a paged news board: Awake fills eight labels from dialogue sentences, turning each stored
 * backslash-n pair into a real line break, and Update forwards the left mouse button to the
 * base-class checks, which call MouseButtonUpAsButton on release. Button 0 unloads the background
 * textures and destroys the board, button 1 opens an external link, and buttons 2 and 3 step the
 * page within 0 to 2, with LoadPageContent showing only the matching page object.
 */
using UnityEngine;

public class Wars_NewsBoard : Wars_SceneElements
{
    void Awake()
    {
        InitializationElements(true);

        textUse[0].text = dialogue.sentence[160].Replace("\\n", "\n");

        textUse[1].text = dialogue.sentence[170].Replace("\\n", "\n");
        textUse[2].text = dialogue.sentence[171].Replace("\\n", "\n");

        textUse[3].text = dialogue.sentence[175].Replace("\\n", "\n");
        // Only this label also passes through StringToLanguage, applied after the line-break
        // replacement.
        textUse[4].text = dialogue.StringToLanguage(dialogue.sentence[176].Replace("\\n", "\n"));
        textUse[5].text = dialogue.sentence[172].Replace("\\n", "\n");
        textUse[6].text = dialogue.sentence[174].Replace("\\n", "\n");
        textUse[7].text = dialogue.sentence[173].Replace("\\n", "\n");
    }

    void Update()
    {
        MousePositionCheck(0, Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            MouseDownCheck(0);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            MouseUpAsButtonCheck(0);
        }
    }

    public GameObject[] pageObject;
    int page;

    public override void MouseButtonUpAsButton(int mouseID, int type, int button)
    {
        // Only type 3 presses are handled; any other type returns without effect.
        if (type == 3)
        {
            if (button == 0)
            {
                // Each texture is unloaded from memory before its slot is nulled, since the board
                // object is destroyed right after.
                for (int i = 0; i < nonLanguageBG.Length; i++)
                {
                    Resources.UnloadAsset(nonLanguageBG[i].texture);
                    nonLanguageBG[i] = null;
                }

                Destroy(this.gameObject);
            }
            else if (button == 1)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.GALRALIX.Wars");
            }
            else if (button == 2)
            {
                // Keeps page within 0 to 2: from page 2 the next button does nothing, and from
                // page 0 the previous button below does nothing.
                if (page + 1 < 3)
                {
                    page++;
                    LoadPageContent();
                }
            }
            else if (button == 3)
            {
                if (page - 1 >= 0)
                {
                    page--;
                    LoadPageContent();
                }
            }
        }
    }

    void LoadPageContent()
    {
        // Exactly one object stays active, the one whose index equals page; if page is beyond the
        // array, all are hidden.
        for (int i = 0; i < pageObject.Length; i++)
        {
            if (i == page)
            {
                pageObject[i].SetActive(true);
            }
            else
            {
                pageObject[i].SetActive(false);
            }
        }
    }
}
