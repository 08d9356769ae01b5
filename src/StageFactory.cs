/*
 * Chooses and attaches the stage component for the current level, adding it to the given object. A
 * credit stage takes priority; otherwise boss, bonus and normal stages are tried in that order.
 * Each non-credit stage also receives a tutorial strategy.
 */
using UnityEngine;

public class StageFactory
{
    public StageFactory()
    {
    }

    public StageInterface Create(GameObject go)
    {
        StageInterface retValue = null;
        if(Global.IsCreditStage())
        {
            MyDebugLogger.Log ("Create CreditStage");
            retValue = go.AddComponent<CreditStage>();
        }
        else
        {
            if(Global.IsBossStage())
            {
                MyDebugLogger.Log ("Create BossStage");
                retValue = go.AddComponent<BossStage>();
            }
            else if(Global.IsBonusStage())
            {
                MyDebugLogger.Log ("Create BonusStage");
                retValue = go.AddComponent<BonusStage>();
            }
            else
            {
                MyDebugLogger.Log ("Create NormalStage");
                retValue = go.AddComponent<NormalStage>();
            }

            // The credit branch skips this step, so that stage receives no tutorial from the
            // factory.
            TutorialInterface tutorial = CreateTutorial();
            retValue.SetTutorial(tutorial);
        }
        return retValue;
    }

    private TutorialInterface CreateTutorial()
    {
        // BasicTutorial is used for a fresh player on level 1 who has not skipped it, or whenever
        // PopupOption.tutorial_play is set. Otherwise _tutorialAnimalBuy_Use selects
        // FriendPointTutorial, and any other case gets NoTutorial.
        if((Global._level == 1 && 
        Global._userExp == 0 && 
        Global.skipTutorial == false)
		|| PopupOption.tutorial_play)
        {
            return new BasicTutorial();
        }
        else if(Global.instance._tutorialAnimalBuy_Use == true)
        {
            return new FriendPointTutorial();
        }
        else
        {
            return new NoTutorial();
        }
    }
}
