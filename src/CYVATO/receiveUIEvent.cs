/*
 * Forwards UI button events to the scene object named "MainControl" as named messages via
 * SendMessage. Two handlers do nothing. The other three each find MainControl and send it a
 * message.
 */
using UnityEngine;

namespace CYVATO
{
    public class receiveUIEvent : MonoBehaviour
    {
        private string controlObject = "MainControl";
       
        public void return_to_game()
        {

            // GameObject.Find returns null when no active object has that name, and a null Unity
            // object tests false, so the message is then skipped.
            if (GameObject.Find(controlObject))
            {

                GameObject.Find(controlObject).SendMessage("After_Pause");
            }
        }
        public void call_result_button()
        {
        }
        public void call_pause_giveup_button()
        {
        }

        public void call_game()
        {
            if (GameObject.Find(controlObject))
            {
                GameObject.Find(controlObject).SendMessage("Call_Game");
            }
        }

        public void call_result()
        {

            GameObject.Find(controlObject).SendMessage("call_result");
        }
    }
}
