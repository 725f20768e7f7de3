using UnityEngine;

namespace CYVATO
{
    //把一个脚本的width和height值赋值给新的脚本
    [ExecuteInEditMode]
    public class uiAnimationWH : MonoBehaviour
    {
        public Vector2 myvect;
        public UISprite mysprite;

        // Use this for initialization
        void Start()
        {
            // Replaces any sprite assigned in the inspector with the one on this object.
            mysprite = (UISprite)GetComponent("UISprite");
        }

        // Update is called once per frame
        void Update()
        {
            // Copies animated values onto the sprite every frame, also in the editor, with
            // fractions cut off: 120.9 becomes 120.
            mysprite.width = (int)myvect.x;
            mysprite.height = (int)myvect.y;
        }
    }
}
