/*
 * Drives a fight's lifecycle through string signals on GameController's signal event. Start sends
 * ChooseOpponent, and the handler answers by starting combat. A won or lost signal sends EndFight,
 * whose handler waits half a second before opening an end-screen GUI block. That block is redrawn
 * every GUI pass: it reports the winner and player1's statistics and offers exit, plus retry after
 * a loss, both of which hand control back to FightController. The handler is attached in OnEnable
 * and detached in OnDisable, so signals are only seen while the component is enabled.
 */
using System.Collections;
using UnityEngine;

public class FightFlow : MonoBehaviour {

    // states
    public static string chooseOpponentState = "ChooseOpponent";
    public static string fightIntroState = "FightIntro";
    public static string startFightState = "StartFight";
    public static string fightWonState = "FightWon";
    public static string fightLostState = "FightLost";
    public static string endFightState = "EndFight";


    private void Start() {
        SendStateSignal(chooseOpponentState);
    }

    void OnEnable() {
        GameController.get.signalEvent += Signal;
    }

    void OnDisable() {
        // Skips detaching when GameController no longer exists.
        if (GameController.exist) {
            GameController.get.signalEvent -= Signal;
        }
    }

    /// <summary>
    /// Signals arrive as "s_" plus a state name. The arena's start sends ChooseOpponent, which
    /// starts the combat; a won or lost fight (sent with player1's template appended) leads on to
    /// EndFight, which shows the end screen. All other signals are ignored.
    /// </summary>
    private void Signal(string signal) {
        if (SignalMatchesState(signal, chooseOpponentState)) {
            FightController.get.StartCombat();
        } else if (signal.StartsWith("s_" + fightWonState + "_") || signal.StartsWith("s_" + fightLostState + "_")) {
            SendStateSignal(endFightState);
        } else if (SignalMatchesState(signal, endFightState)) {
            StartCoroutine(ShowEndScreenDelayed(0.5f));
        }
    }

    private bool SignalMatchesState(string signal, string state) {
        // Matching is exact after the prefix but ignores case, so "s_endfight" matches EndFight
        // while "s_EndFight_x" does not; won and lost signals carry a suffix, which is why they
        // use a StartsWith test instead.
        return signal.StartsWith("s_") && signal.Substring("s_".Length).ToLower() == state.ToLower();
    }

    private void SendStateSignal(string state) {
        GameController.get.SendSignal("s_" + state);
    }

    private IEnumerator ShowEndScreenDelayed(float delay) {
        // Uses scaled game time, so with Time.timeScale at zero the end screen never opens.
        float nextTime = Time.time + delay;
        while (Time.time < nextTime) {
            yield return 0;
        }

        GUIController.get.ShowBlock(EndScreen);
    }

    private void EndScreen(GUIController.GUIBlock me) {
        // Runs once per GUI pass while the block is open; the area is the camera's screen rect
        // scaled to 0.75.
        GUILayout.BeginArea(Utilities.Scale(CameraController.get.screenRect, 0.75f, true), GUI.skin.window);
        GUIUtilities.BeginCenter();

        Glatorian player1 = FightController.get.player1;
        Glatorian player2 = FightController.get.player2;

        // Any winner other than player1, including none, is reported under player2's name.
        string result = (FightController.get.winner == player1) ? Local.STR["You"] : player2.name;
        GUILayout.Label(result + " " + Local.STR["won"] + "!");

        GUILayout.Space(10);

        GUILayout.Label(Local.STR["Statistics"] + ":");

        // Only player1's statistics are shown, whoever won.
        FightStats stats = player1.fightStats;
        
        StatLabel(Local.STR["LightHits"], stats.lightHits, stats.lightAttacks);
        StatLabel(Local.STR["HeavyHits"], stats.heavyHits, stats.heavyAttacks);
        StatLabel(Local.STR["ThornaxHits"], stats.thornaxHits, stats.thornaxAttacks);
        
        StatLabel2(Local.STR["AttacksParried"], stats.parries);
        StatLabel2(Local.STR["AttacksDodged"], stats.dodges);
        
        GUILayout.Space(20);

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // Retry is offered only when player1 did not win; it sends HideAll, closes this block and
        // restarts combat.
        if (FightController.get.winner != player1) {
            if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Challenge"), Local.STR["TryAgain"]), Styles.get.iconButton)) {
                GameController.get.SendSignal("s_HideAll");
                GUIController.get.CloseBlock(me, 0);
                FightController.get.StartCombat();
            }
            GUILayout.Space(20);
        }

        if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Exit"]), Styles.get.iconButton)) {
            GUIController.get.CloseBlock(me, 0);
            FightController.get.ExitCombat();
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUIUtilities.EndCenter();
        GUILayout.EndArea();
    }

    private void StatLabel(string label, int successful, int total) {
        GUILayout.BeginHorizontal();

        GUILayout.Label(label);

        GUILayout.FlexibleSpace();

        // Rate as a percentage, rounded for display: 2 hits from 3 attacks gives 66.67, shown as
        // 67%; with no attempts it shows 100%.
        float percentage = (total != 0) ? (100f * successful / total) : 100f;
        GUILayout.Label(successful + " / " + total + " = " + Mathf.Round(percentage) + "%");

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Shows a plain count with no ratio, for events that have no attempt total.
    /// </summary>
    private void StatLabel2(string label, int value) {
        GUILayout.BeginHorizontal();

        GUILayout.Label(label);

        GUILayout.FlexibleSpace();

        GUILayout.Label(value.ToString());

        GUILayout.EndHorizontal();
    }
}
