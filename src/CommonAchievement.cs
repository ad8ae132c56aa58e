/*
 * Tracks achievement progress and runs the tweened achievements panel. Start collects every active
 * object tagged "AchievementItem", has each one read its saved state, then starts hiding the
 * panel. Each frame, Update takes at most one pending key/value pair from the shared queue
 * MA.curAchievementChecker and writes the value into the first unfinished item with that key. When
 * that write takes the item from below its goal to the goal or above, Update shows a toast and
 * stores a done flag in PlayerPrefs. The showingAchievements flag, set by Show and cleared by
 * Hide, tells DoneTwAchievements which way the panel last moved.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pending progress update: the achievement key and the new progress value, which replaces the
/// item's current value rather than adding to it.
/// </summary>
public class AAchievementChecker
{
    public int aKey;
    public float aValue;

    public AAchievementChecker(int aKey, float aValue)
    {
        this.aKey = aKey;
        this.aValue = aValue;
    }
}

public class CommonAchievement : MonoBehaviour
{
    public UITweener uiGrAchievements;
    public GameObject gridrootAchievements;

    private bool showingAchievements = false;
    public List<MCAchievementItem> allChievo = new List<MCAchievementItem>();

    private void Start()
    {
        // Activated first so that HideAchievements at the end of Start passes its activeSelf check
        // and plays the reverse tween.
        uiGrAchievements.gameObject.SetActive(true);

        // FindGameObjectsWithTag returns only active objects, so an item on an inactive object at
        // this point is never tracked.
        GameObject[] allChievoGO = GameObject.FindGameObjectsWithTag("AchievementItem");
        for (int i = 0; i < allChievoGO.Length; i++)
        {
            allChievo.Add(allChievoGO[i].GetComponent<MCAchievementItem>());
        }
        // Every item loads its stored state here, before Update can apply any queued value to it.
        for (int i = 0; i < allChievo.Count; i++)
        {
            allChievo[i].ReadAchievement();
        }

        HideAchievements();
    }

    public void ShowAchievements()
    {
        showingAchievements = true;
        uiGrAchievements.gameObject.SetActive(true);
        uiGrAchievements.PlayForward();
    }

    public void DoneTwAchievements()
    {
        // A false flag means the last tween was the hide, so the panel is switched off; otherwise
        // the grid is asked to lay out its children again.
        if (!showingAchievements)
        {
            uiGrAchievements.gameObject.SetActive(false);
        }
        else
        {
            // DontRequireReceiver keeps this from logging an error when nothing on the grid
            // handles ReArrange.
            gridrootAchievements.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void HideAchievements()
    {
        if (uiGrAchievements.gameObject.activeSelf)
        {
            showingAchievements = false;
            uiGrAchievements.PlayReverse();
        }
    }

    private void Update()
    {
        // Only the head of the queue is handled per frame. An entry that matches no unfinished
        // item is still removed.
        if (MA.curAchievementChecker.Count > 0)
        {
            for (int i = 0; i < allChievo.Count; i++)
            {
                if (allChievo[i].aKey == MA.curAchievementChecker[0].aKey && !allChievo[i].isDone)
                {
                    // isInc records whether the item was below its goal before the write. With
                    // goal 10, current 8 and new value 12, isInc is true and 12 >= 10, so the
                    // toast fires. An item already at 10 gets no second toast.
                    bool isInc = false;
                    if (allChievo[i].curValue < allChievo[i].aGoalValue)
                    {
                        isInc = true;
                    }
                    allChievo[i].curValue = MA.curAchievementChecker[0].aValue;
                    allChievo[i].WriteAchievement();
                    if (isInc && allChievo[i].curValue >= allChievo[i].aGoalValue)
                    {
                        print("NEW " + allChievo[i].aName + "_" + allChievo[i].curValue + "/" + allChievo[i].aGoalValue);
                        MA.Toast(ToastType.Normal, 2f, MA.GotNewAchievementMessage + allChievo[i].aName);
                        PlayerPrefs.SetFloat("AchevementDone" + allChievo[i].aKey, 1);
                    }
                    // Only the first unfinished item with a matching key receives the value.
                    break;
                }
            }
            MA.curAchievementChecker.RemoveAt(0);
        }
    }

    /// <summary>
    /// Counts every item whose value has reached its goal, whether or not its isDone flag is set.
    /// </summary>
    public int AchievementsGotten
    {
        get
        {
            int cnt = 0;
            for (int i = 0; i < allChievo.Count; i++)
            {
                if (allChievo[i].curValue >= allChievo[i].aGoalValue)
                {
                    cnt++;
                }
            }
            return cnt;
        }
    }
}
