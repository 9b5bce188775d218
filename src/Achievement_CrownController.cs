using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One crown of the achievements panel, shown locked (0), unlocked (1) or collected (2). Its
/// button collects an unlocked crown into crownsCollected.
/// </summary>
public class Achievement_CrownController : MonoBehaviour
{
    public int idx;
    public Sprite sprite_locked;
    public Sprite sprite_unlocked;
    public Sprite sprite_collected;

    public void SetCrownState(int _state)
    {
        GetComponent<Image>().sprite = _state == 0 ? sprite_locked : (_state == 1 ? sprite_unlocked : sprite_collected);
        GetComponent<Button>().interactable = _state == 1;
    }

    public void CollectCrown()
    {
        SavingScript.instance.crownsCollected[idx] = 1;
        SetCrownState(2);
        SystemAchievements.instance.CheckCrownAchievement(idx);
    }
}
