/*
 * Serializable record of a friend's id, name and score, built from a scores-service record ID.
 */
using System;

[Serializable]
public class FBfriend
{
    public string id;
    public string name;
    public uint score;

    public FBfriend(ITGS.Gaming.Scores.RecordID pID, string pName, uint pScore)
    {
        id = pID.Value;
        name = pName;
        score = pScore;
    }
}
