/*
 * In football mode, a collision with the object named "zzzzz_FootBall" counts as a goal. The star
 * and character animations play at once; one fixed step later, both bodies are pushed by the
 * collision's relative velocity as an impulse. A toast is shown, and the running goal total is
 * passed to MA.CheckAchievement for keys 26, 27 and 28.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Star : MonoBehaviour
{
    public Char charr;

    /// <summary>
    /// Unity runs a collision handler that returns IEnumerator as a coroutine, which allows the
    /// wait below.
    /// </summary>
    private IEnumerator OnCollisionEnter2D(Collision2D coll)
    {
        if (MA.GameMode == GameMode.FootBall)
        {
            if (coll.gameObject.name == "zzzzz_FootBall")
            {
                animation.PlayQueued("Star_Activated", QueueMode.PlayNow, PlayMode.StopAll);
                charr.animation.PlayQueued("Char_Pleased", QueueMode.PlayNow, PlayMode.StopAll);
                // The impulses are applied one fixed step after the contact rather than inside the
                // callback.
                yield return new WaitForFixedUpdate();
                coll.rigidbody.AddForceAtPosition(coll.relativeVelocity, coll.contacts[0].point, ForceMode2D.Impulse);
                rigidbody2D.AddForceAtPosition(coll.relativeVelocity, coll.contacts[0].point, ForceMode2D.Impulse);
                MA.Toast(ToastType.Normal, 2f, "GOALLL!!!!!!!!!!");
                MA.FootBallScoredAbs++;
                // The same running total is checked against three achievement keys.
                MA.CheckAchievement(26, MA.FootBallScoredAbs);
                MA.CheckAchievement(27, MA.FootBallScoredAbs);
                MA.CheckAchievement(28, MA.FootBallScoredAbs);
            }
        }
    }
}
