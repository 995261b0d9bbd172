/*
 * Opens the configured url in the platform browser when OpenUrl runs.
 */
using UnityEngine;
namespace TalleRex {
    public class ButtonOpenURL : MonoBehaviour {

        public string url = "http://studio-site.example/";

        public void OpenUrl() {

            Application.OpenURL(url);
        }
    }
}
