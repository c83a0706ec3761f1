using UnityEngine;

public class ChallengesManager : MonoBehaviour {
    //Each call adds one to the saved count
    public static void SetStompChallenge(){
        PlayerPrefs.SetInt("StompChallenge", PlayerPrefs.GetInt("StompChallenge", 0) + 1);
    }

    public static void SetDie50TimesChallenge(){
        PlayerPrefs.SetInt("Die50TimesChallenge", PlayerPrefs.GetInt("Die50TimesChallenge", 0) + 1);
    }
}
