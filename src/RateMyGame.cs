/*
 * Decides when to ask the player to rate the game and runs a popup flow with DOTween slides: a
 * "like it" popup first, then either a rate popup or a feedback popup. AskForReview is the entry
 * point. It checks flags and counters kept in PlayerPrefs, and if the player is eligible it slides
 * the like popup in and stores the current UTC time. Button clicks arrive at OnButtonClick, which
 * slides the current popup out and then opens the next one, marks the game as rated, or records a
 * remind-later choice that also resets the game counter. All persistent state lives in PlayerPrefs
 * under the four key constants.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Globalization;

public class RateMyGame : MonoBehaviour {
    public static RateMyGame instance = null;

    const string isRated = "isRated";
    const string isRemind_Later = "isRemind_Later";
    const string rateUsGameCount = "rateUsGameCount";
    const string lastShow_PopUp = "lastShow_PopUp";

    public bool isTesting;

    float hourSince_LastShown;

    [SerializeField] RectTransform popUpPanel;
    RectTransform rateUsPopup;
    RectTransform likePopup;
    RectTransform feedbackPopup;

    [SerializeField]        int firstshowAfterGameCount = 5;
    [SerializeField]        int remind_Hours_Later = 48;

 void Awake(){
        // Keeps the first instance; a later one destroys only this component, not its GameObject.
        if (instance == null) {
            instance = this;
        } else {
            Destroy(this);
        }
    }

    void Start () {
        // The popups are found by child name, so these three must exist under popUpPanel or the
        // fields stay null.
        likePopup = popUpPanel.FindChild ("LikeItPopUp") as RectTransform;
        rateUsPopup = popUpPanel.FindChild ("RateUsPopUp") as RectTransform;
        feedbackPopup = popUpPanel.FindChild ("FeedbackPopUp") as RectTransform;

        if (isTesting) {
            ShowLikeItPopUpAnim ();
        }
    }

    /// <summary>
    /// This function returns if RATE POP UP is shown or not
    /// </summary>
    public bool AskForReview(){
        if (PlayerPrefs.GetInt (isRated, 0) == 1) {
            return false;
        }

        bool isEligible = IsEligibleToAskForReview ();

        if (!isEligible) {
            return false;
        }
        Debug.Log ("Asked!!!");
        ShowLikeItPopUpAnim ();
        // This stored time is what SetHourCounter measures the remind-later wait from.
        PlayerPrefs.SetString (lastShow_PopUp, DateTime.UtcNow.ToString (CultureInfo.InvariantCulture));
        return true;
    }

    bool IsEligibleToAskForReview(){
        
        bool is_Later = PlayerPrefs.GetInt (isRemind_Later, 0) == 1;

        if (is_Later) { // If player already marked as "REMIND ME LATER"
            SetHourCounter ();
            // The wait must strictly exceed remind_Hours_Later: with 48, a gap of exactly 48.0
            // hours still returns false.
            if (remind_Hours_Later >= hourSince_LastShown) {
                return false;
            }
        }

        // The counter grows only on calls that get past the hour check. With
        // firstshowAfterGameCount 5, counts 1 to 5 return false and the sixth such call is
        // eligible.
        SetGameCounter ();
        if (firstshowAfterGameCount >= PlayerPrefs.GetInt (rateUsGameCount)) {
            return false;
        }

        return true;
    }

    void SetGameCounter(){
        int a = PlayerPrefs.GetInt (rateUsGameCount, 0);
        a++;
        PlayerPrefs.SetInt (rateUsGameCount, a);
    }

    void ResetGameCounter(){
        PlayerPrefs.SetInt (rateUsGameCount, 0);
    }

    void SetHourCounter(){
        DateTime now = DateTime.UtcNow;
        // If no time has been stored yet, now is the fallback, which gives about zero hours.
        string lastTime = PlayerPrefs.GetString (lastShow_PopUp, now.ToString (CultureInfo.InvariantCulture));

        // Parses with the invariant culture, matching the ToString that stored it.
        DateTime theTime = DateTime.Parse (lastTime, CultureInfo.InvariantCulture);
        hourSince_LastShown = (float)(now - theTime).TotalHours;
    }

    void ResetHourCounter(){
        PlayerPrefs.SetString (lastShow_PopUp, DateTime.UtcNow.ToString (CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// All Buttons PopUP button clicks come here
    /// </summary>
    public void OnButtonClick(string _str){
        if ("RATE_YES" == _str) {
            CloseReviewPopUpAnim ();
            OpenRateMyGameURL ();
        }else if ("RATE_NO" == _str) {
            CloseReviewPopUpAnim ();
            RemindMeLater ();
        }else if ("LIKE_YES" == _str) {
            CloseLikeItPopUp(_str);
        }else if ("LIKE_NO" == _str) {
            // Saying no to "like it" both records remind-later and, through CloseLikeItPopUp,
            // leads on to the feedback popup.
            CloseLikeItPopUp(_str);
            RemindMeLater();
        }else if ("FEEDBACK_YES" == _str) {
            CloseFeedbackPopUpAnim ();
            SendFeedback ();
        }else if ("FEEDBACK_NO" == _str) {
            CloseFeedbackPopUpAnim ();
        }
    }

    void OpenRateMyGameURL(){
        PlayerPrefs.SetInt (isRated, 1);
        IPController.instance.OpenRateUsURL ();
        Debug.Log ("Rated...");
    }

    void RemindMeLater(){
        PlayerPrefs.SetInt (isRemind_Later, 1);
        ResetGameCounter ();
        Debug.Log ("Later...");
    }

    /// <summary>
    /// Like gorup popups
    /// </summary>

    void ShowLikeItPopUpAnim(){
        // Snaps the popup below view at once, shows the dimmed panel, then slides the popup to 0
        // over 0.3 s.
        likePopup.DOLocalMoveY (-1000, 0);
        ShowPopupPanal ();
        likePopup.DOLocalMoveY (0, 0.3f);
    }

    void CloseLikeItPopUp(string s){
        // The next popup is picked only after the slide-out ends. The panel stays active for it,
        // which is why the review and feedback show methods don't call ShowPopupPanal.
        likePopup.DOLocalMoveY (1000, 0.2f).OnComplete(()=>{
            if ("LIKE_YES" == s) {
                ShowReviewPopUpAnim ();
            } else if ("LIKE_NO" == s) {
                ShowFeedbackPopUpAnim ();
            } else {
                ClosePopupPanal();
            }
        });

    }

    /// <summary>
    /// Review popups
    /// </summary>
    void ShowReviewPopUpAnim(){
        rateUsPopup.DOLocalMoveY (-1000, 0);
        rateUsPopup.DOLocalMoveY (0, 0.3f);
    }

    void CloseReviewPopUpAnim(){
        rateUsPopup.DOLocalMoveY (1000, 0.2f).OnComplete(ClosePopupPanal);
    }

    /// <summary>
    /// Feedback popups
    /// </summary>
    void ShowFeedbackPopUpAnim(){
        feedbackPopup.DOLocalMoveY (-1000, 0);
        feedbackPopup.DOLocalMoveY (0, 0.3f);
    }

    void CloseFeedbackPopUpAnim(){
        feedbackPopup.DOLocalMoveY (1000, 0.2f).OnComplete(ClosePopupPanal);
    }

    void SendFeedback(){
        IPController.instance.SendFeedbackMail ();
    }

    void ShowPopupPanal(){
        popUpPanel.gameObject.SetActive (true);
        popUpPanel.GetComponent<UnityEngine.UI.Image>().DOFade (0.9f, 0.3f);
    }

    void ClosePopupPanal(){
        // The panel is deactivated only after its background has faded out.
        popUpPanel.GetComponent<UnityEngine.UI.Image> ().DOFade (0f, 0.2f).OnComplete (()=> {
            popUpPanel.gameObject.SetActive (false);
        });
    }

}
