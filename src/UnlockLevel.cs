using System;
// Stores LevelID as the unlocked level while it is set.
[Serializable]
public class UnlockLevel : UnityEngine.MonoBehaviour
{
    public int LevelID;

    public UnlockLevel()
    {
        LevelID = -1;
    }

    public virtual void Update()
    {
        // -1 means unset. While set, the single key is rewritten every frame.
        if (LevelID >= 0)
        {
            UnityEngine.PlayerPrefs.SetInt("UnlockLevel", LevelID);
        }
    }
}
