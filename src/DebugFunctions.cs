/*
 * A debug panel that shows and edits progress held on the SavingScript singleton. Start fills in
 * the completed-level count and six lock labels, and the button handlers change those saved values
 * and refresh the matching label. It also passes ad-provider switch requests on to ADSController.
 * SavingScript.instance must exist before Start runs.
 */
using System;
using TMPro;
using UnityEngine;

public class DebugFunctions : MonoBehaviour
{
    public TextMeshProUGUI text_completed_lvls;
    public TextMeshProUGUI text_unlocked_lock_0;
    public TextMeshProUGUI text_unlocked_lock_1;
    public TextMeshProUGUI text_unlocked_lock_2;
    public TextMeshProUGUI text_unlocked_lock_3;
    public TextMeshProUGUI text_unlocked_lock_4;
    public TextMeshProUGUI text_unlocked_lock_5;

    // Start is called before the first frame update
    void Start()
    {
        bool boolean = false;
        text_completed_lvls.text = "COMPLETED LVLS: " + SavingScript.instance.completedLvls;

        // Convert.ToBoolean turns a stored 0 into False and any nonzero value into True.
        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[0]);
        text_unlocked_lock_0.text = "LOCK 0: " + boolean.ToString();

        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[1]);
        text_unlocked_lock_1.text = "LOCK 1: " + boolean.ToString();

        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[2]);
        text_unlocked_lock_2.text = "LOCK 2: " + boolean.ToString();

        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[3]);
        text_unlocked_lock_3.text = "LOCK 3: " + boolean.ToString();

        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[4]);
        text_unlocked_lock_4.text = "LOCK 4: " + boolean.ToString();

        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[5]);
        text_unlocked_lock_5.text = "LOCK 5: " + boolean.ToString();
    }

    public void CompleteLvl()
    {
        SavingScript.instance.completedLvls++;
        text_completed_lvls.text = "COMPLETED LVLS: " + SavingScript.instance.completedLvls;
    }

    public void UnlockLock(int n)
    {
        // Writes 1 as the unlocked marker, so the conversion below always gives True.
        SavingScript.instance.unlockedLocks[n] = 1;
        bool boolean = false;
        boolean = Convert.ToBoolean(SavingScript.instance.unlockedLocks[n]);
        TextMeshProUGUI[] lockTexts = { text_unlocked_lock_0, text_unlocked_lock_1, text_unlocked_lock_2, text_unlocked_lock_3, text_unlocked_lock_4, text_unlocked_lock_5 };
        // Labels exist only for locks 0 to 5, so for n of 6 or more the lock 0 label is reused,
        // and it would read, for example, "LOCK 7: True".
        TextMeshProUGUI lockText = n < lockTexts.Length ? lockTexts[n] : text_unlocked_lock_0;
        lockText.text = "LOCK " + n + ": " + boolean.ToString();
    }

    public void SetAdmobActive()
    {
        ADSController.Instance.SetManuallyAdmobActive();
    }

    public void SetUnityADSActive()
    {
        ADSController.Instance.SetManuallyUnityADSActive();
    }
}
