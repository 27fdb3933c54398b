using UnityEngine;
using CyneVik.Utils;

public class CheatcodeScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Godmode.AmIGod())
        {
            if (Input.GetKeyUp(KeyCode.U))
            {
                LevelManager.Instance.UnlockAllLevels();
            }
            if (GameplayManager.Instance.gameState == GameState.Playing)
            {
                if (Input.GetKeyUp(KeyCode.I))
                {
                    GameplayManager.Instance.timerStars.AddTime(-1 * GameplayManager.Instance.claimtTimePerShuffle);
                }
                if (Input.GetKeyUp(KeyCode.K))
                {
                    GameplayManager.Instance.OpenFinishPanel();
                }
            }
        }
    }
}
