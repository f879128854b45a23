/*
 * Opens the store page or a mailto link to the configured address. The first instance to wake
 * becomes the shared instance, and any later one removes itself.
 */
using UnityEngine;

public class IPController : MonoBehaviour {
    public static IPController instance = null;

    [SerializeField] string rateUsURL;
    [SerializeField] string feedbackMail;

    void Awake(){
        if (instance == null) {
            instance = this;
        } else {
            Destroy(this);
        }
    }

    public void OpenRateUsURL(){
        Application.OpenURL (rateUsURL);
    }

    public void SendFeedbackMail(){
        Application.OpenURL ("mailto:" + feedbackMail);
    }
}
