/*
 * Shows and hides the game-over panel. ShowGameOverUI fills in the current score and every nonzero
 * score-history entry, switches the panel on, lays out the grid again and plays the tween forward.
 * HideGameOverUI plays the same tween backward. Both register DoneTweenGameOver on the tween's
 * onFinished, and tweenGameOverForOpen tells that callback which way the tween ran. After opening,
 * it lays out the grid again, queues the high-score effect if needed and asks for a banner; after
 * closing, it switches the panel off.
 */
using UnityEngine;

public class CommonLevelOver : MonoBehaviour
{
    public CommonOperator comOp;
    public CommonMusic comMusic;

    public GameObject uiGrGameOver;
    public MCGrid rootGrid;

    public UILabel lbCurScore;
    public UILabel lbHighScoreList;
    public Animation newHighScoreAnim;

    void Start()
    {
        uiGrGameOver.SetActive(false);
    }

    public void ShowGameOverUI()
    {
        if (lbCurScore)
        {
            lbCurScore.text = MA.Score.ToString();
        }

        if (lbHighScoreList)
        {
            lbHighScoreList.text = string.Empty;
            int[] all = new int[MA.ScoreHistory.Count];
            MA.ScoreHistory.CopyTo(all);
            for (int i = 0; i < all.Length; i++)
            {
                // Zero entries are skipped, so unused history slots add no lines.
                if (all[i] != 0)
                {
                    lbHighScoreList.text += all[i] + "\n";
                }
            }
        }

        uiGrGameOver.SetActive(true);

        // The grid is laid out once while the tween starts and once more after it finishes.
        if (rootGrid)
        {
            rootGrid.ReArrange();
        }

        EventDelegate.Add(twGameOver.onFinished, DoneTweenGameOver, false);
        tweenGameOverForOpen = true;
        twGameOver.Play(true);
    }

    public UITweener twGameOver;
    private bool tweenGameOverForOpen;

    void DoneTweenGameOver()
    {
        if (tweenGameOverForOpen)
        {
            if (rootGrid)
            {
                rootGrid.ReArrange();
            }

            if (MA.NewHighScoreAnim)
            {
                // IsInvoking keeps a repeated finish from queuing the effect twice; it plays 0.7
                // seconds later.
                if (!IsInvoking("NewHighScore"))
                {
                    Invoke("NewHighScore", .7f);
                }
            }

            // CommonAds picks up this signal in its Update and requests a banner.
            MA.SignalCreateAdBanner = true;
        }
        else
        {
            uiGrGameOver.SetActive(false);
        }
    }

    public void HideGameOverUI()
    {
        EventDelegate.Add(twGameOver.onFinished, DoneTweenGameOver, false);
        tweenGameOverForOpen = false;
        twGameOver.Play(false);
    }

    public void NewHighScore()
    {
        comMusic.PlayNewHighScore();
        if (newHighScoreAnim)
        {
            newHighScoreAnim.Play();
        }
    }
}
