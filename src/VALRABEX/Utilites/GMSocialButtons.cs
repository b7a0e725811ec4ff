/*
 * Wires three UI buttons to open external pages: a privacy page chosen from the app identifier,
 * and Facebook and VK share pages linking to the app's Google Play listing. Start must read
 * Application.identifier into bundle before the URL builders run, since each of them uses it. Each
 * button's URL is built once and captured in its click listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Utilites
{
    public class GMSocialButtons : MonoBehaviour
    {
        [Tooltip("Ссылка на приложение для iOS")]
        public string ios_identifier;
        [Tooltip("Заголовок приложения")]
        public string title;
        [Tooltip("Описание приложения")]
        public string description;

        [Header("Button refs")]
        public Button facebookButton;
        public Button vkButton;
        public Button privacyButton;

        [HideInInspector] public bool active = true;
        public static GMSocialButtons instance;

        private string bundle;
        private string privacyButtonURL;

        private const string IOS_URL_CONSTANT_PART = "https://itunes.apple.com/ru/app/id";
        private const string ANDROID_URL_CONSTANT_PART = "https://play.google.com/store/apps/details?id=";

        void Start ()
        {
            bundle = Application.identifier;

            active = true;

            SetUpButton(privacyButton, GetPrivacyURL());
            SetUpButton(facebookButton, GetFacebookURL());
            SetUpButton(vkButton, GetVkURL());
        }

        void SetUpButton (Button button, string url)
        {
            // The url is fixed when the listener is added, so a title or description changed after
            // Start is not reflected.
            button.onClick.AddListener(() =>
                {
                    Application.OpenURL(url);
                });
        }

        string GetVkURL ()
        {
            string result = "http://vkontakte.ru/share.php?";
    		// The shared link is always the Google Play store address for bundle, whatever the
    		// platform.
    		result += "url=" + ANDROID_URL_CONSTANT_PART + bundle;

            if (!string.IsNullOrEmpty(title))
            {
                // EscapeDataString percent-encodes the text, so "My Game" becomes "My%20Game" and
                // characters such as & cannot break the query.
                result += "&title=" + System.Uri.EscapeDataString(title);
            }

            if (!string.IsNullOrEmpty(description))
            {
                result += "&description=" + System.Uri.EscapeDataString(description);
            }

            return result;
        }

        string GetFacebookURL ()
        {
            string result = "http://m.facebook.com/sharer.php?u=";
            result += ANDROID_URL_CONSTANT_PART + bundle;
            return result;
        }

        string GetPrivacyURL ()
        {
            // The first ten characters of the identifier pick the page, and several prefixes share
            // one; an identifier shorter than ten characters makes Substring throw.
            switch (bundle.Substring(0, 10)) {
    			case "com.gamema":
                        return "http://studio-one.example/privacy/";
                case "com.wildan":
                        return "http://studio-two.example/privacy/";
                    case "com.blocky":
                        return "http://studio-three.example/privacy/";
                    case "com.games3":
                        return "http://studio-four.example/privacy/";
                    case "com.jackpo":
                        return "http://studio-five.example/privacy/";
                    case "com.studio":
                        return "http://studio-four.example/privacy/";
                    case "com.pocket":
                        return "http://studio-six.example/privacy/";
                    case "com.mypock":
                        return "http://studio-six.example/privacy/";
                default:
                    // Unmatched prefixes log a warning and give an empty URL, which the privacy
                    // button then opens on click.
                    Debug.LogWarning("VelneTix.Utilites.GMSocialButtons: Unknown account");
                    return string.Empty;
            }
        }
    }
}
